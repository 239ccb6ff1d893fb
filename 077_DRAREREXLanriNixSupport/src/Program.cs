/*
 * Entry point of the support tool. It sets up logging, configuration, localization and theming,
 * then allows only one running instance through a named mutex. With exactly one argument -s it
 * saves installed file versions without any UI; otherwise it opens the support wizard at the
 * system information state. On exit it releases the mutex, copies the current log file into the
 * temp folder, shuts logging down and runs DeleteTempFilesOperation.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.LanriNix.Support.Contracts;
using DRAREREX.LanriNix.Support.Operations;
using DRAREREX.LanriNix.Support.Wizard;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Utility.Wizard;
using DRAREREX.Framework.UI.WinFormControls.SupportTool.Wizard;
using DRAREREX.Framework.Utility;
using Support;

namespace DRAREREX.LanriNix.Support
{
    static class Program
    {
        const string COMMAND_LINE_ARG_FOR_INSTALLED_FILE_VERSION_SAVER = "-s";
        
        [STAThread]
        static void Main(string[] args)
        {
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            
            var settingsStorage = DRAREREX.Application.Common.AppRunInitializer.InitConfigurationStorage(false);
            DRAREREX.Application.Common.AppRunInitializer.InitializeLocalization(settingsStorage);
            var themeManager = DRAREREX.Application.Common.AppRunInitializer.InitThemeManager(settingsStorage);
            var oemStyleSetter = new WinFormControlAppearanceSetter(themeManager, "{748B38EA-C896-4101-98BF-2137D99CE36C}");
            
            var mutex = new Mutex(false, "SUPPORT {C404FDFB-6CCE-4561-8E38-C7EC9D8F8ADE}");
            // With a zero timeout, this instance exits at once if another one owns the mutex. The
            // exit comes before the try block, so the finally never releases a mutex this instance
            // does not hold.
            if (!mutex.WaitOne(0, false))
                return;
            
            try
            {
                UnhandledExceptionHook.Init();
                
                if (checkIfToLaunchInstalledFilesVersionSaver(args))
                {
                    executeInstalledFilesVersionSaver();
                }
                else
                {
                    System.Windows.Forms.Application.EnableVisualStyles();
                    System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
    
                    var wizardView = new SupportWizardView(themeManager, "{EE2C24FB-104D-4bbf-8AD3-B14DE21ACBEA}");
                    var stateFactory = new StateFactory(oemStyleSetter, wizardView.Style);
                    // The controller is not kept in a variable; the view and the initial state are
                    // handed to it before Application.Run blocks until the wizard form closes.
                    new WizardController(wizardView, stateFactory.CreateSystemInformationState(null));
                    System.Windows.Forms.Application.Run(wizardView);
                }
            }
            finally
            {
                mutex.ReleaseMutex();
                
                copyLogFile();
                Log.Shutdown();
                ((IOperation) new DeleteTempFilesOperation()).Execute();
            }
        }

        private static bool checkIfToLaunchInstalledFilesVersionSaver(string[] args)
        {
            // Matches only a single argument equal to -s, ignoring case: -S also works, but -s
            // followed by further arguments opens the wizard.
            return args.Length == 1 && string.Compare(args[0], COMMAND_LINE_ARG_FOR_INSTALLED_FILE_VERSION_SAVER,
                       StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        private static void executeInstalledFilesVersionSaver()
        {
            var saver = new InstalledFileVersionsSaver();
            saver.Save();
        }
        
        /// <summary>
        /// Swallows every failure, so a missing or locked log file cannot keep the finally block
        /// from shutting logging down and deleting temp files. An existing copy in the temp folder
        /// is overwritten.
        /// </summary>
        private static void copyLogFile()
        {
            try
            {
                var logFile = new FileInfo(Log.GetCurrentLogFile());
                if (logFile.Exists)
                {
                    File.Copy(logFile.FullName, Path.Combine(Locations.TempFolder, logFile.Name), true);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
