/*
 * Save command that sets one log level on every config of a service. It acts only when at least
 * one config reports a different level or can't be read, and each write failure is logged and
 * skipped. For the "gui" service it then broadcasts the new level, converted to log4net levels, to
 * running clients.
 */
using System;
using System.Linq;
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate.UpdateConfig.SaveCommands
{
    public class LogLevel : ServiceSaveCommand
    {
        /// <summary>
        /// Named Log, this field hides the logging class inside LogLevel, which is why the
        /// initializer uses the full namespace.
        /// </summary>
        private static readonly Framework.BaseUtils.Logging.ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<LogLevel>();

        private readonly ELogLevel _newLogLevel;

        public LogLevel(ServiceCfg service, ELogLevel newLogLevel)
            : base(service)
        {
            _newLogLevel = newLogLevel;
        }

        /// <summary>
        /// Unknown and None are never written. A config whose level can't be read counts as changed.
        /// </summary>
        public override bool ShallActionBeCalled
        {
            get
            {
                return _newLogLevel != ELogLevel.Unknown && 
                    _newLogLevel != ELogLevel.None && 
                    ServiceCfg.config.Any(isLogLevelChanged);
            }
        }

        protected override void Action()
        {
            foreach (var config in ServiceCfg.config)
            {
                try
                {
                    config.logConfigurator.SetLogLevel(_newLogLevel);
                }
                catch (Exception e)
                {
                    Log.Error(e, string.Format("[LogLevel] Skip loglevel setting for {0}", config.logConfigurator));
                }
            }

            // Runs after the writes even if some of them failed.
            if (ServiceCfg.ProgrammaticName == "gui")
            {
                notifyRunningClient();
            }
        }

        private void notifyRunningClient()
        {
            // A failed broadcast is only logged; the config files are already written.
            try
            {
                Framework.UI.WinFormControls.ClientLogLevelSync.TryBroadcastToRunningClients(
                    LogLevelHelpers.EnumToLog4NetLevels(_newLogLevel)
                );
            }
            catch(Exception e)
            {
                Log.Error(e, "Failed to notify running client about log level change");
            }
        }

        private bool isLogLevelChanged(Config config)
        {
            try
            {
                return _newLogLevel != config.logConfigurator.GetLogLevel();
            }
            catch (Exception e){
                Log.Error(e, string.Format("[LogLevel] Can't read loglevel from {0}", config.logConfigurator));
                // Counts as changed, so Any stops here and the write is attempted.
                return true;
            }
        }
    }
}
