/*
 * Reports whether the process runs on macOS by calling libc uname and comparing the system name
 * with "Darwin", caching the answer in static fields on first read of IsMac.
 */
using System;
using System.Runtime.InteropServices;

namespace LansaNix.Mobile
{
    public static class PlatformDetector
    {
        private static Boolean m_CheckDone = false;
        private static Boolean m_IsMac = false;
        public static Boolean IsMac {
            get {
                if(!m_CheckDone) {
                    m_IsMac = IsRunningOnMac();
                    m_CheckDone = true;
                }
                return m_IsMac;
            }
        }

        [DllImport("libc")]
        static extern int uname(IntPtr buf);

        private static Boolean IsRunningOnMac()  {
            IntPtr buffer = IntPtr.Zero;
            try {
                buffer = Marshal.AllocHGlobal(8192);
                if (uname(buffer) == 0) {
                    // PtrToStringAnsi stops at the first null byte, reading only the leading
                    // sysname field.
                    string os = Marshal.PtrToStringAnsi(buffer);
                    if (os == "Darwin") {
                        return true;
                    }
                }
            } catch {
            } finally {
                if (buffer != IntPtr.Zero) {
                    Marshal.FreeHGlobal(buffer);
                }
            }
            return false;
        }
    }
}
