/*
 * Launches Zoobla.exe in safe mode: configures logging, moves to the application base directory,
 * then passes parsed options to Run, which forwards them with SafeMode on and blocks until the
 * child exits.
 */
using System.Diagnostics;
using DRAREREX.Application.LanriNix;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.SafeMode
{
	class Program
	{
		const int DEFAULT_TIMER_INTERVAL = 50;
		private static ILogger ContextLog;

		static void Main( string [] args )
		{
			Log.ConfigureWithLogger( typeof (Log4NetLoggerFactoryAdapter) );
			ContextLog = Log.WithContext( typeof (Program) );

			// Makes the relative "Zoobla.exe" path resolve against the application base.
			System.IO.Directory.SetCurrentDirectory( PathUtility.AppBaseDirectory );

			Helpers.ParseArgsAndRun<UiCmdOptions>( args, opts => Run( new ApplicationEnvironment( opts ) ) );
		}

		private static int Run(ApplicationEnvironment appEnv)
		{
			var timerInterval = appEnv.AnimationTimerInterval;
			// Zero counts as unset, so the child always receives a nonzero interval, for example
			// 50.
			if (timerInterval == 0)
				timerInterval = DEFAULT_TIMER_INTERVAL;

			var uiCmdOpts = appEnv.UiCmdOptions.ShallowCopy();
			uiCmdOpts.SafeMode = true;
			uiCmdOpts.AnimationTimerInterval = timerInterval;
			string uiCmdArgs = Helpers.ToString( uiCmdOpts );
			ContextLog.Debug( "uiCmdArgs = '" + uiCmdArgs + "'" );

			Process process = Process.Start( "Zoobla.exe", uiCmdArgs);
			// Process.Start can return null, in which case nothing is awaited.
			if (process != null)
			{
				process.WaitForExit();
				process.Close();
			}

			// Returns 0 whatever the child's exit code.
			return 0;
		}
	}
}
