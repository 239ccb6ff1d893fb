/*
 * Keeps the client log level in step across running client processes. A level name that arrives in
 * a pipe message is parsed by CorbaLogLevelMapper and applied to the framework logger. It is then
 * passed as an integer to the core root of the business layer, if one is registered. Broadcasting
 * goes the other way: it wraps a name in a message and sends it through PipeFormNotifier to the
 * other instances' pipes, without changing this process's own level.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Applies and propagates client LogLevel changes carried by
    /// PipeFormNotifier.Message.
    /// </summary>
    public static class ClientLogLevelSync
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext(typeof(ClientLogLevelSync));

        /// <summary>
        /// Apply a ClientLogLevel value received through a PipeFormNotifier.Message.
        /// Returns true when the value carried a known log level and was applied.
        /// </summary>
        public static bool TryApplyPipeMessage(PipeFormNotifier.Message msg)
        {
            // A missing message or an empty level counts as not applicable and is rejected without
            // logging, so ordinary pipe messages that carry no level pass through quietly.
            if (msg == null || string.IsNullOrEmpty(msg.ClientLogLevel))
            {
                return false;
            }
            return tryApply(msg.ClientLogLevel);
        }

        /// <summary>
        /// Broadcast a ClientLogLevel change to every running client
        /// discoverable on the machine.
        /// </summary>
        public static void TryBroadcastToRunningClients(string logLevelName)
        {
            if (string.IsNullOrEmpty(logLevelName))
            {
                return;
            }
            // SendBroadcastMessage skips this process's own pipes, so a caller that wants the
            // level here too must apply it separately; send failures are logged, not thrown.
            PipeFormNotifier.Instance.SendBroadcastMessage(new PipeFormNotifier.Message(-1, logLevelName));
        }

        private static bool tryApply(string logLevelName)
        {
            if (!CorbaLogLevelMapper.TryParseFrameworkLogLevel(logLevelName, out LogLevel frameworkLogLevel))
            {
                Log.Error($"Unknown client log level '{logLevelName}'");
                return false;
            }

            try
            {
                // The framework level is set first; if the core sync below throws, that level
                // stays changed even though false is returned.
                DRAREREX.Framework.BaseUtils.Logging.Log.SetCurrentLogLevel(frameworkLogLevel);
                syncCorbaLogLevel(frameworkLogLevel);
                Log.Info($"Client log level changed to {frameworkLogLevel} via external notification");
                return true;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, $"Can't apply client log level '{logLevelName}'");
                return false;
            }
        }

        private static void syncCorbaLogLevel(LogLevel logLevel)
        {
            // With no provider registered or no main root yet, only the framework level changes
            // and this returns without error.
            IBusinessLayerProvider blProvider = ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
            IRoot coreRoot = blProvider?.RootCollection?.MainRoot?.Root;
            if (coreRoot == null)
            {
                return;
            }

            coreRoot.ChangeLogLevel(CorbaLogLevelMapper.ToCorbaInt(logLevel));
        }
    }
}
