/*
 * Declares the native entry points that the managed binding calls on this platform, each bound by
 * DllImport to the one library named by Library. Entries come in families per native type: a new_
 * entry returns a raw pointer, a matching delete_ entry takes a handle back, _get and _set pairs
 * reach single fields, and director_connect entries hand native code a set of delegates to call
 * for overridable methods. Every instance entry takes its object as a HandleRef, which keeps the
 * owning wrapper reachable until the call returns. The static constructor registers the
 * argument-null callback before any entry here can be reached through this class.
 */
namespace LansaNix.Mobile {

using System;
using System.Runtime.InteropServices;
using LansaNix.Binding;

/// <summary>
/// Entry points of the engine linked statically into the app.
/// </summary>
internal class LansaNix_NativePINVOKE_iOS : LansaNix_NativePINVOKE {
  /// <summary>
  /// DllImport needs a compile-time constant, so NativeLibraryName.Name must be a const; changing
  /// it moves every entry below to another library at once.
  /// </summary>
  private const string Library = NativeLibraryName.Name;

  /// <summary>
  /// A static constructor runs before the first use of any static member of this class, so the
  /// null-argument callback is registered before any other entry declared here is called through
  /// it.
  /// </summary>
  static LansaNix_NativePINVOKE_iOS() {
    SWIGRegisterArgumentNullCallback_LansaNix_Native(ArgumentNullCallback);
  }

  /// <summary>
  /// Private, so the callback is registered only from the static constructor.
  /// </summary>
  [DllImport(Library)] static extern void SWIGRegisterArgumentNullCallback_LansaNix_Native(SWIGArgumentNullDelegate callback);

  /// <summary>
  /// Returns the new object's raw pointer; whoever holds it frees it through the matching delete_
  /// entry.
  /// </summary>
  [DllImport(Library)] public static extern IntPtr new_SystemSettings();
  [DllImport(Library)] public static extern void delete_SystemSettings(HandleRef self);

  [DllImport(Library)] public static extern IntPtr new_SystemError();
  [DllImport(Library)] public static extern void delete_SystemError(HandleRef self);
  /// <summary>
  /// Each setter and getter copies one field across the boundary. A string return is converted by
  /// the runtime, which then frees the returned native buffer, so the native side must hand back
  /// memory the runtime's allocator can release.
  /// </summary>
  [DllImport(Library)] public static extern void SystemError_ErrorCode_set(HandleRef self, int value);
  [DllImport(Library)] public static extern int SystemError_ErrorCode_get(HandleRef self);
  [DllImport(Library)] public static extern void SystemError_Error_set(HandleRef self, string value);
  [DllImport(Library)] public static extern string SystemError_Error_get(HandleRef self);

  [DllImport(Library)] public static extern IntPtr new_ViewError();
  [DllImport(Library)] public static extern void delete_ViewError(HandleRef self);
  /// <summary>
  /// Same shape as SystemError: an int code and a string message; the test listener reads ErrorCode
  /// as an enum name such as VE_InvalidPath.
  /// </summary>
  [DllImport(Library)] public static extern void ViewError_ErrorCode_set(HandleRef self, int value);
  [DllImport(Library)] public static extern int ViewError_ErrorCode_get(HandleRef self);
  [DllImport(Library)] public static extern void ViewError_Error_set(HandleRef self, string value);
  [DllImport(Library)] public static extern string ViewError_Error_get(HandleRef self);

