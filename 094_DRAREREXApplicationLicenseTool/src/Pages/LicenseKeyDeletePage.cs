/*
 * Reuses the key-saving page layout for key deletion. The save, folder and drag controls are shown
 * only when the key can still be saved.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using System.Windows.Forms;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public partial class LicenseKeyDeletePage : LicenseKeySavingPage
    {
        public LicenseKeyDeletePage(bool isSaveableKey)
        {
            InitializeComponent();
            HeaderDescription = isSaveableKey ? StringResources.LicenseTool_LicenseKeyDeletePage_youCouldSaveLabel : StringResources.LicenseTool_LicenseKeyDeletePage_HeaderDescription;
            // The single boolean sets the header text and the visibility of all six save-related
            // controls.
            _goToFolderLabel.Visible = _dragImageLabel.Visible = _goToFolderButton.Visible = _dragPictureBox.Visible = _saveButton.Visible = _pressButtonToSaveLicenseLabel.Visible = isSaveableKey;
        }
    }
}
