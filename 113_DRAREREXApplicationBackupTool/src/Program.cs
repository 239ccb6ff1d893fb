using System;
using System.ComponentModel;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Application.Common;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.BackupTool
{
    using Application = System.Windows.Forms.Application;

    /// <summary>
    /// Backup tool entry point: the wizard starts at the log-in page.
    /// </summary>
    public static class Program
    {
        private const string WIN_FORM_APPEARANCE_SKIN_ID = "{748B38EA-C896-4101-98BF-2137D99CE36C}";

        [STAThread]
        private static void Main()
        {
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            // Registered first: the configuration storage and the connection read it through the service locator.
            ServiceLocator.RegisterInstance<IApplicationEnvironment>(new BackupToolEnvironment());
            Application.EnableVisualStyles();

            var configurationStorage = AppRunInitializer.InitConfigurationStorage(false);
            AppRunInitializer.InitializeLocalization(configurationStorage);
            var themeManager = AppRunInitializer.InitThemeManager(configurationStorage);
            AppRunInitializer.InitResourceManager(themeManager);
            var appearanceSetter = new WinFormControlAppearanceSetter(themeManager, WIN_FORM_APPEARANCE_SKIN_ID);

            // The view is the UI thread's invoker, so it is made before the main task scheduler.
            var wizardView = new BackupWizardView(themeManager, BackupWizardView.WIN_FORM_APPEARANCE_SKIN_ID, appearanceSetter);
            ServiceLocator.RegisterInstance<ISynchronizeInvoke>(wizardView);
            CallHelper.InitializeMainTaskScheduler();

            using (var hostNamesList = new HostNamesList())
            {
                ServiceLocator.RegisterInstance<IHostNamesList>(hostNamesList);

                var statesFactory = new StatesFactory(appearanceSetter, wizardView.Style, configurationStorage);
                var wizardController = new WizardController(wizardView, statesFactory);

                Application.Run(wizardView);

                // The current state goes before the business layer it may use.
                wizardController.Dispose();
                var businessLayerProvider = ServiceLocator.GetInstanceOrDefault<IBackupBusinessLayerProvider>();
                if (businessLayerProvider != null)
                {
                    ServiceLocator.UnregisterInstance(businessLayerProvider);
                    businessLayerProvider.Dispose();
                }

                ServiceLocator.UnregisterInstance(hostNamesList);
            }

            Log.Shutdown();
        }
    }
}
