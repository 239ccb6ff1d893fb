namespace DRAREREX.Application.Common
{
    using DRAREREX.Framework.Utility.SystemMonitor;

    /// <summary>
    /// What the start step learns about the machine before the application runs: the screen to
    /// start on, whether OpenGL hardware acceleration is usable and its largest texture size.
    /// </summary>
    public interface IApplicationRequirements
    {
        ScreenEx StartApplicationScreen { get; }

        bool IsHardwareAcceleration { get; }

        bool IsExternalSetup { get; }

        int OpenGLSupportedMaxTextureSize { get; }

        ApplicationReqirementsErrorCode Check(out string errorMessage);
    }
}
