/*
 * Turns a managed value into the page's wire format by recursion. Write first picks a case by type
 * code for scalars and strings, then by shape for Value, IList and [SolrovioType] types, and
 * appends everything to one BlobWriter. Arrays and objects are bracketed by Sequence.Begin and
 * Finish around their elements, and objects are written as name and value pairs. GetMembers is
 * static and Importer calls it too, so both directions bind the same member names.
 */
namespace LansaNix.Binding
{
  using LansaNix.Mobile.Binding;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Reflection;
  using System.Text;
  using ValueType = LansaNix.Mobile.Binding.ValueType;

  /// <summary>
  /// Writes values for the page in the format that BlobWriter describes.
  /// </summary>
  internal class Exporter
  {
    private BlobWriter Writer = new BlobWriter();

    internal void Export<T>(T value)
    {
      Write(value);
    }

    internal uint GetBytesCount()
    {
      // The byte count is narrowed to uint, the size type that RawResult and RawEvent take.
      return (uint)Writer.GetBytesCount();
    }

    internal byte[] GetBytes()
    {
      return Writer.GetBytes();
    }

    /// <summary>
    /// The members of a [SolrovioType] type by their bound names, or null for any other type.
    /// </summary>
    internal static List<KeyValuePair<string, MemberInfo>> GetMembers(Type type)
    {
      var attribute = (SolrovioType)Attribute.GetCustomAttribute(type, typeof(SolrovioType));
      // A type without the attribute yields null, which Write and Importer.Convert both take as
      // not bindable as an object.
      if (attribute == null)
      {
        return null;
      }
      var members = new List<KeyValuePair<string, MemberInfo>>();
      foreach (MemberInfo member in type.GetMembers(attribute.GetBindingFlags()))
      {
        var property = (SolrovioProperty)Attribute.GetCustomAttribute(member, typeof(SolrovioProperty));
        // Only fields and properties bind. Under PropertyBindingFlags.Explicit a member also needs
        // a SolrovioProperty attribute; otherwise every member the flags select is kept.
        if (!(member is FieldInfo || member is PropertyInfo) || (property == null && attribute.Flags == PropertyBindingFlags.Explicit))
        {
          continue;
        }
        // A non-null PropertyName renames the member on the page, e.g. a field Score with
        // PropertyName "score" is bound as score.
        string name = (property != null && property.PropertyName != null) ? property.PropertyName : member.Name;
        members.Add(new KeyValuePair<string, MemberInfo>(name, member));
      }
      return members;
    }

    private void Write(object value)
    {
      if (value == null)
      {
        Writer.WriteRaw((ulong)ValueType.Null);
        return;
      }
      Type type = value.GetType();
      // An enum reports its underlying type code, so it goes out as its integer. Char, decimal and
      // DateTime match no case here and go on to the checks below.
      switch (Type.GetTypeCode(type))
      {
      case TypeCode.Boolean:
        WriteWord(ValueType.Boolean, (bool)value ? 1ul : 0ul);
        return;
      case TypeCode.SByte:
        // Signed values are sign-extended, e.g. -1 becomes a word with every bit set.
        WriteWord(ValueType.SByte, (ulong)Convert.ToInt64(value));
        return;
      case TypeCode.Byte:
        WriteWord(ValueType.Byte, Convert.ToUInt64(value));
        return;
      case TypeCode.Int16:
      case TypeCode.Int32:
      case TypeCode.Int64:
        WriteWord(ValueType.Integer, (ulong)Convert.ToInt64(value));
        return;
      case TypeCode.UInt16:
      case TypeCode.UInt32:
      case TypeCode.UInt64:
        WriteWord(ValueType.UInteger, Convert.ToUInt64(value));
        return;
      case TypeCode.Single:
      case TypeCode.Double:
        // A float is widened to double first, so a Number always carries 64-bit IEEE bits.
        WriteWord(ValueType.Number, (ulong)BitConverter.DoubleToInt64Bits(Convert.ToDouble(value)));
        return;
      case TypeCode.String:
        byte[] bytes = Encoding.UTF8.GetBytes((string)value);
        // The count is in UTF-8 bytes, not characters: "é" gives 2, then padding to 8.
        WriteWord(ValueType.String, (ulong)bytes.Length);
        Writer.WriteBytes(bytes);
        return;
      }

      var page = value as Value;
      if (page != null)
      {
        // A Value that Importer read is written back. An object is rebuilt from its member
        // dictionary; any other kind writes its Content, and an array's Content is a Value[],
        // which takes the IList path.
        if (page.Type == ValueType.Object)
        {
          var members = new List<KeyValuePair<string, object>>();
          foreach (var member in (Dictionary<string, Value>)page.Content)
          {
            members.Add(new KeyValuePair<string, object>(member.Key, member.Value));
          }
          WriteObject(members);
        }
        else
        {
          Write(page.Content);
        }
        return;
      }

      // Strings were handled above, so this catches arrays and lists; each element recurses and
      // may nest further.
      var list = value as IList;
      if (list != null)
      {
        var sequence = new Sequence();
        sequence.Begin(ValueType.Array, list.Count, Writer);
        foreach (object item in list)
        {
          Write(item);
        }
        sequence.Finish(Writer);
        return;
      }

      var bound = GetMembers(type);
      if (bound == null)
      {
        // Anything left without the attribute, such as a plain class or a Dictionary, cannot be
        // written.
        throw new UnsupportedPrimitiveTypeException(type);
      }
      var values = new List<KeyValuePair<string, object>>();
      foreach (var member in bound)
      {
        var field = member.Value as FieldInfo;
        object content = (field != null) ? field.GetValue(value) : ((PropertyInfo)member.Value).GetValue(value, null);
        values.Add(new KeyValuePair<string, object>(member.Key, content));
      }
      WriteObject(values);
    }

    private void WriteWord(ValueType type, ulong word)
    {
      Writer.WriteRaw((ulong)type);
      Writer.WriteRaw(word);
    }

    private void WriteObject(List<KeyValuePair<string, object>> members)
    {
      var sequence = new Sequence();
      sequence.Begin(ValueType.Object, members.Count, Writer);
      foreach (var member in members)
      {
        // Each member name goes out as a full String value, type word included.
        Write(member.Key);
        Write(member.Value);
      }
      sequence.Finish(Writer);
    }
  }
}
