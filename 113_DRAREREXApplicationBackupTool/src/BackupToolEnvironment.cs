using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;

namespace DRAREREX.Application.BackupTool
{
    /// <summary>
    /// The backup tool's environment, which the connection to the server reads: no command-line connection options,
    /// no external setup. Written after the licence tool's (094), which starts the same way.
    /// </summary>
    public class BackupToolEnvironment : IApplicationEnvironment
    {
        public IConnectionCmdOptions ConnectionCmdOptions => null;

        public string ApplicationName => "BackupTool";

        public bool IsTrayIconSupported => true;

        public string ApplicationSuffix => string.Empty;

        public bool IsStartedWithMonitorParameter { get; set; }

        public int StartMonitorIndex { get; set; }

        public bool IsExternalSetup => false;

        public int RestApiPort { get; }

        public int AnimationTimerInterval => 0;

        public bool InitializeEnvironment() => true;

        public ScreenEx StartApplicationScreen => ServiceLocator.GetInstance<ISystemMonitorController>().GetPrimaryMonitor();

        public bool IsHardwareAcceleration => true;

        public bool IsTestMode => false;

        public string CultureName => null;

        public int OpenGLMaxTextureSize => 0;
    }
}
