/*
 * Copies a native, length-prefixed argument block into managed memory and decodes it into Value
 * objects during construction, keeping the original pointer for Data.
 */
namespace LansaNix.Mobile.Binding
{
  using System;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public class CallbackArguments
  {
    public Value[] Arguments;
    private IntPtr m_Data;
    
    internal CallbackArguments(IntPtr data)
    {
      m_Data = data;

      // The leading 64-bit value is the block's total byte count, and the copy starts at data
      // itself, so RawData includes that header.
      Int32 Size = (int)Marshal.ReadInt64(data);

      byte[] RawData = new byte[Size];
      Marshal.Copy(data, RawData, 0, Size);

      LansaNix.Binding.BlobReader reader = new LansaNix.Binding.BlobReader(RawData);
      LansaNix.Binding.Importer importer = new LansaNix.Binding.Importer(reader);
      Arguments = importer.ReadArguments();
    }

    internal IntPtr Data
    {
      get { return m_Data; }
    }
  }
}
