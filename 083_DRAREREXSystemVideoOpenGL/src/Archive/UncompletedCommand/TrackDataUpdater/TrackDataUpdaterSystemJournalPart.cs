/*
 * Fills a track's SignalLostFragments for one camera from two sources. Time before the updater was
 * created is asked of the system journal processor, whose answers come back through
 * RequestPartiallyCompleted. Time after that is recorded locally from the camera's
 * IsConnectionBroken state. _startWork splits the two periods, and _lastFreshUpdate marks how far
 * the local record reaches; each local step adds a fragment from _lastFreshUpdate to now and then
 * moves _lastFreshUpdate forward. Dispose removes both event subscriptions made in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    /// <summary>
    /// TrackDataUpdater for System journal part of <see cref="ITrack"/>
    /// </summary>
    public class TrackDataUpdaterSystemJournalPart : TrackDataUpdaterPartBase
    {
        private readonly ISystemJournalAsyncProcessor _asyncProcessor;
        private bool _isSignalLost;
        private readonly DateTime _startWork = DateTime.MaxValue;
        private DateTime _lastFreshUpdate = DateTime.MaxValue;

        private bool _isFirstRequest = true;

        public TrackDataUpdaterSystemJournalPart(ITrack track, ISystemJournalAsyncProcessor asyncProcessor)
            : base(track, asyncProcessor)
        {
            _asyncProcessor = Framework.Utility.Guard.ArgumentNotNull(asyncProcessor, "asyncProcessor");
            _asyncProcessor.RequestPartiallyCompleted += asyncProcessor_RequestPartiallyCompleted;

            // The state is captured at creation, so the first locally recorded interval uses the
            // connection state seen then.
            _isSignalLost = track.Camera.IsConnectionBroken;
            _startWork = DateTime.Now;
            _lastFreshUpdate = DateTime.Now;
            Track.Camera.IsConnectionBrokenChanged += camera_IsConnectionBrokenChanged;
        }

        public override void Dispose()
        {
            if (!IsDisposed)
            {
                _asyncProcessor.RequestPartiallyCompleted -= asyncProcessor_RequestPartiallyCompleted;
                Track.Camera.IsConnectionBrokenChanged -= camera_IsConnectionBrokenChanged;
            }
            base.Dispose();

        }

        #region overrides of TrackDataUpdaterBase
        protected override IEnumerable<TimeRange> GetHoleCollectionInRange(TimeRange rangeToRequest, int lazyBuffer)
        {
            // The lazyBuffer argument is not used; a fixed 10 * 1000 is passed instead.
            return Track.SignalLostFragments.GetHoleCollectionInRange(rangeToRequest, 10 * 1000);
        }

        /// <summary>
        /// Splits the range at _startWork and _lastFreshUpdate. For example, with _startWork 10:00,
        /// _lastFreshUpdate 10:05 and a request for 09:50–10:10 made at 10:10, the journal is
        /// queried for 09:50–10:05 and a local fragment for 10:05–10:10 is added. _isFirstRequest
        /// goes with the journal query and is cleared after any request.
        /// </summary>
        protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit,
                                            TimeSpan precision, bool updateByTime)
        {
            if (rangeToRequest.End <= _startWork) // requestToStart to camera connected
            {
                _asyncProcessor.QuerySystemJournalEvents(Track.Id, Track.Camera, rangeToRequest, _isFirstRequest);
                _isFirstRequest = false;
                return;
            }
            else
            {
                if (rangeToRequest.Begin < _startWork) // side request from move to left small part of request from start to end connect
                {
                    // This journal part runs up to _lastFreshUpdate, not _startWork.
                    _asyncProcessor.QuerySystemJournalEvents(Track.Id, Track.Camera,
                          new TimeRange(rangeToRequest.Begin, _lastFreshUpdate), _isFirstRequest);
                }
            }

            if (rangeToRequest.End > _lastFreshUpdate) // side request from move to rigth small part of request from start to end connect
            {
                DateTime now = DateTime.Now;
                TimeRange range = new TimeRange(_lastFreshUpdate, now);
                ArchiveFragment fragment;
                // The fragment is marked fully lost when the signal is currently lost, and carries
                // no lost range otherwise.
                if (_isSignalLost)
                {
                    fragment = new ArchiveFragment(range, new[] { range });
                }
                else
                {
                    fragment = new ArchiveFragment(range, new TimeRange[0]);
                }
                Track.SignalLostFragments.AddFragment(fragment, new TimeSpan(0, 0, 1));
                _lastFreshUpdate = now;
            }
            _isFirstRequest = false;
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            return true;
        }

        public override bool IsRangeLoading(ITrackParams trackParams, TimeRange range)
        {
            return false;
        }

        protected override bool CanSendFullRangeRequest()
        {
            return false;
        }
        #endregion

        void asyncProcessor_RequestPartiallyCompleted(object sender, SystemJournalRequestCompletedEventArgs e)
        {
            var request = e.Request;
            // Answers for other viewport ids are ignored.
            if (request.ViewportId != Track.Id) return;

            ArchiveFragment fragment;
            // Null or empty data is stored as a fragment over RealRange with no lost ranges.
            if (e.Data == null || e.Data.Count == 0)
            {
                fragment = new ArchiveFragment(e.RealRange,
                                               new TimeRange[0]);
            }
            else
            {
                fragment = new ArchiveFragment(e.RealRange, e.Data);
            }

            Track.SignalLostFragments.AddFragment(fragment, new TimeSpan(0, 0, 1));

            // Listeners are told about the requested Range, while the stored fragment covers
            // e.RealRange.
            OnFragmentDownloaded(e.Request.Range, new TrackParams(true, false, false, false));
        }

        void camera_IsConnectionBrokenChanged(object sender, EventArgs e)
        {
            DateTime rightNow = DateTime.Now;
            // The elapsed interval is stored with the state it had before the change, and only
            // then is _isSignalLost updated. For example, with _lastFreshUpdate 12:00:00, a
            // connected camera and a break at 12:00:05, the span 12:00:00–12:00:05 is stored with
            // no lost range, and later spans count as lost.
            TimeRange range = new TimeRange(_lastFreshUpdate, rightNow);
            ArchiveFragment fragment;
            if (_isSignalLost)
            {
                fragment = new ArchiveFragment(range, new[] { range });
            }
            else
            {
                fragment = new ArchiveFragment(range, new TimeRange[0]);
            }
            Track.SignalLostFragments.AddFragment(fragment, new TimeSpan(0, 0, 1));
            _lastFreshUpdate = rightNow;

            _isSignalLost = Track.Camera.IsConnectionBroken;

            OnFragmentDownloaded(fragment.Range, new TrackParams(true, false, false, false));
        }
    }
}