  [DllImport(Library)] public static extern IntPtr new_ViewInfo();
  [DllImport(Library)] public static extern void delete_ViewInfo(HandleRef self);
  /// <summary>
  /// bool uses default P/Invoke marshaling as a four-byte integer, where zero is false and any
  /// other value is true.
  /// </summary>
  [DllImport(Library)] public static extern void ViewInfo_ShowImmediately_set(HandleRef self, bool value);
  [DllImport(Library)] public static extern bool ViewInfo_ShowImmediately_get(HandleRef self);
  /// <summary>
  /// The input state crosses as a plain int, so the managed ViewInputState values must keep the
  /// native numbering.
  /// </summary>
  [DllImport(Library)] public static extern void ViewInfo_InitialInputState_set(HandleRef self, int value);
  [DllImport(Library)] public static extern int ViewInfo_InitialInputState_get(HandleRef self);
  /// <summary>
  /// Size and position are signed here, while View_Move and View_Resize later take unsigned values.
  /// </summary>
  [DllImport(Library)] public static extern void ViewInfo_Width_set(HandleRef self, int value);
  [DllImport(Library)] public static extern int ViewInfo_Width_get(HandleRef self);
  [DllImport(Library)] public static extern void ViewInfo_Height_set(HandleRef self, int value);
  [DllImport(Library)] public static extern int ViewInfo_Height_get(HandleRef self);
  [DllImport(Library)] public static extern void ViewInfo_X_set(HandleRef self, int value);
  [DllImport(Library)] public static extern int ViewInfo_X_get(HandleRef self);
  [DllImport(Library)] public static extern void ViewInfo_Y_set(HandleRef self, int value);
  [DllImport(Library)] public static extern int ViewInfo_Y_get(HandleRef self);
  [DllImport(Library)] public static extern void ViewInfo_SupportClickThrough_set(HandleRef self, bool value);
  [DllImport(Library)] public static extern bool ViewInfo_SupportClickThrough_get(HandleRef self);
  [DllImport(Library)] public static extern void ViewInfo_IsTransparent_set(HandleRef self, bool value);
  [DllImport(Library)] public static extern bool ViewInfo_IsTransparent_get(HandleRef self);

  [DllImport(Library)] public static extern IntPtr new_EventListener();
  [DllImport(Library)] public static extern void delete_EventListener(HandleRef self);
  /// <summary>
  /// The three delegates are matched by position: system ready, error, keyboard visibility. Native
  /// code calls back through them, so the delegate objects must stay referenced for as long as the
  /// native object can call.
  /// </summary>
  [DllImport(Library)] public static extern void EventListener_director_connect(HandleRef self, EventListener.SwigDelegate_SystemReady delegate0, EventListener.SwigDelegate_OnError delegate1, EventListener.SwigDelegate_OnSoftwareKeyboardVisibilityChanged delegate2);

  [DllImport(Library)] public static extern IntPtr new_FileHandler();
  [DllImport(Library)] public static extern void delete_FileHandler(HandleRef self);
  /// <summary>
  /// One delegate for ReadFile; the test handler answers it through ResourceResponse_GetBuffer and
  /// one of the Signal entries.
  /// </summary>
  [DllImport(Library)] public static extern void FileHandler_director_connect(HandleRef self, FileHandler.SwigDelegate_ReadFile delegate0);

  [DllImport(Library)] public static extern IntPtr new_ILogHandler();
  [DllImport(Library)] public static extern void delete_ILogHandler(HandleRef self);
  /// <summary>
  /// Two delegates, in order: writing a log line and reporting an assertion.
  /// </summary>
  [DllImport(Library)] public static extern void ILogHandler_director_connect(HandleRef self, ILogHandler.SwigDelegate_WriteLog delegate0, ILogHandler.SwigDelegate_Assert delegate1);

  [DllImport(Library)] public static extern IntPtr new_ViewListenerBase();
  [DllImport(Library)] public static extern void delete_ViewListenerBase(HandleRef self);
  /// <summary>
  /// Twelve delegates passed by position; their order must match the native listener's methods,
  /// from Release through OnNewTouchEvent.
  /// </summary>
  [DllImport(Library)] public static extern void ViewListenerBase_director_connect(HandleRef self, ViewListenerBase.SwigDelegate_Release delegate0, ViewListenerBase.SwigDelegate_OnViewCreated delegate1, ViewListenerBase.SwigDelegate_OnFinishLoad delegate2, ViewListenerBase.SwigDelegate_OnFailLoad delegate3, ViewListenerBase.SwigDelegate_OnURLRequest delegate4, ViewListenerBase.SwigDelegate_OnReadyForBindings delegate5, ViewListenerBase.SwigDelegate_OnBindingsReleased delegate6, ViewListenerBase.SwigDelegate_OnError delegate7, ViewListenerBase.SwigDelegate_OnScriptMessage delegate8, ViewListenerBase.SwigDelegate_OnCallback delegate9, ViewListenerBase.SwigDelegate_OnJavaScriptMessage delegate10, ViewListenerBase.SwigDelegate_OnNewTouchEvent delegate11);

