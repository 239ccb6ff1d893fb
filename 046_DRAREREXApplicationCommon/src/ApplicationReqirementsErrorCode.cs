/*
 * Power-of-two codes for unmet requirements, so several combine by bitwise OR.
 */
namespace DRAREREX.Application.Common
{
    public enum ApplicationReqirementsErrorCode
    {
        None = 0x0,
        OtherInstanceRunning = 0x1,
        OpenGLVersion = 0x2,
        OpenGLCapabilities = 0x4,
        MonitorResolution = 0x8
    }
}
