namespace DRAREREX.Framework.Utility
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using DRAREREX.Framework.BaseUtils.Logging;


    /// <summary>
    /// Provides with logging any unhandled exception.
    /// </summary>
    /// <remarks>
    /// Scenarios for thread logging:
    /// 1. If an exception is thrown in a threadpool thread and the exception is not caught, your process will exit with an unhandled exception.
    /// 2. If an exception is thrown on the main (UI) thread of a WinForms or WPF application and the exception is not caught, your app will throw an exception dialog and exit.
    /// </remarks>
    public class UnhandledExceptionHook
    {
        /// <summary>
        /// Init is not synchronized, so concurrent first calls could subscribe twice and log each
        /// exception twice.
        /// </summary>
        private static readonly Framework.BaseUtils.Logging.ILogger Log = BaseUtils.Logging.Log.WithContext<UnhandledExceptionHook>();
        
        private static UnhandledExceptionHook _instance; 

        public static void Init()
        {
            if (_instance == null)
            {
                _instance = new UnhandledExceptionHook();
            }
        }
        
        private UnhandledExceptionHook()
        {
            subscribeToProcessingUnhandledExceptions();
        }


        ////-------------------------- private -----------------------

        private static void subscribeToProcessingUnhandledExceptions()
        {
            // Once a ThreadException handler is attached, Windows Forms calls it instead of
            // showing its default error dialog, so UI thread exceptions are logged and the
            // application keeps running.
            Application.ThreadException += application_OnThreadException;
            // This event only logs. It cannot stop the process from ending when IsTerminating is
            // true.
            AppDomain.CurrentDomain.UnhandledException += currentDomain_OnUnhandledException;
        }

        private static void application_OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.Fatal(e.Exception, "Thread exception occurred.");
        }

        private static void currentDomain_OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be a non-Exception object. Those are skipped and not logged.
            var exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                Log.Fatal(exception, $"Unhandled exception occurred (IsTerminating = {e.IsTerminating})");
            }
        }
    }
}
