/*
 * Checks the system's life cycle: licence refusal through both InitializeUISystem overloads,
 * rejection of null settings, readiness and keyboard events, a single successful Uninitialize,
 * release of disposed wrappers, and filtering of log lines by severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

namespace LansaNix.Mobile.Tests
{
  public class SystemTests
  {
    [Fact]
    public void InitializeUISystem_RefusesTheKey_ThroughBothOverloads()
    {
      var record = new List<string>();
      var events = new Engine.Events(record);
      var log = new Engine.Log(record);
      var files = new Engine.Files(new Dictionary<string, string>());

      Assert.Null(LansaNix_Native.InitializeUISystem("ABCD-1234", new SystemSettings(), events, Severity.Info, log, files));
      Assert.Null(LansaNix_Native.InitializeUISystem("ABCD-1234", new SystemSettings(), events, Severity.Info, log, files, null));

      // Each refused call adds two lines, the system error and a log line with the same message,
      // so two calls give four and the second pair repeats the first.
      Assert.Equal(4, record.Count);
      Assert.StartsWith("SystemError SE_InvalidKey ", record[0]);
      Assert.True(record[0].Length > "SystemError SE_InvalidKey ".Length);
      Assert.Equal("Error " + record[0].Substring("SystemError SE_InvalidKey ".Length), record[1]);
      Assert.Equal(record.GetRange(0, 2), record.GetRange(2, 2));
    }

    [Fact]
    public void InitializeUISystem_WithoutSettings_ThrowsArgumentNull()
    {
      var exception = Assert.Throws<ArgumentNullException>(() => LansaNix_Native.InitializeUISystem("key", null, new EventListener(), Severity.Info, new ILogHandler(), new FileHandler()));
      Assert.Equal("settings", exception.ParamName);
    }

    [Fact]
    public void System_IsReadyOnFirstUpdate_TellsTheKeyboard_AndUninitializesOnce()
    {
      var engine = new Engine();
      // SystemReady is recorded only once, although Update runs twice.
      engine.System.Update();
      engine.System.Update();
      Engine.StandIn_Keyboard(UISystem.getCPtr(engine.System), true);
      Assert.Equal(new[] { "SystemReady", "Keyboard True" }, engine.Record);
      engine.CreateView();
      engine.Record.Clear();

      // Uninitialize releases the open view's bindings and the view itself and reports true; a
      // second call gives false and adds no lines.
      Assert.True(engine.System.Uninitialize());
      Assert.False(engine.System.Uninitialize());
      Assert.Equal(new[] { "BindingsReleased index.html", "Release" }, engine.Record);
    }

    /// <summary>
    /// Not inlined, so the wrappers are referenced only from this frame and nothing in the caller
    /// keeps them reachable when GC.Collect runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static WeakReference[] CreateAndDispose()
    {
      var wrappers = new IDisposable[] { new ViewListener(), new ViewListenerBase(), new ILogHandler(), new FileHandler(), new EventListener() };
      foreach (var wrapper in wrappers)
        wrapper.Dispose();
      return wrappers.Select(wrapper => new WeakReference(wrapper)).ToArray();
    }

    [Fact]
    public void DisposedListenersAndHandlers_AreLetGo()
    {
      WeakReference[] wrappers = CreateAndDispose();
      GC.Collect();
      GC.WaitForPendingFinalizers();
      // new bool[5] is five false values, so none of the five disposed wrappers may survive
      // collection.
      Assert.Equal(new bool[5], wrappers.Select(wrapper => wrapper.IsAlive));
    }

    [Fact]
    public void Log_KeepsOnlyLinesAtOrAboveTheSystemsSeverity()
    {
      var quiet = new Engine(Severity.Warning);
      // Move logs at Info, so its line is dropped at Warning and kept at Info.
      quiet.CreateView().Move(1, 2);
      Assert.DoesNotContain(quiet.Record, line => line.StartsWith("Info "));

      var verbose = new Engine(Severity.Info);
      verbose.CreateView().Move(1, 2);
      Assert.Contains("Info Move 1,2", verbose.Record);
    }
  }
}
