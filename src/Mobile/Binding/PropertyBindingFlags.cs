/*
 * Selects which bound properties apply; All equals Instance plus Static.
 */
namespace LansaNix.Mobile.Binding
{
    public enum PropertyBindingFlags
    {
        Explicit = 0,
        Instance = 1,
        Static = 2,
        All = 3,
    };
}
