namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Model.SystemEvents;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.OpenGL.TrackData.Data;

    /// <summary>
    /// Turns a camera's detector events from the event history into its triggerings on the archive timeline (declared
    /// nowhere, written from QueryDetectorTriggeringAsyncProcessor): each event is a point at its archive time, named
    /// by its detector; the detector type is the event's type name where it names one. Events without a detector are
    /// skipped.
    /// </summary>
    internal class DetectorTriggeringDataAdapter
    {
        public Task<IEnumerable<TimelineTrackDetectorTriggeringData>> GetDetectorTriggeringData(ICameraAdapter camera, IEnumerable<DetectorSystemEvent> events)
        {
            return Task.FromResult<IEnumerable<TimelineTrackDetectorTriggeringData>>(events
                .Where(e => !string.IsNullOrEmpty(e.Detector))
                .Select(e => new TimelineTrackDetectorTriggeringData(camera, e.Id, new TimeRange(e.ArchiveTime, e.ArchiveTime), e.Detector, e.Detector,
                    e.DetectorEventType, Enum.TryParse(e.DetectorTypeName, out DetectorType type) ? type : DetectorType.NONE, e.Details))
                .ToList());
        }
    }
}
