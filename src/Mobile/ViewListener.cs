/*
 * Lets managed code receive a native view listener's notifications as .NET events, picking the iOS
 * or Android native entry points by PlatformDetector.IsMac at every native call. The public
 * constructor creates a native object that this wrapper owns, records the wrapper in the static
 * Instances map under its native handle, and hands native code twelve callback delegates. When
 * native code fires a callback, the matching static SwigDirector method finds the wrapper by the
 * id it receives and turns pointer arguments into wrapper objects. It then calls the virtual
 * override, which raises the matching event if anything has subscribed. Dispose reverses the setup
 * by deleting owned native memory and removing the map entry.
 */
namespace LansaNix.Mobile {

using System;
using System.Runtime.InteropServices;

public class ViewListener : ViewListenerBase {
  /// <summary>
  /// Holds the pointer for this derived type, unlike the upcast pointer given to the base. Its
  /// Handle is the key in Instances, and it is set to zero on Dispose, which marks the wrapper as
  /// released.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Wraps an existing native pointer, giving the base the upcast pointer and keeping the original
  /// in swigCPtr. It does not add the wrapper to Instances or connect callbacks; only the public
  /// constructor does that.
  /// </summary>
  internal ViewListener(IntPtr cPtr, bool cMemoryOwn) : base(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.ViewListener_SWIGUpcast(cPtr) : LansaNix_NativePINVOKE_Android.ViewListener_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Shared by every instance and read by every static callback. An entry exists from
  /// SwigDirectorConnect until Dispose. A callback whose id has no entry makes the indexer throw
  /// KeyNotFoundException.
  /// </summary>
  private static System.Collections.Generic.Dictionary<IntPtr, ViewListener> Instances = new System.Collections.Generic.Dictionary<IntPtr, ViewListener>();

  /// <summary>
  /// The chained constructor sets swigCPtr first and marks the native object as owned, so
  /// SwigDirectorConnect can use the handle as the map key and pass it to native code.
  /// </summary>
  public ViewListener() : this(PlatformDetector.IsMac ? LansaNix_NativePINVOKE_iOS.new_ViewListener() : LansaNix_NativePINVOKE_Android.new_ViewListener(), true) {
    SwigDirectorConnect();
    UnmanagedReference.Register(swigCPtr);
  }

  /// <summary>
  /// Native code keeps only function pointers to these delegates. Holding them in fields keeps them
  /// reachable, so the garbage collector cannot collect them while the listener may still be
  /// called.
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

  private static Type[] swigMethodTypes0 = new Type[] { };
  public delegate void LansaNix_Release();
  private LansaNix_Release onRelease;
  /// <summary>
  /// Combining with a null field gives just the new handler, and removing the last handler leaves
  /// null. The overrides rely on this: their null check means an event with no subscribers does
  /// nothing. Every event below follows the same pattern.
  /// </summary>
  public event LansaNix_Release ReleaseEvent { add { onRelease = (LansaNix_Release)System.Delegate.Combine(onRelease, value); } remove { onRelease = (LansaNix_Release)System.Delegate.Remove(onRelease, value); } }

  private static Type[] swigMethodTypes1 = new Type[] { typeof(View) };
  public delegate void LansaNix_OnViewCreated(View view);
  private LansaNix_OnViewCreated onViewCreated;
  public event LansaNix_OnViewCreated ViewCreated { add { onViewCreated = (LansaNix_OnViewCreated)System.Delegate.Combine(onViewCreated, value); } remove { onViewCreated = (LansaNix_OnViewCreated)System.Delegate.Remove(onViewCreated, value); } }

  private static Type[] swigMethodTypes2 = new Type[] { typeof(int), typeof(string), typeof(bool) };
  public delegate void LansaNix_OnFinishLoad(int frameId, string validatedPath, bool isMainFrame);
  private LansaNix_OnFinishLoad onFinishLoad;
  public event LansaNix_OnFinishLoad FinishLoad { add { onFinishLoad = (LansaNix_OnFinishLoad)System.Delegate.Combine(onFinishLoad, value); } remove { onFinishLoad = (LansaNix_OnFinishLoad)System.Delegate.Remove(onFinishLoad, value); } }

  private static Type[] swigMethodTypes3 = new Type[] { typeof(int), typeof(string), typeof(bool), typeof(string) };
  public delegate void LansaNix_OnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error);
  private LansaNix_OnFailLoad onFailLoad;
  public event LansaNix_OnFailLoad FailLoad { add { onFailLoad = (LansaNix_OnFailLoad)System.Delegate.Combine(onFailLoad, value); } remove { onFailLoad = (LansaNix_OnFailLoad)System.Delegate.Remove(onFailLoad, value); } }

