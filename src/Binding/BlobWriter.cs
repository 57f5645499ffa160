namespace LansaNix.Binding
{
  using System;
  using System.IO;

  /// <summary>
  /// Writes the binding's wire format: 8-byte words in the machine's byte order (little-endian on
  /// every target). A value is a word holding its ValueType, then
  ///   Null: nothing; Boolean: a word, 0 or 1; Integer, SByte: a word, the signed value;
  ///   UInteger, Byte: a word, the unsigned value; Number: a word, the bits of the double;
  ///   String: a word n, the UTF-8 byte count, then the n bytes, zero-padded to a multiple of 8;
  ///   Array, Object (see Sequence): a word, the byte count from this word to the value's end, a
  ///   word c, the element count, then the elements: c values, or for an Object c pairs of a
  ///   String value (the member's name) and a value.
  /// A blob the engine hands over (a callback's data) starts with an Int64 byte count that counts
  /// itself, then a word, the argument count, then the arguments. Event arguments and results go
  /// to the engine as bare values, the argument count passed beside them.
  /// </summary>
  internal class BlobWriter
  {
    private MemoryStream Stream = new MemoryStream();

    internal long WriteRaw(ulong value)
    {
      Stream.Write(BitConverter.GetBytes(value), 0, 8);
      return Stream.Length;
    }

    internal void WriteBytes(byte[] bytes)
    {
      int padding = (8 - bytes.Length % 8) % 8;
      Stream.Write(bytes, 0, bytes.Length);
      Stream.Write(new byte[padding], 0, padding);
    }

    internal void WriteAt(ulong value, long offset)
    {
      Stream.Position = offset;
      Stream.Write(BitConverter.GetBytes(value), 0, 8);
      Stream.Position = Stream.Length;
    }

    internal long GetBytesCount()
    {
      return Stream.Length;
    }

    internal byte[] GetBytes()
    {
      return Stream.ToArray();
    }
  }
}
