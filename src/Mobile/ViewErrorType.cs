/*
 * Lists view result codes, with zero as success.
 */
namespace LansaNix.Mobile
{
    public enum ViewErrorType
    {
        VE_Success = 0,
        VE_FailedCreation = 1,
        VE_FailedRenderingCreation = 2,
        VE_ClickThroughFailed = 3,
        VE_InvalidPath = 4,
        VE_ChildCompositionFailed = 5,
        VE_InvalidCall = 6,
        VE_FrameAlreadyInFlight = 7,
        VE_FrameNotReady = 8,
        VE_FrameNotRequeted = 9,
        VE_AbnormalTermination = 10,
        /// <summary>
        /// VE_Count is 11, one past the last code, matching the number of codes above it.
        /// </summary>
        VE_Count = 11,
    };
}