  private static Type[] swigMethodTypes4 = new Type[] { typeof(string), typeof(URLResponse) };
  public delegate void LansaNix_OnURLRequest(string url, URLResponse response);
  private LansaNix_OnURLRequest onURLRequest;
  public event LansaNix_OnURLRequest URLRequest { add { onURLRequest = (LansaNix_OnURLRequest)System.Delegate.Combine(onURLRequest, value); } remove { onURLRequest = (LansaNix_OnURLRequest)System.Delegate.Remove(onURLRequest, value); } }

  private static Type[] swigMethodTypes5 = new Type[] { typeof(int), typeof(string), typeof(bool) };
  public delegate void LansaNix_OnReadyForBindings(int frameId, string path, bool isMainFrame);
  private LansaNix_OnReadyForBindings onReadyForBindings;
  public event LansaNix_OnReadyForBindings ReadyForBindings { add { onReadyForBindings = (LansaNix_OnReadyForBindings)System.Delegate.Combine(onReadyForBindings, value); } remove { onReadyForBindings = (LansaNix_OnReadyForBindings)System.Delegate.Remove(onReadyForBindings, value); } }

  private static Type[] swigMethodTypes6 = new Type[] { typeof(int), typeof(string), typeof(bool) };
  public delegate void LansaNix_OnBindingsReleased(int frameId, string path, bool isMainFrame);
  private LansaNix_OnBindingsReleased onBindingsReleased;
  public event LansaNix_OnBindingsReleased BindingsReleased { add { onBindingsReleased = (LansaNix_OnBindingsReleased)System.Delegate.Combine(onBindingsReleased, value); } remove { onBindingsReleased = (LansaNix_OnBindingsReleased)System.Delegate.Remove(onBindingsReleased, value); } }

  private static Type[] swigMethodTypes7 = new Type[] { typeof(ViewError) };
  public delegate void LansaNix_OnError(ViewError error);
  private LansaNix_OnError onError;
  public event LansaNix_OnError Error { add { onError = (LansaNix_OnError)System.Delegate.Combine(onError, value); } remove { onError = (LansaNix_OnError)System.Delegate.Remove(onError, value); } }

  private static Type[] swigMethodTypes8 = new Type[] { typeof(ViewListenerBase.MessageLevel), typeof(string), typeof(string), typeof(int) };
  public delegate void LansaNix_OnScriptMessage(ViewListenerBase.MessageLevel level, string message, string sourceId, int line);
  private LansaNix_OnScriptMessage onScriptMessage;
  public event LansaNix_OnScriptMessage ScriptMessage { add { onScriptMessage = (LansaNix_OnScriptMessage)System.Delegate.Combine(onScriptMessage, value); } remove { onScriptMessage = (LansaNix_OnScriptMessage)System.Delegate.Remove(onScriptMessage, value); } }

  private static Type[] swigMethodTypes9 = new Type[] { typeof(string), typeof(Binding.CallbackArguments) };
  public delegate void LansaNix_OnCallback(string eventName, Binding.CallbackArguments arguments);
  private LansaNix_OnCallback onCallback;
  public event LansaNix_OnCallback Callback { add { onCallback = (LansaNix_OnCallback)System.Delegate.Combine(onCallback, value); } remove { onCallback = (LansaNix_OnCallback)System.Delegate.Remove(onCallback, value); } }

  private static Type[] swigMethodTypes10 = new Type[] { typeof(string), typeof(string), typeof(string), typeof(int) };
  public delegate void LansaNix_OnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType);
  private LansaNix_OnJavaScriptMessage onJavaScriptMessage;
  public event LansaNix_OnJavaScriptMessage JavaScriptMessage { add { onJavaScriptMessage = (LansaNix_OnJavaScriptMessage)System.Delegate.Combine(onJavaScriptMessage, value); } remove { onJavaScriptMessage = (LansaNix_OnJavaScriptMessage)System.Delegate.Remove(onJavaScriptMessage, value); } }

  private static Type[] swigMethodTypes11 = new Type[] { typeof(int), typeof(int), typeof(int), typeof(int) };
  public delegate void LansaNix_OnNewTouchEvent(int fingerId, int phase, int x, int y);
  private LansaNix_OnNewTouchEvent onNewTouchEvent;
  public event LansaNix_OnNewTouchEvent NewTouchEvent { add { onNewTouchEvent = (LansaNix_OnNewTouchEvent)System.Delegate.Combine(onNewTouchEvent, value); } remove { onNewTouchEvent = (LansaNix_OnNewTouchEvent)System.Delegate.Remove(onNewTouchEvent, value); } }

