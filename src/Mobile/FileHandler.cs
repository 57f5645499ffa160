/*
 * Lets a managed subclass serve file reads requested by native code. The public constructor
 * creates the native handler, records this object in a static map keyed by its pointer and
 * connects one callback. When native code asks for a file, the static callback finds the wrapper
 * by id and calls ReadFile with the URL and a response object. Dispose deletes the native handler
 * if owned and drops the map entry and the UnmanagedReference registration.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class FileHandler : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal FileHandler(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public FileHandler() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_FileHandler() : LansaNix_NativePINVOKE_Android.new_FileHandler(), true) {
      SwigDirectorConnect();
    UnmanagedReference.Register(swigCPtr);
    }

    internal static HandleRef getCPtr(FileHandler obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~FileHandler() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_FileHandler(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_FileHandler(swigCPtr);
          }
          Instances.Remove(swigCPtr.Handle);
          UnmanagedReference.Unregister(this);
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// The base version ignores the request; an override answers through response, for example with
    /// ResourceResponse.SignalSuccess or SignalFailure, and must allow for response being null when
    /// native code passed a zero pointer.
    /// </summary>
    public virtual void ReadFile(string url, ResourceResponse response) {
    }

    internal delegate void SwigDelegate_ReadFile(string url, IntPtr response, IntPtr id);

    private static System.Collections.Generic.Dictionary<IntPtr, FileHandler> Instances = new System.Collections.Generic.Dictionary<IntPtr, FileHandler>();
        /// <summary>
        /// Held in a field so the delegate is not collected while native code can still call it.
        /// </summary>
        private SwigDelegate_ReadFile swigDelegate0;

    private void SwigDirectorConnect() {
      // The entry has to exist before connecting, since the callback finds this object only
      // through Instances.
      Instances[swigCPtr.Handle] = this;
      swigDelegate0 = new SwigDelegate_ReadFile(SwigDirectorReadFile);

      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.FileHandler_director_connect(swigCPtr, swigDelegate0);
        else
            LansaNix_NativePINVOKE_Android.FileHandler_director_connect(swigCPtr, swigDelegate0);
    }

    private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
      System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
      bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(FileHandler));
      return hasDerivedMethod;
    }

    private static Type[] swigMethodTypes0 = new Type[] { typeof(string), typeof(ResourceResponse) };
    [MonoPInvokeCallback(typeof(SwigDelegate_ReadFile))]
    private static void SwigDirectorReadFile(string url, IntPtr response, IntPtr id) {
      // A zero response pointer becomes null; otherwise the wrapper does not own the native
      // response, so disposing it leaves the native object alive.
      Instances[id].ReadFile(url, response == IntPtr.Zero ? null : new ResourceResponse(response, false));
    }
  }
}
