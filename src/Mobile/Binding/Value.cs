namespace LansaNix.Mobile.Binding
{
  /// <summary>
  /// One value from the page. Content is null, a bool, a long (Integer), a ulong (UInteger), an
  /// sbyte, a byte, a double (Number), a string, a Value[] (Array) or a Dictionary of member names
  /// to Values (Object).
  /// </summary>
  public class Value
  {
    internal Value(ValueType type, object content)
    {
      Type = type;
      Content = content;
    }

    public ValueType Type { get; private set; }

    public object Content { get; private set; }
  }
}
