using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    /// <summary>
    /// Timeline part of the external (title) events search: each found event with a recording becomes a flag. Like
    /// the moment search, it is driven by SetQuery only.
    /// </summary>
    public class TrackDataUpdaterExternalEventsPart : TrackDataUpdaterPartBase<IExternalEventsAsyncProcessor>
    {
        public TrackDataUpdaterExternalEventsPart(ITrack track, IExternalEventsAsyncProcessor processor)
            : base(track, processor)
        {
            Processor.RequestPartiallyCompleted += processor_RequestPartiallyCompleted;
        }

        public override void Dispose()
        {
            if (!IsDisposed)
            {
                Processor.RequestPartiallyCompleted -= processor_RequestPartiallyCompleted;
            }
            base.Dispose();
        }

        /// <summary>
        /// Replaces any running search of this track.
        /// </summary>
        public void SetQuery(string titleText, TitleSearchType titleSearchType, TimeRange range)
        {
            Processor.CancelRequests(Track.Id);
            Processor.QueryEvents(Track.Id, titleText, titleSearchType, Track.Camera, range);
        }

        protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force)
        {
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasExtendedData;
        }

        private void processor_RequestPartiallyCompleted(object sender, ExternalEventsRequestCompletedEventArgs e)
        {
            if (e.Request.TrackId != Track.Id || e.TimeRanges == null || e.TimeRanges.Count == 0)
            {
                return;
            }

            var events = new List<ITimelineTrackAlertEventData>();
            foreach (var eventRange in e.TimeRanges)
            {
                if (!Track.ArchiveFragments.HasRecordForRange(eventRange, out var resultRange))
                {
                    continue;
                }
                var id = Guid.NewGuid();
                var flag = new TrackFlagData(Track.Camera, FlagType.ExternalEvent, resultRange.Begin, id, StringResources.TitleEvent_ToolTip_Text,
                    e.Request.TitleText ?? "");
                events.Add(new TrackAlertEventData(Track.Camera, Norvivio.Bl.Events.AlertState.Types.EState.Closed, id, resultRange,
                    SegmentType.CreatedByExtendedSearch, flag, null));
            }

            var range = new TimeRange(e.TimeRanges.Min(r => r.Begin), e.TimeRanges.Max(r => r.End));
            Track.ExtendedAlertEventFragments.AddFragment(new AlertEventsFragment(range, events), DefaultPrecision);
            OnFragmentDownloaded(range, new TrackParams(false, false, false, false, true));
        }
    }
}
