/*
 * Starts the license tool: configures logging, registers shared services in the service locator,
 * initializes configuration, localization and theming, then runs a single wizard window until it
 * closes. The order matters because later steps read what earlier ones registered, such as the
 * environment and the configuration storage. After the message loop ends it disposes the wizard
 * controller, the business-layer provider if one was registered, and the host-name list, then
 * shuts logging down. Unhandled exceptions on the UI thread and on other threads are only logged.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;

using DRAREREX.Application.Common;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NGP;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.LicenseTool
{
  using Application = System.Windows.Forms.Application;

  /// <summary>
  /// License tool main class
  /// </summary>
  public static class Program
  {
    /// <summary>
    /// Assigned at the start of Main, before the exception handlers that use it are attached.
    /// </summary>
    private static ILogger ContextLog;
    private const string NGP_APP_NAME = "LicenseTool";

    /// <summary>
    /// Application entry point
    /// </summary>
    [STAThread]
    private static void Main()
    {
      // Logging is configured first so every later step, including startup failures, can be
      // logged.
      Log.ConfigureWithLogger(typeof (Log4NetLoggerFactoryAdapter));
      ContextLog = Log.WithContext(typeof (Program));

      // Registered before any other setup so framework code that asks for IApplicationEnvironment
      // finds it.
      ServiceLocator.RegisterInstance<IApplicationEnvironment>(new LicenseToolEnvironment());

      var procId = System.Diagnostics.Process.GetCurrentProcess().Id;
      ContextLog.Info("==================================================");
      ContextLog.Info(string.Format("License tool started, PID={0}", procId));

      Application.EnableVisualStyles();

      // Set as a process environment variable, so code in this process and child processes started
      // afterward can read it.
      Environment.SetEnvironmentVariable("NGP_APP_NAME", NGP_APP_NAME);
      subscribeToProcessingUnhandledExceptions();
      Common.AppContext.RenameCurrentThread();

      ServiceLocator.RegisterInstance(new AsyncCommandProcessor());
      var configurationStorage = AppRunInitializer.InitConfigurationStorage(false);

      // The text-rendering default is changed only for Persian culture, and this must come before
      // the wizard view is created, because WinForms rejects the call once a window exists.
      if (GlobalizationUtils.IsPersian())
        Application.SetCompatibleTextRenderingDefault(false);

      AppRunInitializer.InitializeLocalization(configurationStorage);

      // The theme manager built from configuration feeds the resource manager, the appearance
      // setter and the wizard view, so it must exist before all three.
      var themeManager = AppRunInitializer.InitThemeManager(configurationStorage);
      AppRunInitializer.InitResourceManager(themeManager);

      var appearanceSetter = initAppearanceSetter(themeManager);

      var wizardView = new Framework.UI.WinFormControls.LicenseTool.LicenseWizardView(themeManager, "{EE2C24FB-104D-4bbf-8AD3-B14DE21ACBEA}", appearanceSetter);
      ServiceLocator.RegisterInstance<IObjectNamingService>(new ObjectNamingService());
      // The wizard view acts as the UI-thread invoker for any code that resolves
      // ISynchronizeInvoke.
      ServiceLocator.RegisterInstance<ISynchronizeInvoke>(wizardView);
      CallHelper.InitializeMainTaskScheduler();

      ServiceLocator.RegisterInstance<SerializationBinder>(new OldVersionDeserializationBinder());

      // The host-name list lives for the whole wizard session; it is unregistered before the using
      // block disposes it.
      using (var hostNamesList = new HostNamesList())
      {
        ServiceLocator.RegisterInstance<IHostNamesList>(hostNamesList);

        var statesFactory = new StatesFactory(appearanceSetter, wizardView.Style, configurationStorage);
        var wizardController = new WizardController(wizardView, statesFactory);

        // Blocks in the message loop until the wizard window closes; everything after this is
        // shutdown.
        Application.Run(wizardView);

        wizardController.Dispose();

        // GetInstanceOrDefault tolerates a provider that was never registered; an existing one is
        // unregistered before disposal so nothing resolves a disposed instance.
        ILicenseBusinessLayerProvider businessLayerProvider = ServiceLocator.GetInstanceOrDefault<ILicenseBusinessLayerProvider>();
        if (businessLayerProvider != null)
        {
          ContextLog.Info("Disposing bussiness layer");
          ServiceLocator.UnregisterInstance(businessLayerProvider);
          businessLayerProvider.Dispose();
          ContextLog.Info("Bussiness layer disposed");
        }

        ServiceLocator.UnregisterInstance(hostNamesList);
      }

      ContextLog.Info("License tool exited");
      ContextLog.Info("==================================================");
      Log.Shutdown();
    }

    private static void subscribeToProcessingUnhandledExceptions()
    {
      // Handler for exceptions in threads behind forms.
      Application.ThreadException += application_OnThreadException;

      // Handler for exceptions in any threads.
      AppDomain.CurrentDomain.UnhandledException += currentDomain_OnUnhandledException;
    }

    /// <summary>
    /// Only logs; because a handler is attached, WinForms shows no default error dialog and the
    /// message loop keeps running.
    /// </summary>
    private static void application_OnThreadException(object sender, ThreadExceptionEventArgs e)
    {
      ContextLog.Fatal(e.Exception, "UnhandledExceptionHook. Thread exception occurred.");
    }

    private static void currentDomain_OnUnhandledException(Object sender, UnhandledExceptionEventArgs e)
    {
      // ExceptionObject is not always an Exception; such objects are not logged.
      Exception ex = e.ExceptionObject as Exception;
      if (ex != null)
        ContextLog.Fatal(ex, string.Format("UnhandledExceptionHook. Unhandled exception occurred (IsTerminating = {0})", e.IsTerminating));
    }

    private static Framework.UI.Contracts.IWinFormControlAppearanceSetter initAppearanceSetter(IThemeManager themeManager)
    {
      return new Framework.UI.Component.WinFormControlAppearanceSetter(themeManager, "{748B38EA-C896-4101-98BF-2137D99CE36C}");
    }
  }
}
