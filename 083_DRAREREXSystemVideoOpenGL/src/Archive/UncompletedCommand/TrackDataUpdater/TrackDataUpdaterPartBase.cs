/*
 * Base for updater parts that turn a wanted time range on one track into processor requests,
 * remember what was already asked and forward processor events. SendTrackDataRequests caps the
 * range at the current time. It then either sends the range whole (force) or lets
 * GetOptimizedRequestRange cut it down to the edges not yet covered. Each piece gets a precision
 * from getPrecision and goes to the subclass's SendTrackDataRequest; results come back through
 * OnFragmentDownloaded. The constructor subscribes to the processor's start and completion events.
 * Dispose cancels the track's requests and unsubscribes.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    public abstract class TrackDataUpdaterPartBase : ITrackDataUpdaterPart
    {
        private readonly IAsyncProcessor _asyncProcessor;
        protected bool IsDisposed;
        /// <summary>
        /// Union of the ranges already requested at _alreadyRequestedPrecision; TimeRange.Empty
        /// means nothing is remembered.
        /// </summary>
        protected TimeRange _alreadyRequestedRange;
        protected TimeSpan _alreadyRequestedPrecision;

        public ITrack Track { get; protected set; }
        public TimeRange AlreadyRequestedRange { get { return _alreadyRequestedRange; } }

        public event KeyValueDataEventHandler<TimeRange, ITrackParams> FragmentDownloaded;
        public event DataEventHandler<ProgressInfo> CurrentUpdaterProgressChanged;
        public event DataEventHandler<bool> RequestStarted;
        public event DataEventHandler<TimeRange> RequestCompleted;
        public event EventHandler ArchiveBordersUpdated;

        protected TrackDataUpdaterPartBase(ITrack track, IAsyncProcessor asyncProcessor)
        {
            Track = track.ArgumentNotNull("track");
            _asyncProcessor = asyncProcessor.ArgumentNotNull("asyncProcessor");
            _asyncProcessor.RequestStarted += queryAsyncProcessor_RequestStarted;
            _asyncProcessor.RequestCompleted += queryAsyncProcessor_RequestCompleted;
        }

        public virtual void Dispose()
        {
            if (!IsDisposed)
            {
                CancelAllRequestsForViewportId();
                _asyncProcessor.RequestStarted -= queryAsyncProcessor_RequestStarted;
                _asyncProcessor.RequestCompleted -= queryAsyncProcessor_RequestCompleted;
                IsDisposed = true;
            }
        }

        public bool SendTrackDataRequests(TimeRange rangeToRequest, int limit, bool force)
        {
            if (rangeToRequest.End > SystemTime.Now)
            {
                rangeToRequest.End = SystemTime.Now;
            }

            // After capping, a range lying wholly in the future has Begin after End, so nothing is
            // sent.
            if(rangeToRequest.Begin > rangeToRequest.End)
            {
                return false;
            }

            IList<TimeRange> timeRanges;
            if (force)
            {
                timeRanges = new List<TimeRange> {rangeToRequest};
            }
            else
            {
                // Unlike the forced path, this path updates the remembered range.
                timeRanges = GetOptimizedRequestRange(rangeToRequest);
            }

            timeRanges.ForEach(o => SendTrackDataRequest(o, limit, getPrecision(o)));
            // True when at least one piece went to SendTrackDataRequest, even if the subclass then
            // chose not to send it.
            return timeRanges.Count > 0;
        }

        private TimeSpan getPrecision(TimeRange range)
        {
            // One minute by default, one second for ranges that IsCloseRange accepts and one hour
            // for ranges that IsVeryFarRange accepts.
            var precision = new TimeSpan(0, 1, 0);

            if (range.IsCloseRange())
            {
                precision = new TimeSpan(0, 0, 1);
            }
            else if (range.IsVeryFarRange())
            {
                precision = new TimeSpan(1, 0, 0);
            }

            return precision;
        }

        public IList<TimeRange> GetOptimizedRequestRange(TimeRange rangeToOptimize)
        {
            var timeRanges = new List<TimeRange>();

            // With nothing remembered, no overlap or a different precision, the whole range is
            // sent and replaces the remembered range instead of merging with it.
            if (_alreadyRequestedRange == TimeRange.Empty || !rangeToOptimize.IsIntersectWith(_alreadyRequestedRange) || _alreadyRequestedPrecision != getPrecision(rangeToOptimize))
            {
                timeRanges.Add(rangeToOptimize);
                _alreadyRequestedRange = rangeToOptimize;
                _alreadyRequestedPrecision = getPrecision(rangeToOptimize);
            }
            else
            {
                // Only the uncovered edges are sent; a range lying wholly inside the remembered
                // one yields an empty list.
                if (rangeToOptimize.Begin < _alreadyRequestedRange.Begin)
                {
                    timeRanges.Add(new TimeRange(rangeToOptimize.Begin, _alreadyRequestedRange.Begin));
                    _alreadyRequestedRange.Begin = rangeToOptimize.Begin;
                }

                if (rangeToOptimize.End > _alreadyRequestedRange.End)
                {
                    // The right edge starts 60 seconds before the remembered end, but never before
                    // the new begin. For example, with 10:00–11:00 remembered and 09:30–11:30
                    // asked, the pieces sent are 09:30–10:00 and 10:59–11:30, and 09:30–11:30 is
                    // remembered.
                    timeRanges.Add(new TimeRange(MathHelper.Max(_alreadyRequestedRange.End.AddSeconds(-60), rangeToOptimize.Begin), rangeToOptimize.End));
                    _alreadyRequestedRange.End = rangeToOptimize.End;
                }
            }
            return timeRanges;
        }

        protected virtual bool CanSendFullRangeRequest()
        {
            return true;
        }

        protected abstract IEnumerable<TimeRange> GetHoleCollectionInRange(TimeRange rangeToRequest, int lazyBuffer);

        protected abstract void SendTrackDataRequest(TimeRange rangeToRequest, int limit, TimeSpan precision);

        public virtual void CancelAllRequestsForViewportId()
        {
            // Clearing the memory makes the next unforced request go out whole.
            _alreadyRequestedRange = TimeRange.Empty;
            _asyncProcessor.CancelAllRequestsForViewportId(Track.Id);
        }
        
        public abstract bool IsSupported(ITrackParams trackParams);
        
        public virtual bool IsRangeLoading(ITrackParams trackParams, TimeRange range)
        {
            return IsSupported(trackParams) && _asyncProcessor.IsRangeLoading(Track.Id, range);
        }

        protected void OnFragmentDownloaded(TimeRange downloadedRange, ITrackParams trackParams)
        {
            FragmentDownloaded.Call(this, downloadedRange, trackParams);
        }

        protected void queryAsyncProcessor_RequestStarted(object sender, DataEventArgs<bool> e)
        {
            // Start events are forwarded for every track, because they carry no track id.
            RequestStarted.Call(this, e.Data);
        }

        protected void queryAsyncProcessor_RequestCompleted(object sender, DataEventArgs<Pair<TimeRange, int>> e)
        {
            // Completion events carry the range and a track id; only those for this track are
            // forwarded.
            if (Track.Id == e.Data.Second)
            {
                RequestCompleted.Call(this, e.Data.First);
            }
        }

        protected void OnCurrentProgressChanged(ProgressInfo progress)
        {
            CurrentUpdaterProgressChanged.Call(this, progress);
        }

        protected void OnArchiveBordersUpdated()
        {
            ArchiveBordersUpdated.Call(this);
        }
    }
}
