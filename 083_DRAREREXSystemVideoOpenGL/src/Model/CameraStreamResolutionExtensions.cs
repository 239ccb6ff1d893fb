/*
 * Maps the logical camera stream resolution onto the monitor's stream enum. Sub becomes the
 * secondary video stream and Main the primary, and any other value falls back to Undefined instead
 * of throwing.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ru.MMSS.MonitorR.PortParams;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public static class CameraStreamResolutionExtensions
    {
        public static EStream ToEStream(this CameraStreamResolution streamResolution)
        {
            EStream streamType;

            switch ( streamResolution )
            {
                case CameraStreamResolution.Sub:
                    streamType = EStream.VideoStreamSecondary;
                    break;
                case CameraStreamResolution.Main:
                    streamType = EStream.VideoStreamPrimary;
                    break;
                default:
                    streamType = EStream.Undefined;
                    break;
            }

            return streamType;
        }
    }
}
