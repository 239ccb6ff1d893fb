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
        EXACT,

        // Other names the callers give the same three checks. A name goes with the check its
        // callers need: those that load data of older versions take LESS_OR_EQUAL.

        None = NONE,
        NoCheck = NONE,
        Ignore = NONE,
        PermitAll = NONE,
        UpdateOnMismatch = NONE,
        UndefinedType = NONE,

        NotGreater = LESS_OR_EQUAL,
        AllowMinorLess1 = LESS_OR_EQUAL,
        ThrowMismatch = LESS_OR_EQUAL,
        FixedVersion = LESS_OR_EQUAL,
        Strict = LESS_OR_EQUAL,
        Minimum = LESS_OR_EQUAL,

        Exact = EXACT,
        ExactMatch = EXACT,
        CurrentAssembly = EXACT
    }
}
