/*
 * Reads one service's current log level from its config and turns any failure into
 * ELogLevel.Unknown, so callers always get a value; the caller chooses whether the failure is
 * shown in a message box or only logged.
 */
using System;
using DRAREREX.Application.LogRotateService;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Application.LogRotate
{
    public static class LogRotateUtils
    {
        public static ELogLevel GetServiceLogLevel(ServiceCfg cfg, bool msgBoxIfError = false)
        {
            // Stays Unknown if ReadLogLevel throws; ProcessBackup then saves Unknown, which the
            // LogLevel command later declines to write.
            ELogLevel result = ELogLevel.Unknown;
            try
            {
                result = SettingsSourceReader.ReadLogLevel(cfg.config);
            }
            catch (Exception ex)
            {
                if (msgBoxIfError)
                {
                    LogHelper.LogErrorAndShowMessageBox(ex, "LogRotate_MessageBox_GetLogLevelError", cfg.DisplayName);
                }
                else
                {
                    string errorMessage = LogHelper.GetInvariantFormattedResource("LogRotate_MessageBox_GetLogLevelError", cfg.DisplayName);
                    Log.Error(ex, errorMessage);
                }
            }
            finally
            {
                // Runs on success and failure alike, so every read is logged with its result.
                Log.Debug(string.Format("[LogRotateUtils] GetServiceLogLevel: '{0}' ({1}): {2}", cfg.DisplayName, cfg.ProgrammaticName, result));
            }
            return result;
        }
    }
}
