/*
 * Wraps a native view object in a managed class, and every operation forwards to one of two native
 * interop classes. The class is chosen on each call by PlatformDetector.IsMac: the iOS one when it
 * is true, the Android one otherwise. The native pointer is held in a HandleRef. A Binder created
 * in the constructor turns managed delegates into the thunk and id that BindCall and
 * RegisterForEvent pass to native code. Dispose, called directly or from the finalizer, deletes
 * the native view only when this wrapper owns it, then zeroes the handle and disposes the Binder.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix
{
		namespace Mobile
		{
			using LansaNix.Binding;
			
			public class View : IDisposable
			{
				/// <summary>
				/// Pairing the native pointer with this wrapper in a HandleRef keeps the wrapper
				/// reachable until each interop call that receives it returns. Dispose replaces it
				/// with a zero handle.
				/// </summary>
				private HandleRef swigCPtr;
				/// <summary>
				/// When false, Dispose only drops the pointer and never calls the native delete.
				/// </summary>
				protected bool swigCMemOwn;
				/// <summary>
				/// Built once per view in the constructor, after swigCPtr is set. It yields the
				/// thunk and id used by BindCall and RegisterForEvent, and it is disposed together
				/// with the native handle.
				/// </summary>
				internal Binder Binder;
				
				/// <summary>
				/// Internal, so only library code can wrap an existing native pointer; cMemoryOwn
				/// decides whether Dispose will delete it.
				/// </summary>
				internal View(IntPtr cPtr, bool cMemoryOwn)
				{
					swigCMemOwn = cMemoryOwn;
					swigCPtr = new HandleRef(this, cPtr);
                    Binder = new Binder(this);
				}
				
				/// <summary>
				/// A null view maps to a zero handle, so native calls can receive a missing view
				/// without a separate null check.
				/// </summary>
				internal static HandleRef getCPtr(View obj)
				{
					return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
				}
				
				/// <summary>
				/// Runs only when Dispose was never called, because Dispose suppresses
				/// finalization.
				/// </summary>
				~View()
				{
					Dispose();
				}
				
				/// <summary>
				/// Repeated calls are harmless. The first call that sees a non-zero handle deletes
				/// an owned native view, zeroes the handle and disposes the Binder; later calls
				/// only suppress finalization again. A view wrapped around IntPtr.Zero never
				/// disposes its Binder, because that step sits inside the non-zero check.
				/// </summary>
				public virtual void Dispose()
				{
					lock (this)
					{
						if (swigCPtr.Handle != IntPtr.Zero)
						{
							if (swigCMemOwn)
							{
								// Ownership is cleared before the native delete, so even if the
								// delete throws, a later Dispose will not try to delete the same
								// view again.
								swigCMemOwn = false;
								if(PlatformDetector.IsMac)
									LansaNix_NativePINVOKE_iOS.delete_View(swigCPtr);
								else
									LansaNix_NativePINVOKE_Android.delete_View(swigCPtr);
							}
							swigCPtr = new HandleRef(null, IntPtr.Zero);

                            Binder.Dispose();
						}
						GC.SuppressFinalize(this);
					}
				}
				
				/// <summary>
				/// Binder.Register must run first because it produces the thunk and id that the
				/// native binding receives together with the same name.
				/// </summary>
				public void BindCall(string name, Delegate handler)
				{
					Binder.RegisterResult r = Binder.Register(name, handler);
					BindCallInternal(name, r.thunk, r.id);
				}
				
                /// <summary>
                /// Same registration as BindCall, but the thunk and id go to the native
                /// event-registration entry point instead of the call-binding one.
                /// </summary>
                public void RegisterForEvent(string name, Delegate handler)
				{
					Binder.RegisterResult r = Binder.Register(name, handler);
					RegisterForEventInternal(name, r.thunk, r.id);
				}
				
				/// <summary>
				/// The error enum crosses to native code as its int value.
				/// </summary>
				public void SetScriptError(ScriptCallErrorType error, string message)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_SetScriptError(swigCPtr, (int)error, message);
					else
						LansaNix_NativePINVOKE_Android.View_SetScriptError(swigCPtr, (int)error, message);
				}

				
                
				/// <summary>
				/// Calls the native destroy only. Neither the handle nor the ownership flag
				/// changes, so a later Dispose still deletes an owned native view.
				/// </summary>
				public virtual void Destroy()
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_Destroy(swigCPtr);
					else
						LansaNix_NativePINVOKE_Android.View_Destroy(swigCPtr);
				}
				
				public virtual int GetWidth()
				{
					// Each getter makes a fresh native call; nothing is cached on the managed
					// side.
					int ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetWidth(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetWidth(swigCPtr);
					return ret;
				}
				
				public virtual int GetHeight()
				{
					int ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetHeight(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetHeight(swigCPtr);
					return ret;
				}
				
				public virtual void SetShow(bool show)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_SetShow(swigCPtr, show);
					else
						LansaNix_NativePINVOKE_Android.View_SetShow(swigCPtr, show);
				}
				
				public virtual bool IsShowing()
				{
					bool ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_IsShowing(swigCPtr) : LansaNix_NativePINVOKE_Android.View_IsShowing(swigCPtr);
					return ret;
				}
				
				/// <summary>
				/// Coordinates are unsigned, so negative positions cannot be passed through this
				/// method.
				/// </summary>
				public virtual void Move(uint x, uint y)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_Move(swigCPtr, x, y);
					else
						LansaNix_NativePINVOKE_Android.View_Move(swigCPtr, x, y);
				}
				
				public virtual void Resize(uint width, uint height)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_Resize(swigCPtr, width, height);
					else
						LansaNix_NativePINVOKE_Android.View_Resize(swigCPtr, width, height);
				}
				
				public virtual bool IsTransparent()
				{
					bool ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_IsTransparent(swigCPtr) : LansaNix_NativePINVOKE_Android.View_IsTransparent(swigCPtr);
					return ret;
				}
				
				public virtual bool SupportsClickThrough()
				{
					bool ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_SupportsClickThrough(swigCPtr) : LansaNix_NativePINVOKE_Android.View_SupportsClickThrough(swigCPtr);
					return ret;
				}
				
				public virtual void Load(string path)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_Load(swigCPtr, path);
					else
						LansaNix_NativePINVOKE_Android.View_Load(swigCPtr, path);
				}
				
				public virtual void Reload(bool ignoreCache)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_Reload(swigCPtr, ignoreCache);
					else
						LansaNix_NativePINVOKE_Android.View_Reload(swigCPtr, ignoreCache);
				}
				
				public virtual bool HasLoadedEverything()
				{
					bool ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_HasLoadedEverything(swigCPtr) : LansaNix_NativePINVOKE_Android.View_HasLoadedEverything(swigCPtr);
					return ret;
				}
				
				/// <summary>
				/// The native call returns a pointer to a wide string, which the same platform's
				/// SWIGWStringHelper.CreateWString turns into a managed string. The three path
				/// getters below use the same two steps.
				/// </summary>
				public virtual string GetCurentViewPath()
				{
					IntPtr tmp = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetCurentViewPath(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetCurentViewPath(swigCPtr);
					string ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.SWIGWStringHelper.CreateWString(tmp) : LansaNix_NativePINVOKE_Android.SWIGWStringHelper.CreateWString(tmp);
					return ret;
				}
				
				public virtual string GetLastRequestedPath()
				{
					IntPtr tmp = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetLastRequestedPath(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetLastRequestedPath(swigCPtr);
					string ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.SWIGWStringHelper.CreateWString(tmp) : LansaNix_NativePINVOKE_Android.SWIGWStringHelper.CreateWString(tmp);
					return ret;
				}
				
				public virtual string GetLastLoadedPath()
				{
					IntPtr tmp = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetLastLoadedPath(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetLastLoadedPath(swigCPtr);
					string ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.SWIGWStringHelper.CreateWString(tmp) : LansaNix_NativePINVOKE_Android.SWIGWStringHelper.CreateWString(tmp);
					return ret;
				}
				
				public virtual string GetLastFailedPath()
				{
					IntPtr tmp = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetLastFailedPath(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetLastFailedPath(swigCPtr);
					string ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.SWIGWStringHelper.CreateWString(tmp) : LansaNix_NativePINVOKE_Android.SWIGWStringHelper.CreateWString(tmp);
					return ret;
				}
				
				public virtual uint GetId()
				{
					uint ret = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetId(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetId(swigCPtr);
					return ret;
				}
				
				public virtual void ExecuteScript(string script)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_ExecuteScript(swigCPtr, script);
					else
						LansaNix_NativePINVOKE_Android.View_ExecuteScript(swigCPtr, script);
				}
				
				public virtual void InterceptURLRequests(bool intercept)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_InterceptURLRequests(swigCPtr, intercept);
					else
						LansaNix_NativePINVOKE_Android.View_InterceptURLRequests(swigCPtr, intercept);
				}

				public virtual void GoBack()
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_GoBack(swigCPtr);
					else
						LansaNix_NativePINVOKE_Android.View_GoBack(swigCPtr);
				}
				
				public virtual void GoForward()
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_GoForward(swigCPtr);
					else
						LansaNix_NativePINVOKE_Android.View_GoForward(swigCPtr);
				}
				
				public virtual void SetInputState(ViewInputState state)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_SetInputState(swigCPtr, (int)state);
					else
						LansaNix_NativePINVOKE_Android.View_SetInputState(swigCPtr, (int)state);
				}
				
				/// <summary>
				/// The native int is cast back to ViewInputState without a range check, so an
				/// unknown value yields an undefined enum value rather than an exception.
				/// </summary>
				public virtual ViewInputState GetInputState()
				{
					ViewInputState ret = (ViewInputState)(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetInputState(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetInputState(swigCPtr));
					return ret;
				}
				
				public virtual void TriggerEvent(string name)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_TriggerEvent(swigCPtr, name);
					else
						LansaNix_NativePINVOKE_Android.View_TriggerEvent(swigCPtr, name);
				}

				/// <summary>
				/// Reached only from BindCall, which supplies a thunk and id from Binder.Register.
				/// </summary>
				private void BindCallInternal(string name, ManagedCallbackAOT handler, int id)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_BindCallInternal(swigCPtr, name, handler, id);
					else
						LansaNix_NativePINVOKE_Android.View_BindCallInternal(swigCPtr, name, handler, id);
				}
				
				private void RegisterForEventInternal(string name, ManagedCallbackAOT handler, int id)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_RegisterForEventInternal(swigCPtr, name, handler, id);
					else
						LansaNix_NativePINVOKE_Android.View_RegisterForEventInternal(swigCPtr, name, handler, id);
				}
				
				/// <summary>
				/// A zero native pointer yields null. Otherwise each call wraps the pointer in a
				/// new DotNetBinder, passing false as its ownership argument.
				/// </summary>
				internal DotNetBinder GetBinder()
				{
					IntPtr cPtr = PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.View_GetBinder(swigCPtr) : LansaNix_NativePINVOKE_Android.View_GetBinder(swigCPtr);
					DotNetBinder ret = (cPtr == IntPtr.Zero) ? null : new DotNetBinder(cPtr, false);
					return ret;
				}
				
				/// <summary>
				/// Passes the raw int state and character values to native code unchanged.
				/// </summary>
				public void DispatchKeyEventInternal(int state, int character)
				{
					if(PlatformDetector.IsMac)
						LansaNix_NativePINVOKE_iOS.View_DispatchKeyEventInternal(swigCPtr, state, character);
					else
						LansaNix_NativePINVOKE_Android.View_DispatchKeyEventInternal(swigCPtr, state, character);
				}
			}
		}
}
