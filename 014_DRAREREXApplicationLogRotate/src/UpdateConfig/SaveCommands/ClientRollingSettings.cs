/*
 * Applies the client log rolling changes to every config of one service, which ConfigUpdater uses
 * only for the "gui" service. It runs only when the changes report HasChanges, and a config that
 * fails is logged and skipped so the others still get the settings.
 */
using System;
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate.UpdateConfig.SaveCommands
{
    public class ClientRollingSettings : ServiceSaveCommand
    {
        private readonly LogClientRollingSettingsChanges _clientSettingsChanges;

        public ClientRollingSettings(ServiceCfg service, LogClientRollingSettingsChanges clientSettingsChanges)
            : base(service)
        {
            _clientSettingsChanges = clientSettingsChanges;
        }

        public override bool ShallActionBeCalled { get { return _clientSettingsChanges.HasChanges; } }

        protected override void Action()
        {
            foreach (var config in ServiceCfg.config)
            {
                try
                {
                    config.logConfigurator.SetRollingSettings(_clientSettingsChanges);
                }
                catch (Exception e)
                {
                    Framework.BaseUtils.Logging.Log.Error(e, string.Format("[ClientRollingSettings] Skip rolling settings for {0}", config.logConfigurator));
                }
            }
        }
    }
}
