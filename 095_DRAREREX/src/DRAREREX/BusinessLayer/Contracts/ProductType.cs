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
        Unknown = PtUnknown,
        // The name 094's advanced mode passes for no product outside a system upgrade.
        None = PtUnknown,
        // older contract's names, for their callers (094 AdvancedModePage.cs, ChooseLicenseUtilityModeState.cs,
        // ChooseConfigurationCollectionState.cs)
        NoKey = 16,
        IntellectXE = 17,
        IntellectXS = 18,
        DemoVersion = 19,
        StartDemoVersion = 20,
        SmartDemoVersion = 21
    }
}
