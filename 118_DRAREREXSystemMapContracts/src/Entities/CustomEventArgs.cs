/*
 * Event arguments for requests to move relay, speaker and microphone markers. Each one carries the
 * marker as its data, plus a settable RelativeLocation point for where it should go.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public class RequestToRepositionRelayMarkerEventArgs : DataEventArgs<IRelayMarker>
    {
        public PointF RelativeLocation { get; set; }
    }

    public class RequestToRepositionSpeakerMarkerEventArgs : DataEventArgs<ISpeakerMarker>
    {
        public PointF RelativeLocation { get; set; }
    }

    public class RequestToRepositionMicrophoneMarkerEventArgs : DataEventArgs<IMicrophoneMarker>
    {
        public PointF RelativeLocation { get; set; }
    }
}
