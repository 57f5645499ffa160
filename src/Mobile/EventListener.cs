/*
 * Lets managed subclasses receive native system events. The public constructor creates a native
 * listener, registers this object in a static map keyed by its native pointer, and hands native
 * code three delegates. When native code fires SystemReady, OnError or a keyboard visibility
 * change, a static callback looks up the wrapper by the id it receives and calls the matching
 * virtual method, whose base versions do nothing. Dispose deletes the native listener if owned,
 * removes the map entry and unregisters the object from UnmanagedReference.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class EventListener : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    /// <summary>
    /// Used for pointers that already exist; unlike the public constructor it neither connects
    /// callbacks nor adds the object to Instances, so a native event for such a pointer would find
    /// no entry there.
    /// </summary>
    internal EventListener(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// SwigDirectorConnect must run after the chained constructor has stored the native pointer,
    /// because it keys Instances by that handle.
    /// </summary>
    public EventListener() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_EventListener() : LansaNix_NativePINVOKE_Android.new_EventListener(), true) {
      SwigDirectorConnect();
    UnmanagedReference.Register(swigCPtr);
    }

    internal static HandleRef getCPtr(EventListener obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~EventListener() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_EventListener(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_EventListener(swigCPtr);
          }
          // Instances holds a strong reference, so an object made by the public constructor stays
          // reachable until this line removes it, and its finalizer cannot run before Dispose.
          Instances.Remove(swigCPtr.Handle);
          UnmanagedReference.Unregister(this);
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// The base handlers are empty; override them in a subclass to act on the events.
    /// </summary>
    public virtual void SystemReady() {
    }

    public virtual void OnError(SystemError arg0) {
    }

    public virtual void OnSoftwareKeyboardVisibilityChanged(bool visible) {
    }

    internal delegate void SwigDelegate_SystemReady(IntPtr id);
    internal delegate void SwigDelegate_OnError(IntPtr arg0, IntPtr id);
    internal delegate void SwigDelegate_OnSoftwareKeyboardVisibilityChanged(bool visible, IntPtr id);

    /// <summary>
    /// Maps a native pointer to its wrapper; the static callbacks below depend on it because native
    /// code passes back only that pointer as id.
    /// </summary>
    private static System.Collections.Generic.Dictionary<IntPtr, EventListener> Instances = new System.Collections.Generic.Dictionary<IntPtr, EventListener>();
        /// <summary>
        /// Kept in fields so the delegates live as long as this object, while native code holds
        /// only function pointers made from them.
        /// </summary>
        private SwigDelegate_SystemReady swigDelegate0;
    private SwigDelegate_OnError swigDelegate1;
    private SwigDelegate_OnSoftwareKeyboardVisibilityChanged swigDelegate2;

    private void SwigDirectorConnect() {
      Instances[swigCPtr.Handle] = this;
      swigDelegate0 = new SwigDelegate_SystemReady(SwigDirectorSystemReady);
      swigDelegate1 = new SwigDelegate_OnError(SwigDirectorOnError);
      swigDelegate2 = new SwigDelegate_OnSoftwareKeyboardVisibilityChanged(SwigDirectorOnSoftwareKeyboardVisibilityChanged);

      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.EventListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2);
        else
            LansaNix_NativePINVOKE_Android.EventListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2);
    }

    private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
      System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
      bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(EventListener));
      return hasDerivedMethod;
    }

    private static Type[] swigMethodTypes0 = new Type[] {  };
    [MonoPInvokeCallback(typeof(SwigDelegate_SystemReady))]
    private static void SwigDirectorSystemReady(IntPtr id) {
      // Indexing throws KeyNotFoundException if id was never registered or has already been
      // removed by Dispose.
      Instances[id].SystemReady();
    }

    private static Type[] swigMethodTypes1 = new Type[] { typeof(SystemError) };
    [MonoPInvokeCallback(typeof(SwigDelegate_OnError))]
    private static void SwigDirectorOnError(IntPtr arg0, IntPtr id) {
      // The error is wrapped without ownership, so disposing the wrapper never deletes the native
      // error object.
      Instances[id].OnError(new SystemError(arg0, false));
    }

    private static Type[] swigMethodTypes2 = new Type[] { typeof(bool) };
    [MonoPInvokeCallback(typeof(SwigDelegate_OnSoftwareKeyboardVisibilityChanged))]
    private static void SwigDirectorOnSoftwareKeyboardVisibilityChanged(bool visible, IntPtr id) {
      Instances[id].OnSoftwareKeyboardVisibilityChanged(visible);
    }
  }
}
