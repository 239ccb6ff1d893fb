/*
 * Base wizard page for handing a license key to the user. The save button asks for a target path
 * and raises SavePath with it. The folder button raises GoToFolder. Pressing the mouse on the
 * picture starts a drag of the file at KeyPath. Subclasses can change how the target path is
 * chosen by overriding GetPathToSaveFile.
 */
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;
using System;
using System.Windows.Forms;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public partial class LicenseKeySavingPage : BasePage
    {
        public event DataEventHandler<string> SavePath;
        public event EventHandler GoToFolder;
          
        /// <summary>
        /// KeyPath must be set before the user starts a drag, because it is the file handed to the
        /// drag-and-drop helper.
        /// </summary>
        public string KeyPath { get; set; }
        public LicenseKeySavingPage()
        {
            InitializeComponent();
            _dragImageLabel.Text = StringResources.LicenseTool_LicenseKeySavingPage_dragImageLabel;
            _goToFolderLabel.Text = StringResources.LicenseTool_LicenseKeySavingPage_goToFolderLabel;
            _pressButtonToSaveLicenseLabel.Text = StringResources.LicenseTool_LicenseKeySavingPage_pressButtonToSaveLicenseLabel;
            HeaderDescription = StringResources.LicenseTool_LicenseKeySavingPage_HeaderDescription;
        }

        public void ApplyStyle(LicenseWizardViewStyle style)
        {
            _goToFolderLabel.ForeColor = _dragImageLabel.ForeColor = _pressButtonToSaveLicenseLabel.ForeColor = style.ForeColor;
        }

        private void dragPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            DragAndDropHelper.DoDragAndDrop(this,KeyPath);
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            string pathToFile = GetPathToSaveFile();
            // An empty or null path, such as one from a cancelled dialog, raises no SavePath
            // event.
            if (!string.IsNullOrEmpty(pathToFile))
            {
                onSavePath(pathToFile);
            }
        }

        protected virtual string GetPathToSaveFile()
        {
            // By default the dialog is asked for a file named "license" with the "key" extension.
            return PathHelper.GetPathToSaveLicenseFile("license", "key");
        }

        private void onSavePath(string path)
        {
            CallHelper.Call(SavePath, this, path);
        }

        private void goToFolderButton_Click(object sender, EventArgs e)
        {
            onGoToFolder();
        }

        private void onGoToFolder()
        {
            CallHelper.Call(GoToFolder, this);
        }
    }
}
