using System;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    /// <summary>
    /// The newer base of the track data parts: one track, one typed async processor whose request
    /// states for this track are passed on as RequestStarted and RequestCompleted. The older
    /// TrackDataUpdaterPartBase (range optimizing, precision by zoom) serves the parts that still
    /// derive from it.
    /// </summary>
    public abstract class TrackDataUpdaterPartBase<TProcessor> : ITrackDataUpdaterPart
        where TProcessor : class, IAsyncProcessor
    {
        protected bool IsDisposed;

        protected TrackDataUpdaterPartBase(ITrack track, TProcessor processor)
        {
            Track = track.ArgumentNotNull("track");
            Processor = processor.ArgumentNotNull("processor");
            Processor.RequestStateChanged += processor_RequestStateChanged;
        }

        public event KeyValueDataEventHandler<TimeRange, ITrackParams> FragmentDownloaded;
        public event DataEventHandler<ProgressInfo> CurrentUpdaterProgressChanged;
        public event EventHandler RequestStarted;
        public event DataEventHandler<TimeRange> RequestCompleted;

        public Guid Identity { get; } = Guid.NewGuid();

        public ITrack Track { get; }

        public bool IsTrackUpdating => Processor.IsUpdating;

        protected TProcessor Processor { get; }

        public virtual void Dispose()
        {
            if (IsDisposed)
                return;

            CancelAllRequestsForViewportId();
            Processor.RequestStateChanged -= processor_RequestStateChanged;
            IsDisposed = true;
        }

        public bool SendTrackDataRequests(TimeRange rangeToRequest, int limit, bool force)
        {
            // Nothing past the present can be requested; a range that begins in the future is
            // not sent.
            if (rangeToRequest.End > SystemTime.Now)
            {
                rangeToRequest.End = SystemTime.Now;
            }

            if (IsDisposed || rangeToRequest.Begin > rangeToRequest.End)
            {
                return false;
            }

            SendTrackDataRequest(rangeToRequest, limit, force);
            return true;
        }

        protected abstract void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force);

        public abstract bool IsSupported(ITrackParams trackParams);

        public virtual bool IsRangeLoading(ITrackParams trackParams, TimeRange range)
        {
            return IsSupported(trackParams) && Processor.IsRangeLoading(Track.Id, range);
        }

        public virtual void CancelAllRequestsForViewportId()
        {
            Processor.CancelRequests(Track.Id);
        }

        public void CancelRequest()
        {
            Processor.CancelRequests(Track.Id);
        }

        protected void OnFragmentDownloaded(TimeRange downloadedRange, ITrackParams trackParams)
        {
            FragmentDownloaded.Call(this, downloadedRange, trackParams);
        }

        protected void OnCurrentProgressChanged(ProgressInfo progress)
        {
            CurrentUpdaterProgressChanged.Call(this, progress);
        }

        protected static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<TrackDataUpdaterPartBase<TProcessor>>();

        /// <summary>
        /// What a change of the track's alerts and bookmarks redraws.
        /// </summary>
        protected ITrackParams AlertTrackParams => new TrackParams(false, true, false, false);

        /// <summary>
        /// Alert fragments are merged only when they touch.
        /// </summary>
        protected TimeSpan DefaultPrecision => TimeSpan.Zero;

        protected bool IsBookmarkMatch(Bookmark bookmark) => !bookmark.IsEmpty() && bookmark.IsMatch(Track.Camera);

        protected void AddBookmark(Bookmark bookmark) => AddBookmarks(new[] { bookmark }, bookmark.LocalTimeRange);

        /// <summary>
        /// The track's bookmarks of the range become its alert segments there, each with its flag.
        /// </summary>
        protected void AddBookmarks(Bookmark[] bookmarks, TimeRange range)
        {
            var content = bookmarks.Where(IsBookmarkMatch).Select(bookmark =>
            {
                var isProtected = bookmark.Protection == EProtection.Protected;
                Guid.TryParse(bookmark.Id, out var id);
                var flag = new TrackFlagData(Track.Camera, isProtected ? FlagType.BookmarkWithProtection : FlagType.Bookmark,
                    bookmark.LocalTimeRange.Begin, id, Track.Camera.Name, bookmark.Message);
                return (ITimelineTrackAlertEventData)new TrackAlertEventData(Track.Camera, Norvivio.Bl.Events.AlertState.Types.EState.Closed, id,
                    bookmark.LocalTimeRange, isProtected ? SegmentType.BookmarkWithProtection : SegmentType.Bookmark, flag, bookmark);
            }).ToList();

            Track.AlertEventFragments.AddFragment(new AlertEventsFragment(range, content), DefaultPrecision);
            OnFragmentDownloaded(range, AlertTrackParams);
        }

        private void processor_RequestStateChanged(object sender, DataEventArgs<RequestStateEventArgs> e)
        {
            // The processor is shared by all tracks; only this track's requests are passed on.
            if (e.Data?.Request == null || e.Data.Request.TrackId != Track.Id)
                return;

            switch (e.Data.State)
            {
                case RequestState.StartedFirst:
                case RequestState.Started:
                    RequestStarted.Call(this);
                    break;
                case RequestState.Completed:
                case RequestState.Canceled:
                    RequestCompleted.Call(this, e.Data.Request.Range);
                    break;
            }
        }
    }
}
