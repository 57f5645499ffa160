namespace LansaNix.Mobile {

using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// What the iOS and Android tables share: the exception the engine leaves pending for the wrapper
/// to rethrow, and the reading of the engine's wide strings.
/// </summary>
internal class LansaNix_NativePINVOKE {
  internal delegate void SWIGArgumentNullDelegate(string message, string paramName);

  protected static readonly SWIGArgumentNullDelegate ArgumentNullCallback = SetPendingArgumentNull;

  [MonoPInvokeCallback(typeof(SWIGArgumentNullDelegate))]
  private static void SetPendingArgumentNull(string message, string paramName) {
    SWIGPendingException.Set(new ArgumentNullException(paramName, message));
  }

  internal class SWIGPendingException {
    [ThreadStatic]
    private static Exception pendingException;

    internal static bool Pending {
      get { return pendingException != null; }
    }

    internal static void Set(Exception e) {
      pendingException = e;
    }

    internal static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  /// <summary>
  /// The engine's wchar_t is 4 bytes on iOS and Android, so its strings are UTF-32.
  /// </summary>
  internal class SWIGWStringHelper {
    internal static string CreateWString(IntPtr cString) {
      if (cString == IntPtr.Zero)
        return null;
      int length = 0;
      while (Marshal.ReadInt32(cString, length * 4) != 0)
        length++;
      byte[] bytes = new byte[length * 4];
      Marshal.Copy(cString, bytes, 0, bytes.Length);
      return Encoding.UTF32.GetString(bytes);
    }
  }
}

}
