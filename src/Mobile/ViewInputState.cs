/*
 * Three input states for a view, numbered from zero.
 */
namespace LansaNix.Mobile
{
    public enum ViewInputState
    {
        VIS_TakeAll = 0,
        VIS_TakeNone = 1,
        VIS_Transparent = 2,
    };
}
