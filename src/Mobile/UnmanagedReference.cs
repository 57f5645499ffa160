namespace LansaNix.Mobile
{
  using System.Collections.Generic;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Keeps director wrappers reachable: native code holds their pointers and calls back into them
  /// until the wrapper is disposed.
  /// </summary>
  internal static class UnmanagedReference {
    private static readonly HashSet<object> References = new HashSet<object>();

    internal static void Register(HandleRef reference) {
      lock (References) {
        References.Add(reference.Wrapper);
      }
    }

    internal static void Unregister(object wrapper) {
      lock (References) {
        References.Remove(wrapper);
      }
    }
  }
}
