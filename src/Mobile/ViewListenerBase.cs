/*
 * Wraps a native listener object and routes its events to overridable C# methods. The public
 * constructor creates the native object through the iOS or Android interop class chosen by
 * PlatformDetector.IsMac. It then registers one delegate per event with that object and records
 * the wrapper in the static Instances map under its native pointer. Native code calls the static
 * SwigDirector methods with that pointer as id. Each one finds the wrapper, converts raw pointers
 * and integers into managed types, and calls the matching virtual method, which does nothing
 * unless a subclass overrides it. Dispose deletes an owned native object and drops the map entry.
 */
namespace LansaNix.Mobile 
{
	using LansaNix.Mobile.Binding;
	using System;
	using System.Runtime.InteropServices;

public class ViewListenerBase : IDisposable {
  /// <summary>
  /// The native pointer and the key into Instances; it is set to zero by Dispose, which then treats
  /// the object as already disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; the public constructor passes true, and
  /// Dispose clears it before deleting.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Only wraps the pointer: it neither connects the director delegates nor adds an Instances
  /// entry, so native events keyed by this pointer do not reach a wrapper built only this way.
  /// </summary>
  internal ViewListenerBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The native object must exist before SwigDirectorConnect, because its pointer is the Instances
  /// key and the target of director_connect.
  /// </summary>
  public ViewListenerBase() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_ViewListenerBase() : LansaNix_NativePINVOKE_Android.new_ViewListenerBase(), true) {
    SwigDirectorConnect();
    UnmanagedReference.Register(swigCPtr);
  }

  /// <summary>
  /// A static, strong reference from native pointer to wrapper, so a connected wrapper stays
  /// reachable, and its finalizer cannot run, until Dispose removes the entry.
  /// </summary>
  private static System.Collections.Generic.Dictionary<IntPtr, ViewListenerBase> Instances = new System.Collections.Generic.Dictionary<IntPtr, ViewListenerBase>();

