/*
 * Holds view settings in a native record: show-immediately flag, initial input state, width,
 * height, position, click-through and transparency. Every property getter and setter is a separate
 * native call. Calls go to the iOS interop class when PlatformDetector.IsMac is true and to the
 * Android one otherwise, so values live only in native memory. The public constructor allocates
 * and owns a new record, which Dispose deletes once.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{
		namespace Mobile
		{
			
			public class ViewInfo : IDisposable
			{
				/// <summary>
				/// Pointer to the native record, zeroed by Dispose; after that the properties pass
				/// a zero handle to native code.
				/// </summary>
				private HandleRef swigCPtr;
				protected bool swigCMemOwn;
				
				/// <summary>
				/// Wraps an existing record; with cMemoryOwn false, Dispose drops the pointer
				/// without deleting it.
				/// </summary>
				internal ViewInfo(IntPtr cPtr, bool cMemoryOwn)
				{
					swigCMemOwn = cMemoryOwn;
					swigCPtr = new HandleRef(this, cPtr);
				}
				
				/// <summary>
				/// Allocates a fresh native record and passes true, so this wrapper deletes it on
				/// Dispose.
				/// </summary>
				public ViewInfo() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_ViewInfo() : LansaNix_NativePINVOKE_Android.new_ViewInfo(), true)
				{
				}
				
				/// <summary>
				/// A null wrapper maps to a zero handle.
				/// </summary>
				internal static HandleRef getCPtr(ViewInfo obj)
				{
					return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
				}
				
				/// <summary>
				/// Runs only when Dispose was not called first, since Dispose suppresses
				/// finalization.
				/// </summary>
				~ViewInfo()
				{
					Dispose();
				}
				
				/// <summary>
				/// The lock and the zero-handle check make repeated calls harmless: only the first
				/// call with an owned, non-zero handle deletes the record.
				/// </summary>
				public virtual void Dispose()
				{
					lock (this)
					{
						if (swigCPtr.Handle != IntPtr.Zero)
						{
							if (swigCMemOwn)
							{
								// Cleared before the delete, so a later call cannot delete the
								// same record again even if this delete throws.
								swigCMemOwn = false;
								if(PlatformDetector.IsMac)
									LansaNix_NativePINVOKE_iOS.delete_ViewInfo(swigCPtr);
								else
									LansaNix_NativePINVOKE_Android.delete_ViewInfo(swigCPtr);
							}
							swigCPtr = new HandleRef(null, IntPtr.Zero);
						}
						GC.SuppressFinalize(this);
					}
				}
				
				public bool ShowImmediately
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_ShowImmediately_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_ShowImmediately_set(swigCPtr, value);
					}
					get
					{
						bool ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_ShowImmediately_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_ShowImmediately_get(swigCPtr);
						return ret;
					}
				}
				
				public ViewInputState InitialInputState
				{
					set
					{
						// The enum is stored natively as its int value, and the getter casts it
						// back without a range check.
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_InitialInputState_set(swigCPtr, (int)value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_InitialInputState_set(swigCPtr, (int)value);
					}
					get
					{
						ViewInputState ret = (ViewInputState)(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_InitialInputState_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_InitialInputState_get(swigCPtr));
						return ret;
					}
				}
				
				/// <summary>
				/// Signed here, unlike the unsigned values View.Move and View.Resize take, so a
				/// negative width can be stored; no check is made on this side.
				/// </summary>
				public int Width
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_Width_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_Width_set(swigCPtr, value);
					}
					get
					{
						int ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_Width_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_Width_get(swigCPtr);
						return ret;
					}
				}
				
				public int Height
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_Height_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_Height_set(swigCPtr, value);
					}
					get
					{
						int ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_Height_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_Height_get(swigCPtr);
						return ret;
					}
				}
				
				public int X
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_X_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_X_set(swigCPtr, value);
					}
					get
					{
						int ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_X_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_X_get(swigCPtr);
						return ret;
					}
				}
				
				public int Y
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_Y_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_Y_set(swigCPtr, value);
					}
					get
					{
						int ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_Y_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_Y_get(swigCPtr);
						return ret;
					}
				}
				
				public bool SupportClickThrough
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_SupportClickThrough_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_SupportClickThrough_set(swigCPtr, value);
					}
					get
					{
						bool ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_SupportClickThrough_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_SupportClickThrough_get(swigCPtr);
						return ret;
					}
				}
				
				public bool IsTransparent
				{
					set
					{
						if(PlatformDetector.IsMac)
							LansaNix_NativePINVOKE_iOS.ViewInfo_IsTransparent_set(swigCPtr, value);
						else
							LansaNix_NativePINVOKE_Android.ViewInfo_IsTransparent_set(swigCPtr, value);
					}
					get
					{
						bool ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewInfo_IsTransparent_get(swigCPtr) : LansaNix_NativePINVOKE_Android.ViewInfo_IsTransparent_get(swigCPtr);
						return ret;
					}
				}
			}
		}
}
