/*
 * Works out this instance's launch settings from the parsed command-line options and checks
 * whether the machine meets the application's requirements before startup continues. The display
 * suffix is the monitor index when one above zero was given, otherwise "Ext" for external setup,
 * otherwise empty; it feeds both ApplicationName and the caption of forms built elsewhere.
 * InitializeEnvironment creates the requirements object, so StartApplicationScreen and
 * OpenGLMaxTextureSize need it to have run first. When the check fails badly, the user can
 * relaunch the application in safe mode, and this instance reports failure.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
namespace DRAREREX.Application.LanriNix
{
	public class ApplicationEnvironment : IApplicationEnvironment
	{
		private const string EXTERNAL_SETUP_SUFFIX = "Ext";

		private const int DEFAULT_REST_API_PORT = 8888;

		private IApplicationRequirements _applicationRequirements;

		public readonly CommandLine.UiCmdOptions UiCmdOptions;

		public IConnectionCmdOptions ConnectionCmdOptions => UiCmdOptions;

		/// <summary>
		/// With monitor index 2 the name is the base name, a space and "2"; with an empty suffix it
		/// is the base name alone.
		/// </summary>
		public string ApplicationName => string.IsNullOrWhiteSpace(ApplicationSuffix) ? "SmartSurveillance" : ("SmartSurveillance " + ApplicationSuffix);

		public string ApplicationSuffix
		{
			get
			{
				// The monitor parameter wins over external setup: with monitor 1 and the external
				// option both given, the suffix is "1", not "Ext".
				if (!IsStartedWithMonitorParameter)
				{
					if (!IsExternalSetup)
					{
						return string.Empty;
					}
					return EXTERNAL_SETUP_SUFFIX;
				}
				return StartMonitorIndex.ToString();
			}
		}

		public bool IsTrayIconSupported => true;

		public bool IsStartedWithMonitorParameter => StartMonitorIndex > 0;

		/// <summary>
		/// The constructor copies the initial value from the ExternalSetup option, and it can be
		/// changed afterwards.
		/// </summary>
		public bool IsExternalSetup
		{
			get;
			set;
		}

		public int StartMonitorIndex => UiCmdOptions.StartMonitorIndex;

		public int RestApiPort
		{
			get
			{
				// A port of 0, which is the value when the option is absent, falls back to 8888; a
				// value such as 9000 is used as given.
				if (UiCmdOptions.RestApiPort <= 0)
				{
					return DEFAULT_REST_API_PORT;
				}
				return UiCmdOptions.RestApiPort;
			}
		}

		public int AnimationTimerInterval => UiCmdOptions.AnimationTimerInterval;

		public bool IsTestMode => UiCmdOptions.TestMode;

		public string CultureName => UiCmdOptions.CultureName;

		/// <summary>
		/// The primary monitor from the registered system monitor controller is used when the
		/// requirements check picked no screen.
		/// </summary>
		public ScreenEx StartApplicationScreen => _applicationRequirements.StartApplicationScreen ?? ServiceLocator.GetInstance<ISystemMonitorController>().GetPrimaryMonitor();

		public bool IsHardwareAcceleration
		{
			get
			{
				// Before InitializeEnvironment creates the requirements object, this reports no
				// hardware acceleration.
				if (_applicationRequirements != null)
				{
					return _applicationRequirements.IsHardwareAcceleration;
				}
				return false;
			}
		}

		public bool SafeMode => UiCmdOptions.SafeMode;

		public int OpenGLMaxTextureSize
		{
			get
			{
				return _applicationRequirements.OpenGLSupportedMaxTextureSize;
			}
		}

		/// <summary>
		/// The default options are all zero, false or null, so there is no suffix and the REST port
		/// is 8888.
		/// </summary>
		public ApplicationEnvironment()
			: this(new CommandLine.UiCmdOptions())
		{
		}

		public ApplicationEnvironment(CommandLine.UiCmdOptions ordRunOpt)
		{
			UiCmdOptions = ordRunOpt;
			IsExternalSetup = UiCmdOptions.ExternalSetup;
		}

		/// <summary>
		/// Returns true only when the check passes, reports only the tolerated driver deficiency, or the user accepts a non-texture,
		/// non-software-rendering shortfall; after launching safe mode it still returns false, so
		/// this instance stops.
		/// </summary>
		public bool InitializeEnvironment()
		{
			// A new requirements object is made on every call and replaces the previous one.
			_applicationRequirements = new ApplicationRequirements(IsStartedWithMonitorParameter, StartMonitorIndex);
			string errorMessage;
			ApplicationReqirementsErrorCode applicationReqirementsErrorCode = _applicationRequirements.Check(out errorMessage);
			// The code is a flag set in which 0 is None. The dialog appears only for codes other
			// than None and the tolerated driver deficiency.
			if (applicationReqirementsErrorCode != 0 && applicationReqirementsErrorCode != ApplicationReqirementsErrorCode.OpenGLDriversDeiciencyButOpenGLGuiEnabled)
			{
				Log.Error("[ApplicationRequirements]: Application requirements are not corresponding with software and hardware possibilities.");
				if (MessageBox.Show(null, errorMessage, DRAREREX.Framework.UI.LocalizableResources.StringResources.Program_ApplicationRequirementsNotSuitableCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// A texture-size or software-rendering flag cannot be accepted for this
					// process, so the helper is launched and the code stays non-None.
					if (applicationReqirementsErrorCode.IsSet(ApplicationReqirementsErrorCode.OpenGLInsufficientPreferredMaxTextureSize) || applicationReqirementsErrorCode.IsSet(ApplicationReqirementsErrorCode.OpenGLSoftwareRenderingRestriction))
					{
						StartSafeMode();
					}
					else
					{
						// Any other shortfall the user accepts is cleared, so the method returns
						// true.
						applicationReqirementsErrorCode = ApplicationReqirementsErrorCode.None;
					}
				}
			}
			return applicationReqirementsErrorCode == ApplicationReqirementsErrorCode.None
				|| applicationReqirementsErrorCode == ApplicationReqirementsErrorCode.OpenGLDriversDeiciencyButOpenGLGuiEnabled;
		}

		private void StartSafeMode()
		{
			// Passes this process's arguments on, leaving out the executable path and joining the
			// rest with spaces; the relative exe name depends on the working directory that Main
			// sets.
			System.Diagnostics.Process.Start("gui_safe_mode.exe", string.Join(" ", Environment.GetCommandLineArgs().Skip(1)));
		}
	}
}
