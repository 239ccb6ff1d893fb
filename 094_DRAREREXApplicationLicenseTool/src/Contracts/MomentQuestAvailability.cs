namespace DRAREREX.Application.LicenseTool.Contracts
{
    /// <summary>
    /// Numeric values are fixed and may be stored; only Allowed and ForceAllowed are written into a
    /// document.
    /// </summary>
    public enum MomentQuestAvailability
    {
        /// <summary>
        /// Moment quest is not allowed
        /// </summary>
        NotAllowed = 0,

        /// <summary>
        /// Moment quest is allowed
        /// </summary>
        Allowed = 1,

        /// <summary>
        /// Moment quest is forcibly allowed
        /// </summary>
        ForceAllowed = 2
    }
}
