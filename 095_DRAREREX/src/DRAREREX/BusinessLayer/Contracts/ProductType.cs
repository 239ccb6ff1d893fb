namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Values are explicit and non-contiguous; keep them as they are, since they are numbers rather
    /// than ordinal positions.
    /// </summary>
    public enum ProductType
    {
        PtUnknown = 0,
        PtObvetixNextPro = 10,
        PtObvetixNextStart = 11,
        PtObvetixNextFree = 12,
        PtObvetixNextEnterprise = 13,
        PtObvetixNextUnified = 15,
        // The name 017's licence gives a key whose product type the enum does not know.
        Unknown = PtUnknown
    }
}
