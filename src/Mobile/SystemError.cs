/*
 * Wraps a native error record with an error code and a message, read and written through
 * properties that call native getters and setters on each access. The public constructor creates
 * an owned native record, while EventListener wraps errors it receives without ownership.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class SystemError : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal SystemError(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    public SystemError() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_SystemError() : LansaNix_NativePINVOKE_Android.new_SystemError(), true) {
    }

    internal static HandleRef getCPtr(SystemError obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~SystemError() {
      Dispose();
    }

    /// <summary>
    /// A wrapper made without ownership, as in the EventListener error callback, only zeroes its
    /// handle here and leaves the native record alive.
    /// </summary>
    public virtual void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            if (PlatformDetector.IsMac)
              LansaNix_NativePINVOKE_iOS.delete_SystemError(swigCPtr);
            else
              LansaNix_NativePINVOKE_Android.delete_SystemError(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    /// <summary>
    /// The code crosses the boundary as an int; the getter casts it back without checking that it
    /// names a defined SystemErrorType member.
    /// </summary>
    public SystemErrorType ErrorCode {
      set {
        if (PlatformDetector.IsMac)
          LansaNix_NativePINVOKE_iOS.SystemError_ErrorCode_set(swigCPtr, (int)value);
          else
              LansaNix_NativePINVOKE_Android.SystemError_ErrorCode_set(swigCPtr, (int)value);
      }
      get {
        SystemErrorType ret = (SystemErrorType)((PlatformDetector.IsMac) ? LansaNix_NativePINVOKE_iOS.SystemError_ErrorCode_get(swigCPtr) :
          LansaNix_NativePINVOKE_Android.SystemError_ErrorCode_get(swigCPtr));
        return ret;
      } 
    }

    /// <summary>
    /// Like ErrorCode, this property keeps no managed copy; get and set go straight to the native
    /// record.
    /// </summary>
    public string Error {
      set {
        if (PlatformDetector.IsMac)
          LansaNix_NativePINVOKE_iOS.SystemError_Error_set(swigCPtr, value);
          else
              LansaNix_NativePINVOKE_Android.SystemError_Error_set(swigCPtr, value);
      }
      get {
        string ret = (PlatformDetector.IsMac) ? LansaNix_NativePINVOKE_iOS.SystemError_Error_get(swigCPtr) :
          LansaNix_NativePINVOKE_Android.SystemError_Error_get(swigCPtr);
        return ret;
      } 
    }

  }
}
