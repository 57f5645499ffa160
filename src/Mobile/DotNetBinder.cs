/*
 * Wraps a native binder object behind a handle and forwards event and result payloads and
 * binding-lifecycle callbacks to native code. Each call picks the iOS entry points when
 * PlatformDetector.IsMac is true and the Android ones otherwise. The handle is set once in the
 * constructor and cleared by Dispose, which deletes the native object only when this wrapper owns
 * it.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  internal class DotNetBinder : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    /// <summary>
    /// cMemoryOwn says whether Dispose must delete the native object; pass false for pointers whose
    /// lifetime the native side manages.
    /// </summary>
    internal DotNetBinder(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(DotNetBinder obj) {
      // A null wrapper maps to a zero handle, so native calls receive a null pointer instead of
      // this method throwing.
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~DotNetBinder() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            // Clearing the owner flag before deleting means a second Dispose, such as the
            // finalizer after an explicit call, cannot delete twice; the zeroed handle below also
            // short-circuits later calls.
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_DotNetBinder(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_DotNetBinder(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        // Runs even when the handle was already zero, so a disposed object is not finalized again.
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Native code uses this signature to report that bindings for a frame are ready or released;
    /// isMainFrame arrives as an int rather than a bool.
    /// </summary>
    public delegate void BindingsCallback(uint binderId, int frameId, int isMainFrame);

    public virtual void RawEvent(string name, uint arguments, uint size, byte[] data) {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.DotNetBinder_RawEvent(swigCPtr, name, arguments, size, data);
        else
            LansaNix_NativePINVOKE_Android.DotNetBinder_RawEvent(swigCPtr, name, arguments, size, data);
    }

    public virtual void RawResult(uint size, byte[] data) {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.DotNetBinder_RawResult(swigCPtr, size, data);
        else
            LansaNix_NativePINVOKE_Android.DotNetBinder_RawResult(swigCPtr, size, data);
    }

    /// <summary>
    /// Only the delegate's function pointer reaches native code and this wrapper stores no
    /// reference to callback, so the caller must keep it referenced for as long as native code may
    /// invoke it.
    /// </summary>
    public virtual void SetBindingsReadyCallback(BindingsCallback callback, uint binderId) {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.DotNetBinder_SetBindingsReadyCallback(swigCPtr, callback, binderId);
        else
            LansaNix_NativePINVOKE_Android.DotNetBinder_SetBindingsReadyCallback(swigCPtr, callback, binderId);
    }

    public virtual void SetBindingsReleasedCallback(BindingsCallback callback, uint binderId) {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.DotNetBinder_SetBindingsReleasedCallback(swigCPtr, callback, binderId);
        else
            LansaNix_NativePINVOKE_Android.DotNetBinder_SetBindingsReleasedCallback(swigCPtr, callback, binderId);
    }

  }
}
