/*
 * Shows the Windows Forms dialogs for choosing where to save a license key or activation request
 * and which key file to load. Each returns the chosen path, or an empty string when the dialog is
 * not confirmed. The key-file filter is built once in the static constructor and is shared by the
 * license save dialog and the load dialog, while the activation request save dialog gets no
 * filter.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.Services
{
    internal static class PathHelper
    {
        /// <summary>
        /// Set only in the static constructor, which runs before any member of the class is used,
        /// so both dialogs see it filled.
        /// </summary>
        private static readonly string _keyFileFilter;

        public static string GetPathToSaveLicenseFile(string defaultName = "", string defaultExt = "")
        {
            return getPathToSaveFile(
                LocalizationManager.GetOsSpecificString("LicenseTool_SaveKeyDialogTitle"),
                _keyFileFilter,
                defaultName,
                defaultExt);
        }

        public static string GetPathToSaveActivationRequestFile(string defaultName = "", string defaultExt = "")
        {
            return getPathToSaveFile(
                LocalizationManager.GetOsSpecificString("LicenseTool_SaveActivationRequestDialogTitle"),
                null,
                defaultName,
                defaultExt);
        }

        private static string getPathToSaveFile(
            string windowTitle,
            string fileFilter,
            string defaultName = "",
            string defaultExt = "")
        {
            // InitialDirectory ".." is relative to the process's current directory;
            // RestoreDirectory makes the dialog put that current directory back after it closes,
            // so later relative paths are not moved.
            var saveDialog = new SaveFileDialog
            {
                InitialDirectory = "..",
                Filter = fileFilter,
                RestoreDirectory = true,
                Title = windowTitle,
                DefaultExt = defaultExt,
                FileName = defaultName
            };

            // Cancel, or any result other than OK, returns an empty string rather than null.
            return saveDialog.ShowDialog() != DialogResult.OK ? string.Empty : saveDialog.FileName;
        }

        public static string GetPathToLoadFile()
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = "..";
                openFileDialog.Filter = _keyFileFilter;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Title = LocalizationManager.GetOsSpecificString("LicenseTool_LoadKeyDialogTitle");

                return openFileDialog.ShowDialog() == DialogResult.OK ? openFileDialog.FileName : string.Empty;
            }
        }
        
        static PathHelper()
        {
            // A single entry maps the localized license-file label to the "key" extension, and
            // FileFilterHelper turns it into the dialog filter string.
            var supportedFileFormatsDictionary = new Dictionary<string, string[]>
                                                 {
                                                     {
                                                         StringResources.FilterName_LicenseFile,
                                                         new[] { "key" }
                                                     }
                                                 };
            _keyFileFilter = FileFilterHelper.GetFilesFilter(supportedFileFormatsDictionary);
        }
    }
}
