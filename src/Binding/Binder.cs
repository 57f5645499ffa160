namespace LansaNix.Binding
{
  using LansaNix.Mobile;
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Holds one view's handlers for calls and events from the page, and the engine's way back to it.
  /// </summary>
  internal class Binder : IDisposable
  {
    internal struct RegisterResult
    {
      internal ManagedCallbackAOT thunk;
      internal int id;
    }

    /// <summary>
    /// A handler registered under this name is generic: the engine hands it every call and event
    /// that no handler holds by name, the name first.
    /// </summary>
    internal const string GenericName = "*";

    private static readonly Dictionary<uint, Binder> Binders = new Dictionary<uint, Binder>();
    private static readonly ManagedCallbackAOT Thunk = Call;
    private static readonly DotNetBinder.BindingsCallback ReadyCallback = BindingsReady;
    private static readonly DotNetBinder.BindingsCallback ReleasedCallback = BindingsReleased;

    private View View;
    private uint Id;
    private int LastCallbackId;
    private Dictionary<int, ManagedCallback> Callbacks = new Dictionary<int, ManagedCallback>();

    internal DotNetBinder RawBinder { get; private set; }

    internal Binder(View view)
    {
      View = view;
      Id = view.GetId();
      RawBinder = view.GetBinder();
      RawBinder.SetBindingsReadyCallback(ReadyCallback, Id);
      RawBinder.SetBindingsReleasedCallback(ReleasedCallback, Id);
      lock (Binders)
      {
        Binders[Id] = this;
      }
    }

    internal RegisterResult Register(string name, Delegate handler)
    {
      ManagedCallback callback = (name == GenericName) ? (ManagedCallback)new GenericInvoker(this, handler).Invoke : new Invoker(this, handler).Invoke;
      RegisterResult result;
      result.thunk = Thunk;
      result.id = ++LastCallbackId;
      lock (Binders)
      {
        Callbacks[result.id] = callback;
      }
      return result;
    }

    internal Importer GetImporter(IntPtr data)
    {
      byte[] bytes = new byte[Marshal.ReadInt64(data)];
      Marshal.Copy(data, bytes, 0, bytes.Length);
      return new Importer(new BlobReader(bytes));
    }

    internal Exporter GetExporter()
    {
      return new Exporter();
    }

    internal void InvalidArgument(ScriptCallErrorType error, string message)
    {
      View.SetScriptError(error, message);
    }

    public void Dispose()
    {
      lock (Binders)
      {
        Binder registered;
        if (Binders.TryGetValue(Id, out registered) && registered == this)
        {
          Binders.Remove(Id);
        }
        Callbacks.Clear();
      }
    }

    [MonoPInvokeCallback(typeof(ManagedCallbackAOT))]
    private static void Call(uint binderId, int callbackId, IntPtr data, double id)
    {
      ManagedCallback callback;
      lock (Binders)
      {
        callback = Binders[binderId].Callbacks[callbackId];
      }
      callback(data, id);
    }

    [MonoPInvokeCallback(typeof(DotNetBinder.BindingsCallback))]
    private static void BindingsReady(uint binderId, int frameId, int isMainFrame)
    {
      // Handlers reach the engine as they are bound, so nothing waits for a page's bindings.
    }

    /// <summary>
    /// The engine forgets a page's handlers when its main frame releases them, and so does the
    /// Binder.
    /// </summary>
    [MonoPInvokeCallback(typeof(DotNetBinder.BindingsCallback))]
    private static void BindingsReleased(uint binderId, int frameId, int isMainFrame)
    {
      Binder binder;
      lock (Binders)
      {
        if (isMainFrame != 0 && Binders.TryGetValue(binderId, out binder))
        {
          binder.Callbacks.Clear();
        }
      }
    }
  }
}