  /// <summary>
  /// A null listener becomes a zero handle, so native calls receive a null pointer instead of the
  /// wrapper throwing NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(ViewListener obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer uses the same Dispose path. A listener made with the public constructor stays in
  /// Instances until it is disposed, so only Dispose frees the native memory it owns.
  /// </summary>
  ~ViewListener() {
    Dispose();
  }

  public override void Dispose() {
    // Serializes Dispose calls on the same object, including the call made from the finalizer
    // thread.
    lock(this) {
      // A zero handle means Dispose already ran, so a repeated call skips the native delete and
      // the map removal and only repeats SuppressFinalize and base.Dispose.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so no later path can delete the same native
          // object a second time.
          swigCMemOwn = false;
          if (PlatformDetector.IsMac) {
            LansaNix_NativePINVOKE_iOS.delete_ViewListener(swigCPtr);
          }
          else {
            LansaNix_NativePINVOKE_Android.delete_ViewListener(swigCPtr);
          }
        }

        // Must run before the handle is zeroed on the next line. In the reverse order the code
        // would remove IntPtr.Zero and leave the stale entry in Instances.
        Instances.Remove(swigCPtr.Handle);
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Reached from SwigDirectorRelease. Like every override below, it only forwards its arguments to
  /// the matching event, and a subclass override replaces that forwarding.
  /// </summary>
  public override void Release() {
    if (onRelease != null) onRelease();
  }

  public override void OnViewCreated(View view) {
    if (onViewCreated != null) onViewCreated(view);
  }

  public override void OnFinishLoad(int frameId, string validatedPath, bool isMainFrame) {
    // Example: native code calls SwigDirectorOnFinishLoad(3, "/index.html", true, id), which looks
    // up Instances[id] and calls this method with 3, "/index.html" and true. Each FinishLoad
    // handler then runs in the order it was subscribed.
    if (onFinishLoad != null) onFinishLoad(frameId, validatedPath, isMainFrame);
  }

  public override void OnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error) {
    if (onFailLoad != null) onFailLoad(frameId, validatedPath, isMainFrame, error);
  }

  public override void OnURLRequest(string url, URLResponse response) {
    if (onURLRequest != null) onURLRequest(url, response);
  }

  public override void OnReadyForBindings(int frameId, string path, bool isMainFrame) {
    if (onReadyForBindings != null) onReadyForBindings(frameId, path, isMainFrame);
  }

  public override void OnBindingsReleased(int frameId, string path, bool isMainFrame) {
    if (onBindingsReleased != null) onBindingsReleased(frameId, path, isMainFrame);
  }

  public override void OnError(ViewError error) {
    if (onError != null) onError(error);
  }

  public override void OnScriptMessage(ViewListenerBase.MessageLevel level, string message, string sourceId, int line) {
    if (onScriptMessage != null) onScriptMessage(level, message, sourceId, line);
  }

  public override void OnCallback(string eventName, Binding.CallbackArguments arguments) {
    if (onCallback != null) onCallback(eventName, arguments);
  }

