using System;
using DRAREREX.Framework.BaseUtils;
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
