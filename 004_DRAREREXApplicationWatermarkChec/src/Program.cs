/*
 * Starts the watermark checker desktop application. It configures logging, hooks the unhandled
 * exception events so that they write fatal log entries, and registers a configuration storage in
 * the service locator. It then sets the thread culture from that storage before running the main
 * form. The order matters: the logger must exist before the handlers can log, and the storage must
 * be registered before localization reads it back.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.WatermarkCheck
{
	static class Program
	{
		/// <summary>
		/// Assigned in Main before any handler is attached, so the exception handlers can use it
		/// without a null check.
		/// </summary>
		private static ILogger ContextLog;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Log.ConfigureWithLogger(typeof (Log4NetLoggerFactoryAdapter));
			ContextLog = Log.WithContext(typeof(Program));

			int pid = Process.GetCurrentProcess().Id;
			ContextLog.Info("==================================================");
			ContextLog.Info(string.Format("Watermark checker started, PID={0}", pid));
            subscribeToProcessingUnhandledExceptions();
            ServiceLocator.RegisterInstance<IConfigurationStorage>(new ConfigurationStorage(false));
            initializeThreadLocalization();

			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			// Blocks here until the form closes, so the exit log lines run only after the message
			// loop ends.
			System.Windows.Forms.Application.Run(new WatermarkCheckerForm());

		    ContextLog.Info("Watermark checker exited");
            ContextLog.Info("==================================================");
        }

        #region  private methods for processing Unhandled Exceptions in application

        /// <summary>
        /// ThreadException catches exceptions raised in the Windows Forms message loop; the
        /// AppDomain event reports the rest and only logs, without stopping termination.
        /// </summary>
        private static void subscribeToProcessingUnhandledExceptions()
        {
            //Attach to the  ThreadException event in Application
            System.Windows.Forms.Application.ThreadException += application_OnThreadException;

            // Attach to the UnhandledException event in Threads...
            AppDomain.CurrentDomain.UnhandledException += currentDomain_OnUnhandledException;
        }

        private static void application_OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ContextLog.Fatal(e.Exception, "UnhandledExceptionHook. Thread exception occurred.");
        }

        private static void currentDomain_OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and may not be an Exception; such objects are not
            // logged.
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                ContextLog.Fatal(ex, $"UnhandledExceptionHook. Unhandled exception occurred (IsTerminating = {e.IsTerminating})");
            }
        }

        #endregion

        private static void initializeThreadLocalization()
        {
            try
            {
                IConfigurationStorage cfgStorage = ServiceLocator.GetInstance<IConfigurationStorage>();

                LocalizationManager.InitThreadLocalization(cfgStorage.CultureName, cfgStorage.CalendarType);
            }
            catch (ArgumentException exception)
            {
                ContextLog.Error(exception, "Initialization of specific culture was unsuccessful.");
            }
        }
    }
}
