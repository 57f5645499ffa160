namespace LansaNix.Mobile
{
    /**
     * <summary>
     * Download request result constants.
     * </summary>
     */
    public enum DownloadErrorType
    {
        /** <summary> Request succeeded. </summary> */
        DET_Success,

        /** <summary> Operation failed. </summary> */
        DET_DownloadOperationFailed,

        /** <summary> Number of download error types. </summary> */
        DET_Count
    }

    /**
     * <summary>
     * Script execution error constants.
     * </summary>
     */
    public enum ScriptCallErrorType
    {
        /** <summary> Call succeeded. </summary> */
        SCE_Success,

        /** <summary> An invalid type was passed for an argument value. </summary> */
        SCE_ArgumentType,

        /** <summary> The requested method was not found in the target object. </summary> */
        SCE_NoSuchMethod,

        /** <summary> No result returned. </summary> */
        SCE_NoResult
    }

    public enum Severity
    {
        /// <summary>
        /// Values are implicit from zero, so inserting a member renumbers every member after it.
        /// </summary>
        Trace,
        Debug,
        Info,
        Warning,
        AssertFailure,
        Error,

        /// <summary>
        /// Must stay last, since its value equals the count of severities before it, six.
        /// </summary>
        SeveritiesCount
    }
}
