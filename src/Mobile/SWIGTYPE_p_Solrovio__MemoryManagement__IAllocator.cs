/*
 * Opaque holder for a native allocator pointer that offers no operations; it only carries the
 * pointer between native calls through getCPtr.
 */
namespace LansaNix.Mobile
{
  using System;
  using System.Runtime.InteropServices;
  
  public class SWIGTYPE_p_Solrovio__MemoryManagement__IAllocator {
    private HandleRef swigCPtr;

    /// <summary>
    /// Nothing is freed for this pointer, as the class has no Dispose or finalizer.
    /// </summary>
    internal SWIGTYPE_p_Solrovio__MemoryManagement__IAllocator(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_Solrovio__MemoryManagement__IAllocator() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_Solrovio__MemoryManagement__IAllocator obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
