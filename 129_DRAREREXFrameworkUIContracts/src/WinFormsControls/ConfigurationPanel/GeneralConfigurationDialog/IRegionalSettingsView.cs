using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
    /// <summary>
    /// The regional settings page (053 RegionalSettingsEditor) as 111's RegionalSettingsConfigurableObject uses it: the
    /// chosen culture and calendar, whether the operator changed them, and a reload from the stored settings.
    /// </summary>
    public interface IRegionalSettingsView
    {
        IRegionalSettings RegionalSettings { get; }

        bool IsModified { get; }

        EditingStatus Status { get; }

        event EventHandler ModifiedChanged;

        void InitializeSettings();
    }
}
