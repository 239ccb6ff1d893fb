/*
 * Starts the client application as a separate process. On Unix the path comes from the
 * RunLinuxClientScriptPath app setting with a fixed fallback; elsewhere it is the main program
 * path.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Application.LicenseTool.Services
{
    public sealed class RunClientAppCommand
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ActivationHelper>();

        public void Execute()
        {
            string pathToProgram;
            if (PortabilityUtils.IsRunUnderUnix)
            {
                pathToProgram = ConfigurationManager.AppSettings["RunLinuxClientScriptPath"] ?? "/usr/bin/IntellectX";
                startProcess(pathToProgram);
                return;
            }

            pathToProgram = PathUtility.GetMainProgramPath();
            startProcess(pathToProgram);
        }

        private void startProcess(string command)
        {
            Log.Info("startProcess: " + command);

            // With UseShellExecute false, the command must name an executable that is started
            // directly rather than through the shell, and CreateNoWindow suppresses a console
            // window.
            var psi = new ProcessStartInfo(command)
            {
                UseShellExecute = false, 
                CreateNoWindow = true
            };

            // A start failure is only logged, Execute returns normally and the started process is
            // not kept.
            try
            {
                Process.Start(psi);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Failed to start the client");
            }
        }
    }
}
