/*
 * Represents one tracked object. It holds a history of track points, an observable current point,
 * a Disappeared flag that raises change notification, and a stopwatch of the time since the last
 * reset. Id and type are read from the current tracklet. Add does not restart the stopwatch, so
 * callers must call ResetUpdateTimer themselves.
 */
using Norvivio.Bl.Metadata;
using DynamicData;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using System.Diagnostics;

namespace DRAREREX.System.Map.AxiomRenderFramework.GlobalTracking;

/// <summary>
/// Represents a single tracking object containing its history of past and current global tracking coordinates.
/// </summary>
internal class GlobalTrackingObject : BaseNotifyPropertyChanged
{
    private bool _disappeared;

    private readonly SourceList<TrackPoint> _trackingHistory = new();
    /// <summary>
    /// Starts empty, but the constructor's Add fills it, so ObjectId and Type can be read from the
    /// first point on.
    /// </summary>
    private readonly ObservableValue<TrackPoint?> _currentPoint = new(null!);
    private readonly Stopwatch _timeSinceLastUpdate = Stopwatch.StartNew();

    public GlobalTrackingObject(int num, TrackPoint point)
    {
        Num = num;
        Add(point);
    }

    public int Num { get; }
    public string ObjectId => _currentPoint.Value.Tracklet.Guid;
    public ObjectType Type => _currentPoint.Value.Tracklet.Type;
    public IObservableValue<TrackPoint?> CurrentPoint => _currentPoint;

    public bool Disappeared
    {
        get => _disappeared;
        set => SetAndRaise(ref _disappeared, value);
    }

    public void Add(TrackPoint point)
    {
        _trackingHistory.Add(point);
        _currentPoint.OnNext(point);
    }

    public void ResetUpdateTimer() => _timeSinceLastUpdate.Restart();

    public long TimeSinceLastUpdateMs => _timeSinceLastUpdate.ElapsedMilliseconds;
}
