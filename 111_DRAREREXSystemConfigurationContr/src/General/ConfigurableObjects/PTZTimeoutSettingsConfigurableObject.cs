using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using IPTZTimeoutSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IPTZTimeoutSettings;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
    /// <summary>
    /// Page for the telemetry (PTZ) settings: the idle time after which control is released, whether the controlling
    /// user is shown, and the joystick sensitivity. Like the journal page it edits a clone, bound to the editor, so the
    /// shared settings change only on save.
    /// </summary>
    public class PTZTimeoutSettingsConfigurableObject : BaseGeneralSettingsConfigurableObject<IPTZTimeoutSettings>
    {
        private PTZTimeoutSettingsConfigurableObject(IPTZTimeoutSettings ptzTimeoutSettings, IConfigurationManager configurationManager)
            : base(ptzTimeoutSettings, StringResources.PTZTimeoutSettingsEditor_Caption, DisplayableObjectType.PTZTimeoutSettings, configurationManager)
        {
        }

        public static PTZTimeoutSettingsConfigurableObject Create(IConfigurationManager configurationManager)
        {
            return new PTZTimeoutSettingsConfigurableObject(getPTZTimeoutSettings(configurationManager), configurationManager);
        }

        public override async Task SaveChanges()
        {
            ConfigurationManager.SavePTZTimeoutSettings(BusinessObject);
        }

        public override void CancelChanges()
        {
            UpdateBusinessObject();
        }

        protected override BaseGeneralSettingsEditor CreateEditor()
        {
            return new PTZTimeoutSettingsEditor();
        }

        protected override void UpdateBusinessObject()
        {
            UpdateBusinessObject(getPTZTimeoutSettings(ConfigurationManager));
        }

        private static IPTZTimeoutSettings getPTZTimeoutSettings(IConfigurationManager configurationManager)
        {
            return configurationManager.PTZTimeoutSettings.Clone();
        }
    }
}
