/*
 * Declares one disposable part that loads data for a track. It sends requests for a time range
 * with a limit and a force flag, and reports start, completion, progress and each downloaded
 * fragment with its track params. IsSupported tells whether it handles the given track params.
 * Parts are built by ITrackDataUpdaterPartBuilder and kept per track by the archive model.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface ITrackDataUpdaterPart : IDisposable
    {
        Guid Identity { get; }

        ITrack Track { get; }
        bool IsTrackUpdating { get; }

        event KeyValueDataEventHandler<TimeRange, ITrackParams> FragmentDownloaded;
        event DataEventHandler<ProgressInfo> CurrentUpdaterProgressChanged;
        event EventHandler RequestStarted;
        event DataEventHandler<TimeRange> RequestCompleted;
        bool IsRangeLoading(ITrackParams trackParams, TimeRange range);
        bool IsSupported(ITrackParams trackParams);
        void CancelAllRequestsForViewportId();
        bool SendTrackDataRequests(TimeRange rangeToRequest, int limit, bool force);
        void CancelRequest();
    }
}
