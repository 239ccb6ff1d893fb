namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Gender found by a face or person analytic; the numbers are those of the server's events.
    /// Unspecified (no gender chosen in a search) and PARGender_Unknown are other names of Unknown.
    /// </summary>
    public enum GenderType
    {
        Unknown = 0,
        Female = 1,
        Male = 2,
        Unspecified = Unknown,
        PARGender_Unknown = Unknown,
    }
}
