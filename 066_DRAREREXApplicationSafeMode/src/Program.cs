/*
 * Relaunches the UI executable in safe mode and waits for it to exit. Main sets up logging, makes
 * the application folder the working directory, parses the command line into UiCmdOptions and
 * passes them to Run. Run forces SafeMode on, fills in a default animation interval, turns the
 * options back into an argument string and starts the executable through the Unix launcher or
 * Process.Start.
 */
using DRAREREX.Application.LanriNix;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using System.Diagnostics;
using System.IO;

namespace DRAREREX.Application.SafeMode
{
    class Program
    {
        private const int DEFAULT_TIMER_INTERVAL = 50;

        private static ILogger ContextLog;

        static void Main(string[] args)
        {
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            ContextLog = Log.WithContext(typeof(Program));

            Directory.SetCurrentDirectory(PathUtility.AppBaseDirectory);

            Helpers.ParseArgsAndRun<UiCmdOptions>(args,
                opts => Run(new ApplicationEnvironment(opts))
            );
        }

        /// <summary>
        /// Entry point for launch shell again application with safe mode.
        /// </summary>
        /// <returns>Application process return code.</returns>
        private static int Run(ApplicationEnvironment appEnv)
        {
            int animationTimerInterval = appEnv.AnimationTimerInterval;
            // Zero counts as unset, so 0 becomes 50 while 30 stays 30.
            if (0 == animationTimerInterval)
            {
                animationTimerInterval = DEFAULT_TIMER_INTERVAL;
            }

            var uiArgs = appEnv.UiCmdOptions.ShallowCopy();
            uiArgs.SafeMode = true;
            uiArgs.AnimationTimerInterval = animationTimerInterval;

            // The forced options are serialized back into one argument string for the child
            // process.
            string uiCmdArgs = Helpers.ToString(uiArgs);

            ContextLog.Debug("uiCmdArgs = '" + uiCmdArgs + "'");

            string uiExePath = "IntellectX.exe";
            var ui = PortabilityUtils.IsRunUnderUnix
                ? UnixExeLauncher.Start(Path.Combine(PathUtility.AppBaseDirectory, uiExePath), uiCmdArgs, processNotifyCancel: false, workingDirectoryToAppBase: true)
                : Process.Start(uiExePath, uiCmdArgs);

            // Process.Start can return null when no new process is started; Run then returns at
            // once.
            if (null != ui)
            {
                ui.WaitForExit();
                ui.Close();
            }

            // The child's exit code is not passed on; the result is 0 in every case.
            return 0;
        }
    }
}
