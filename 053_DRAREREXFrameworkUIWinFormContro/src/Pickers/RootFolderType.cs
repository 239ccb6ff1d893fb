namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    /// <summary>
    /// Where RootFolderPicker finds folders. The values start at 1, so a picker whose data source
    /// was never set has neither type and opens no drop-down.
    /// </summary>
    public enum RootFolderType
    {
        Local = 1,
        SmbShare = 2
    }
}
