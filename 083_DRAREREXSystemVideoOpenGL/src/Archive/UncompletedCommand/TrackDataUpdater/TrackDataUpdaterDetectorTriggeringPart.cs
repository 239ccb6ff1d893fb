using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    /// <summary>
    /// Loads a track's detector triggerings for the requested ranges (declared nowhere, written from its builder, after
    /// the alert part): each answer of the processor for this track becomes a detector-triggering fragment of its range,
    /// an empty answer an empty one, so the range counts as loaded.
    /// </summary>
    public class TrackDataUpdaterDetectorTriggeringPart : TrackDataUpdaterPartBase<IQueryDetectorTriggeringAsyncProcessor>
    {
        public TrackDataUpdaterDetectorTriggeringPart(ITrack track, IQueryDetectorTriggeringAsyncProcessor processor)
            : base(track, processor)
        {
            Processor.RequestPartiallyCompleted += processor_RequestPartiallyCompleted;
        }

        public override void Dispose()
        {
            if (IsDisposed)
                return;

            Processor.RequestPartiallyCompleted -= processor_RequestPartiallyCompleted;
            base.Dispose();
        }

        protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force)
        {
            Processor.QueryDetectorTriggeringAsync(Track.Camera, Track.Id, rangeToRequest, IsHeatMap, force);
        }

        /// <summary>
        /// Whether the requests also build the heat map of the detector events (set by the alert search, 119's
        /// AlertFragmentsCollectStrategy).
        /// </summary>
        public bool IsHeatMap { get; set; }

        public Dictionary<DateTime, int[]> GetCurrentHeatMap()
        {
            return Processor.CurrentHeatMap;
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasDetectorEvents;
        }

        private void processor_RequestPartiallyCompleted(object sender, KeyValueDataEventArgs<IQueryDetectorTriggeringRequest, IEnumerable<ITimelineTrackDetectorTriggeringData>> e)
        {
            if (IsDisposed || e.Key.TrackId != Track.Id)
                return;

            Track.DetectorTriggeringFragments.AddFragment(new DetectorTriggeringFragment(e.Key.Range, e.Value ?? Enumerable.Empty<ITimelineTrackDetectorTriggeringData>()), DefaultPrecision);
            OnFragmentDownloaded(e.Key.Range, new TrackParams(false, false, false, true));
        }
    }
}
