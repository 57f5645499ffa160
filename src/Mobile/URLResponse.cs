/*
 * Wraps a native object through which a URL request is answered by allowing it, denying it or
 * redirecting it to a new URL. Instances come only from existing native pointers, and Dispose
 * deletes the native object only when the wrapper owns it.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class URLResponse : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal URLResponse(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(URLResponse obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~URLResponse() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_URLResponse(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_URLResponse(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// Each answer is forwarded straight to native code; this wrapper does not track which one was
    /// sent, so what happens when more than one is called is up to native code.
    /// </summary>
    public virtual void AllowRequest() {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.URLResponse_AllowRequest(swigCPtr);
        else
            LansaNix_NativePINVOKE_Android.URLResponse_AllowRequest(swigCPtr);
    }

    public virtual void DenyRequest() {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.URLResponse_DenyRequest(swigCPtr);
        else
            LansaNix_NativePINVOKE_Android.URLResponse_DenyRequest(swigCPtr);
    }

    /// <summary>
    /// newURL is passed on without any check here.
    /// </summary>
    public virtual void RedirectRequest(string newURL) {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.URLResponse_RedirectRequest(swigCPtr, newURL);
        else
            LansaNix_NativePINVOKE_Android.URLResponse_RedirectRequest(swigCPtr, newURL);
    }

  }
}
