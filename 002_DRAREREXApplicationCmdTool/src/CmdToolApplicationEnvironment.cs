/*
 * Carries the parsed command-line options into the shared run pipeline as an
 * IApplicationEnvironment. Each public constructor takes one kind of parsed options and fills the
 * other slot with a new default instance, so both option fields are set whichever mode ran. The
 * other interface members are fixed values or unassigned defaults, and InitializeEnvironment
 * always reports success.
 */
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.SystemMonitor;

namespace DRAREREX.Application.CmdTool
{
    internal class CmdToolApplicationEnvironment : IApplicationEnvironment
    {
        public readonly UserConfigVerbOptions UserConfigVerbOptions;
        public readonly CmdToolOptions CmdToolOptions;

        public CmdToolApplicationEnvironment(CmdToolOptions opts)
          : this(opts, new UserConfigVerbOptions())
        {
        }

        public CmdToolApplicationEnvironment(UserConfigVerbOptions verbOpts)
          : this(new CmdToolOptions(), verbOpts)
        {
        }

        /// <summary>
        /// Both public constructors end here; it only stores the two option objects, which the run
        /// handlers read back.
        /// </summary>
        private CmdToolApplicationEnvironment(CmdToolOptions opts, UserConfigVerbOptions verbOpts)
        {
            CmdToolOptions = opts;
            UserConfigVerbOptions = verbOpts;            
        }

        /// <summary>
        /// These get-only properties are never assigned, so they keep their defaults (null, false,
        /// 0).
        /// </summary>
        public IConnectionCmdOptions ConnectionCmdOptions { get; }

        public string ApplicationName { get; }

        public bool IsTrayIconSupported { get; }

        public string ApplicationSuffix { get; }

        public bool IsStartedWithMonitorParameter { get; }

        public int StartMonitorIndex { get; }

        public int RestApiPort { get; }

        public int AnimationTimerInterval { get; }

        public bool InitializeEnvironment() => true;

        public ScreenEx StartApplicationScreen { get; }

        public bool IsHardwareAcceleration { get; }

        public bool IsExternalSetup => false;

        public bool IsTestMode => false;

        public string CultureName => null;

        public int OpenGLMaxTextureSize { get; }
    }  
}
