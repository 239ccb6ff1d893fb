namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Gender found by a face or person analytic; the numbers are those of the server's events.
    /// Unknown also stands for no gender chosen in a search.
    /// </summary>
    public enum GenderType
    {
        Unknown = 0,
        Female = 1,
        Male = 2,
    }
}
