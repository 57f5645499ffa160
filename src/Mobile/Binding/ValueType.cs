/*
 * Enumerates kinds of bound values; codes eight and nine are unused.
 */
namespace LansaNix.Mobile.Binding
{
    /// <summary>
    /// In this namespace, ValueType names this enum, not System.ValueType.
    /// </summary>
    public enum ValueType
    {
        Null = 0,
        Boolean = 1,
        Integer = 2,
        UInteger = 3,
        Number = 4,
        String = 5,
        Array = 6,
        Object = 7,
        SByte = 10,
        Byte = 11,
    };
}
