/*
 * Runs an installer process to completion and maps its exit code to an InstallResult, storing the
 * code in LastExitCode and setting Program.BNeedReboot when the code is 3010. InstallSingleProcess
 * starts the given path as is, while InstallPathProcess resolves it under the startup folder,
 * checks that the file exists and starts it from its own directory. Both block the calling thread
 * until the process exits and turn any start failure into Failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Setup
{
	public class InstallFunctions
	{
        public static SetupOSInfo CurrentOsInfo = new SetupOSInfo();
        /// <summary>
        /// Shared by both methods and overwritten by each run that reaches the exit, so it holds
        /// the code of the most recent finished process.
        /// </summary>
        public static int LastExitCode = 0;

        public static Constants.InstallResult InstallSingleProcess(string path, string cmdLine)
        {
            Constants.InstallResult iRes = Constants.InstallResult.Succsess;
            Log.Info("Start installing component " + path + ". Command line: " + cmdLine + ".");

            try
            {
                Process proc = Process.Start(new ProcessStartInfo(path, cmdLine));
                proc.WaitForExit();
                
                LastExitCode = proc.ExitCode;

                // Exit codes 0, 3010 and 1638 count as success here and any other code gives
                // Failure; for example 1603 gives Failure, while 3010 gives Succsess plus the
                // reboot flag.
                if (LastExitCode != 0 && LastExitCode != 3010
                    && LastExitCode != 1638) iRes = Constants.InstallResult.Failure;//Установка произошла безуспешно
                if (LastExitCode == 3010)
                {
                    Program.BNeedReboot = true;
                    Log.Info("Set bNeedReboot to true. Program needs restart.");
                }

                proc.Close();
                Log.Info("Installation finished. Return code = " + LastExitCode);
            }
            catch (Exception exc)
            {
                iRes = Constants.InstallResult.Failure;//Установка произошла безуспешно
                Log.Error("Installation failed. Exception: " + exc.Message);
            }
            
            return iRes;
        }

        public static Constants.InstallResult InstallPathProcess(string path, string cmdLine)
        {
            Constants.InstallResult iRes = Constants.InstallResult.Succsess;
            Log.Info("Start installing component " + path + ". Command line: " + cmdLine + ".");
            path = Path.Combine(Application.StartupPath, path);
            if (!File.Exists(path)) return Constants.InstallResult.Failure;//Установка произошла безуспешно
            try
            {
                // Only the file name is passed, with the working directory set to its folder, so
                // the process is located and runs from there.
                Process proc = Process.Start(new ProcessStartInfo(Path.GetFileName(path), cmdLine) {WorkingDirectory = Path.GetDirectoryName(path) + '\\'});
                proc.WaitForExit();

                LastExitCode = proc.ExitCode;
                
                // Unlike InstallSingleProcess, only 0 and 3010 succeed here, so 1638 gives
                // Failure.
                if (LastExitCode != 0 && LastExitCode != 3010) iRes = Constants.InstallResult.Failure;//Установка произошла безуспешно
                if (LastExitCode == 3010)
                {
                    Program.BNeedReboot = true;
                    Log.Info("Set bNeedReboot to true. Program needs restart.");
                }

                proc.Close();
                Log.Info("Installation finished. Return code = " + LastExitCode);
            }
            catch (Exception exc)
            {
                iRes = Constants.InstallResult.Failure;//Установка произошла безуспешно
                Log.Error(exc, "Installation failed.");
            }
            return iRes;
        }       
	}
}
