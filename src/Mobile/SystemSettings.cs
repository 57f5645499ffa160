/*
 * Owns a native settings object created by the public constructor and freed by Dispose or the
 * finalizer; no settings are exposed as members, so the wrapper is handed to native calls by
 * pointer through getCPtr.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class SystemSettings : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal SystemSettings(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public SystemSettings() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_SystemSettings() : LansaNix_NativePINVOKE_Android.new_SystemSettings(), true) {
    }

    internal static HandleRef getCPtr(SystemSettings obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~SystemSettings() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          // Wrappers made from an existing pointer with cMemoryOwn false skip the delete and only
          // clear the handle.
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_SystemSettings(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_SystemSettings(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }
  }
}
