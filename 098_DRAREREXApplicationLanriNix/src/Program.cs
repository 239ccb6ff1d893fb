/*
 * Main sets up logging and the working directory, parses the arguments into UiCmdOptions and
 * rejects external setup without administrator rights. It keeps a statistics server, and in safe
 * mode a software OpenGL library, alive for the whole run, then hands runApplication to
 * AppRunInitializer.DecorateRun. runApplication applies command-line overrides to the
 * configuration, registers services in ServiceLocator, opens the REST hosts on localhost and runs
 * the WinForms message loop, returning 0, or -1 when the run throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Windows.Forms;
using CommandLine;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.Application.LanriNix.Properties;
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.StatisticsServer;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Application.LanriNix
{
	/// <summary>
	/// OBVETIX SMART program
	/// This class is NEVER changed for specified system customization
	/// </summary>
	[Guid("F1C67C30-101A-44D4-A278-4A14205E58FA")]
	public static class Program
	{
		/// <summary>
		/// Holds one entry per attempted REST host, null where opening failed; startHttpApiService
		/// checks it for the case where no host started.
		/// </summary>
		private static readonly List<WebServiceHost> _webServiceHosts = new List<WebServiceHost>();
		/// <summary>
		/// Assigned in Main only after the logger factory is configured, so nothing may use it
		/// before that point.
		/// </summary>
		private static ILogger Log;

		/// <summary>
		/// Returns the opened host, or null when opening fails; a denied address is logged as a
		/// warning and any other failure as an error, so start-up goes on either way.
		/// </summary>
		private static WebServiceHost createWebServiceHost(Type serviceContractType, Type serviceServiceType, string url)
		{
			try
			{
				var webServiceHost = new WebServiceHost(serviceServiceType, new Uri(url));
				var webBinding = new WebHttpBinding
				{
					MaxBufferSize = int.MaxValue,
					MaxReceivedMessageSize = int.MaxValue,
					// The operations take the body as a stream and read its JSON themselves, whatever its content type.
					ContentTypeMapper = new RawContentTypeMapper()
				};
				webServiceHost.AddServiceEndpoint(serviceContractType, webBinding, "");
				// Turns off the help page the service debug behavior would otherwise serve over
				// HTTP.
				webServiceHost.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
				webServiceHost.Open();
				Log.Info($"Rest api integration service (WebServiceHost) starts at {url}");
				return webServiceHost;
			}
			catch (AddressAccessDeniedException)
			{
				Log.Warn($"Rest api integration service (WebServiceHost) start failed at {url}. Access to the address is denied");
			}
			catch (Exception e)
			{
				Log.Error(e, $"Rest api integration service (WebServiceHost) start failed at {url}");
			}
			return null;
		}

		public class RawContentTypeMapper : WebContentTypeMapper
		{
			/// <summary>
			/// Every content type maps to Raw, so the body always reaches the operations as an
			/// unparsed stream.
			/// </summary>
			public override WebContentFormat GetMessageFormatForContentType(string contentType) => WebContentFormat.Raw;
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			global::DRAREREX.Framework.BaseUtils.Logging.Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
			Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(typeof(Program));

			Directory.SetCurrentDirectory(PathUtility.AppBaseDirectory);

			Helpers.ParseArgsAndRun<UiCmdOptions>(args, opts =>
			{
				// Checked first, before the statistics server or any window is created, and the -1
				// is handed back to ParseArgsAndRun.
				if (opts.ExternalSetup && !new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
				{
					Log.Error(new Exception("Administrator privileges must be set to run in external application mode"),
						"Exception in application run");
					return -1;
				}

				using (var stats = new DRAREREX.Framework.StatisticsServer.StatisticsServer())
				using (opts.SafeMode ? tryActivateSafeMode() : null)
				{
					initializeClientStatistics(stats, opts);

					return AppRunInitializer.DecorateRun(runApplication, new ApplicationEnvironment(opts), new MultiMonitorController(), "IntellectX");
				}
			});
		}

		private static void initializeClientStatistics(DRAREREX.Framework.StatisticsServer.StatisticsServer stats, UiCmdOptions opts)
		{
			// The logic is following:
			// The NGP_CLIENT_STATISTICS_ENABLED environment variable
			//     if true (1 or true) - then starting clients statistics
			//         trying to get the port from the command-line argument
			//             if there is valid port - then start statistics from this port
			//         if not try to get the port from NGP_CLIENT_STATISTICS_PORT environment variable
			//             if there is valid port or null - than start the statistics from this port
			//
			// The NGP_CLIENT_STATISTICS_PORT contains '0' by default or valid port number
			// NGP_CLIENT_STATISTICS_ENABLED contains empty, '0', 0, false by default. 1, '1', true or 'True' means statistics enabled
			var enabled = Environment.GetEnvironmentVariable("NGP_CLIENT_STATISTICS_ENABLED") ?? "";
			Log.Info("NGP_CLIENT_STATISTICS_ENABLED=" + enabled);
			// The value is lowercased before comparison, so "True" or "1" enables statistics,
			// while "yes", "2" or an unset variable leaves them off.
			bool useStats = new[] { "1", "true" }.Contains(enabled.ToLower());
			int port = opts.StatisticsPort;

			// A non-zero port from the command line wins, and the environment variable is read
			// only when the command line gave 0.
			if (useStats && port == 0)
			{
				var statsPort = Environment.GetEnvironmentVariable("NGP_CLIENT_STATISTICS_PORT") ?? "0";
				Log.Info("NGP_CLIENT_STATISTICS_PORT=" + statsPort);

				// On a failed parse TryParse leaves port at 0, so statistics stay enabled but are
				// never started; "abc" has that effect.
				if (!int.TryParse(statsPort, out port))
				{
					Log.Error("Failed to parse statistics port");
				}
			}

			// Registered even when disabled, so other code can always resolve the instance.
			stats.Enabled = useStats;
			ServiceLocator.RegisterInstance(stats);

			if (useStats && port != 0)
			{
				// Casting the logger to Log4NetLogger relies on Main having configured the Log4Net
				// adapter before this runs.
				stats.Start(port, global::DRAREREX.Framework.Utility.ObjectExtensions.As<Log4NetLogger>(global::DRAREREX.Framework.BaseUtils.Logging.Log.Logger).CurrentLogDirectory);
			}
		}

		private static int runApplication(ApplicationEnvironment appEnvironment, ConfigurationStorage configStorage)
		{
			// Spaces are removed, so "IntellectX 2" becomes "IntellectX2" and "IntellectX Ext"
			// becomes "IntellectXExt".
			Environment.SetEnvironmentVariable("NGP_APP_NAME", appEnvironment.ApplicationName.Replace(" ", string.Empty));

			if (appEnvironment.UiCmdOptions.FullScreen.HasValue)
			{
				configStorage.GetUIOptions().UseFullScreenOnMainMonitor = appEnvironment.UiCmdOptions.FullScreen.Value;
			}

			// Parsing ignores case; a missing or unknown name leaves the current log level
			// unchanged.
			if (Enum.TryParse(appEnvironment.UiCmdOptions.LogLevel, true, out Framework.BaseUtils.Logging.LogLevel logLevel))
			{
				Framework.BaseUtils.Logging.Log.SetCurrentLogLevel(logLevel);
			}

			if (appEnvironment.SafeMode)
			{
				Log.Info("Running in safe mode with OpenGL software emulation.");
			}
			if (appEnvironment.IsExternalSetup)
			{
				ServiceLocator.RegisterInstance<IManagementApi>(new ManagementApi());
			}

			// The REST hosts open before the services are registered and the first window appears,
			// and their failure never stops start-up.
			startHttpApiService(appEnvironment);

			var appFormFactory = new ApplicationFormFactory(appEnvironment);
			ServiceLocator.RegisterInstance<IApplicationFormFactory>(appFormFactory);
			ServiceLocator.RegisterInstance<IMonitor>(new Monitor(configStorage.GetUIOptions().MonitorMainThread));
			ServiceLocator.RegisterInstance<IObjectNamingService>(new DRAREREX.BusinessLayer.NGP.ObjectNamingService());

			try
			{
				// The host name list lives through the whole message loop and is disposed once Run
				// returns or throws.
				using (var hostNamesList = new HostNamesList())
				{
					ServiceLocator.RegisterInstance<IHostNamesList>(hostNamesList);
					var appContext = new global::DRAREREX.Application.Common.AppContext(appFormFactory, configStorage);
					appContext.OpenConnectionWindow();
					// Blocks until the application context ends, after the connection window has
					// been opened.
					global::System.Windows.Forms.Application.Run(appContext);
				}
			}
			catch (Exception ex)
			{
				// Only failures inside this block become -1; an exception from the registrations
				// or the REST start above propagates to the caller.
				Log.Error(ex, "Exception in application run");
				return -1;
			}

			return 0;
		}

		private static UnmanagedLibrary tryActivateSafeMode()
		{
			// Main has set the current directory to the application base, so the path points to
			// the ogl folder beside the executable; Main's using block releases the library.
			return new UnmanagedLibrary(Environment.CurrentDirectory + "\\ogl\\opengl32.dll");
		}

		private static void startHttpApiService(ApplicationEnvironment applicationEnvironment)
		{
			var root = $"http://localhost:{applicationEnvironment.RestApiPort}";

			_webServiceHosts.Add(createWebServiceHost(typeof(IHttpApi), typeof(HttpApi), root));

			var v2Root = root + "/v2";
			_webServiceHosts.Add(createWebServiceHost(typeof(IHttApiV2), typeof(HttApiV2), v2Root));

			// Warns only when both hosts failed; one open host is enough to skip it.
			if (_webServiceHosts.All(w => w == null))
			{
				Log.Warn("No one web service has been started! Administrator rights probably needed.");
			}
		}
	}
}
