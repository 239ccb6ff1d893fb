/*
 * Wizard page where the user picks a license key file, either by dropping it on a picture box or
 * with a browse dialog. Both routes write the path into a read-only text box. That text box is the
 * only source of LicensePath, and its TextChanged handler turns Next on whenever the path is not
 * empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public partial class LicenseKeyLoadPage : BasePage
    {
        public string LicensePath
        {
            get { return _pathToFileTextBox.Text; }
        }

        public LicenseKeyLoadPage()
        {
            InitializeComponent();
            // The DragEnter and DragDrop handlers are attached to this picture box, so it must
            // accept drops itself.
            _dropAreaPictureBox.AllowDrop = true;
            IsNextPageAvailable = false;
            _browseButton.Text = StringResources.LicenseTool_LicenseKeyLoadPage_browseButton;
            _chooseBrowseLabel.Text = StringResources.LicenseTool_LicenseKeyLoadPage_chooseBrowseLabel;
            _dragLabel.Text = StringResources.LicenseTool_LicenseKeyLoadPage_dragToAreaLabel;
            HeaderDescription = StringResources.LicenseTool_LicenseKeyLoadPage_HeaderDescription;
        }

        public void ApplyStyle(LicenseWizardViewStyle style)
        {
            _chooseBrowseLabel.ForeColor = style.ForeColor;
            _dragLabel.ForeColor = style.ForeColor;
        }

        private void dropAreaPictureBox_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string item = DragAndDropHelper.GetDraggedPath(e);

                    // The dragged item is accepted only if it is an existing file whose extension
                    // contains "key", such as "license.key". The check uses Contains, not an exact
                    // match.
                    if (!string.IsNullOrEmpty(item) && File.Exists(item) && new FileInfo(item).Extension.Contains("key"))
                    {
                        e.Effect = DragDropEffects.Copy;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "dropAreaPictureBox_DragEnter - an error occurred in attempt to process dragged info");
            }
            
            // This line is reached whenever the data is not a file drop, any check fails, or an
            // exception was logged. The None effect refuses the drop.
            e.Effect = DragDropEffects.None;
        }

        private void dropAreaPictureBox_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // No checks are repeated here. The drop arrives only after DragEnter allowed it
                // with the Copy effect.
                _pathToFileTextBox.Text = DragAndDropHelper.GetDraggedPath(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "dropAreaPictureBox_DragDrop - an error occurred in attempt to process dragged item");
            }
        }

        private void pathToFileTextBox_TextChanged(object sender, EventArgs e)
        {
            // Next depends only on whether the text box is empty. The file is not checked again at
            // this point.
            IsNextPageAvailable = !string.IsNullOrEmpty(_pathToFileTextBox.Text);
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            // Whatever the helper returns replaces the current path. An empty result turns Next
            // off through TextChanged.
            _pathToFileTextBox.Text = PathHelper.GetPathToLoadFile();
        }
    }
}
