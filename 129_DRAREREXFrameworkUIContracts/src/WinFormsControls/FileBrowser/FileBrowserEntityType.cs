namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
    /// <summary>
    /// Kind of a file browser entry: a folder, a file, or the entry that goes back to the parent folder.
    /// </summary>
    public enum FileBrowserEntityType
    {
        Folder,
        LeafNode,
        Backward
    }
}
