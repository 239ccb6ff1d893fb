/*
 * Save command tied to one ServiceCfg, the key ConfigUpdater groups by to run per-service before
 * and after commands.
 */
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate.UpdateConfig.SaveCommands
{
    public abstract class ServiceSaveCommand : SaveCommand
    {
        protected ServiceSaveCommand(ServiceCfg serviceCfg)
        {
            ServiceCfg = serviceCfg;
        }

        public ServiceCfg ServiceCfg { get; protected set; }
    }
}
