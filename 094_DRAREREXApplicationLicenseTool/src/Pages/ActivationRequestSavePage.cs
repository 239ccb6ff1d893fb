/*
 * Wizard page that saves an activation request to a file. It inherits its save behaviour from
 * LicenseKeySavingPage and supplies only the label text, the header description passed in by the
 * caller, and the target file path.
 */
using System.ComponentModel;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public class ActivationRequestSavePage : LicenseKeySavingPage
    {
        private IContainer components;

        public ActivationRequestSavePage(string descriptionText)
        {
            InitializeComponent();
            _pressButtonToSaveLicenseLabel.Text = StringResources.LicenseTool_ActivationRequestSavePage_pressButtonToSaveLicenseLabel;
            HeaderDescription = descriptionText;
        }

        /// <summary>
        /// Asks PathHelper for a path using base name "ActivationRequest" and extension "txt".
        /// </summary>
        protected override string GetPathToSaveFile()
        {
            return PathHelper.GetPathToSaveActivationRequestFile("ActivationRequest", "txt");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((ISupportInitialize)(_dragPictureBox)).BeginInit();
            SuspendLayout();
            // 
            // ActivationRequestSavePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ActivationRequestSavePage";
            this.Size = new System.Drawing.Size(623, 265);
            ((ISupportInitialize)(_dragPictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
