namespace WixBuilderT4Lib.WixSources
{
    public enum AdditionalTextLocation
    {
        BeforeAutogen,
        AfterAutogen,
        Any,
    }

    /// <summary>
    /// Like AdditionalTextLocation but without Any, for text whose position is already fixed.
    /// </summary>
    enum GivenAdditionalTextLocation
    {
        BeforeAutogen,
        AfterAutogen
    }
}
