/*
 * Drives single views through the test Engine: creation settings, loading through the file handler
 * and its history, URL interception, placement and touch routing, destruction, and messages
 * between script and page. Each test reads state back through the view's getters and checks the
 * lines the listeners wrote into Record.
 */
using System;
using Xunit;

namespace LansaNix.Mobile.Tests
{
  public class ViewTests
  {
    /// <summary>
    /// Overrides only two methods, which shows that a ViewListenerBase subclass works as a listener
    /// without ViewListener's events.
    /// </summary>
    sealed class BaseListener : ViewListenerBase
    {
      internal View View;
      internal string Loaded;
      public override void OnViewCreated(View view) { View = view; }
      public override void OnFinishLoad(int frameId, string validatedPath, bool isMainFrame) { Loaded = validatedPath; }
    }

    [Fact]
    public void CreateView_TakesTheViewInfo_AndLoadsThePath()
    {
      var engine = new Engine();
      View view = engine.CreateView("index.html", ViewInputState.VIS_TakeNone);

      // IsShowing and IsTransparent come from the Engine's ViewInfo; click-through was never set
      // and reads false.
      Assert.Equal(new object[] { 640, 480, true, true, false, ViewInputState.VIS_TakeNone },
        new object[] { view.GetWidth(), view.GetHeight(), view.IsShowing(), view.IsTransparent(), view.SupportsClickThrough(), view.GetInputState() });
      Assert.Contains("FinishLoad index.html", engine.Record);

      var listener = new BaseListener();
      // A default ViewInfo is enough to create a view, and the second view gets its own id.
      using (var info = new ViewInfo())
        engine.System.CreateView(info, "next.html", listener);
      Assert.Equal("next.html", listener.Loaded);
      Assert.NotEqual(view.GetId(), listener.View.GetId());

      var exception = Assert.Throws<ArgumentNullException>(() => engine.System.CreateView(null, "index.html", engine.Listener));
      Assert.Equal("info", exception.ParamName);
    }

    [Fact]
    public void Load_ThroughTheFileHandler_FailsOrWalksTheHistory()
    {
      var engine = new Engine();
      View view = engine.CreateView();
      Assert.True(view.HasLoadedEverything());
      Assert.Contains("Info Loaded index.html (12 bytes)", engine.Record);
      view.Load("next.html");
      // A successful load moves both the current path and the last loaded path.
      Assert.Equal(new[] { "next.html", "next.html" }, new[] { view.GetCurentViewPath(), view.GetLastLoadedPath() });

      view.Load("missing.html");
      // missing.html fails through SignalFailure and leaves the current page. silent.html gets no
      // answer, becomes both the last requested and the last failed path, and leaves loading
      // unfinished.
      view.Load("silent.html");
      Assert.Equal(new[] { "next.html", "silent.html", "silent.html" }, new[] { view.GetCurentViewPath(), view.GetLastRequestedPath(), view.GetLastFailedPath() });
      Assert.False(view.HasLoadedEverything());
      Assert.Contains(engine.Record, line => line.StartsWith("FailLoad missing.html: "));

      // History holds only the pages that loaded, index.html and then next.html, so back and
      // forward skip the failed paths.
      view.GoBack();
      Assert.Equal("index.html", view.GetCurentViewPath());
      view.GoForward();
      Assert.Equal("next.html", view.GetCurentViewPath());
      engine.Record.Clear();
      view.Reload(false);
      // Reload releases bindings first, then reads the file, finishes loading and makes bindings
      // ready again, in that order.
      Assert.Equal(new[] { "BindingsReleased next.html", "Info Loaded next.html (11 bytes)", "FinishLoad next.html", "ReadyForBindings next.html" }, engine.Record);

      // An empty path reaches the view listener as VE_InvalidPath.
      view.Load("");
      Assert.Contains("ViewError VE_InvalidPath", engine.Record);
    }

