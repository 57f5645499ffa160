/*
 * Wraps a native response object through which a file read is answered: GetBuffer returns native
 * memory to fill, and SignalSuccess or SignalFailure reports the outcome. There is no public
 * constructor, so instances come from native pointers, such as the ones FileHandler passes to
 * ReadFile without ownership.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class ResourceResponse : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal ResourceResponse(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(ResourceResponse obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~ResourceResponse() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          // Wrappers built without ownership, as in FileHandler's callback, skip the delete and
          // only clear their handle.
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_ResourceResponse(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_ResourceResponse(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Returns the native pointer obtained for the requested size; this wrapper keeps no record of
    /// it and never frees it.
    /// </summary>
    public virtual IntPtr GetBuffer(uint size) {
      IntPtr ret = (PlatformDetector.IsMac) ? LansaNix_NativePINVOKE_iOS.ResourceResponse_GetBuffer(swigCPtr, size) :
        LansaNix_NativePINVOKE_Android.ResourceResponse_GetBuffer(swigCPtr, size);
      return ret;
    }

    public virtual void SignalSuccess() {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.ResourceResponse_SignalSuccess(swigCPtr);
        else
            LansaNix_NativePINVOKE_Android.ResourceResponse_SignalSuccess(swigCPtr);
    }

    public virtual void SignalFailure() {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.ResourceResponse_SignalFailure(swigCPtr);
        else
            LansaNix_NativePINVOKE_Android.ResourceResponse_SignalFailure(swigCPtr);
    }

  }
}
