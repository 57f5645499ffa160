/*
 * Routes native log output and assertion messages to managed code. Construction creates the native
 * handler, registers the object in a static map keyed by its native pointer and connects two
 * callbacks. Static callbacks look the wrapper up by id and call WriteLog or Assert, whose base
 * versions discard the message. Dispose deletes the native object when owned and removes the map
 * and UnmanagedReference entries.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class ILogHandler : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal ILogHandler(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public ILogHandler() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_ILogHandler() : LansaNix_NativePINVOKE_Android.new_ILogHandler(), true) {
      SwigDirectorConnect();
    UnmanagedReference.Register(swigCPtr);
    }

    internal static HandleRef getCPtr(ILogHandler obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~ILogHandler() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_ILogHandler(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_ILogHandler(swigCPtr);
          }
          Instances.Remove(swigCPtr.Handle);
          UnmanagedReference.Unregister(this);
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// length comes from native code unchanged alongside message; the base implementation ignores
    /// both.
    /// </summary>
    public virtual void WriteLog(Severity severity, string message, uint length) {
    }

    public virtual void Assert(string message) {
    }

    /// <summary>
    /// Severity crosses the boundary as an int and is cast back to the Severity enum in
    /// SwigDirectorWriteLog.
    /// </summary>
    internal delegate void SwigDelegate_WriteLog(int severity, string message, uint length, IntPtr id);
    internal delegate void SwigDelegate_Assert(string message, IntPtr id);

    /// <summary>
    /// Strong references here keep each registered handler alive until Dispose removes it.
    /// </summary>
    private static System.Collections.Generic.Dictionary<IntPtr, ILogHandler> Instances = new System.Collections.Generic.Dictionary<IntPtr, ILogHandler>();
        private SwigDelegate_WriteLog swigDelegate0;
    private SwigDelegate_Assert swigDelegate1;

    private void SwigDirectorConnect() {
      Instances[swigCPtr.Handle] = this;
      swigDelegate0 = new SwigDelegate_WriteLog(SwigDirectorWriteLog);
      swigDelegate1 = new SwigDelegate_Assert(SwigDirectorAssert);

      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.ILogHandler_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
        else
            LansaNix_NativePINVOKE_Android.ILogHandler_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
    }

    private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
      System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
      bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ILogHandler));
      return hasDerivedMethod;
    }

    private static Type[] swigMethodTypes0 = new Type[] { typeof(Severity), typeof(string), typeof(uint) };
    [MonoPInvokeCallback(typeof(SwigDelegate_WriteLog))]
    private static void SwigDirectorWriteLog(int severity, string message, uint length, IntPtr id) {
      // The cast does not validate the int, so a value with no matching Severity member still
      // arrives typed as Severity.
      Instances[id].WriteLog((Severity)severity, message, length);
    }

    private static Type[] swigMethodTypes1 = new Type[] { typeof(string) };
    [MonoPInvokeCallback(typeof(SwigDelegate_Assert))]
    private static void SwigDirectorAssert(string message, IntPtr id) {
      // Like the other callbacks, this throws KeyNotFoundException when id has no entry in
      // Instances, for example after Dispose.
      Instances[id].Assert(message);
    }
  }
}