    [Fact]
    public void InterceptedRequests_AreAllowedDeniedOrRedirected()
    {
      var engine = new Engine();
      View view = engine.CreateView();
      string answer = "allow";
      engine.Listener.URLRequest += (url, response) => {
        engine.Record.Add("URLRequest " + url);
        // Each request is answered once: allowed, denied, or redirected to the URL held in answer.
        if (answer == "allow") response.AllowRequest();
        else if (answer == "deny") response.DenyRequest();
        else response.RedirectRequest(answer);
      };
      view.InterceptURLRequests(true);

      view.Load("next.html");
      Assert.Equal("next.html", view.GetCurentViewPath());
      answer = "deny";
      view.Load("last.html");
      Assert.Equal(new[] { "next.html", "last.html" }, new[] { view.GetCurentViewPath(), view.GetLastFailedPath() });
      answer = "last.html";
      view.Load("index.html");
      // The redirect loads last.html, while index.html stays the last requested path.
      Assert.Equal(new[] { "last.html", "index.html" }, new[] { view.GetCurentViewPath(), view.GetLastRequestedPath() });
      Assert.Equal(3, engine.Record.FindAll(line => line.StartsWith("URLRequest ")).Count);

      view.InterceptURLRequests(false);
      view.Load("next.html");
      // With interception off, the load goes through without asking, so the count stays at three.
      Assert.Equal(3, engine.Record.FindAll(line => line.StartsWith("URLRequest ")).Count);
    }

    [Fact]
    public void Arranging_ShowsMovesResizesRoutesTouches_AndDestroys()
    {
      var engine = new Engine();
      View view = engine.CreateView();
      view.SetShow(false);
      view.Move(5, 6);
      view.Resize(320, 200);
      Assert.Equal(new object[] { false, 320, 200 }, new object[] { view.IsShowing(), view.GetWidth(), view.GetHeight() });
      Assert.Contains("Info Move 5,6", engine.Record);

      // Under the default VIS_TakeAll the view takes the touch, so it is logged but not passed on.
      // After VIS_Transparent the next touch reaches the listener, with the Ended phase as 3.
      Engine.StandIn_Touch(View.getCPtr(view), 1, (int)ViewListenerBase.TouchEventPhase.TEP_Began, 7, 8);
      view.SetInputState(ViewInputState.VIS_Transparent);
      Assert.Equal(ViewInputState.VIS_Transparent, view.GetInputState());
      Engine.StandIn_Touch(View.getCPtr(view), 2, (int)ViewListenerBase.TouchEventPhase.TEP_Ended, 9, 9);
      Assert.Contains("Info Touch 1 0 7,8", engine.Record);
      Assert.Contains("NewTouchEvent 2 3 9,9", engine.Record);
      Assert.DoesNotContain("NewTouchEvent 1 0 7,8", engine.Record);

      engine.Record.Clear();
      view.Destroy();
      Assert.Equal(new[] { "BindingsReleased index.html", "Release" }, engine.Record);
      // A call on a destroyed view is reported through the log handler's Assert, the third line
      // after the two release lines.
      view.GetWidth();
      Assert.StartsWith("Assert ", engine.Record[2]);
    }

    [Fact]
    public void ScriptsAndPageMessages_CrossBetweenGameAndPage()
    {
      var engine = new Engine();
      View view = engine.CreateView();
      view.ExecuteScript("document.title = 'x'");
      Engine.StandIn_PageMessage(View.getCPtr(view), (int)ViewListenerBase.MessageLevel.ML_WARNING, "careful", 14);
      Engine.StandIn_PageDialog(View.getCPtr(view), (int)ViewListenerBase.JavaScriptMessageType.JSMT_Prompt, "Name?", "Ann");
      // The prompt arrives as type 2, the message source is the current page, index.html, and the
      // key state and character are logged as given.
      view.DispatchKeyEventInternal(1, 65);

      Assert.Contains("Info ExecuteScript document.title = 'x'", engine.Record);
      Assert.Contains("ScriptMessage ML_WARNING careful index.html:14", engine.Record);
      Assert.Contains("JavaScriptMessage 2 Name? Ann index.html", engine.Record);
      Assert.Contains("Info Key 1 65", engine.Record);
    }
  }
}
