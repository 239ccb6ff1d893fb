/*
 * Entry point that sets up logging, makes the application base directory the working directory,
 * and parses the arguments into UiCmdOptions. External setup mode is refused without administrator
 * rights. A statistics server is set up, and in safe mode an OpenGL library is loaded from the ogl
 * folder. runApplication then runs through AppRunInitializer. That method registers services,
 * opens two localhost REST hosts and runs the WinForms message loop until the application exits.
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
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.StatisticsServer;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Application.LanriNix
{
	[Guid("9DAFD6A3-B0E3-41C0-90B8-81F29FEF33E3")]
	public static class Program
	{
		private static ILogger ContextLog;

		/// <summary>
		/// Keeps both REST hosts referenced for the process lifetime; an entry is null when its
		/// host failed to open.
		/// </summary>
		private static readonly List<WebServiceHost> _webServiceHosts = new List<WebServiceHost>();

		/// <summary>
		/// Failures are logged and give null instead of throwing, so one endpoint failing does not
		/// stop the other from starting.
		/// </summary>
		private static WebServiceHost createWebServiceHost(Type serviceContractType, Type serviceServiceType, string url)
		{
			try
			{
				WebServiceHost webServiceHost = new WebServiceHost(serviceServiceType, new Uri(url));
				// The empty relative address puts the endpoint at the base URL itself, and message
				// size limits are raised to the int maximum.
				webServiceHost.AddServiceEndpoint(serviceContractType, new WebHttpBinding
				{
					MaxBufferSize = int.MaxValue,
					MaxReceivedMessageSize = int.MaxValue
				}, "");
				webServiceHost.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
				webServiceHost.Open();
				ContextLog.Info("Rest api integration service (WebServiceHost) starts at " + url);
				return webServiceHost;
			}
			catch (Exception ex)
			{
				ContextLog.Error(ex, "Rest api integration service (WebServiceHost) start failed at " + url);
			}
			return null;
		}

		[STAThread]
		private static void Main(string[] args)
		{
			Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
			ContextLog = Log.WithContext(typeof(Program));
			// Later relative paths, such as the safe-mode exe and the ogl folder through
			// Environment.CurrentDirectory, resolve against this directory.
			Directory.SetCurrentDirectory(PathUtility.AppBaseDirectory);
			Helpers.ParseArgsAndRun(args, delegate(CommandLine.UiCmdOptions opts)
			{
				// Checked before any statistics or UI setup, and the run ends with exit code -1.
				if (opts.ExternalSetup && !new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
				{
					ContextLog.Error(new Exception("Administrator privileges must be set to run in external application mode"), "Exception in application run");
					return -1;
				}
				using (StatisticsServer stats = new StatisticsServer())
				{
					// Using on a null resource is allowed in C#; in safe mode the library handle
					// lives until the run returns.
					using ((opts.SafeMode ? tryActivateSafeMode() : null))
					{
						initializeClientStatistics(stats, opts);
						return AppRunInitializer.DecorateRun(runApplication, new ApplicationEnvironment(opts), new MultiMonitorController(), "SmartSurveillance");
					}
				}
			});
		}

		private static void initializeClientStatistics(StatisticsServer stats, CommandLine.UiCmdOptions opts)
		{
			string enabledText = Environment.GetEnvironmentVariable("NGP_CLIENT_STATISTICS_ENABLED") ?? string.Empty;
			ContextLog.Info("NGP_CLIENT_STATISTICS_ENABLED=" + enabledText);
			// Enabled only for "1" or "true" in any letter case; "TRUE" enables it, while "yes"
			// does not.
			bool enabled = new string[2]
			{
				"1",
				"true"
			}.Contains(enabledText.ToLower());
			int statisticsPort = opts.StatisticsPort;
			// A port from the command line takes precedence; the environment variable is read only
			// when the option is 0.
			if (enabled && statisticsPort == 0)
			{
				string portText = Environment.GetEnvironmentVariable("NGP_CLIENT_STATISTICS_PORT") ?? "0";
				ContextLog.Info("NGP_CLIENT_STATISTICS_PORT=" + portText);
				// On parse failure the port is 0, so statistics stay registered but are not started.
				if (!int.TryParse(portText, out statisticsPort))
				{
					ContextLog.Error("Failed to parse statistics port");
				}
			}
			stats.Enabled = enabled;
			// Registered even when disabled, so the instance can always be resolved.
			ServiceLocator.RegisterInstance(stats);
			if (enabled && statisticsPort != 0)
			{
				stats.Start(statisticsPort, Log.Logger.As<Log4NetLogger>().CurrentLogDirectory);
			}
		}

		private static int runApplication(ApplicationEnvironment appEnvironment, ConfigurationStorage configStorage)
		{
			// Spaces are removed, so a name with suffix " 2" becomes one word ending in "2".
			Environment.SetEnvironmentVariable("NGP_APP_NAME", appEnvironment.ApplicationName.Replace(" ", string.Empty));
			if (appEnvironment.SafeMode)
			{
				ContextLog.Info("Running in safe mode with OpenGL software emulation.");
			}
			if (appEnvironment.IsExternalSetup)
			{
				// The management API is registered before the REST hosts start.
				ServiceLocator.RegisterInstance<IManagementApi>(new ManagementApi());
			}
			startHttpApiService(appEnvironment);
			IApplicationFormFactory applicationFormFactory = new ApplicationFormFactory(appEnvironment);
			ServiceLocator.RegisterInstance(applicationFormFactory);
			try
			{
				// The host-name list stays registered and alive until the message loop ends, and
				// is then disposed.
				using (HostNamesList instance = new HostNamesList())
				{
					ServiceLocator.RegisterInstance(instance);
					Common.AppContext appContext = new Common.AppContext(applicationFormFactory, configStorage);
					appContext.OpenConnectionWindow();
					System.Windows.Forms.Application.Run(appContext);
				}
			}
			catch (Exception exception)
			{
				ContextLog.Error(exception, "Exception in application run");
				return -1;
			}
			return 0;
		}

		private static Win32.UnmanagedLibrary tryActivateSafeMode()
		{
			return new Win32.UnmanagedLibrary(Environment.CurrentDirectory + "\\ogl\\opengl32.dll");
		}

		private static void startHttpApiService(ApplicationEnvironment applicationEnvironment)
		{
			string url = $"http://localhost:{applicationEnvironment.RestApiPort}";
			_webServiceHosts.Add(createWebServiceHost(typeof(IHttpApi), typeof(HttpApi), url));
			_webServiceHosts.Add(createWebServiceHost(typeof(IHttApiV2), typeof(HttApiV2), url + "/v2"));
			// Logged only when both hosts failed; a single failure is already logged by
			// createWebServiceHost.
			if (_webServiceHosts.All((WebServiceHost w) => w == null))
			{
				ContextLog.Error("No one web service has been started! Administrator rights probably needed." + Environment.NewLine);
			}
		}
	}
}
