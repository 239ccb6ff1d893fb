using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    /// <summary>
    /// The archive slice search: a time point every interval from the searched range's begin, at most count of
    /// them, each one that falls into a recorded range of the track becoming a time-slice flag.
    /// </summary>
    public class TrackDataUpdaterFragmentsSlicePart : TrackDataUpdaterPartBase<ISliceArchiveAsyncProcessor>
    {
        private int _count;
        private TimeSpan _interval;
        private TimeRange _range;

        public TrackDataUpdaterFragmentsSlicePart(ITrack track, ISliceArchiveAsyncProcessor processor)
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

        public void SetCountAndInterval(int count, TimeSpan interval, TimeRange range)
        {
            _count = count;
            _interval = interval;
            _range = range;
        }

        protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force)
        {
            Processor.QuerySliceAsync(Track.Id, Track.Camera, Track.Archives, rangeToRequest, limit, force);
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasExtendedData;
        }

        private void processor_RequestPartiallyCompleted(object sender, KeyValueDataEventArgs<IQueryArchiveRequest, IList<TimeRange>> e)
        {
            if (e.Key.TrackId != Track.Id || e.Value == null || e.Value.Count == 0 || _interval <= TimeSpan.Zero)
            {
                return;
            }

            var range = new TimeRange(e.Value.Min(r => r.Begin), e.Value.Max(r => r.End));
            var slices = new List<ITimelineTrackAlertEventData>();
            for (int i = 0; i < _count; i++)
            {
                var slice = _range.Begin + TimeSpan.FromTicks(_interval.Ticks * i);
                if (slice > _range.End || slice > range.End)
                {
                    break;
                }
                if (e.Value.Any(r => r.Begin <= slice && slice <= r.End))
                {
                    slices.Add(new TimeSliceTrackData(Track.Camera, slice));
                }
            }

            Track.ExtendedAlertEventFragments.AddFragment(new AlertEventsFragment(range, slices), DefaultPrecision);
            OnFragmentDownloaded(range, new TrackParams(false, false, false, false, true));
        }
    }
}
