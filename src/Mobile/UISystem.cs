/*
 * Drives a native UI system through a handle obtained elsewhere, since there is no public
 * constructor. Update advances it, CreateView builds a view from a ViewInfo, a path and a
 * listener, and Uninitialize reports its outcome as a bool. Each call picks the iOS or Android
 * entry point by PlatformDetector.IsMac.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class UISystem : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal UISystem(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(UISystem obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~UISystem() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_UISystem(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_UISystem(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// The bool comes straight from the native call; this wrapper does not change its own state on
    /// either result, so Dispose is still needed to free an owned handle.
    /// </summary>
    public virtual bool Uninitialize() {
      bool ret = (PlatformDetector.IsMac) ? LansaNix_NativePINVOKE_iOS.UISystem_Uninitialize(swigCPtr) :
        LansaNix_NativePINVOKE_Android.UISystem_Uninitialize(swigCPtr);
      return ret;
    }

    public virtual void Update() {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.UISystem_Update(swigCPtr);
        else
            LansaNix_NativePINVOKE_Android.UISystem_Update(swigCPtr);
    }

    /// <summary>
    /// A null info or listener is passed as a zero pointer by its getCPtr method rather than
    /// throwing here.
    /// </summary>
    public virtual void CreateView(ViewInfo info, string path, ViewListenerBase listener) {
      if (PlatformDetector.IsMac)
        LansaNix_NativePINVOKE_iOS.UISystem_CreateView(swigCPtr, ViewInfo.getCPtr(info), path, ViewListenerBase.getCPtr(listener));
        else
            LansaNix_NativePINVOKE_Android.UISystem_CreateView(swigCPtr, ViewInfo.getCPtr(info), path, ViewListenerBase.getCPtr(listener));
      // After the native call returns, any exception stored in the platform's pending slot is
      // retrieved and thrown, so failures in view creation surface as managed exceptions from
      // CreateView.
      if (PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.SWIGPendingException.Pending : LansaNix_NativePINVOKE_Android.SWIGPendingException.Pending) throw (PlatformDetector.IsMac ?
          LansaNix_NativePINVOKE_iOS.SWIGPendingException.Retrieve() : LansaNix_NativePINVOKE_Android.SWIGPendingException.Retrieve());
    }

  }
}
