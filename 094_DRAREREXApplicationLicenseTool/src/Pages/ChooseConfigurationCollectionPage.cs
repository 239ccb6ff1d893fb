using System;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    /// <summary>
    /// Wizard page for choosing how the configuration is collected.
    /// </summary>
    public partial class ChooseConfigurationCollectionPage : BasePage
    {
        /// <summary>
        /// Defaults to true so CurrentConfigurationSelected reports the current-configuration
        /// choice even before any button is clicked.
        /// </summary>
        private bool _useCurrentConfig = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseConfigurationCollectionPage"/> class.
        /// </summary>
        public ChooseConfigurationCollectionPage()
        {
            InitializeComponent();
            Header = StringResources.LicenseTool_ChooseConfigurationCollectionHeader;
            HeaderDescription = StringResources.LicenseTool_ChooseConfigurationCollectionDescription;

            _useCurrentConfigButton.Title = StringResources.LicenseTool_ChooseConfigurationCollection_useCurrentConfigButtonTitle;
            _useCurrentConfigButton.Description = StringResources.LicenseTool_ChooseConfigurationCollection_useCurrentConfigButtonDescription;
            _setRequiredConfigButton.Title = StringResources.LicenseTool_ChooseConfigurationCollection_setRequiredConfigButtonTitle;
            _setRequiredConfigButton.Description = StringResources.LicenseTool_ChooseConfigurationCollection_setRequiredConfigButtonDescription;

            IsSerialNumberUsed = false;
        }

        /// <summary>
        /// Gets a value indicating whether the current configuration is selected.
        /// </summary>
        public bool CurrentConfigurationSelected
        {
            get { return _useCurrentConfig; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a serial number is used.
        /// </summary>
        public bool IsSerialNumberUsed { get; set; }

        /// <summary>
        /// Each button records its choice and then advances at once. The flag must be set before
        /// OnNextPageRequested, because the next state is chosen from CurrentConfigurationSelected.
        /// </summary>
        private void useCurrentConfigButton_Click(object sender, EventArgs e)
        {
            _useCurrentConfig = true;
            OnNextPageRequested();
        }

        /// <summary>
        /// Same as above, but for the required-configuration choice.
        /// </summary>
        private void setRequiredConfigButton_Click(object sender, EventArgs e)
        {
            _useCurrentConfig = false;
            OnNextPageRequested();
        }
    }
}
