/*
 * Exposes a single read-only int, the tracking viewport id.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVmdaTrackingObject
    {
        int TrackingViewportId { get; }
    }
}