  [DllImport(Library)] public static extern IntPtr new_ViewListener();
  [DllImport(Library)] public static extern void delete_ViewListener(HandleRef self);
  /// <summary>
  /// Takes and returns a raw IntPtr, not a HandleRef, so nothing here keeps a wrapper alive during
  /// the call.
  /// </summary>
  [DllImport(Library)] public static extern IntPtr ViewListener_SWIGUpcast(IntPtr self);
  /// <summary>
  /// The same twelve delegates in the same order as the base listener's connect entry, so a change
  /// to one list must be made to the other.
  /// </summary>
  [DllImport(Library)] public static extern void ViewListener_director_connect(HandleRef self, ViewListener.SwigDelegate_Release delegate0, ViewListener.SwigDelegate_OnViewCreated delegate1, ViewListener.SwigDelegate_OnFinishLoad delegate2, ViewListener.SwigDelegate_OnFailLoad delegate3, ViewListener.SwigDelegate_OnURLRequest delegate4, ViewListener.SwigDelegate_OnReadyForBindings delegate5, ViewListener.SwigDelegate_OnBindingsReleased delegate6, ViewListener.SwigDelegate_OnError delegate7, ViewListener.SwigDelegate_OnScriptMessage delegate8, ViewListener.SwigDelegate_OnCallback delegate9, ViewListener.SwigDelegate_OnJavaScriptMessage delegate10, ViewListener.SwigDelegate_OnNewTouchEvent delegate11);

  /// <summary>
  /// Both overloads take the licence key, settings, system listener, log severity as an int, log
  /// handler and file handler; the second adds an allocator. The tests expect a null system from
  /// both when the key is refused.
  /// </summary>
  [DllImport(Library)] public static extern IntPtr InitializeUISystem__SWIG_0(string licenseKey, HandleRef settings, HandleRef listener, int logSeverity, HandleRef logHandler, HandleRef fileHandler);
  [DllImport(Library)] public static extern IntPtr InitializeUISystem__SWIG_1(string licenseKey, HandleRef settings, HandleRef listener, int logSeverity, HandleRef logHandler, HandleRef fileHandler, HandleRef allocator);

  [DllImport(Library)] public static extern void delete_UISystem(HandleRef self);
  /// <summary>
  /// The tests expect true on the first call and false on any repeat.
  /// </summary>
  [DllImport(Library)] public static extern bool UISystem_Uninitialize(HandleRef self);
  [DllImport(Library)] public static extern void UISystem_Update(HandleRef self);
  /// <summary>
  /// The new View reaches the caller only through the listener's view-created callback, which is
  /// how the test engine learns it.
  /// </summary>
  [DllImport(Library)] public static extern void UISystem_CreateView(HandleRef self, HandleRef info, string path, HandleRef listener);

  [DllImport(Library)] public static extern void delete_URLResponse(HandleRef self);
  /// <summary>
  /// One of these three answers an intercepted request; in the tests a denied load keeps the
  /// current page and is recorded as failed, and a redirect loads newURL instead.
  /// </summary>
  [DllImport(Library)] public static extern void URLResponse_AllowRequest(HandleRef self);
  [DllImport(Library)] public static extern void URLResponse_DenyRequest(HandleRef self);
  [DllImport(Library)] public static extern void URLResponse_RedirectRequest(HandleRef self, string newURL);

  [DllImport(Library)] public static extern void delete_ResourceResponse(HandleRef self);
  /// <summary>
  /// Returns a native buffer of size bytes for the caller to fill before SignalSuccess; the test
  /// file handler copies exactly the UTF-8 byte count, 12 bytes for its index page.
  /// </summary>
  [DllImport(Library)] public static extern IntPtr ResourceResponse_GetBuffer(HandleRef self, uint size);
  [DllImport(Library)] public static extern void ResourceResponse_SignalSuccess(HandleRef self);
  [DllImport(Library)] public static extern void ResourceResponse_SignalFailure(HandleRef self);

