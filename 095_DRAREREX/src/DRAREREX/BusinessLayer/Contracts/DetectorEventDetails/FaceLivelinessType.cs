namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Whether a recognized face was a live one. Unknown also stands for "any" in a search.
    /// </summary>
    public enum FaceLivelinessType
    {
        Unknown = 0,
        Real = 1,
        Fake = 2,
    }
}
