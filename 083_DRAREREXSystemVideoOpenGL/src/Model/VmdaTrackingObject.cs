/*
 * Immutable holder of a tracking viewport id, set once by the constructor.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    using Framework.UI.Contracts.GraphicControls.VideoFrame;

    public class VmdaTrackingObject : IVmdaTrackingObject
    {
        public int TrackingViewportId { get; }

        public VmdaTrackingObject(int trackingViewportId)
        {
            TrackingViewportId = trackingViewportId;
        }
    }
}
