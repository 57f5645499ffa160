/*
 * Rebuilds values from a blob in two steps. ReadValue walks the wire format into a tree of Value
 * objects, consuming the BlobReader in write order. Convert then maps a Value onto the managed
 * type a handler asks for, recursing through nullables, arrays, lists and [SolrovioType] objects.
 * A mismatch at any depth raises BindingException, whose {0} the caller fills with the argument's
 * index. For a callback blob, BeginArgumentList must run before the first Read.
 */
namespace LansaNix.Binding
{
  using LansaNix.Mobile;
  using LansaNix.Mobile.Binding;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Reflection;
  using System.Text;
  using ValueType = LansaNix.Mobile.Binding.ValueType;

  /// <summary>
  /// Reads values from the page in the format that BlobWriter describes, as the types that handlers
  /// ask for.
  /// </summary>
  internal class Importer
  {
    internal delegate object ReadDelegate(Value value);

    private BlobReader Reader;

    internal Importer(BlobReader reader)
    {
      Reader = reader;
    }

    /// <summary>
    /// Reads the blob's byte count and returns the argument count that follows it.
    /// </summary>
    internal int BeginArgumentList()
    {
      // The byte count was already used by Binder.GetImporter to size the copy, so it is skipped
      // here.
      Reader.ReadRaw();
      return (int)Reader.ReadRaw();
    }

    internal T Read<T>()
    {
      return (T)Read(typeof(T));
    }

    internal object Read(Type type)
    {
      return Convert(ReadValue(), type);
    }

    internal Value[] ReadArguments()
    {
      var arguments = new Value[BeginArgumentList()];
      for (int i = 0; i < arguments.Length; i++)
      {
        arguments[i] = ReadValue();
      }
      return arguments;
    }

    private Value ReadValue()
    {
      var type = (ValueType)Reader.ReadRaw();
      switch (type)
      {
      case ValueType.Null:
        return new Value(type, null);
      case ValueType.Boolean:
        return new Value(type, Reader.ReadRaw() != 0);
      case ValueType.Integer:
        return new Value(type, (long)Reader.ReadRaw());
      case ValueType.UInteger:
        return new Value(type, Reader.ReadRaw());
      case ValueType.SByte:
        // Truncation keeps the low byte with its sign, e.g. a word with every bit set reads as -1.
        return new Value(type, (sbyte)(long)Reader.ReadRaw());
      case ValueType.Byte:
        return new Value(type, (byte)Reader.ReadRaw());
      case ValueType.Number:
        return new Value(type, BitConverter.Int64BitsToDouble((long)Reader.ReadRaw()));
      case ValueType.String:
        // The byte count is read first; ReadBytes then also skips the padding up to the next word.
        return new Value(type, Encoding.UTF8.GetString(Reader.ReadBytes((int)Reader.ReadRaw())));
      case ValueType.Array:
        // The byte count word is skipped because the elements are read one by one.
        Reader.ReadRaw();
        var elements = new Value[Reader.ReadRaw()];
        for (int i = 0; i < elements.Length; i++)
        {
          elements[i] = ReadValue();
        }
        return new Value(type, elements);
      case ValueType.Object:
        Reader.ReadRaw();
        ulong count = Reader.ReadRaw();
        var members = new Dictionary<string, Value>();
        for (ulong i = 0; i < count; i++)
        {
          // The name is read as a full String value. A repeated name keeps the value read last.
          string name = (string)Convert(ReadValue(), typeof(string));
          members[name] = ReadValue();
        }
        return new Value(type, members);
      default:
        // {0} stays in the message for Invoker to fill with the argument's position.
        throw new BindingException(ScriptCallErrorType.SCE_ArgumentType, "Argument {0} has the unknown type " + (int)type);
      }
    }

    private static object Convert(Value value, Type type)
    {
      // A handler parameter of type Value receives the raw tree, Null included.
      if (type == typeof(Value))
      {
        return value;
      }
      Type underlying = Nullable.GetUnderlyingType(type);
      // Null becomes null for reference types and nullables. For a plain value type such as int it
      // falls through to the throw at the end.
      if (value.Type == ValueType.Null && (!type.IsValueType || underlying != null))
      {
        return null;
      }
      if (underlying != null)
      {
        // A nullable is converted as its underlying type, e.g. int? as int.
        return Convert(value, underlying);
      }

      bool number = value.Type == ValueType.Integer || value.Type == ValueType.UInteger || value.Type == ValueType.Number
        || value.Type == ValueType.SByte || value.Type == ValueType.Byte;
      List<KeyValuePair<string, MemberInfo>> bound;
      // bool and string accept only their own kind; no number or text is coerced into them.
      if ((type == typeof(bool) && value.Type == ValueType.Boolean) || (type == typeof(string) && value.Type == ValueType.String))
      {
        return value.Content;
      }
      // Any numeric kind converts to any primitive except bool and char. For example, Number 2.5
      // to int gives 2, because the conversion rounds half to even, while Integer 300 to byte
      // overflows and reaches the throw.
      if (type.IsPrimitive && type != typeof(bool) && type != typeof(char) && number)
      {
        try
        {
          return System.Convert.ChangeType(value.Content, type, CultureInfo.InvariantCulture);
        }
        catch (OverflowException)
        {
        }
      }
      else if (value.Type == ValueType.Array && (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))))
      {
        var elements = (Value[])value.Content;
        Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        // An array is sized from the element count and filled by index; a List<T> is created empty
        // and appended to.
        IList list = type.IsArray ? Array.CreateInstance(elementType, elements.Length) : (IList)Activator.CreateInstance(type);
        for (int i = 0; i < elements.Length; i++)
        {
          object element = Convert(elements[i], elementType);
          if (type.IsArray)
            list[i] = element;
          else
            list.Add(element);
        }
        return list;
      }
      else if (value.Type == ValueType.Object && (bound = Exporter.GetMembers(type)) != null)
      {
        var members = (Dictionary<string, Value>)value.Content;
        // A class needs a public parameterless constructor here. Bound members absent from the
        // page keep their defaults, and page members with no bound name are ignored.
        object target = Activator.CreateInstance(type);
        foreach (var member in bound)
        {
          Value content;
          if (!members.TryGetValue(member.Key, out content))
          {
            continue;
          }
          var field = member.Value as FieldInfo;
          if (field != null)
            field.SetValue(target, Convert(content, field.FieldType));
          else
            ((PropertyInfo)member.Value).SetValue(target, Convert(content, ((PropertyInfo)member.Value).PropertyType), null);
        }
        return target;
      }
      throw new BindingException(ScriptCallErrorType.SCE_ArgumentType, "Argument {0} is not a " + type.Name + " but a " + value.Type);
    }
  }
}
