using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.SystemMonitor;
using OpenTK;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Class contains methods for checking certain requirements for running application such as OpenGL and another
    /// instance of application.
    /// </summary>
    public class ApplicationRequirements : IApplicationRequirements
    {
        #region Private Constants

        /// <summary>
        /// Expands to Local\ followed by five parts joined by dashes, so each instance name is
        /// scoped to the Windows session and carries the current user id and a monitor index.
        /// </summary>
        private const string MUTEX_NAME_PATTERN = @"Local\{0}-{1}-{2}-{3}-{4}";
        private const string MUTEX_NAME_EXTERNAL_POSTFIX = "_external";
        /// <summary>
        /// Index 0 is the instance started without a monitor parameter; parameterized instances use
        /// 1 and up.
        /// </summary>
        private const int DEFAULT_MONITOR_INDEX = 0;
        private const int APP_MIN_SCREEN_WIDTH = 1024;
        private const int APP_MIN_SCREEN_HEIGHT = 720;

        #endregion

        #region Private Static Fields

        /// <summary>
        /// Shared by the static helpers, which have no instance to log through.
        /// </summary>
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ApplicationRequirements>();

        /// <summary>
        /// Value of this field should be taken care of until the application is closed.
        /// So it should be static but not 'const'.
        /// </summary>
        private static IDisposable _applicationInstanceLock; // cannot be readonly

        #endregion

        #region Private Fields

        /// <summary>
        /// A 1-based screen index: 1 selects screens[0] in checkAdditionalMonitorResolution.
        /// </summary>
        private readonly int _applicationStartIndex;
        private readonly bool _isParametrizedStartUsed;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the start application screen.
        /// </summary>
        /// <value>The start application screen.</value>
        public ScreenEx StartApplicationScreen { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is hardware acceleration].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is hardware acceleration]; otherwise, <c>false</c>.
        /// </value>
        public bool IsHardwareAcceleration { get; private set; }

        /// <summary>
        /// Read once in the constructor; it changes both the lock name and how the start screen is
        /// chosen.
        /// </summary>
        public bool IsExternalSetup { get; }

        /// <summary>
        /// Gets maximum texture size supported by OpenGL subsystem.
        /// </summary>
        /// <value>The open GL maximum texture size.</value>
        public int OpenGLSupportedMaxTextureSize { get; private set; }

        #endregion

        #region ApplicationRequirements

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isParametrizedStartUsed"></param>
        /// <param name="applicationStartIndex"></param>
        public ApplicationRequirements(bool isParametrizedStartUsed, int applicationStartIndex)
        {
            _isParametrizedStartUsed = isParametrizedStartUsed;
            _applicationStartIndex = applicationStartIndex;
            IsExternalSetup = ServiceLocator.GetInstance<IApplicationEnvironment>().IsExternalSetup;
        }

        #endregion

        #region IApplicationRequirements implementation

        /// <summary>
        /// Checks the application requirements
        /// </summary>
        /// <param name="errorMessage"></param>
        public ApplicationReqirementsErrorCode Check(out string errorMessage)
        {
            errorMessage = string.Empty;

            // The instance check runs first so a duplicate start returns before any OpenGL control
            // or window is created.
            if (otherInstanceRunning())
            {
                return ApplicationReqirementsErrorCode.OtherInstanceRunning;
            }

            return checkApplicationRequirements(out errorMessage);
        }

        #endregion

        #region Private static methods

        private bool otherInstanceRunning()
        {
            // Both branches may store the lock that keeps this instance marked as running in
            // _applicationInstanceLock.
            int? runningApplicationIndex = _isParametrizedStartUsed
                ? tryGetRunningApplicationIndexOnParameterStart()
                : tryGetRunningApplicationIndexOnWithoutParameterStart();

            if (runningApplicationIndex == null)
            {
                return false;
            }

            Log.Info("Another running instance exists");

            int runnedApplicationIndex = runningApplicationIndex.Value;
            Log.Info($"Other running instance was found (index={runnedApplicationIndex}). The current instance will be closed.");

            // No message box for index 0; only an instance on a numbered monitor reports its index
            // to the user.
            if (runnedApplicationIndex != DEFAULT_MONITOR_INDEX)
            {
                ExtendedMessageBox.ShowSilentError(StringResources.OtherInstanceWithParameterRunFormat(runnedApplicationIndex));
            }

            // The broadcast carries this start's index, not the index of the instance that was
            // found.
            notifyOtherAppInstances(_applicationStartIndex);
            return true;
        }

        /// <summary>
        /// Checks if other instance is running and sets instance lock mutex
        /// if no instances is found.
        /// Uses index of application from api command line option
        /// </summary>
        /// <returns>Index of the found instance or null if no other instance is found.</returns>
        private int? tryGetRunningApplicationIndexOnParameterStart()
        {
            // Any instance holding index 0 blocks every parameterized start. The probe lock on 0
            // is released at once, so only the lock on this start's own index is kept.
            if (isApplicationNotExistByMonitorIndex(DEFAULT_MONITOR_INDEX, out var instanceMutex))
            {
                instanceMutex.Dispose(); // dispose to prevent handle leak
                // On success the lock is stored in the static field and lives as long as the
                // process.
                if (isApplicationNotExistByMonitorIndex(_applicationStartIndex, out _applicationInstanceLock))
                {
                    return null;
                }

                // another instance exists in monitor with command line option index(e.g. --index=1)
                return _applicationStartIndex;
            }

            // another instance exists one copy per monitor disabled
            return DEFAULT_MONITOR_INDEX;
        }

        /// <summary>
        /// Checks following:
        /// existing application instance with default index '0', in case of equality no instances found
        /// existing the others instance with index greater then '0', in case of equality no instances found
        /// </summary>
        /// <returns></returns>
        private int? tryGetRunningApplicationIndexOnWithoutParameterStart()
        {
            // A start without parameters keeps the index 0 lock and then checks that no numbered
            // instance is running.
            if (isApplicationNotExistByMonitorIndex(DEFAULT_MONITOR_INDEX, out IDisposable instanceMutex))
            {
                _applicationInstanceLock = instanceMutex;
                return isAnyApplicationWithIndexExists();
            }

            // another application exists with default index '0'
            return DEFAULT_MONITOR_INDEX;
        }

        /// <summary>
        /// Checks if there are some other application screen instances
        /// </summary>
        /// <returns>First index of the first found instance</returns>
        private int? isAnyApplicationWithIndexExists()
        {
            var systemMonitorController = ServiceLocator.GetInstance<ISystemMonitorController>();
            // The loop probes 1 up to GetScreens().Length + 1 inclusive. With 2 screens it tries
            // indexes 1, 2 and 3.
            int monitorCount = systemMonitorController.GetScreens().Length + 1;

            for (int monitorIndex = DEFAULT_MONITOR_INDEX + 1; monitorIndex <= monitorCount; monitorIndex++)
            {
                if (isApplicationNotExistByMonitorIndex(monitorIndex, out var instanceMutex))
                {
                    // Each probe lock is released straight away so that a numbered instance can
                    // still start later.
                    instanceMutex.Dispose();
                    continue;
                }
                return monitorIndex;
            }

            return null;
        }

        /// <summary>
        /// Checks application requirements for running.
        /// </summary>
        /// <param name="localizedErrorMessage">Error message in case some checks failed.</param>
        /// <returns></returns>
        private ApplicationReqirementsErrorCode checkApplicationRequirements(out string localizedErrorMessage)
        {
            var localizedErrorMessageBuilder = new StringBuilder();
            localizedErrorMessageBuilder.AppendLine(StringResources.Program_ApplicationRequirementsNotSuitablePrefix);
            var errorCode = ApplicationReqirementsErrorCode.None;

            // The error codes are flags, so both checks always run and their failures add up into
            // one code and one message.
            errorCode |= checkOpenGl(localizedErrorMessageBuilder);
            errorCode |= checkApplicationMonitorResolution(localizedErrorMessageBuilder);

            // The prefix and postfix text appear only when at least one check failed.
            if (errorCode != ApplicationReqirementsErrorCode.None)
            {
                localizedErrorMessageBuilder.AppendLine(StringResources.Program_ApplicationRequirementsNotSuitablePostfix);
                localizedErrorMessage = localizedErrorMessageBuilder.ToString();
                return errorCode;
            }

            localizedErrorMessage = string.Empty;

            return ApplicationReqirementsErrorCode.None;
        }

        /// <summary>
        /// Checks application monitor resolution(minimum should be 1024x720).
        /// </summary>
        /// <param name="localizedErrorMessageBuilder">Error message builder in case if monitor do not support predefined resolution.</param>
        /// <returns>Value, which shows if check was successful or not.</returns>
        private ApplicationReqirementsErrorCode checkApplicationMonitorResolution(StringBuilder localizedErrorMessageBuilder)
        {
            var systemMonitorController = ServiceLocator.GetInstance<ISystemMonitorController>();
            var screens = systemMonitorController.GetScreens();
            var primaryScreen = systemMonitorController.GetPrimaryMonitor();

            Log.Info(string.Format("Monitor count = {0}", screens.Length + 1));

            // A parameterized start sets StartApplicationScreen inside
            // checkAdditionalMonitorResolution and never checks the primary monitor size.
            if (_isParametrizedStartUsed)
            {
                if (!checkAdditionalMonitorResolution(screens, localizedErrorMessageBuilder))
                {
                    return ApplicationReqirementsErrorCode.MonitorResolution;
                }

                return ApplicationReqirementsErrorCode.None;
            }

            StartApplicationScreen = getApplicationScreen(primaryScreen, screens);

            if (!checkPrimaryMonitorResolution(localizedErrorMessageBuilder))
            {
                return ApplicationReqirementsErrorCode.MonitorResolution;
            }

            return ApplicationReqirementsErrorCode.None;
        }

        /// <summary>
        /// For release version of the program return the primary monitor. For DEBUG version try to find some
        /// different monitor. And if there is no other monitor (for example if only one monitor is connected to 
        /// the computer) then again return the primary one.
        /// </summary>
        /// <returns>The screen to use as program main screen.</returns>
        private ScreenEx getApplicationScreen(ScreenEx primaryScreen, ScreenEx[] screens)
        {
            var res = primaryScreen;

            // The call is compiled out in non-DEBUG builds, so res stays as the primary screen
            // there.
            chooseApplicationScreenIfDebug(screens, ref res);

            return res;
        }

        /// <summary>
        /// Calls are removed unless DEBUG is defined, which is why the result goes back through ref
        /// instead of a return value.
        /// </summary>
        [Conditional("DEBUG")]
        private void chooseApplicationScreenIfDebug(ScreenEx[] screens, ref ScreenEx applicationScreen)
        {
            if (ServiceLocator.GetInstance<IConfigurationStorage>().UsePrimaryScreen)
            {
                return;
            }

            foreach (var currScreen in screens)
            {
                if (!currScreen.Primary)
                {
                    applicationScreen = currScreen;
                    return;
                }
            }
        }

        /// <summary>
        /// Checks additional monitor application resolution(minimum should be 1024x720).
        /// </summary>
        /// <param name="screens">List of additional screens.</param>
        /// <param name="localizedErrorMessageBuilder">Error message builder in case if monitor do not support predefined resolution or another errors.</param>
        /// <returns>Value, which shows if check was successful or not.</returns>
        private bool checkAdditionalMonitorResolution(ScreenEx[] screens, StringBuilder localizedErrorMessageBuilder)
        {
            if (IsExternalSetup)
            {
                // First() throws when screens is empty.
                StartApplicationScreen = screens.First();
                return true;
            }

            // A start index of 0, a negative one, or one past the screen count falls through to
            // the "not found" error.
            if (_applicationStartIndex > 0 && _applicationStartIndex <= screens.Length)
            {
                StartApplicationScreen = screens[_applicationStartIndex - 1];
                var width = StartApplicationScreen.Bounds.Width;
                var height = StartApplicationScreen.Bounds.Height;

                Log.Info(string.Format("Selected monitor {0} resolution({1}, {2})", _applicationStartIndex, width, height));

                if (width < APP_MIN_SCREEN_WIDTH ||
                    height < APP_MIN_SCREEN_HEIGHT)
                {
                    Log.Error(string.Format("Selected monitor {0} resolution is too small, should be greater or equal to ({1}, {2})",
                        _applicationStartIndex, APP_MIN_SCREEN_WIDTH, APP_MIN_SCREEN_HEIGHT));
                    localizedErrorMessageBuilder.AppendLine(
                        StringResources.Program_SelectedMonitorResolutionNotSuitableFormat(
                            APP_MIN_SCREEN_WIDTH, APP_MIN_SCREEN_HEIGHT, width, height,
                            _applicationStartIndex));
                    return false;
                }

                return true;
            }

            Log.Error(string.Format("Selected monitor {0} not found", _applicationStartIndex));
            localizedErrorMessageBuilder.AppendLine(StringResources.Program_SelectedMonitorNotFoundFormat(_applicationStartIndex));
            return false;
        }

        /// <summary>
        /// Checks primary monitor application resolution(minimum should be 1024x720).
        /// </summary>
        /// <param name="localizedErrorMessageBuilder">Error message builder in case if monitor do not support predefined resolution.</param>
        /// <returns>Value, which shows if check was successful or not.</returns>
        private static bool checkPrimaryMonitorResolution(StringBuilder localizedErrorMessageBuilder)
        {
            var width = SystemInformation.PrimaryMonitorSize.Width;
            var height = SystemInformation.PrimaryMonitorSize.Height;

            Log.Info(string.Format("Primary monitor resolution({0}, {1})", width, height));

            // Both sizes must reach the minimum, so 1280x700 fails on height alone.
            if (width >= APP_MIN_SCREEN_WIDTH && height >= APP_MIN_SCREEN_HEIGHT)
            {
                return true;
            }

            Log.Error(string.Format("Primary monitor resolution is too small, should be greater or equal to ({0}, {1})",
                APP_MIN_SCREEN_WIDTH, APP_MIN_SCREEN_HEIGHT));
            localizedErrorMessageBuilder.AppendLine(
                StringResources.Program_MonitorResolutionNotSuitableFormat(
                    APP_MIN_SCREEN_WIDTH, APP_MIN_SCREEN_HEIGHT, width, height));
            return false;
        }

        /// <summary>
        /// Checks OpenGL version, extensions and other OpenGL capabilities.
        /// </summary>
        /// <param name="localizedErrorMessageBuilder">Error message builder in some of checks failed.</param>
        /// <returns>Value, which shows if check was successful or not.</returns>
        private ApplicationReqirementsErrorCode checkOpenGl(StringBuilder localizedErrorMessageBuilder)
        {
            var errorCode = ApplicationReqirementsErrorCode.None;

            // synchronized console apps may hang at the things done below
            try
            {
                // The control is disposed at the end of the block, after every GL query has run.
                using (var control = new GLControl())
                {
                    // Create control for proper work of software rendering
                    control.CreateControl();
                    string errorMesage;

                    if (!checkOpenGlVersion(out errorMesage))
                    {
                        localizedErrorMessageBuilder.AppendLine(StringResources.Program_WarningAboutOpenGlVersionFormat(errorMesage));
                        errorCode |= ApplicationReqirementsErrorCode.OpenGLVersion;
                    }

                    var glCapabilities = createOpenGlCapabilities();
                    if (!checkOpenGlCapabilities(glCapabilities))
                    {
                        localizedErrorMessageBuilder.AppendLine(StringResources.Program_OpenGlCapabilitiesCheckFailed);
                        errorCode |= ApplicationReqirementsErrorCode.OpenGLCapabilities;
                    }

                    // Sets IsHardwareAcceleration, so it has to run before the size query and
                    // inside the using block.
                    checkHardwareAcceleration(glCapabilities);

                    OpenGLSupportedMaxTextureSize = OpenGlCapabilitiesChecker.GetOpenGLMaxTextureSize();
                }
            }
            catch (Exception ex)
            {
                // Any exception replaces the flags set so far with OpenGLCapabilities alone.
                errorCode = ApplicationReqirementsErrorCode.OpenGLCapabilities;
                Log.Error(ex, "Error in checking OpenGL capabilities.");
            }

            return errorCode;
        }

        /// <summary>
        /// Checks OpenGL version.
        /// </summary>
        /// <param name="localizedErrorMessage">Error message in case if OpenGL version check failed.</param>
        /// <returns>Value, which shows if check was successful or not.</returns>
        private static bool checkOpenGlVersion(out string localizedErrorMessage)
        {
            // Only versions below 1.3 fail; version 2.0 is just named in the message as the
            // recommended one.
            var requiredVersion = new Version(1, 3);
            var recommendedVersion = new Version(2, 0);
            var actualVersion = OpenGlCapabilitiesChecker.GetOpenGlVersion();

            // A version that cannot be read counts as a failed check, not as success.
            if (actualVersion == null)
            {
                Log.Error("Cannot get OpenGL version.");
                localizedErrorMessage = StringResources.Program_OpenGlVersionCannotBeObtained;
                return false;
            }

            Log.Info($"Detected OpenGL version '{toString(actualVersion)}'.");

            if (actualVersion < requiredVersion)
            {
                Log.Error($"OpenGL version is too old. Detected version {toString(actualVersion)}, required version {toString(requiredVersion)} (Recommended version {toString(recommendedVersion)}])");
                localizedErrorMessage = StringResources.Program_OpenGlVersionTooOldFormat(
                    actualVersion.Major,
                    actualVersion.Minor,
                    requiredVersion.Major,
                    requiredVersion.Minor,
                    recommendedVersion.Major,
                    recommendedVersion.Minor);
                return false;
            }

            localizedErrorMessage = String.Empty;

            return true;
        }

        private static string toString(Version version)
        {
            return $"{version.Major}.{version.Minor}";
        }

        /// <summary>
        /// Checks OpenGL capabilities.
        /// </summary>
        /// <param name="glCapabilities">Dictionary containing OpenGL capabilities and their values - are they supported or not.</param>
        /// <returns>Value, which shows if check was successful or not.</returns>
        private static bool checkOpenGlCapabilities(IDictionary<string, bool> glCapabilities)
        {
            try
            {
                Log.Info("OpenGL version: " + OpenTKHelpers.Version);
                Log.Info("OpenGL vendor: " + OpenTKHelpers.Vendor);
                Log.Info("OpenGL renderer: " + OpenTKHelpers.Renderer);
                Log.Info("OpenGL extensions: " + string.Join(" ", OpenTKHelpers.Extensions));

                bool isSuccessful = true;

                // Only BL_REQUIREMENTS fails the check; the three extension keys below only log a
                // warning.
                if (!glCapabilities["BL_REQUIREMENTS"])
                {
                    Log.Error("OpenGL does not support Business Layer requirements.");
                    isSuccessful = false;
                }

                if (!glCapabilities["GL_EXT_blend_func_separate"])
                {
                    Log.Warn("OpenGL does not support GL_EXT_blend_func_separate extension.");
                }

                if (!glCapabilities["GL_EXT_framebuffer_object"])
                {
                    Log.Warn("OpenGL does not support GL_ARB_framebuffer_object or GL_EXT_framebuffer_object extensions.");
                }

                if (!glCapabilities["WGL_ARB_pbuffer"])
                {
                    Log.Warn("OpenGL does not support WGL_ARB_pbuffer or WGL_ARB_pixel_format extensions");
                }

                if (isSuccessful)
                {
                    // synchronized console apps may hang at the things done below
                    Log.Info("OpenGL capabilities have been successfully checked.");
                }

                return isSuccessful;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "Error in checking OpenGL capabilities.");
                return false;
            }
        }

        /// <summary>
        /// Check does application can run with hardware acceleration.
        /// </summary>
        /// <param name="glCapabilities">Dictionary containing OpenGL capabilities and their values - are they supported or not.</param>
        private void checkHardwareAcceleration(IDictionary<string, bool> glCapabilities)
        {
            var storage = ServiceLocator.GetInstance<IConfigurationStorage>();

            if (storage == null)
            {
                Log.Error("ConfigurationStorage must exist after calling.");
                return;
            }

            // Hardware acceleration needs both extensions and the stored user setting; either one
            // missing turns it off.
            var framebufferAndBlendFuncSupport = glCapabilities["GL_EXT_framebuffer_object"] && glCapabilities["GL_EXT_blend_func_separate"];

            IsHardwareAcceleration = framebufferAndBlendFuncSupport && storage.IsHardwareAcceleration;

            string message = IsHardwareAcceleration ? "Program works with hardware acceleration" : "Program works without hardware acceleration";
            // synchronized console apps may hang at the things done below
            Log.Info(message);

            // Debug and error message
            if (!glCapabilities["BL_REQUIREMENTS_FOR_FBO_BUFFER"])
            {
                Log.Error("OpenGL does not support Business Layer FBO requirements.");
            }
        }

        /// <summary>
        /// The key names here must match the lookups in the check methods, otherwise those lookups
        /// throw KeyNotFoundException.
        /// </summary>
        private static IDictionary<string, bool> createOpenGlCapabilities()
        {
            return new Dictionary<string, bool>
            {
                ["GL_EXT_blend_func_separate"] = OpenGlCapabilitiesChecker.IsBlendFuncSeparateSupported(),
                ["GL_EXT_framebuffer_object"] = OpenGlCapabilitiesChecker.IsFboSupported(),
                ["WGL_ARB_pbuffer"] = OpenGlCapabilitiesChecker.IsWglSupported(),
                ["BL_REQUIREMENTS"] = OpenGlCapabilitiesChecker.CheckBusinessLayerRequirements(),
                ["BL_REQUIREMENTS_FOR_FBO_BUFFER"] = OpenGlCapabilitiesChecker.CheckBusinessLayerRequirementsForFboBuffer()
            };
        }

        /// <summary>
        /// Checks if application instance does not exist by monitor index.
        /// </summary>
        /// <param name="monitorIndex">Monitor index.</param>
        /// <param name="instanceLock">Instance lock</param>
        /// <returns>Value which represents if does an application instance exist by monitor index.</returns>
        private bool isApplicationNotExistByMonitorIndex(int monitorIndex, out IDisposable instanceLock)
        {
            var instanceName = getApplicationInstanceName(monitorIndex);

            // On Unix a locked file stands in for the named mutex; both return true only when no
            // other process holds the lock.
            if (PortabilityUtils.IsRunUnderUnix)
                return tryCreateLinuxInstanceLock(instanceName, out instanceLock);

            bool createdNew;
            // The mutex is created owned. When it already existed createdNew is false, but the
            // returned handle must still be disposed.
            instanceLock = new Mutex(true, instanceName, out createdNew);
            return createdNew;
        }

        private string getApplicationInstanceName(int monitorIndex)
        {
            string instanceName = string.Format(MUTEX_NAME_PATTERN, "DRAREREX",
                PortabilityUtils.EntryAssemblyGuid, "IntellectX", PortabilityUtils.Common.CurrentUserId, monitorIndex);

            if (IsExternalSetup)
            {
                instanceName += MUTEX_NAME_EXTERNAL_POSTFIX;
            }
            return instanceName;
        }

        private static bool tryCreateLinuxInstanceLock(string instanceName, out IDisposable instanceLock)
        {
            var lockPath = Path.Combine(ConfigurationStorage.GetAppDataFolderPath(), getLinuxInstanceLockFileName(instanceName));
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(lockPath));
                var lockFile = new FileStream(lockPath, FileMode.OpenOrCreate,
                    FileAccess.ReadWrite, FileShare.ReadWrite);

                // lock file for exclusive access, dispose will implicitly release it
                try
                {
                    // Locks only the first byte, and this process is the only one that writes the
                    // pid into the file.
                    lockFile.Lock(0, 1);
                    writeLockOwnerPid(lockFile);
                    instanceLock = lockFile;
                    return true;
                }
                catch (IOException)
                {
                    Log.Info ($"Application instance lock file '{lockPath}' is already held by process (pid: {readLockOwnerPid(lockFile)})");
                    lockFile.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Can't create application instance lock file '{lockPath}'");                
            }
            instanceLock = null;
            return false;
        }

        private static void writeLockOwnerPid(FileStream lockFile)
        {
            var bytes = Encoding.ASCII.GetBytes(Process.GetCurrentProcess().Id.ToString());
            lockFile.Seek(0, SeekOrigin.Begin);
            lockFile.Write(bytes, 0, bytes.Length);
            // Truncates the file so that a shorter pid leaves no digits from an older one.
            lockFile.SetLength(bytes.Length);
            lockFile.Flush();
        }

        private static string readLockOwnerPid(FileStream lockFile)
        {
            var bytes = new byte[lockFile.Length];
            lockFile.Seek(0, SeekOrigin.Begin);
            var bytesRead = lockFile.Read(bytes, 0, bytes.Length);
            var pid = Encoding.ASCII.GetString(bytes, 0, bytesRead).Trim();
            // Returns "unknown" when the file is empty, for example while its owner has not
            // written its pid yet.
            return pid.Length > 0 ? pid : "unknown";
        }

        private static string getLinuxInstanceLockFileName(string instanceName)
        {
            // Every character invalid in a file name, and also the backslash after Local, becomes
            // an underscore.
            var normalized = string.Join("_", instanceName.Split(Path.GetInvalidFileNameChars())).Replace('\\','_'); // remove invalid chars
            return "." + normalized + ".lock"; // file name must begin with dot to be hidden
        }

        private static void notifyOtherAppInstances(int applicationStartIndex)
        {
            var message = new PipeFormNotifier.Message(applicationStartIndex);
            PipeFormNotifier.Instance.SendBroadcastMessage(message);
        }

        #endregion
    }
}
