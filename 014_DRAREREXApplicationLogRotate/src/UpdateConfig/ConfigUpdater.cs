/*
 * Collects save commands and applies them in one pass. Commands not tied to a service, such as
 * writing config.xml, run first; service commands whose ShallActionBeCalled is true are then
 * grouped by their ServiceCfg, and each group runs between that service's before and after
 * commands. Save ends by calling LogRotateService.RestartMe. Failures are logged and shown per
 * command or per service group, so one failure does not stop the rest.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Application.LogRotate.UpdateConfig.SaveCommands;
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate.UpdateConfig
{
    public class ConfigUpdater
    {
        private readonly List<ServiceSaveCommand> _serviceCommands = new List<ServiceSaveCommand>();
        private readonly List<SaveCommand> _nonServiceCommands = new List<SaveCommand>();

        /// <summary>
        /// Full restore used by -r: one archiving command, then a log level and one
        /// rolling-settings command for each service in map.
        /// </summary>
        public static void SaveNewCfg(string homeDir, LogRotateCfg logRotateCfg, LogServerRollingSettingsChanges serverSettingsChanges, LogClientRollingSettingsChanges clientSettingsChanges, Map map, IDictionary<string, ELogLevel> levels)
        {
            var configUpdater = new ConfigUpdater();
            AddMainCommands(configUpdater, homeDir, logRotateCfg, serverSettingsChanges, clientSettingsChanges, map, levels);
            configUpdater.Save();
        }

        static void AddMainCommands(ConfigUpdater configUpdater, string homeDir, LogRotateCfg logRotateCfg, LogServerRollingSettingsChanges serverSettingsChanges, LogClientRollingSettingsChanges clientSettingsChanges, Map map, IDictionary<string, ELogLevel> levels)
        {
            configUpdater.AddLogArchivingCfg(homeDir, logRotateCfg);
            foreach (ServiceCfg service in map.Services)
            {
                // The indexer throws KeyNotFoundException when levels has no entry for a map
                // service; the exception leaves SaveNewCfg before Save, so nothing is written.
                configUpdater.AddLogLevel(service, levels[service.ProgrammaticName]);
                // Only the service named "gui" takes the client rolling settings; every other
                // service takes the server ones.
                if (service.ProgrammaticName == "gui")
                {
                    configUpdater.AddClientRollingSettings(service, clientSettingsChanges);
                }
                else
                {
                    configUpdater.AddServerRollingSettings(service, serverSettingsChanges);
                }
            }
        }

        public void AddLogArchivingCfg(string homeDir, LogRotateCfg logRotateCfg)
        {
            _nonServiceCommands.Add(new LogArchivingCfg(homeDir, logRotateCfg));
        }

        public void AddLogLevel(ServiceCfg serviceCfg, ELogLevel newLogLevel)
        {
            _serviceCommands.Add(new LogLevel(serviceCfg, newLogLevel));
        }

        public void AddClientRollingSettings(ServiceCfg serviceCfg, LogClientRollingSettingsChanges clientSettingsChanges)
        {
            _serviceCommands.Add(new ClientRollingSettings(serviceCfg, clientSettingsChanges));
        }

        public void AddServerRollingSettings(ServiceCfg serviceCfg, LogServerRollingSettingsChanges serverSettingsChanges)
        {
            _serviceCommands.Add(new ServerRollingSettings(serviceCfg, serverSettingsChanges));
        }

        public void Save()
        {
            SaveNonServicesSettings();
            SaveServicesSettings();
            // Called even if some commands failed, since failures are caught in the two steps
            // above.
            LogRotateService.LogRotateService.RestartMe();
        }

        void SaveNonServicesSettings()
        {
            foreach (var serviceCommand in _nonServiceCommands)
            {
                try
                {
                    serviceCommand.ActionIfShouldBe();
                }
                catch (System.Exception e)
                {
                    LogHelper.LogErrorAndShowMessageBox(e, "Can't apply settings '{0}'", serviceCommand);
                }
            }
        }

        void SaveServicesSettings()
        {
            // Filtering first means a service with no pending command has its before and after
            // commands skipped entirely; ActionIfShouldBe checks the condition again for each
            // command.
            foreach (var servicesCommandsGroup in _serviceCommands.Where(cmd => cmd.ShallActionBeCalled).GroupBy(cmd => cmd.ServiceCfg))
            {
                ServiceCfg serviceCfg = servicesCommandsGroup.Key;
                try
                {
                    // If a before command throws, the service's writes and after commands are
                    // skipped and the error goes to the catch below.
                    foreach (var cmdBefore in serviceCfg.log.set.before)
                    {
                        cmdBefore.Exec();
                    }
                    try
                    {
                        // actually do rewrite services settings
                        foreach (var serviceCommand in servicesCommandsGroup)
                        {
                            serviceCommand.ActionIfShouldBe();
                        }
                    }
                    finally
                    {
                        // In finally, so after commands run even when a write throws; the
                        // exception then still reaches the catch below.
                        foreach (var cmdAfter in serviceCfg.log.set.after)
                        {
                            cmdAfter.Exec();
                        }
                    }
                }
                catch (System.Exception e)
                {
                    LogHelper.LogErrorAndShowMessageBox(e, "Can't apply settings for service '{0}'", serviceCfg.DisplayName);
                }
            }
        }
    }

    
}
