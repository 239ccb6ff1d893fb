using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommandLine;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.Application.Common;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.SystemMonitor;

namespace DRAREREX.Application.LanriNix
{
	/// <summary>
	/// The class contains common and local application environment (or account) settings. 
	/// </summary>
	public class ApplicationEnvironment : IApplicationEnvironment
	{
		/// <summary>
		/// Logger scoped to this class; static, so it is shared by every instance.
		/// </summary>
		private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ApplicationEnvironment>();

		private const string EXTERNAL_SETUP_SUFFIX = "Ext";
		private const int DEFAULT_REST_API_PORT = 8888;

		private IApplicationRequirements _applicationRequirements;

		public readonly UiCmdOptions UiCmdOptions;

		#region IApplicationEnvironment implementation
		/// <summary>
		/// Command line options of any object to connect. 
		/// </summary>
		public IConnectionCmdOptions ConnectionCmdOptions => UiCmdOptions;

		/// <summary>
		/// Outputing application name displayed in taskbar and in window titles. 
		/// </summary>
		public string ApplicationName => string.IsNullOrWhiteSpace(ApplicationSuffix) ? "IntellectX" : "IntellectX " + ApplicationSuffix;

		/// <summary>
		/// Outputing application name postfix displayed in taskbar, in window titles and in environment variable NGP_APP_NAME.
		/// </summary>
		public string ApplicationSuffix
		{
			// A monitor index above zero takes precedence over external setup, so "--monitor 2
			// --external" yields the suffix "2", not "Ext".
			get
			{
				if (IsStartedWithMonitorParameter)
				{
					return StartMonitorIndex.ToString();
				}
				if (IsExternalSetup)
				{
					return EXTERNAL_SETUP_SUFFIX;
				}
				return string.Empty;
			}
		}

		public bool IsTrayIconSupported => true;

		/// <summary>
		/// Indicates is application started with monitor command line parameter
		/// </summary>
		public bool IsStartedWithMonitorParameter => StartMonitorIndex > 0;

		/// <summary>
		/// Indicates is application started in external setup mode
		/// </summary>
		public bool IsExternalSetup { get; }

		/// <summary>
		/// The index of monitor on which client start
		/// </summary>
		public int StartMonitorIndex => UiCmdOptions.StartMonitorIndex;

		public int RestApiPort
		{
			get
			{
				var value = UiCmdOptions.RestApiPort;
				// Zero or a negative value (the option default is 0) falls back to 8888, so
				// "--rest_api_port 0" still listens on 8888.
				return value <= 0 ? DEFAULT_REST_API_PORT : value;
			}
		}

		public int AnimationTimerInterval => UiCmdOptions.AnimationTimerInterval;

		public bool IsTestMode => UiCmdOptions.TestMode;

		public string CultureName => UiCmdOptions.CultureName;

		/// <summary>
		/// The rectangle of application screen from which client is started
		/// </summary>
		public ScreenEx StartApplicationScreen
		{
			get
			{
				// Valid only after InitializeEnvironment has assigned _applicationRequirements;
				// before that this dereferences null. A null screen from the requirements falls
				// back to the primary monitor.
				var startScreen = _applicationRequirements.StartApplicationScreen ?? ServiceLocator.GetInstance<global::DRAREREX.Framework.UI.Contracts.Controllers.ISystemMonitorController>().GetPrimaryMonitor();
				return startScreen;
			}
		}

		/// <summary>
		/// Null-conditional, so this returns false rather than throwing when read before
		/// InitializeEnvironment.
		/// </summary>
		public bool IsHardwareAcceleration => _applicationRequirements?.IsHardwareAcceleration == true;

		public bool SafeMode => UiCmdOptions.SafeMode;

		/// <summary>
		/// Like StartApplicationScreen, this needs InitializeEnvironment to have run first.
		/// </summary>
		public int OpenGLMaxTextureSize => _applicationRequirements.OpenGLSupportedMaxTextureSize;

		#endregion

		#region IApplicationEnvironment helper methods implementation

		public ApplicationEnvironment() : this(new UiCmdOptions())
		{
		}

		public ApplicationEnvironment(UiCmdOptions ordRunOpt)
		{
			UiCmdOptions = ordRunOpt;
			// Copied once at construction; later changes to UiCmdOptions.ExternalSetup do not
			// affect IsExternalSetup.
			IsExternalSetup = UiCmdOptions.ExternalSetup;
		}

		/// <summary>
		/// Checks different system requirements (hardware version for display monitor adapter, presence of installed and compatible OpenGl drivers, etc)
		/// </summary>
		public bool InitializeEnvironment()
		{
			// Must run before StartApplicationScreen or OpenGLMaxTextureSize are read, since both
			// depend on the object created here.
			_applicationRequirements = new ApplicationRequirements(IsStartedWithMonitorParameter, StartMonitorIndex);
			var appRequirementsErr = _applicationRequirements.Check(out string errDescr);
			// Only None counts as success.
			if (appRequirementsErr != ApplicationReqirementsErrorCode.None)
			{
				Log.Error($"Application requirements are not corresponding with software and hardware possibilities. ErrorCode={appRequirementsErr}");

				// In external setup no dialog is shown and the error stands. Answering Yes to an
				// OpenGL error launches the safe-mode process and still returns false; any other
				// error is overridden to None and start-up continues.
				if (!_applicationRequirements.IsExternalSetup && MessageBox.Show(null, errDescr, global::DRAREREX.Framework.UI.LocalizableResources.StringResources.Program_ApplicationRequirementsNotSuitableCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					if (appRequirementsErr.IsSet(ApplicationReqirementsErrorCode.OpenGLCapabilities)
						|| appRequirementsErr.IsSet(ApplicationReqirementsErrorCode.OpenGLVersion))
					{
						startSafeMode();
					}
					else
					{
						// The user has chosen to run despite the non-OpenGL requirement failure.
						appRequirementsErr = ApplicationReqirementsErrorCode.None;
					}
				}
			}

			return appRequirementsErr == ApplicationReqirementsErrorCode.None;
		}

		private void startSafeMode()
		{
			var app = "VmsSafeMode.exe";
			// Skip(1) drops the executable path, so the safe-mode process receives the same user
			// arguments.
			var cmdLine = string.Join(" ", Environment.GetCommandLineArgs().Skip(1));
			Log.Info($"Start safe mode app=[{app}]");

			if (PortabilityUtils.IsRunUnderUnix)
			{
				// Under Unix the full path is built from the application base directory. On
				// Windows the bare name resolves against the current directory, which Main sets to
				// that same directory.
				UnixExeLauncher.Start(Path.Combine(PathUtility.AppBaseDirectory, app), cmdLine, false, true);
			}

			else
				Process.Start(app, cmdLine);
		}

		#endregion
	}
}
