using DRAREREX.Application.Common;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.LanriNix
{
    using CommandLine;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;

    /// <summary>
    ///     Application parameters.
    /// </summary>
    public class ApplicationEnvironment : IApplicationEnvironment
    {
        /// <summary>
        /// Suffix used in the application name when started with the external option but without a
        /// monitor index.
        /// </summary>
        private const string EXTERNAL_SETUP_SUFFIX = "Ext";

        /// <summary>
        /// Used whenever the command line gives no REST port; zero or a negative value both fall
        /// back to this.
        /// </summary>
        private const int DEFAULT_REST_API_PORT = 8888;

        private IApplicationRequirements _applicationRequirements;

        public readonly UiCmdOptions UiCmdOptions;

        #region IApplicationEnvironment Members

        /// <summary>
        ///     <see cref="IApplicationEnvironment.ConnectionCmdOptions" />
        /// </summary>
        public IConnectionCmdOptions ConnectionCmdOptions
        {
            get { return UiCmdOptions; }
        }

        /// <summary>
        ///     <see cref="IApplicationEnvironment.ApplicationName" />
        /// </summary>
        public string ApplicationName
        {
            // Yields "WelraRen" alone when the suffix is empty or whitespace, otherwise "WelraRen
            // 2" for monitor 2 or "WelraRen Ext" for external setup.
            get
            {
                if (!string.IsNullOrWhiteSpace(ApplicationSuffix))
                {
                    return $"WelraRen {ApplicationSuffix}";
                }
                return "WelraRen";
            }
        }

        /// <summary>
        ///     <see cref="IApplicationEnvironment.IsTrayIconSupported" />
        /// </summary>
        public bool IsTrayIconSupported => true;

        #endregion

        #region Public Members

        /// <summary>
        ///     Initializes a new instance of the <see cref="ApplicationEnvironment" /> class.
        /// </summary>
        public ApplicationEnvironment()
            : this(new UiCmdOptions())
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ApplicationEnvironment" /> class.
        /// </summary>
        public ApplicationEnvironment(UiCmdOptions ordRunOpt)
        {
            UiCmdOptions = ordRunOpt;
            // Copied once at construction, so later changes to the options object do not reach
            // this flag, though the setter can still change it.
            IsExternalSetup = UiCmdOptions.ExternalSetup;
        }

        /// <inheritdoc />
        public string ApplicationSuffix
        {
            get
            {
                // A monitor index takes precedence over external setup: with both set, the suffix
                // is the index, not "Ext".
                if (!IsStartedWithMonitorParameter && !IsExternalSetup)
                {
                    return string.Empty;
                }
                if (!IsStartedWithMonitorParameter)
                {
                    return EXTERNAL_SETUP_SUFFIX;
                }
                // Only reached when the index is above zero, so the suffix is never "0".
                return StartMonitorIndex.ToString();
            }
        }

        /// <summary>
        ///     Start with monitor parameter.
        /// </summary>
        public bool IsStartedWithMonitorParameter { get { return StartMonitorIndex > 0; } }

        /// <summary>
        /// Checks whether the application is launched in the external installation mode
        /// </summary>
        public bool IsExternalSetup { get; set; }

        /// <summary>
        ///     Index of monitor.
        /// </summary>
        public int StartMonitorIndex => UiCmdOptions.StartMonitorIndex;

        /// <summary>
        /// The port number REST API web socket is listening on
        /// </summary>
        public int RestApiPort => UiCmdOptions.RestApiPort <= 0 ? DEFAULT_REST_API_PORT : UiCmdOptions.RestApiPort;

        /// <summary>
        ///     Animation timer interval.
        /// </summary>
        public int AnimationTimerInterval => UiCmdOptions.AnimationTimerInterval;

        /// <summary>
        ///     Is application in test mode
        /// </summary>
        public bool IsTestMode => UiCmdOptions.TestMode;

        /// <summary>
        /// Provides culture name if it was set from command line parameters
        /// </summary>
        public string CultureName => UiCmdOptions.CultureName;

        /// <summary>
        ///  Screen monitor for starting the application
        /// </summary>
        public ScreenEx StartApplicationScreen => _applicationRequirements.StartApplicationScreen ?? ScreenEx.GetPrimaryMonitor();

        /// <summary>
        ///     Hadrware acceleration.
        /// </summary>
        public bool IsHardwareAcceleration => _applicationRequirements != null && _applicationRequirements.IsHardwareAcceleration;

        /// <summary>
        ///     Safe mode.
        /// </summary>
        public bool SafeMode => UiCmdOptions.SafeMode;

        /// <summary>
        ///     OpenGL maximum supported texture size.
        /// </summary>
        public int OpenGLMaxTextureSize => _applicationRequirements.OpenGLSupportedMaxTextureSize;

        /// <summary>
        /// Checking of application end system requirements.
        /// </summary>
        public bool InitializeEnvironment()
        {
            // Must run before StartApplicationScreen or OpenGLMaxTextureSize are read, since both
            // dereference the requirements object without a null check.
            _applicationRequirements = new ApplicationRequirements(IsStartedWithMonitorParameter, StartMonitorIndex);
            string warningMessage;
            var errorCode = _applicationRequirements.Check(out warningMessage);
            // A poor video adapter alone is let through as success without asking the user.
            if (errorCode != ApplicationReqirementsErrorCode.Ok
                && errorCode != ApplicationReqirementsErrorCode.PoorVideoAdapter)
            {
                Log.Error("[ApplicationRequirements]: Application requirements are not corresponding with software and hardware possibilities.");

                // Yes means the user accepts the mismatch; No leaves the error code as is, so the
                // method returns false.
                if (MessageBox.Show(null, warningMessage, StringResources.Program_ApplicationRequirementsNotSuitableCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // For missing OpenGL support, accepting launches the safe-mode executable and
                    // still returns false, so this instance does not go on.
                    if (errorCode.IsSet(ApplicationReqirementsErrorCode.OpenGLxUnsupported)
                        || errorCode.IsSet(ApplicationReqirementsErrorCode.OpenGLxExtUnsupported))
                    {
                        StartSafeMode();
                    }
                    else
                    {
                        // Any other accepted error is treated as passed so start-up continues.
                        errorCode = ApplicationReqirementsErrorCode.Ok;
                    }
                }
            }
            return errorCode == ApplicationReqirementsErrorCode.Ok
                || errorCode == ApplicationReqirementsErrorCode.PoorVideoAdapter;
        }
        #endregion Public Members

        #region Private Members

        private void StartSafeMode()
        {
            // Forwards the current arguments, minus the executable path, to the safe-mode process;
            // arguments are joined with spaces and not re-quoted.
            Process.Start("gui_safe_mode.exe", string.Join(" ", Environment.GetCommandLineArgs().Skip(1)));
        }
        #endregion Private Members
    }
}
