/*
 * Wraps a native error record holding an error code and a message. Each property reads or writes
 * the native field through the iOS interop class when PlatformDetector.IsMac is true, and through
 * the Android one otherwise. The public constructor allocates a new record that the wrapper owns
 * and deletes on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{
		namespace Mobile
		{
			
			public class ViewError : IDisposable
			{
				private HandleRef swigCPtr;
				protected bool swigCMemOwn;
				
				internal ViewError(IntPtr cPtr, bool cMemoryOwn)
				{
					swigCMemOwn = cMemoryOwn;
					swigCPtr = new HandleRef(this, cPtr);
				}
				
				/// <summary>
				/// Passes true as ownership, so Dispose deletes the record this constructor
				/// allocated.
				/// </summary>
				public ViewError() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_ViewError() : LansaNix_NativePINVOKE_Android.new_ViewError(), true)
				{
				}
				
				internal static HandleRef getCPtr(ViewError obj)
				{
					return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
				}
				
				~ViewError()
				{
					Dispose();
				}
				
				/// <summary>
				/// The native delete happens only while the handle is non-zero and owned; the
				/// handle is then zeroed, so repeated calls do nothing more.
				/// </summary>
				public virtual void Dispose()
				{
					lock (this)
					{
						if (swigCPtr.Handle != IntPtr.Zero)
						{
							if (swigCMemOwn)
							{
								swigCMemOwn = false;
								if(PlatformDetector.IsMac)
									LansaNix_NativePINVOKE_iOS.delete_ViewError(swigCPtr);
								else
									LansaNix_NativePINVOKE_Android.delete_ViewError(swigCPtr);
							}
							swigCPtr = new HandleRef(null, IntPtr.Zero);
						}
						GC.SuppressFinalize(this);
					}
				}
				
				public ViewErrorType ErrorCode
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewError_ErrorCode_set(swigCPtr, (int)value);
						else
							LansaNix_NativePINVOKE_Android.ViewError_ErrorCode_set(swigCPtr, (int) value);
					}
					get
					{
						// The stored int is cast back to ViewErrorType without a range check.
						ViewErrorType ret = (ViewErrorType)(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewError_ErrorCode_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewError_ErrorCode_get(swigCPtr));
						return ret;
					}
				}
				
				public string Error
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewError_Error_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewError_Error_set(swigCPtr, value);
					}
					get
					{
						// Unlike View's path getters, the native call returns the string directly,
						// with no CreateWString step.
						string ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewError_Error_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewError_Error_get(swigCPtr);
						return ret;
					}
				}
			}
		}
}
