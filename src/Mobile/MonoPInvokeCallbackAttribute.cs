namespace LansaNix.Mobile
{
  using System;

  /// <summary>
  /// Marks a static method that native code calls through a delegate of the given type, so that an
  /// ahead-of-time compiler emits a native entry for it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  internal sealed class MonoPInvokeCallbackAttribute : Attribute {
    public MonoPInvokeCallbackAttribute(Type delegateType) {
    }
  }
}