  public override void OnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType) {
    if (onJavaScriptMessage != null) onJavaScriptMessage(message, defaultPrompt, frameUrl, messageType);
  }

  public override void OnNewTouchEvent(int fingerId, int phase, int x, int y) {
    if (onNewTouchEvent != null) onNewTouchEvent(fingerId, phase, x, y);
  }

  /// <summary>
  /// Registers the wrapper before native code receives the callbacks, so the map entry already
  /// exists when any of them can fire. Assigning through the indexer replaces an entry with the
  /// same handle instead of throwing.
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
    {
      // The delegates are passed in a fixed order, Release first through OnNewTouchEvent last,
      // which has to match the order the native connect call expects.
      if (PlatformDetector.IsMac) {
        LansaNix_NativePINVOKE_iOS.ViewListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11);
      }
      else {
        LansaNix_NativePINVOKE_Android.ViewListener_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11);
      }
    }
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ViewListener));
    return hasDerivedMethod;
  }

  internal delegate void SwigDelegate_Release(IntPtr id);
  /// <summary>
  /// Native code can call back only into static methods marked with this attribute under Mono's
  /// ahead-of-time compilation. That is why each callback finds its wrapper through the id argument
  /// instead of through this.
  /// </summary>
  [MonoPInvokeCallback(typeof(SwigDelegate_Release))]
  private static void SwigDirectorRelease(IntPtr id) {
    Instances[id].Release();
  }

  internal delegate void SwigDelegate_OnViewCreated(IntPtr view, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnViewCreated))]
  private static void SwigDirectorOnViewCreated(IntPtr view, IntPtr id) {
    // The View is created with ownership false, so disposing it does not delete the native view,
    // going by the ownership check in Dispose. A zero pointer is passed to handlers as null.
    Instances[id].OnViewCreated((view == IntPtr.Zero) ? null : new View(view, false));
  }

  internal delegate void SwigDelegate_OnFinishLoad(int frameId, string validatedPath, bool isMainFrame, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnFinishLoad))]
  private static void SwigDirectorOnFinishLoad(int frameId, string validatedPath, bool isMainFrame, IntPtr id) {
    Instances[id].OnFinishLoad(frameId, validatedPath, isMainFrame);
  }

  internal delegate void SwigDelegate_OnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnFailLoad))]
  private static void SwigDirectorOnFailLoad(int frameId, string validatedPath, bool isMainFrame, string error, IntPtr id) {
    // The error text comes straight from native code as a string, next to the same frame details
    // that OnFinishLoad receives.
    Instances[id].OnFailLoad(frameId, validatedPath, isMainFrame, error);
  }

  internal delegate void SwigDelegate_OnURLRequest(string url, IntPtr response, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnURLRequest))]
  private static void SwigDirectorOnURLRequest(string url, IntPtr response, IntPtr id) {
    // Like the view, the response wrapper does not own its native object, and a zero pointer
    // becomes null, so handlers must allow for a null response.
    Instances[id].OnURLRequest(url, (response == IntPtr.Zero) ? null : new URLResponse(response, false));
  }

  internal delegate void SwigDelegate_OnReadyForBindings(int frameId, string path, bool isMainFrame, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnReadyForBindings))]
  private static void SwigDirectorOnReadyForBindings(int frameId, string path, bool isMainFrame, IntPtr id) {
    // The frame id, path and main-frame flag pass through unchanged. Binding-related handlers can
    // use the same values to pair this call with OnBindingsReleased.
    Instances[id].OnReadyForBindings(frameId, path, isMainFrame);
  }

  internal delegate void SwigDelegate_OnBindingsReleased(int frameId, string path, bool isMainFrame, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnBindingsReleased))]
  private static void SwigDirectorOnBindingsReleased(int frameId, string path, bool isMainFrame, IntPtr id) {
    Instances[id].OnBindingsReleased(frameId, path, isMainFrame);
  }

  internal delegate void SwigDelegate_OnError(IntPtr error, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnError))]
  private static void SwigDirectorOnError(IntPtr error, IntPtr id) {
    // Unlike the view and response arguments, the error is always wrapped, even when the pointer
    // is zero, and the wrapper does not own it.
    Instances[id].OnError(new ViewError(error, false));
  }

  internal delegate void SwigDelegate_OnScriptMessage(int level, string message, string sourceId, int line, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnScriptMessage))]
  private static void SwigDirectorOnScriptMessage(int level, string message, string sourceId, int line, IntPtr id) {
    // The cast does not validate the number. For example, a level of 7 reaches handlers as a
    // MessageLevel value even if no member of the enum has that value.
    Instances[id].OnScriptMessage((ViewListenerBase.MessageLevel) level, message, sourceId, line);
  }

  internal delegate void SwigDelegate_OnCallback(string eventName, IntPtr arguments, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnCallback))]
  private static void SwigDirectorOnCallback(string eventName, IntPtr arguments, IntPtr id) {
    // The arguments wrapper is built directly from the raw pointer with no zero check and no
    // ownership flag.
    Instances[id].OnCallback(eventName, new Binding.CallbackArguments(arguments));
  }

  internal delegate void SwigDelegate_OnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnJavaScriptMessage))]
  private static void SwigDirectorOnJavaScriptMessage(string message, string defaultPrompt, string frameUrl, int messageType, IntPtr id) {
    // The message type arrives as a plain int and is passed on without being mapped to any enum.
    Instances[id].OnJavaScriptMessage(message, defaultPrompt, frameUrl, messageType);
  }

  internal delegate void SwigDelegate_OnNewTouchEvent(int fingerId, int phase, int x, int y, IntPtr id);
  [MonoPInvokeCallback(typeof(SwigDelegate_OnNewTouchEvent))]
  private static void SwigDirectorOnNewTouchEvent(int fingerId, int phase, int x, int y, IntPtr id) {
    // Finger id, phase and coordinates are passed on exactly as native code sends them, and phase
    // stays a raw int.
    Instances[id].OnNewTouchEvent(fingerId, phase, x, y);
  }
}
}
