namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Flags that specify how broadcast message should be treated for earlier versions of an application
    /// </summary>
    public enum VersionCheck
    {
        /// <summary>
        /// Disable version checking
        /// </summary>
        NONE,

        /// <summary>
        /// Receive message from less or equal version
        /// </summary>
        LESS_OR_EQUAL,

        /// <summary>
        /// Receive message only from the exact version
        /// </summary>
        EXACT
    }
}
