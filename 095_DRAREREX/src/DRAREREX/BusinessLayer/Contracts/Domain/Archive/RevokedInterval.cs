namespace DRAREREX.BusinessLayer.Contracts.Domain.Archive
{
    using System;

    /// <summary>
    /// Revoked interval.
    /// </summary>
    public class RevokedInterval
    {
        /// <summary>
        /// Start of revoked interval.
        /// </summary>
        public DateTime TimeBegin { get; set; }

        /// <summary>
        /// End of revoked interval.
        /// </summary>
        public DateTime TimeEnd { get; set; }
    }
}
