/*
 * Pairs a non-gui service with the server rolling changes; while those report HasChanges,
 * ConfigUpdater keeps it, so that service's before and after commands run.
 */
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate.UpdateConfig.SaveCommands
{
    public class ServerRollingSettings : ServiceSaveCommand
    {
        private readonly LogServerRollingSettingsChanges _serverSettingsChanges;

        public ServerRollingSettings(ServiceCfg service, LogServerRollingSettingsChanges serverSettingsChanges)
            : base(service)
        {
            _serverSettingsChanges = serverSettingsChanges;
        }

        public override bool ShallActionBeCalled { get { return _serverSettingsChanges.HasChanges; } }

        protected override void Action()
        {
        }
    }
}
