namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    using System;
    using System.Xml.Serialization;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;

    /// <summary>
    /// Default implementation of <see cref="GeneralConfigurationDialog"/> style
    /// </summary>
    [Serializable]
    public class GeneralConfigurationDialogStyle : IGeneralConfigurationDialogStyle
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public GeneralConfigurationDialogStyle()
        {
        }
    }
}
