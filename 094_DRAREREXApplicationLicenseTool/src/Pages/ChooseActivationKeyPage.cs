/*
 * Wizard page where the user chooses between requesting a new activation key and supplying an
 * existing key file. The two radio buttons share one container, so checking one clears the other,
 * and the constructor starts on the request option. Browse opens a file dialog filtered to the
 * "key" extension and copies the chosen path into a read-only text box. PathToActivationKey
 * exposes that path alongside ActivationKeyExists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    /// <summary>
    /// Wizard page for choosing the activation key.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public partial class ChooseActivationKeyPage : BasePage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseActivationKeyPage"/> class.
        /// </summary>
        public ChooseActivationKeyPage()
        {
            Header = StringResources.LicenseTool_ChooseActivationKeyPageHeader;
            HeaderDescription = StringResources.LicenseTool_ChooseActivatioKeyPageDescription;
            InitializeComponent();

            // This runs after InitializeComponent so that the localized texts replace the English
            // defaults the designer assigns.
            _requestActivationKey.Text = StringResources.LicenseTool_RequestActivationKeyOption;
            _enterActivationKey.Text = StringResources.LicenseTool_EnterActivationKeyOption;
            _openActivationKeyFile.Text = StringResources.LicenseTool_OpenFile;
            _requestActivationKey.Checked = true;
        }

        /// <summary>
        /// Gets a value indicating whether path to existing key selected.
        /// </summary>
        public bool ActivationKeyExists
        {
            // This is true even when no file was browsed; PathToActivationKey is then the empty
            // string, so callers cannot rely on a path being present.
            get { return _enterActivationKey.Checked; }
        }

        /// <summary>
        /// Gets the path to existing key.
        /// </summary>
        public string PathToActivationKey
        {
            get { return _activationKeyFilePath.Text; }
        }

        private void openActivationKeyFile_Click(object sender, EventArgs e)
        {
            var openKeyFileDialog = new OpenFileDialog
            {
                Multiselect = false,
                InitialDirectory = "..",
                Filter = FileFilterHelper.GetFilesFilter(new Dictionary<string, string[]> { { StringResources.FilterName_LicenseFile, new[] { "key" } } }),
                RestoreDirectory = true
            };

            // Cancelling the dialog leaves any previously chosen path in place.
            if (openKeyFileDialog.ShowDialog() == DialogResult.OK)
            {
                _activationKeyFilePath.Text = openKeyFileDialog.FileName;
            }
        }
    }
}