  [DllImport(Library)] public static extern void delete_View(HandleRef self);
  [DllImport(Library)] public static extern void View_SetScriptError(HandleRef self, int error, string message);
  [DllImport(Library)] public static extern void View_Destroy(HandleRef self);
  [DllImport(Library)] public static extern int View_GetWidth(HandleRef self);
  [DllImport(Library)] public static extern int View_GetHeight(HandleRef self);
  [DllImport(Library)] public static extern void View_SetShow(HandleRef self, bool show);
  [DllImport(Library)] public static extern bool View_IsShowing(HandleRef self);
  /// <summary>
  /// Coordinates and sizes are unsigned, so a negative managed int cast to uint becomes a large
  /// value.
  /// </summary>
  [DllImport(Library)] public static extern void View_Move(HandleRef self, uint x, uint y);
  [DllImport(Library)] public static extern void View_Resize(HandleRef self, uint width, uint height);
  [DllImport(Library)] public static extern bool View_IsTransparent(HandleRef self);
  [DllImport(Library)] public static extern bool View_SupportsClickThrough(HandleRef self);
  [DllImport(Library)] public static extern void View_Load(HandleRef self, string path);
  [DllImport(Library)] public static extern void View_Reload(HandleRef self, bool ignoreCache);
  [DllImport(Library)] public static extern bool View_HasLoadedEverything(HandleRef self);
  /// <summary>
  /// These four path getters return a raw IntPtr, not a string, so the runtime neither converts nor
  /// frees the result; the wrapper must read the native string itself.
  /// </summary>
  [DllImport(Library)] public static extern IntPtr View_GetCurentViewPath(HandleRef self);
  [DllImport(Library)] public static extern IntPtr View_GetLastRequestedPath(HandleRef self);
  [DllImport(Library)] public static extern IntPtr View_GetLastLoadedPath(HandleRef self);
  [DllImport(Library)] public static extern IntPtr View_GetLastFailedPath(HandleRef self);
  [DllImport(Library)] public static extern uint View_GetId(HandleRef self);
  [DllImport(Library)] public static extern void View_ExecuteScript(HandleRef self, string script);
  [DllImport(Library)] public static extern void View_InterceptURLRequests(HandleRef self, bool intercept);
  [DllImport(Library)] public static extern void View_GoBack(HandleRef self);
  [DllImport(Library)] public static extern void View_GoForward(HandleRef self);
  [DllImport(Library)] public static extern void View_SetInputState(HandleRef self, int state);
  [DllImport(Library)] public static extern int View_GetInputState(HandleRef self);
  [DllImport(Library)] public static extern void View_TriggerEvent(HandleRef self, string name);
  /// <summary>
  /// Each registration passes a ManagedCallbackAOT delegate with an int id; the delegate must stay
  /// referenced while native code can still call it.
  /// </summary>
  [DllImport(Library)] public static extern void View_BindCallInternal(HandleRef self, string name, ManagedCallbackAOT handler, int id);
  [DllImport(Library)] public static extern void View_RegisterForEventInternal(HandleRef self, string name, ManagedCallbackAOT handler, int id);
  [DllImport(Library)] public static extern IntPtr View_GetBinder(HandleRef self);
  /// <summary>
  /// state and character cross as plain ints; the tests send 1 and 65 and the log shows them
  /// unchanged.
  /// </summary>
  [DllImport(Library)] public static extern void View_DispatchKeyEventInternal(HandleRef self, int state, int character);

  [DllImport(Library)] public static extern void delete_DotNetBinder(HandleRef self);
  /// <summary>
  /// arguments is the value count and size the byte count of data. A byte[] is pinned and passed by
  /// pointer only for the call, so native code must copy what it keeps. For score with 10, "ok" and
  /// true, arguments is 3 and data is seven 8-byte words, 56 bytes.
  /// </summary>
  [DllImport(Library)] public static extern void DotNetBinder_RawEvent(HandleRef self, string name, uint arguments, uint size, byte[] data);
  [DllImport(Library)] public static extern void DotNetBinder_RawResult(HandleRef self, uint size, byte[] data);
  /// <summary>
  /// The callback delegate must stay referenced while native code can call it; binderId is passed
  /// alongside it.
  /// </summary>
  [DllImport(Library)] public static extern void DotNetBinder_SetBindingsReadyCallback(HandleRef self, DotNetBinder.BindingsCallback callback, uint binderId);
  [DllImport(Library)] public static extern void DotNetBinder_SetBindingsReleasedCallback(HandleRef self, DotNetBinder.BindingsCallback callback, uint binderId);
}

}