  /// <summary>
  /// The parameter lists follow the delegate numbering: 0 is Release, 1 is OnViewCreated, 2 is
  /// OnFinishLoad, 3 is OnFailLoad, and so on up to 11, OnNewTouchEvent.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { };  public enum JavaScriptMessageType { 
    JSMT_Alert,
    JSMT_Confirm,
    JSMT_Prompt
  }
 
  private static Type[] swigMethodTypes1 = new Type[] { typeof(View) };  public enum MessageLevel { 
    ML_TIP,
    ML_INFO,
    ML_WARNING,
    ML_ERROR
  }
 
  /// <summary>
  /// Lists 2, 5 and 6 are identical because OnFinishLoad, OnReadyForBindings and OnBindingsReleased
  /// share the (int, string, bool) shape.
  /// </summary>
  private static Type[] swigMethodTypes2 = new Type[] { typeof( int ), typeof( string ), typeof( bool ) };  private static Type[] swigMethodTypes3 = new Type[] { typeof( int ), typeof( string ), typeof( bool ), typeof( string ) };  private static Type[] swigMethodTypes4 = new Type[] { typeof( string ), typeof( URLResponse ) };  private static Type[] swigMethodTypes5 = new Type[] { typeof( int ), typeof( string ), typeof( bool ) };  private static Type[] swigMethodTypes6 = new Type[] { typeof( int ), typeof( string ), typeof( bool ) };  private static Type[] swigMethodTypes7 = new Type[] { typeof(ViewError) };  private static Type[] swigMethodTypes8 = new Type[] { typeof(ViewListenerBase.MessageLevel), typeof( string ), typeof( string ), typeof( int ) };  private static Type[] swigMethodTypes9 = new Type[] { typeof( string ), typeof(LansaNix.Mobile.Binding.CallbackArguments) };  private static Type[] swigMethodTypes10 = new Type[] { typeof( string ), typeof( string ), typeof( string ), typeof( int ) };  private static Type[] swigMethodTypes11 = new Type[] { typeof( int ), typeof( int ), typeof( int ), typeof( int ) };  public enum TouchEventPhase { 
    TEP_Began,
    TEP_Moved,
    TEP_Stationary,
    TEP_Ended,
    TEP_Canceled
  }
 

  /// <summary>
  /// A null wrapper yields a zero handle, so native code receives a null pointer instead of a null
  /// reference failing.
  /// </summary>
  internal static HandleRef getCPtr(ViewListenerBase obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Dispose is virtual, so a derived override also runs here on the finalizer thread.
  /// </summary>
  ~ViewListenerBase() {
    Dispose();
  }

  /// <summary>
  /// The lock and the zero-handle check make a second call, or a finalizer run after an explicit
  /// call, skip all native cleanup.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the native delete, so the owned object is deleted at most
          // once even if Dispose runs again.
          swigCMemOwn = false;
          if (PlatformDetector.IsMac) {
            LansaNix_NativePINVOKE_iOS.delete_ViewListenerBase(swigCPtr);
          }
          else {
            LansaNix_NativePINVOKE_Android.delete_ViewListenerBase(swigCPtr);
          }
        }
        // After this removal, a director call still arriving with this id finds no entry, and the
        // dictionary indexer throws KeyNotFoundException.
        Instances.Remove(swigCPtr.Handle);
        UnmanagedReference.Unregister(this);
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so the finalizer is suppressed on every call.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each delegate ends with the id that native code passes back, and that id selects the wrapper
  /// in Instances.
  /// </summary>
  internal delegate void SwigDelegate_Release(IntPtr id);
  internal delegate void SwigDelegate_OnViewCreated(IntPtr view, IntPtr id);
  internal delegate void SwigDelegate_OnFinishLoad(int frameId, string validatedPath, bool isMainFrame, IntPtr id);
  internal delegate void SwigDelegate_OnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error, IntPtr id);
  internal delegate void SwigDelegate_OnURLRequest(string url, IntPtr response, IntPtr id);
  internal delegate void SwigDelegate_OnReadyForBindings(int frameId, string path, bool isMainFrame, IntPtr id);
  internal delegate void SwigDelegate_OnBindingsReleased(int frameId, string path, bool isMainFrame, IntPtr id);
  internal delegate void SwigDelegate_OnError(IntPtr error, IntPtr id);
  internal delegate void SwigDelegate_OnScriptMessage(int level, string message, string sourceId, int line, IntPtr id);
  internal delegate void SwigDelegate_OnCallback(string eventName, IntPtr arguments, IntPtr id);
  internal delegate void SwigDelegate_OnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType, IntPtr id);
  internal delegate void SwigDelegate_OnNewTouchEvent(int fingerId, int phase, int x, int y, IntPtr id);

  /// <summary>
  /// The delegates are held in fields because native code keeps only function pointers; without a
  /// managed reference, the garbage collector could reclaim them while native code can still call
  /// them.
  /// </summary>
  private SwigDelegate_Release swigDelegate0;
  private SwigDelegate_OnViewCreated swigDelegate1;
  private SwigDelegate_OnFinishLoad swigDelegate2;
  private SwigDelegate_OnFailLoad swigDelegate3;
  private SwigDelegate_OnURLRequest swigDelegate4;
  private SwigDelegate_OnReadyForBindings swigDelegate5;
  private SwigDelegate_OnBindingsReleased swigDelegate6;
  private SwigDelegate_OnError swigDelegate7;
  private SwigDelegate_OnScriptMessage swigDelegate8;
  private SwigDelegate_OnCallback swigDelegate9;
  private SwigDelegate_OnJavaScriptMessage swigDelegate10;
  private SwigDelegate_OnNewTouchEvent swigDelegate11;

  /// <summary>
  /// Registers the wrapper first so that any callback made during director_connect already finds
  /// its Instances entry.
  /// </summary>
  private void SwigDirectorConnect() {
    Instances[swigCPtr.Handle] = this;
    swigDelegate0 = new SwigDelegate_Release(SwigDirectorRelease);
    swigDelegate1 = new SwigDelegate_OnViewCreated(SwigDirectorOnViewCreated);
    swigDelegate2 = new SwigDelegate_OnFinishLoad(SwigDirectorOnFinishLoad);
    swigDelegate3 = new SwigDelegate_OnFailLoad(SwigDirectorOnFailLoad);
    swigDelegate4 = new SwigDelegate_OnURLRequest(SwigDirectorOnURLRequest);
    swigDelegate5 = new SwigDelegate_OnReadyForBindings(SwigDirectorOnReadyForBindings);
    swigDelegate6 = new SwigDelegate_OnBindingsReleased(SwigDirectorOnBindingsReleased);
    swigDelegate7 = new SwigDelegate_OnError(SwigDirectorOnError);
    swigDelegate8 = new SwigDelegate_OnScriptMessage(SwigDirectorOnScriptMessage);
    swigDelegate9 = new SwigDelegate_OnCallback(SwigDirectorOnCallback);
    swigDelegate10 = new SwigDelegate_OnJavaScriptMessage(SwigDirectorOnJavaScriptMessage);
    swigDelegate11 = new SwigDelegate_OnNewTouchEvent(SwigDirectorOnNewTouchEvent);
    if (PlatformDetector.IsMac) {
      LansaNix_NativePINVOKE_iOS.ViewListenerBase_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11);
    }
    else {
      LansaNix_NativePINVOKE_Android.ViewListenerBase_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11);
    }
  }

  /// <summary>
  /// Looks up the method by exact name and parameter types, including non-public ones. It returns
  /// true only when the declaring type is a subclass, so a method declared only here returns false
  /// because a type is not a subclass of itself.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ViewListenerBase));
    return hasDerivedMethod;
  }

  /// <summary>
  /// The handlers are static so they can be marked MonoPInvokeCallback, and instance dispatch goes
  /// through Instances.
  /// </summary>
  [MonoPInvokeCallback(typeof(SwigDelegate_Release))]
  private static void SwigDirectorRelease(IntPtr id) {
    Instances[id].Release();
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnViewCreated))]
  private static void SwigDirectorOnViewCreated(IntPtr view, IntPtr id) {
    // A zero pointer becomes null; otherwise a new View wrapper is created on each call.
    Instances[id].OnViewCreated((view == IntPtr.Zero) ? null : new View(view, false));
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnFinishLoad))]
  private static void SwigDirectorOnFinishLoad(int frameId, string validatedPath, bool isMainFrame, IntPtr id) {
    Instances[id].OnFinishLoad(frameId, validatedPath, isMainFrame);
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnFailLoad))]
  private static void SwigDirectorOnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error, IntPtr id) {
    Instances[id].OnFailLoad(frameId, validatedPath, isMainFrame, error);
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnURLRequest))]
  private static void SwigDirectorOnURLRequest(string url, IntPtr response, IntPtr id) {
    Instances[id].OnURLRequest(url, (response == IntPtr.Zero) ? null : new URLResponse(response, false));
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnReadyForBindings))]
  private static void SwigDirectorOnReadyForBindings(int frameId, string path, bool isMainFrame, IntPtr id) {
    Instances[id].OnReadyForBindings(frameId, path, isMainFrame);
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnBindingsReleased))]
  private static void SwigDirectorOnBindingsReleased(int frameId, string path, bool isMainFrame, IntPtr id) {
    Instances[id].OnBindingsReleased(frameId, path, isMainFrame);
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnError))]
  private static void SwigDirectorOnError(IntPtr error, IntPtr id) {
    // Unlike view and response, the error pointer is wrapped without a zero check.
    Instances[id].OnError(new ViewError(error, false));
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnScriptMessage))]
  private static void SwigDirectorOnScriptMessage(int level, string message, string sourceId, int line, IntPtr id) {
    // The integer is cast directly, so level 2 becomes ML_WARNING, and an out-of-range value
    // passes through as an unnamed enum value.
    Instances[id].OnScriptMessage((ViewListenerBase.MessageLevel)level, message, sourceId, line);
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnCallback))]
  private static void SwigDirectorOnCallback(string eventName, IntPtr arguments, IntPtr id) {
    // CallbackArguments reads and decodes the native block inside its constructor, before
    // OnCallback runs.
    Instances[id].OnCallback(eventName, new CallbackArguments(arguments));
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnJavaScriptMessage))]
  private static void SwigDirectorOnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType, IntPtr id) {
    Instances[id].OnJavaScriptMessage(message, defaultPrompt, frameUrl, messageType);
  }

  [MonoPInvokeCallback(typeof(SwigDelegate_OnNewTouchEvent))]
  private static void SwigDirectorOnNewTouchEvent(int fingerId, int phase, int x, int y, IntPtr id) {
    // Phase stays a raw int; casting it to TouchEventPhase maps 0 to TEP_Began and 3 to TEP_Ended.
    Instances[id].OnNewTouchEvent(fingerId, phase, x, y);
  }

  /// <summary>
  /// Each default handler is empty, so an event that no subclass overrides is ignored.
  /// </summary>
  public virtual void Release() {
  }

  public virtual void OnViewCreated(View view) {
  }

  public virtual void OnFinishLoad(int frameId, string validatedPath, bool isMainFrame) {
  }

  public virtual void OnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error) {
  }

  public virtual void OnURLRequest(string url, URLResponse response) {
  }

  public virtual void OnReadyForBindings(int frameId, string path, bool isMainFrame) {
  }

  public virtual void OnBindingsReleased(int frameId, string path, bool isMainFrame) {
  }

  public virtual void OnError(ViewError error) {
  }

  public virtual void OnScriptMessage(MessageLevel level, string message, string sourceId, int line) {
  }

  public virtual void OnCallback(string eventName, CallbackArguments arguments) {
  }

  public virtual void OnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType) {
  }

  public virtual void OnNewTouchEvent(int fingerId, int phase, int x, int y) {
  }

}
}
