namespace DRAREREX.BusinessLayer.Contracts.Configuration.Dialog
{
    using DRAREREX.BusinessLayer.Contracts.Bookmarks;

    /// <summary>
    /// Settings for modal dialogs in UI.
    /// </summary>
    public interface IDialogSettings : ISettings
    {
        /// <summary>
        /// Gets settings for export notes dialog.
        /// </summary>
        IPrimaryDialogSettings ExportNotesSettings { get; }

        /// <summary>
        /// Gets settings for bookmark editor.
        /// </summary>
        IBookmarkEditorSettings BookmarkEditSettings { get; }
    }
}
