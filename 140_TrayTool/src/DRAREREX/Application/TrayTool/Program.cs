/*
 * Starts the tray tool: configures logging, lets only one instance per user run by way of a named
 * mutex, and runs the TrayForm message loop. When ShellManager.UseAsShell is set, it first starts
 * the main-program watchdog. When the loop ends it disposes the watchdog and releases the mutex,
 * and start and stop are logged with the process ID.
 */
namespace DRAREREX.Application.TrayTool
{
	using System;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using System.Security.Principal;
	using System.Threading;
	using System.Windows.Forms;

	using DRAREREX.Application.Common;
	using DRAREREX.Framework.BaseUtils.Logging;
	using DRAREREX.Framework.UI.Utility;
	using DRAREREX.Framework.Utility;
	using DRAREREX.Framework.Utility.DependencyInjector;

	internal static class Program
	{
		private static ILogger? ContextLog;

		/// <summary>
		/// Главная точка входа для приложения.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Framework.BaseUtils.Logging.Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
			ContextLog = Framework.BaseUtils.Logging.Log.WithContext(typeof(Program));
			var pid = Process.GetCurrentProcess().Id;
			ContextLog.Info("==================================================");
			ContextLog.Info($"TrayTool started, PID={pid}");
			try
			{
				// The user name in the name allows one instance per user (Mono has no user SID), and
				// a second instance exits without showing anything.
				var mutex = new Mutex(true, Environment.UserName + @"{5D48CDCC-EF10-4618-9DB1-7F8345B4F4BA}asdasd", out  bool createdNew);
				// A second instance skips straight to the stop log.
				if (createdNew)
				{
					// These must come before any window is created.
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);

					ServiceLocator.RegisterInstance<SerializationBinder>(new OldVersionDeserializationBinder());
					Environment.CurrentDirectory = PathUtility.AppBaseDirectory;

					MainAppWatchDog? watcher = null;
					if (ShellManager.UseAsShell)
					{
						watcher = new MainAppWatchDog();
						watcher.Watch();
					}

					Application.Run(new TrayForm { ShowInTaskbar = false });

					// Runs after the tray form closes; the mutex is released on the same thread
					// that took ownership, as ReleaseMutex requires.
					watcher?.Dispose();

					mutex.ReleaseMutex();
				}
			}
			catch (Exception exc)
			{
				ContextLog.Error(exc, "Unhandled exception");
			}
			finally
			{
				ContextLog.Info($"TrayTool stopped, PID={pid}");
			}

			Framework.BaseUtils.Logging.Log.Shutdown();
		}
	}
}
