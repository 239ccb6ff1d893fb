/*
 * Reads and writes one log setup's level and rolling limits, with the rolling limits applied as a
 * change set.
 */
namespace DRAREREX.Application.LogRotateService
{
    public interface ILogConfigurator
    {
        ELogLevel GetLogLevel();
        void SetLogLevel(ELogLevel logLevel);

        LogRollingSettings GetRollingSettings();
        void SetRollingSettings(LogClientRollingSettingsChanges clientSettingsChanges);
    }
}
