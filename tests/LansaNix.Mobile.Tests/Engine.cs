/*
 * Builds a UI system through StandIn_NewUISystem, which takes no licence key, and wires a
 * ViewListener whose handlers each append one line to Record. The system listener and the log
 * handler write to Record too, and the file handler serves pages from Pages. Tests drive the page
 * and device side through the StandIn_ entries and assert on Record, View and Arguments. View is
 * set only by the ViewCreated handler, so CreateView returns whatever view that handler last
 * stored. The assembly attribute makes the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using LansaNix.Binding;
using LansaNix.Mobile.Binding;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LansaNix.Mobile.Tests
{
  /// <summary>
  /// A system on the engine stand-in, behind its licence, with listeners that write what they get
  /// into Record, and the page's and the device's part of the stand-in.
  /// </summary>
  sealed class Engine
  {
    const string Library = "LansaNix_Native";
    [DllImport(Library)] static extern IntPtr StandIn_NewUISystem(HandleRef listener, int logSeverity, HandleRef logHandler, HandleRef fileHandler);
    [DllImport(Library)] static extern void StandIn_PageCall(HandleRef view, string name, double requestId, uint argumentCount, uint size, byte[] data);
    /// <summary>
    /// Called with null and 0 it only reports the size, which Received uses for its first pass.
    /// </summary>
    [DllImport(Library)] static extern uint StandIn_PageReceived(HandleRef view, byte[] buffer, uint capacity);
    [DllImport(Library)] internal static extern void StandIn_Touch(HandleRef view, int finger, int phase, int x, int y);
    [DllImport(Library)] internal static extern void StandIn_PageMessage(HandleRef view, int level, string message, int line);
    [DllImport(Library)] internal static extern void StandIn_PageDialog(HandleRef view, int type, string message, string defaultPrompt);
    [DllImport(Library)] internal static extern void StandIn_Keyboard(HandleRef system, bool visible);

    /// <summary>
    /// Holds lines in arrival order from every listener and handler; several tests compare it
    /// exactly, so one extra or missing line fails them.
    /// </summary>
    internal readonly List<string> Record = new List<string>();
    /// <summary>
    /// The UTF-8 lengths matter: the index page is 12 bytes and the next page 11, the figures the
    /// load log lines show.
    /// </summary>
    internal readonly Dictionary<string, string> Pages = new Dictionary<string, string> {
      { "index.html", "<p>index</p>" }, { "next.html", "<p>next</p>" }, { "last.html", "<p>last</p>" } };
    internal readonly UISystem System;
    internal readonly ViewListener Listener = new ViewListener();
    internal View View;
    internal CallbackArguments Arguments;
    /// <summary>
    /// Kept in fields so each object whose handle goes to native code stays referenced for as long
    /// as the Engine lives.
    /// </summary>
    readonly Events events;
    readonly Log log;
    readonly Files files;

    internal Engine(Severity severity = Severity.Trace)
    {
      events = new Events(Record);
      log = new Log(Record);
      files = new Files(Pages);
      // getCPtr hands each object's handle to native code. The severity becomes an int, and the
      // log keeps only lines at or above it.
      System = new UISystem(StandIn_NewUISystem(EventListener.getCPtr(events), (int)severity, ILogHandler.getCPtr(log), FileHandler.getCPtr(files)), false);
      // CreateView depends on this firing during System.CreateView; otherwise it returns the
      // previous view or null.
      Listener.ViewCreated += view => View = view;
      Listener.ReleaseEvent += () => Record.Add("Release");
      Listener.FinishLoad += (frame, path, main) => Record.Add("FinishLoad " + path);
      Listener.FailLoad += (frame, path, main, error) => Record.Add("FailLoad " + path + ": " + error);
      Listener.ReadyForBindings += (frame, path, main) => Record.Add("ReadyForBindings " + path);
      Listener.BindingsReleased += (frame, path, main) => Record.Add("BindingsReleased " + path);
      Listener.Error += error => Record.Add("ViewError " + error.ErrorCode);
      Listener.ScriptMessage += (level, message, source, line) => Record.Add("ScriptMessage " + level + " " + message + " " + source + ":" + line);
      Listener.JavaScriptMessage += (message, prompt, url, type) => Record.Add("JavaScriptMessage " + type + " " + message + " " + prompt + " " + url);
      Listener.NewTouchEvent += (finger, phase, x, y) => Record.Add("NewTouchEvent " + finger + " " + phase + " " + x + "," + y);
      // Arguments holds only the latest unhandled callback's values and is overwritten each time.
      Listener.Callback += (name, arguments) => { Record.Add("Callback " + name); Arguments = arguments; };
    }

    internal View CreateView(string path = "index.html", ViewInputState state = ViewInputState.VIS_TakeAll)
    {
      // The info is disposed right after CreateView, yet the view still reports these values, 640
      // by 480, shown at once and transparent; click-through keeps its default, which the view
      // tests read as false.
      using (var info = new ViewInfo { Width = 640, Height = 480, X = 10, Y = 20, ShowImmediately = true, InitialInputState = state, IsTransparent = true })
      {
        System.CreateView(info, path, Listener);
      }
      return View;
    }

    /// <summary>
    /// The page calls (requestId other than 0) or triggers name on the view.
    /// </summary>
    internal void PageCall(string name, double requestId, params object[] arguments)
    {
      // Arguments are exported in order into one buffer, and their count and byte length go along
      // with the bytes.
      var exporter = new Exporter();
      foreach (object argument in arguments)
        exporter.Export(argument);
      StandIn_PageCall(View.getCPtr(View), name, requestId, (uint)arguments.Length, exporter.GetBytesCount(), exporter.GetBytes());
    }

    /// <summary>
    /// The bytes of the last event arguments or call result that reached the page.
    /// </summary>
    internal byte[] Received()
    {
      // Two passes: the first asks only for the size, and the second fills an array of exactly
      // that size.
      var bytes = new byte[StandIn_PageReceived(View.getCPtr(View), null, 0)];
      StandIn_PageReceived(View.getCPtr(View), bytes, (uint)bytes.Length);
      return bytes;
    }

    internal static Importer Reader(byte[] bytes)
    {
      return new Importer(new BlobReader(bytes));
    }

    internal sealed class Events : EventListener
    {
      readonly List<string> record;
      internal Events(List<string> record) { this.record = record; }
      public override void SystemReady() { record.Add("SystemReady"); }
      public override void OnError(SystemError error) { record.Add("SystemError " + error.ErrorCode + " " + error.Error); }
      public override void OnSoftwareKeyboardVisibilityChanged(bool visible) { record.Add("Keyboard " + visible); }
    }

    internal sealed class Log : ILogHandler
    {
      readonly List<string> record;
      internal Log(List<string> record) { this.record = record; }
      /// <summary>
      /// length is ignored; lines read as the severity and then the message, for example "Info Move
      /// 1,2".
      /// </summary>
      public override void WriteLog(Severity severity, string message, uint length) { record.Add(severity + " " + message); }
      public override void Assert(string message) { record.Add("Assert " + message); }
    }

    /// <summary>
    /// Serves the pages it has; any other URL fails, and "silent.html" gets no answer at all.
    /// </summary>
    internal sealed class Files : FileHandler
    {
      readonly Dictionary<string, string> pages;
      internal Files(Dictionary<string, string> pages) { this.pages = pages; }
      public override void ReadFile(string url, ResourceResponse response)
      {
        string page;
        // Neither Signal call is made for silent.html, so that request is left unanswered.
        if (url == "silent.html")
          return;
        if (!pages.TryGetValue(url, out page))
        {
          response.SignalFailure();
          return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(page);
        // GetBuffer is asked for the UTF-8 byte count, not the character count, and exactly that
        // many bytes are copied before SignalSuccess.
        Marshal.Copy(bytes, 0, response.GetBuffer((uint)bytes.Length), bytes.Length);
        response.SignalSuccess();
      }
    }
  }
}
