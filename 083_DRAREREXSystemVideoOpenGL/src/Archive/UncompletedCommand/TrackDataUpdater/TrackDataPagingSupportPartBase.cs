/*
 * Feeds a track's extended alert events from a paging async processor instead of the usual request
 * path, which is left empty. The constructor subscribes to the processor's BatchCompleted, and
 * Dispose removes that handler. SetQuery cancels the track's running requests and starts a new
 * query. Each batch later reported for this track goes to the subclass's TransformToEventData, is
 * wrapped in one fragment spanning all returned events, is stored in the track's extended alert
 * fragments and is announced through OnFragmentDownloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
  public abstract class TrackDataPagingSupportPartBase<TQueryParam, TRequest, TData> : TrackDataUpdaterPartBase<IPagingSupportAsyncProcessor<TQueryParam, TRequest, TData>>
    where TQueryParam : IQueryParam<TQueryParam>
    where TRequest    : ITrackRequest
  {
    private TQueryParam _param;
    private TimeRange _range;

    protected TrackDataPagingSupportPartBase(ITrack track, IPagingSupportAsyncProcessor<TQueryParam, TRequest, TData> processor)
      : base(track, processor)
    {
      // The handler stays subscribed for the object's whole life, and it drops batches whose
      // request names another track id.
      Processor.BatchCompleted += processor_BatchCompleted;
    }

    public override void Dispose()
    {
      if (!IsDisposed)
      {
        // The IsDisposed check limits the handler removal to the first Dispose call.
        Processor.BatchCompleted -= processor_BatchCompleted;
      }
      base.Dispose();
    }

    protected abstract ICollection<ITimelineTrackAlertEventData> TransformToEventData(TRequest request, TData[] data);

    /// <summary>
    /// Starts this track's search for the query over the range (the search strategies' call). A running search of
    /// the track is cancelled first, as the processor would drop a new query over a range an active one covers.
    /// </summary>
    public void SetQuery(TQueryParam param, TimeRange range)
    {
      _param = param;
      _range = range;
      Processor.CancelRequests(Track.Id);
      Processor.Query(Track.Id, _param, Track.Camera, _range);
    }

    /// <summary>
    /// This does nothing, because data for these tracks arrives only through SetQuery and the batch
    /// handler.
    /// </summary>
    protected override void SendTrackDataRequest(TimeRange rangeToRequest, int limit, bool force)
    {}

    public override bool IsSupported(ITrackParams trackParams)
    {
      return trackParams.HasExtendedData;
    }

    private void processor_BatchCompleted(object sender, DataEventArgs<ValueTuple<TRequest, TData[]>> e)
    {
      // Batches for other tracks are ignored, as are null or empty result arrays.
      if (e.Data.Item1.TrackId != Track.Id || e.Data.Item2 == null || !e.Data.Item2.Any())
        return;
      var itemEvents = TransformToEventData(e.Data.Item1, e.Data.Item2);
      if (itemEvents.IsNullOrEmpty())
        return;
      // For example, events spanning 10:00–10:05 and 10:03–10:08 give a fragment from 10:00 to
      // 10:08.
      var fragment = new AlertEventsFragment(new TimeRange(itemEvents.Min(ev => ev.Range.Begin), itemEvents.Max(ev => ev.Range.End)),
        itemEvents);
      Track.ExtendedAlertEventFragments.AddFragment(fragment, TimeSpan.Zero);
      OnFragmentDownloaded(fragment.Range, new TrackParams(false, false, false, false, true));
    }

  }
}
