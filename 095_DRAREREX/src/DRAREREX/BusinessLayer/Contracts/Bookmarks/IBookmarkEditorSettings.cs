/*
 * Adds a bookmark editor's protect, confidential and retention choices to the primary dialog
 * settings; StorageDays sits beside the IsIndefinitely flag.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    public interface IBookmarkEditorSettings : IPrimaryDialogSettings
    {
        bool IsProtect { get; set; }
        bool IsConfidentially { get; set; }
        bool IsIndefinitely { get; set; }
        int StorageDays { get; set; }
    }
}
