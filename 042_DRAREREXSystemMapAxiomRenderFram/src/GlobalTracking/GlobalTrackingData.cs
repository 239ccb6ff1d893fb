/*
 * Keeps a live cache of tracked objects, keyed by tracklet GUID and fed from global tracking
 * metadata samples. Update walks each sample's tracklets and either appends points to known
 * objects, hides or removes them by state, or creates new numbered ones. A timer started in the
 * constructor calls CleanOrphanObjects every second. Each run hides objects silent for over three
 * seconds and removes those silent for over five minutes. Dispose releases the cache and stops the
 * timer together.
 */
#nullable enable
using Norvivio.Bl.Metadata;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;

namespace DRAREREX.System.Map.AxiomRenderFramework.GlobalTracking;

/// <summary>
/// Container that maintains the state of the tracking data reported in the global tracking metadata stream.
/// </summary>
internal class GlobalTrackingData : IDisposable
{
    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<GlobalTrackingData>();

    /// <summary>
    /// Silence after which an object is marked Disappeared; LIFETIME_TIMEOUT_MS (300000 ms) is the
    /// silence after which it is dropped. For example, an object last updated 4 s ago is hidden,
    /// and one idle for 6 min is removed.
    /// </summary>
    private const int SCENE_TIMEOUT_MS = 3000;
    private const int LIFETIME_TIMEOUT_MS = 5 * 60 * 1000;
    private const int CLEANUP_TIMER_INTERVAL_MS = 1000;

    private readonly CompositeDisposable _cleanup;
    private readonly Timer _cleanupTimer;

    /// <summary>
    /// The key is read from each object's current tracklet GUID, which Update also uses for its
    /// lookups.
    /// </summary>
    private readonly SourceCache<GlobalTrackingObject, string> _trackingObjects = new(item => item.ObjectId);
    private int _lastTrackingObjectNum;

    public GlobalTrackingData()
    {
        _cleanup = new CompositeDisposable(_trackingObjects);
        // The first run comes after one interval, then one each interval, on a thread-pool thread.
        _cleanupTimer = new Timer(_ => CleanOrphanObjects(), null, CLEANUP_TIMER_INTERVAL_MS, CLEANUP_TIMER_INTERVAL_MS);
        _cleanup.Add(Disposable.Create(_cleanupTimer.Dispose));
    }

    public IObservableCache<GlobalTrackingObject, string> TrackingObjects => _trackingObjects;

    public void CleanOrphanObjects()
    {
        _trackingObjects.Edit(updater =>
        {
            // Both queries are copied with ToList so entries can be removed or changed while
            // looping. The second pass touches only objects not already hidden, so each is logged
            // as hidden once.
            foreach (var obj in _trackingObjects.Items.Where(obj => obj.TimeSinceLastUpdateMs > LIFETIME_TIMEOUT_MS).ToList())
            {
                updater.Remove(obj.ObjectId);
                Log.Trace($"Object removed (id={obj.ObjectId}, num={obj.Num}, no updates for {obj.TimeSinceLastUpdateMs}ms)");
            }

            foreach (var obj in _trackingObjects.Items.Where(obj => !obj.Disappeared && obj.TimeSinceLastUpdateMs > SCENE_TIMEOUT_MS).ToList())
            {
                obj.Disappeared = true;
                Log.Trace($"Object hidden (id={obj.ObjectId}, num={obj.Num}, no updates for {obj.TimeSinceLastUpdateMs}ms)");
            }
        });
    }

    public void Update(MetadataSample sample)
    {
        _trackingObjects.Edit(updater =>
        {
            foreach (var tracklet in sample.GlobalTracklets.Tracklets)
            {
                var trackId = tracklet.Guid;
                // Each point takes the sample's timestamp, which all tracklets of that sample
                // share.
                var trackPoint = new TrackPoint(sample.Timestamp, tracklet);

                updater.Lookup(trackId).IfHasValue(
                    trackingObject =>
                    {
                        switch (tracklet.State)
                        {
                            case GlobalTracklet.Types.GlobalTrackState.GtStateAppeared or GlobalTracklet.Types.GlobalTrackState.GtStateNormal:
                                trackingObject.Add(trackPoint);
                                // Appeared and Normal both count as a sign of life: the point is
                                // appended, the object is shown again and its idle timer restarts.
                                trackingObject.Disappeared = false;
                                trackingObject.ResetUpdateTimer();
                                Log.Trace($"Tracking object position update (tracklet={trackPoint.Tracklet})");
                                break;
                            // Termination removes the object at once, without waiting for the
                            // lifetime limit.
                            case GlobalTracklet.Types.GlobalTrackState.GtStateTerminated:
                                updater.Remove(trackId);
                                Log.Trace($"Tracking object terminated (id={trackId})");
                                break;
                            // Disappeared hides the object without restarting the timer, so it is
                            // still removed once the lifetime limit passes.
                            case GlobalTracklet.Types.GlobalTrackState.GtStateDisappeared:
                                trackingObject.Disappeared = true;
                                Log.Trace($"Tracking object disappeared (id={trackId})");
                                break;
                        }
                    }).Else(() =>
                    {
                        // A terminated report for an unknown id is ignored so that no object is
                        // created only to be ended.
                        if (tracklet.State != GlobalTracklet.Types.GlobalTrackState.GtStateTerminated)
                        {
                            // Numbers start at 1 and rise with each new object for the life of
                            // this instance. A new object starts visible and with a fresh timer,
                            // whatever its first reported state.
                            Interlocked.Increment(ref _lastTrackingObjectNum);
                            updater.AddOrUpdate(new GlobalTrackingObject(_lastTrackingObjectNum, trackPoint));
                            Log.Debug($"New tracking object (id={trackId}, num={_lastTrackingObjectNum})");
                        }
                    });
            }
        });
    }

    public void Dispose() => _cleanup.Dispose();
}
