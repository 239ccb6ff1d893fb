/*
 * Starts the options tool on an STA thread. It sets up logging, registers the configuration
 * storage and applies the stored culture to the thread, then runs the options form until it
 * closes. An unhandled exception is logged and rethrown, and the finally block logs the exit and
 * shuts logging down.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.NTServiceOpts
{
    internal static class Program
    {
        private static ILogger ContextLog;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Logging is configured first because ContextLog, which the later steps and the
                // catch and finally blocks use, is created from it.
                Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
                ContextLog = Log.WithContext(typeof(Program));
                int pid = Process.GetCurrentProcess().Id;
                ContextLog.Info("==================================================");
                ContextLog.Info(string.Format("NTServiceOpts started, PID={0}", pid));

                // The storage must be registered before initializeThreadLocalization, which
                // fetches it back from ServiceLocator. Thread localization is set up before the
                // form is constructed, since its constructor reads localized strings.
                ServiceLocator.RegisterInstance<IConfigurationStorage>(new ConfigurationStorage(false));
                initializeThreadLocalization();

                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                System.Windows.Forms.Application.Run(new NTServiceOptsForm());
            }
            catch (Exception ex)
            {
                ContextLog.Error(ex, "Unexpected error");
                // A bare throw rethrows with the original stack trace once the error is logged.
                throw;
            }
            finally
            {
                ContextLog.Info("NTServiceOpts exited");
                ContextLog.Info("==================================================");
                Log.Shutdown();
            }
        }

        /// <summary>
        /// Инициализация культурой в потоке
        /// </summary>
        private static void initializeThreadLocalization()
        {
            ContextLog.Info("Initialize Thread Localization");
            try
            {
                IConfigurationStorage configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
                // An ArgumentException from either call is only logged, so startup continues
                // without the requested culture.
                LocalizationManager.InitThreadLocalization(configurationStorage.CultureName, configurationStorage.CalendarType);
            }
            catch (ArgumentException ex)
            {
                ContextLog.Error(ex, "Initialization of specific culture was unsuccessful.");
            }
        }

    }
}
