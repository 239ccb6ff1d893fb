/*
 * Fills a track's timeline from a query run through an IMomentQuestAsyncProcessor rather than from
 * paged requests. SetQuery stores the query inputs, cancels the track's requests and starts a new
 * query; the processor then raises partial results and progress, which the handlers subscribed in
 * the constructor turn into alert event fragments and progress updates. Dispose detaches those
 * handlers, so the part keeps receiving processor events until it is disposed.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    public class TrackDataUpdaterMomentQuestPart : TrackDataUpdaterPartBase<IMomentQuestAsyncProcessor>
    {
        private bool _isHeatMap;
        private IMqQuery _query;
        /// <summary>
        /// Kept so the partial-result handler can pick the detector by this source's parent
        /// detector name.
        /// </summary>
        private IVmdaSource _vmdaSource;

        public TrackDataUpdaterMomentQuestPart(Contracts.Model.TrackData.ITrack track,IMomentQuestAsyncProcessor processor)
            : base(track,processor)
        {
            // Subscribed for the part's lifetime and removed in Dispose; results for other tracks
            // are filtered out in the handler.
            Processor.RequestPartiallyCompleted += momentQuestProcessor_RequestPartiallyCompleted;
            Processor.ProgressChanged += momentQuestProcessor_OnProgressChanged;
        }

        public override void Dispose()
        {
            // Handlers are removed only on the first Dispose, while base.Dispose is still called
            // every time.
            if (!IsDisposed)
            {
                Processor.RequestPartiallyCompleted -= momentQuestProcessor_RequestPartiallyCompleted;
                Processor.ProgressChanged -= momentQuestProcessor_OnProgressChanged;
            }
            base.Dispose();
        }

        public Dictionary<DateTime, int[]> GetCurrentHeatMap()
        {
            return Processor.CurrentHeatMap;
        }

        public void SetQuery(IVmdaSource vmdaSource, IMqQuery query, TimeRange range, bool isHeatMap) 
        {
            _isHeatMap = isHeatMap;
            _query = query;
            _vmdaSource = vmdaSource;
            // Falls back from the given source's name to the camera's analytics source name, then
            // to an empty string.
            string vmdaSourceId = vmdaSource?.Name ?? this.Track.Camera.GetVmdaSourceForAnalytics()?.Name ?? "";
            
            Processor.CancelRequests(this.Track.Id);
            Processor.QueryAsync(this.Track.Id, this.Track.Camera, _query, vmdaSourceId, range, _isHeatMap);
        }

        /// <summary>
        /// No-op: data for this part comes only from SetQuery and the processor's partial-result
        /// events.
        /// </summary>
        protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force)
        {
            //do nothing
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasExtendedData;
        }

        private void momentQuestProcessor_RequestPartiallyCompleted(object sender,
            KeyValueDataEventArgs<IMomentQuestRequest, IList<Pair<TimeRange, IEnumerable<DetectorEventRectangle>>>> e)
        {
            // This early return also keeps the Min and Max below from running on an empty list,
            // which would throw.
            if (e.Key.TrackId != this.Track.Id || e.Value == null || !e.Value.Any()) return;

            var alertEventData = new List<ITimelineTrackAlertEventData>();

            foreach (var fragmentRange in e.Value)
            {
                // Stretches the range to at least ALERT_ARCHIVE_DELAY long: with delay D, a
                // fragment from T to T+D/2 becomes T to T+D, while one from T to T+2D keeps its
                // end.
                var rangeEndExtended =
                    new TimeRange(fragmentRange.First.Begin,
                        MathHelper.Max(fragmentRange.First.End, fragmentRange.First.Begin + Constants.ALERT_ARCHIVE_DELAY));

                // Ranges with no archive record are skipped; otherwise the flag and segment use
                // the recorded range returned in resultRange.
                if (!Track.ArchiveFragments.HasRecordForRange(rangeEndExtended, out var resultRange)) continue;

                var detectorEventId = Guid.NewGuid();

                var trackFlagData = new TrackFlagData(Track.Camera,
                    Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.DetectorEvent,
                    resultRange.Begin, detectorEventId, StringResources.MomentQuestEvent_ToolTip_Text);

                string parentDetectorName = this._vmdaSource?.ParentDetector?.Name;
                // With no parent detector name, the camera's first situation detector is used;
                // otherwise the detector whose AccessPoint equals that name.
                var nblDetector = string.IsNullOrEmpty(parentDetectorName)
                    ? Track.Camera.Camera.NblDetectors.FirstOrDefault(d => d.IsSituationDetector())
                    : Track.Camera.Camera.NblDetectors.FirstOrDefault(d => d.AccessPoint == parentDetectorName);

                // If no detector matches, the flag keeps no DetectorEventArgs but the segment is
                // still added.
                if (nblDetector != null)
                    trackFlagData.DetectorEventArgs = new DetectorEventArgs(detectorEventId,
                        resultRange.Begin.ToUniversalTime(),
                        DetectorAlertState.Activated,
                        fragmentRange.Second,
                        Track.Camera.Name,
                        nblDetector.AccessPoint,
                        DetectorType.SituationAnalytic);

                alertEventData.Add(new TrackAlertEventData(Track.Camera,
                    Norvivio.Bl.Events.AlertState.Types.EState.EsActivated,
                    detectorEventId,
                    resultRange, Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentType.DetectorEvent,
                    trackFlagData, null));
            }

            // The fragment spans every returned range, skipped ones included, so the span is
            // recorded even when alertEventData ends up empty.
            var fragmentBegin = e.Value.Min(fragmentRange => fragmentRange.First.Begin);
            var fragmentEnd = e.Value.Max(fragmentRange => fragmentRange.First.End);

            var alertFragment = new AlertEventsFragment(new TimeRange(fragmentBegin, fragmentEnd), alertEventData);
            Track.ExtendedAlertEventFragments.AddFragment(alertFragment, DefaultPrecision);
            // Only the extended-data flag is set, marking this download as extended data.
            this.OnFragmentDownloaded(alertFragment.Range, new TrackParams(false, false, false, false, true));
        }

        private void momentQuestProcessor_OnProgressChanged(object sender, DataEventArgs<ProgressInfo> dataEventArgs)
        {
            OnCurrentProgressChanged(dataEventArgs.Data);
        }
    }
}
