/*
 * Lists system result codes; SE_Count equals the number of codes before it.
 */
namespace LansaNix.Mobile
{
    public enum SystemErrorType
    {
        SE_Success = 0,
        SE_InternalError = 1,
        SE_InvalidKey = 2,
        SE_MissingComponent = 3,
        SE_Count = 4,
    };
}
