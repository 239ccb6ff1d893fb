namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Length limits of the names that the security settings accept.
    /// </summary>
    public static class Defs
    {
        /// <summary>Longest host name (the DNS limit).</summary>
        public const int MaxHostNameLength = 255;

        /// <summary>Longest login of a user.</summary>
        public const int MaxLoginLength = 255;

        /// <summary>Longest name of a role, user or directory server.</summary>
        public const int MaxNameLength = 255;
    }
}
