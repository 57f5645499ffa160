/*
 * Reads a byte array from front to back. Each call consumes from one shared position, so reads
 * must follow the order in which the values were written.
 */
namespace LansaNix.Binding
{
  using System;

  /// <summary>
  /// Reads the words and bytes that BlobWriter describes.
  /// </summary>
  internal class BlobReader
  {
    private byte[] Data;
    private int Position;

    internal BlobReader(byte[] data)
    {
      Data = data;
    }

    internal ulong ReadRaw()
    {
      ulong value = BitConverter.ToUInt64(Data, Position);
      Position += 8;
      return value;
    }

    internal byte[] ReadBytes(int count)
    {
      byte[] bytes = new byte[count];
      Array.Copy(Data, Position, bytes, 0, count);
      // Skips the zero padding to the next word, e.g. 5 bytes advance the position by 8.
      Position += (count + 7) / 8 * 8;
      return bytes;
    }
  }
}
