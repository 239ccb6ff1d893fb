/*
 * Exposes application startup settings to other code, covering connection options, monitor and
 * screen choice, REST port, rendering and culture values.
 */
using DRAREREX.Framework.Utility.SystemMonitor;

namespace DRAREREX.Framework.Utility.Contracts
{
    public interface IApplicationEnvironment
    {
        IConnectionCmdOptions ConnectionCmdOptions { get; }

        string ApplicationName { get; }

        bool IsTrayIconSupported { get; }

        string ApplicationSuffix { get; }

        bool IsStartedWithMonitorParameter { get; }

        int StartMonitorIndex { get; }

        bool IsExternalSetup { get; }

        int RestApiPort { get; }

        int AnimationTimerInterval { get; }
        /// <summary>
        /// This is declared among read-only properties, and the contract sets no order between this
        /// call and reading them.
        /// </summary>
        bool InitializeEnvironment();
        ScreenEx StartApplicationScreen { get; }

        bool IsHardwareAcceleration { get; }

        bool IsTestMode { get; }

        string CultureName { get; }

        int OpenGLMaxTextureSize { get; }
    }
}
