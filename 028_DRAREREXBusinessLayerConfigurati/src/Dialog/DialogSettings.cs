/*
 * Keeps the choices for two dialogs in memory and copies them to and from the dialog section of
 * the configuration storage. The constructor resolves the storage, creates one settings object for
 * note export and one for bookmark editing, and fills both from the section. Save writes them back
 * into the section and then persists the storage. CancelChanges reads the section again.
 */
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Configuration.Dialog
{
    /// <summary>
    /// Holds only the chosen secondary dialog. BookmarkEditorSettings derives from it and adds its
    /// bookmark fields.
    /// </summary>
    public class PrimaryDialogSettings : IPrimaryDialogSettings
    {
        public ESecondaryDialog SelectedSecondaryDialog { get; set; }
    }

    public class DialogSettings : IDialogSettings, ISettings
    {
        private readonly IConfigurationStorage _configurationStorage;

        /// <summary>
        /// The storage must be resolved and both objects created before loadSettings runs, because
        /// it reads from the storage and writes into the two objects.
        /// </summary>
        public DialogSettings()
        {
            _configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();

            ExportNotesSettings = new PrimaryDialogSettings();
            BookmarkEditSettings = new BookmarkEditorSettings();

            loadSettings();
        }

        public IPrimaryDialogSettings ExportNotesSettings { get; }
        public IBookmarkEditorSettings BookmarkEditSettings { get; }


        /// <summary>
        /// The stored ints are cast to ESecondaryDialog without a range check, so a number with no
        /// enum member is kept as that number.
        /// </summary>
        private void loadSettings()
        {
            DialogSettingsSection dialogSettingsSection = _configurationStorage.DialogSettings;

            ExportNotesSettings.SelectedSecondaryDialog =
                (ESecondaryDialog) dialogSettingsSection.ExportNotesSecondaryDialog;
            BookmarkEditSettings.SelectedSecondaryDialog =
                (ESecondaryDialog) dialogSettingsSection.BookmarkEditSecondaryDialog;
            BookmarkEditSettings.IsProtect = dialogSettingsSection.BookmarkEditorSettings.IsProtect;
            BookmarkEditSettings.IsIndefinitely = dialogSettingsSection.BookmarkEditorSettings.IsIndefinitely;
            BookmarkEditSettings.IsConfidentially = dialogSettingsSection.BookmarkEditorSettings.IsConfidentially;
            BookmarkEditSettings.StorageDays = dialogSettingsSection.BookmarkEditorSettings.StorageDays;
        }

        /// <summary>
        /// Mirrors loadSettings field for field, so saving and then loading returns the same
        /// values. Nothing reaches persistent storage until the storage's Save is called at the
        /// end.
        /// </summary>
        public void Save()
        {
            DialogSettingsSection dialogSettingsSection = _configurationStorage.DialogSettings;
            dialogSettingsSection.ExportNotesSecondaryDialog = (int) ExportNotesSettings.SelectedSecondaryDialog;
            dialogSettingsSection.BookmarkEditSecondaryDialog = (int) BookmarkEditSettings.SelectedSecondaryDialog;
            dialogSettingsSection.BookmarkEditorSettings.IsProtect = BookmarkEditSettings.IsProtect;
            dialogSettingsSection.BookmarkEditorSettings.IsIndefinitely = BookmarkEditSettings.IsIndefinitely;
            dialogSettingsSection.BookmarkEditorSettings.IsConfidentially = BookmarkEditSettings.IsConfidentially;
            dialogSettingsSection.BookmarkEditorSettings.StorageDays = BookmarkEditSettings.StorageDays;


            _configurationStorage.Save();
        }

        /// <summary>
        /// Overwrites edits that were not saved with the section's values, since only Save writes
        /// to the section here.
        /// </summary>
        public void CancelChanges()
        {
            loadSettings();
        }
    }

    public class BookmarkEditorSettings : PrimaryDialogSettings, IBookmarkEditorSettings
    {
        public bool IsProtect { get; set; }
        public bool IsConfidentially { get; set; }
        public bool IsIndefinitely { get; set; }
        public int StorageDays { get; set; }
    }
}
