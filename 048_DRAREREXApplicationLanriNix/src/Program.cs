/*
 * Starts the application. It configures logging and moves the working directory to the application
 * base folder. It then parses the command-line options, requires administrator rights in external
 * mode, and sets up client statistics and the optional safe-mode OpenGL library. Finally it hands
 * runApplication to AppRunInitializer. runApplication registers services in ServiceLocator and
 * starts two local REST hosts before the WinForms message loop. The statistics server and the
 * safe-mode library are disposed by using blocks once the run returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Windows.Forms;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.StatisticsServer;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Win32.Win32;

namespace DRAREREX.Application.LanriNix
{
    /// <summary>
    ///     Main program class.
    /// </summary>
    [Guid("9DAFD6A3-B0E3-41c0-90B8-81F29FEF33E3")]
    public static class Program
    {
        /// <summary>
        /// Holds every host startHttpApiService tried to create, including null entries for hosts
        /// that failed, and keeps them referenced for the life of the process.
        /// </summary>
        private static List<WebServiceHost> _webServiceHosts = new List<WebServiceHost>();

        /// <summary>
        /// Returns null instead of throwing when construction or Open fails, so an unavailable port
        /// does not stop startup; callers must tolerate null.
        /// </summary>
        private static WebServiceHost createWebServiceHost(Type serviceContractType, Type serviceServiceType, string url)
        {
            try
            {
                var webServiceHost = new WebServiceHost(serviceServiceType, new Uri(url));

                var webHttpBinding = new WebHttpBinding();
                // Raised to int.MaxValue so large request and response bodies are not rejected by
                // the binding's default size limits.
                webHttpBinding.MaxBufferSize = int.MaxValue;
                webHttpBinding.MaxReceivedMessageSize = int.MaxValue;

                // An empty relative address places the endpoint at the base URL itself.
                webServiceHost.AddServiceEndpoint(serviceContractType, webHttpBinding, "");
                // If Find returns null, the resulting exception is caught below and the host is
                // reported as failed.
                webServiceHost.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
                webServiceHost.Open();

                Log.Info("Rest api intergation service (WebServiceHost) starts at {0}",url);
                return webServiceHost;
            }
            catch(Exception ex)
            {
                Log.Error("Rest api intergation service (WebServiceHost) start failed at {0}. Error {1}", url, ex.Message);
            }
            return null;
        }
        /// <summary>
        ///     Main application function.
        /// </summary>
        /// <param name="args">The arguemnts.</param>
        [STAThread]
        private static void Main(string[] args)
        {
            // Logging is configured first so that argument parsing and every later step can log.
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));

            // Relative paths, such as the ogl folder in tryActivateSafeMode and the safe-mode
            // executable, then resolve next to the executable whatever folder it was launched
            // from.
            Directory.SetCurrentDirectory(PathUtility.AppBaseDirectory);
            
            Helpers.ParseArgsAndRun(args,
                                    (UiCmdOptions opts) =>
                                    {
                                        // In external mode a non-administrator gets -1 before any
                                        // statistics, services or UI are created.
                                        if (opts.ExternalSetup)
                                        {
                                            var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                                            if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
                                            {
                                                Guard.ThrowException(
                                                    new Exception(
                                                        "Administrator privileges must be set to run in external application mode"),
                                                    "[Program]: Exception in application run");
                                                return -1;
                                            }
                                        }

                                        using (var stats = new StatisticsServer())
                                        {
                                            // A using over null is legal and disposes nothing, so
                                            // the library stays loaded only while safe mode is on
                                            // and is released after the run ends.
                                            using (opts.SafeMode ? tryActivateSafeMode() : null)
                                            {
                                                initializeClientStatistics(stats, opts);

                                                var appEnvironment = new ApplicationEnvironment(opts);

                                                return AppRunInitializer.DecorateRun<ApplicationEnvironment>(
                                                    runApplication, appEnvironment, "WelraRen");
                                            }
                                        }
                                    });
        }

        /// <summary>
        /// Statistics are enabled only when NGP_CLIENT_STATISTICS_ENABLED is "1" or "true" in any
        /// case. For example, "TRUE" with --statistics_port 0 and NGP_CLIENT_STATISTICS_PORT=9100
        /// starts on 9100, while "yes" leaves statistics disabled.
        /// </summary>
        private static void initializeClientStatistics(StatisticsServer stats, UiCmdOptions opts)
        {
            var statsFlag = Environment.GetEnvironmentVariable("NGP_CLIENT_STATISTICS_ENABLED") ?? string.Empty;
            Log.Info("NGP_CLIENT_STATISTICS_ENABLED" + "=" + statsFlag);
            var statsPort = opts.StatisticsPort;
            var inited = (new[] {"1", "true"}).Contains(statsFlag.ToLower());

            if (inited)
            {
                if (statsPort == 0)
                {
                    var statsPortStr = Environment.GetEnvironmentVariable("NGP_CLIENT_STATISTICS_PORT") ??
                                       "0";
                    Log.Info("NGP_CLIENT_STATISTICS_PORT" + "=" + statsPortStr);
                    // On a parse failure TryParse sets statsPort to 0, so the server is registered
                    // but never started.
                    if (!int.TryParse(statsPortStr, out statsPort))
                    {
                        Log.Error("Failed to parse statistics port");
                    }
                }
            }

            // The server is registered even when disabled, so consumers can always resolve it and
            // check Enabled.
            stats.Enabled = inited;
            ServiceLocator.RegisterInstance(stats);

            if (inited && statsPort != 0)
            {
                stats.Start(statsPort, Log.Logger.As<Log4NetLogger>().CurrentLogDirectory);
            }
        }

        private static int runApplication(ApplicationEnvironment appEnvironment,
                                          ConfigurationStorage configStorage)
        {
            // Spaces are removed, giving e.g. "WelraRen2" for monitor 2.
            Environment.SetEnvironmentVariable("NGP_APP_NAME", appEnvironment.ApplicationName.Replace(" ", string.Empty));

            // This branch only logs; the OpenGL library was already loaded in Main before this
            // call.
            if (appEnvironment.SafeMode)
            {
                Log.Info("Running in safe mode with OpenGL software emulation.");
            }

            if (appEnvironment.IsExternalSetup)
            {
                ServiceLocator.RegisterInstance<IManagementApi>(new ManagementApi());
            }

            // The REST hosts start before the form factory and the message loop; if they fail,
            // startup goes on without them.
            startHttpApiService(appEnvironment);

            Guard.ShowAssertWindow = configStorage.IsAssertWindowAllowed;

            IApplicationFormFactory appFormsFactory = new ApplicationFormFactory(appEnvironment);
            ServiceLocator.RegisterInstance(appFormsFactory);

            try
            {
                using (var hostnames = new HostNamesList())
                {
                    ServiceLocator.RegisterInstance(hostnames);
                    var appContext = new Common.AppContext(appFormsFactory, configStorage);

                    // The connection window opens before Application.Run, which blocks until the
                    // context exits; hostnames is disposed afterwards.
                    appContext.OpenConnectionWindow();

                    System.Windows.Forms.Application.Run(appContext);
                }
                // Returns 0 on normal exit and -1 when setup or the message loop throws; in that
                // case the exception is first registered through Guard.
                return 0;
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[Program]: Exception in application run");
                return -1;
            }
            finally
            {

            }
        }
        
        /// <summary>
        /// Returns the loaded library so the using block in Main owns its lifetime.
        /// </summary>
        private static UnmanagedLibrary tryActivateSafeMode()
        {
            var swrdLibrary = new UnmanagedLibrary(Environment.CurrentDirectory + "\\ogl\\opengl32.dll");
            return swrdLibrary;
        }

        private static void startHttpApiService(ApplicationEnvironment applicationEnvironment)
        {
            var url = string.Format("http://localhost:{0}", applicationEnvironment.RestApiPort);
            _webServiceHosts.Add(createWebServiceHost(typeof(IHttpApi), typeof(HttpApi), url));
           
            url += "/v2";
            _webServiceHosts.Add(createWebServiceHost(typeof(IHttApiV2), typeof(HttApiV2), url));

            // All is true only when both hosts are null, so one successful host suppresses this
            // error.
            if (_webServiceHosts.All(w => w == null))
            {
                Log.Error("[WEB] No one web service has been started! Administrator rights probably needed." +
                          Environment.NewLine);
            }
        }
    }
}
