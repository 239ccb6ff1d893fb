namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    /// <summary>
    /// Whether a recognized face was a live one. Unknown also stands for "any" in a search
    /// (None, NoLiveliness); Live and Spoof are other names of Real and Fake.
    /// </summary>
    public enum FaceLivelinessType
    {
        Unknown = 0,
        Real = 1,
        Fake = 2,
        None = Unknown,
        NoLiveliness = Unknown,
        FaceLiveliness_Unknown = Unknown,
        Live = Real,
        Spoof = Fake,
    }
}
