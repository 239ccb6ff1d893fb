/*
 * Starts the configurator executable in safe mode with the caller's command-line options and waits
 * for it to exit. Main sets up logging and the working directory, then passes parsed options to
 * Run, which forces safe mode and a nonzero animation interval.
 */
using System.Diagnostics;
using System.IO;
using DRAREREX.Application.LanriNix;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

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
            // Process.Start later uses the relative name "Configurator.exe", so the working
            // directory must be the application folder.
            Directory.SetCurrentDirectory(PathUtility.AppBaseDirectory);

            Helpers.ParseArgsAndRun(args, (UiCmdOptions opts) => Run(new ApplicationEnvironment(opts)));
        }

        private static int Run(ApplicationEnvironment appEnv)
        {
            // A zero interval means none was given, so the default of 50 is used.
            int timerInterval = appEnv.AnimationTimerInterval != 0 ? appEnv.AnimationTimerInterval : DEFAULT_TIMER_INTERVAL;

            // Changes go to a copy, so appEnv's options stay as parsed.
            var uiCmdOptionsForSafeMode = appEnv.UiCmdOptions.ShallowCopy();
            uiCmdOptionsForSafeMode.SafeMode = true;
            uiCmdOptionsForSafeMode.AnimationTimerInterval = timerInterval;

            var uiCmdArgs = Helpers.ToString(uiCmdOptionsForSafeMode);
            ContextLog.Debug("uiCmdArgs = '" + uiCmdArgs + "'");
            string appExe = "Configurator.exe";
            Process app =  (PortabilityUtils.IsRunUnderUnix) ? UnixExeLauncher.Start(Path.Combine(PathUtility.AppBaseDirectory, appExe), uiCmdArgs, createNewWindow: false, waitStart: true) : Process.Start(appExe, uiCmdArgs);
            // With no process object, nothing is awaited and Run still returns 0.
            if (app != null)
            {
                app.WaitForExit();
                app.Close();
            }
            return 0;
        }
    }
}
