/*
 * Keeps the live set of tracked detector objects (plain objects, bone skeletons and masks) built
 * from rendering-result samples, along with per-object detector events, and raises
 * TrackingDataChanged when that set changes. Each sample is parsed once by the shared reader and
 * then loaded by three collectors in turn. Each pass updates or creates entries and prunes entries
 * of the same viewport that the sample no longer reports. When a video frame time is given,
 * samples more than 40 ms ahead of the video are queued and replayed in timestamp order once the
 * video reaches them. Source bindings decide each new object's detector.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class VmdaTrackingData : IVmdaTrackingData, IDisposable
    {
        /// <summary>
        /// A sample whose timestamp is more than this many milliseconds after the video frame is
        /// queued instead of applied; exactly 40 ms still counts as in step.
        /// </summary>
        private const int ALLOW_AHEAD_MS = 40;
        /// <summary>
        /// Samples more than this many seconds ahead of the video are dropped instead of queued,
        /// both on arrival and when the queue is drained.
        /// </summary>
        private const int MAX_HOLD_AHEAD_SECONDS = 5;
        private readonly IAppDataReader _appDataReader;
        private readonly IAppDataCollector<VmdaObject> _collector;
        private readonly IAppDataCollector<HumanBoneObject> _collectorBones;
        private readonly IAppDataCollector<MaskObject> _collectorMask;

        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VmdaTrackingData>();

        /// <summary>
        /// Tracked objects keyed by the UniqueId of the object info that created them; the bone,
        /// mask and plain passes all share this one map.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDetectorTrackingObject> _trackingObjects =
            new ConcurrentDictionary<string, IDetectorTrackingObject>();

        /// <summary>
        /// Binds each source to its tracking viewport; createDetectorTrackingObject matches an
        /// object's NgpViewportId against these viewports to find the source and its detector.
        /// </summary>
        private readonly ConcurrentDictionary<IVmdaSource, IVmdaTrackingObject> _sourceTrackingObjects =
            new ConcurrentDictionary<IVmdaSource, IVmdaTrackingObject>();

        /// <summary>
        /// Guards _pendingSamples, which both the update path and the flush path read and rewrite.
        /// </summary>
        private readonly object _pendingLock = new object();
        private readonly List<PendingSample> _pendingSamples = new List<PendingSample>();

        /// <summary>
        /// Holds the latest detector event for one object id and measures how long since it was
        /// last read or written.
        /// </summary>
        private class VmdaObjectEventArgs
        {
            private const int EXPIRING_TIMEOUT_MS = 60000;

            private readonly Stopwatch _updateWatcher = new Stopwatch();

            private DetectorEventArgs _eventArgs;

            public VmdaObjectEventArgs(int uniqueVmdaObjectId, DetectorEventArgs eventArgs)
            {
                UniqueVmdaObjectId = uniqueVmdaObjectId;

                EventArgs = eventArgs;
            }

            public int UniqueVmdaObjectId { get; }

            /// <summary>
            /// Both reading and writing restart the stopwatch, so any access keeps the event alive.
            /// </summary>
            public DetectorEventArgs EventArgs
            {
                get
                {
                    Actualize();
                    return _eventArgs;
                }

                set
                {
                    _eventArgs = value;

                    Actualize();
                }
            }

            /// <summary>
            /// True once 60 000 ms pass with no access; CleanOrphanObjects then drops the event.
            /// </summary>
            public bool IsExpired => _updateWatcher.ElapsedMilliseconds >= EXPIRING_TIMEOUT_MS;

            public void Actualize()
            {
                _updateWatcher.Restart();
            }
        }

        /// <summary>
        /// A self-contained copy of a sample, with its payload in a managed array, kept until the
        /// video reaches its timestamp.
        /// </summary>
        private struct PendingSample
        {
            public ulong TimestampQword;
            public uint TypeMagic;
            public int Viewport;
            public int Cookie;
            public byte[] Data;
        }

        /// <summary>
        /// Latest detector event per UniqueVmdaObjectId, attached to matching tracking objects as
        /// samples arrive.
        /// </summary>
        private readonly Dictionary<int, VmdaObjectEventArgs> _vmdaObjectEvents
            = new Dictionary<int, VmdaObjectEventArgs>();

        public VmdaTrackingData()
        {
            _appDataReader = AppDataCollectorFactory.CreateDeserializer();

            _collector = AppDataCollectorFactory.CreateVmdaCollector();

            _collectorBones = AppDataCollectorFactory.CreateHumanBoneCollector();

            _collectorMask = AppDataCollectorFactory.CreateMaskCollector();
        }

        /// <summary>
        /// Same as the default constructor, then binds one source to the given viewport.
        /// </summary>
        public VmdaTrackingData(IVmdaSource vmdaSource, int trackingViewportId)
            : this()
        {
            AddSourceVmdaTracking(vmdaSource, trackingViewportId);
        }

        public void AddSourceVmdaTracking(IVmdaSource vmdaSource, int trackingViewportId)
        {
            // TryAdd leaves an existing binding untouched, so adding the same source twice keeps
            // its first viewport.
            _sourceTrackingObjects.TryAdd(vmdaSource,
                new VmdaTrackingObject(trackingViewportId));
        }

        public IEnumerable<IVmdaSource> GetAbsentVmdaSourcesFrom(IEnumerable<IVmdaSource> newVmdaSources)
        {
            // Returns the sources from newVmdaSources that GetDifference reports against the
            // currently bound sources.
            return newVmdaSources.GetDifference(VmdaTrackingObjects.Keys);
        }

        /// <summary>
        /// Unbinds the sources that GetDifference reports for the bound set against newVmdaSources,
        /// and returns the viewport ids they were bound to.
        /// </summary>
        public IEnumerable<int> RemoveOldVmdaSourceBindings(IEnumerable<IVmdaSource> newVmdaSources)
        {
            var result = new List<int>();

            foreach (var vmdaSource in VmdaTrackingObjects.Keys.GetDifference(newVmdaSources))
            {
                int trackingViewPortId;
                if (removeVmdaSourceMonitorBinding(vmdaSource, out trackingViewPortId))
                {
                    result.Add(trackingViewPortId);
                }
            }

            return result;
        }

        public bool HasTrackingViewPort(int trackingViewPort)
        {
            return _sourceTrackingObjects.Values.Any(vmda => vmda.TrackingViewportId == trackingViewPort);
        }

        public IEnumerable<int> TrackingViewPorts()
        {
            return _sourceTrackingObjects.Values.Select(vmda => vmda.TrackingViewportId);
        }
        
        public event EventHandler TrackingDataChanged;

        public ICollection<IDetectorTrackingObject> TrackingObjects
        {
            get { return _trackingObjects.Values; }
        }

        public IDictionary<IVmdaSource, IVmdaTrackingObject> VmdaTrackingObjects
        {
            get { return _sourceTrackingObjects; }
        }

        public void UpdateTrackingData(SAppDataRenderingResults appData)
        {
            applyTrackingData(appData);
        }

        /// <summary>
        /// With a video time, due queued samples are applied first, then the incoming sample is
        /// applied, queued or dropped by how far it is ahead of the video. Example: 30 ms ahead
        /// applies now, 100 ms ahead is queued, 6 s ahead is discarded.
        /// </summary>
        public void UpdateTrackingData(SAppDataRenderingResults appData, DateTime videoFrameUtc)
        {
            // No video time is known, so the sample is applied at once without holding.
            if (videoFrameUtc == DateTime.MinValue)
            {
                applyTrackingData(appData);
                return;
            }

            // Older queued samples must go in before this newer one; applied afterwards they would
            // overwrite its newer state.
            applyPendingSamples(takePendingForVideo(videoFrameUtc));

            if (!isTrackAheadOfVideo(appData.TimestampQword, videoFrameUtc))
            {
                applyTrackingData(appData);
                return;
            }

            if (isTrackTooFarAheadOfVideo(appData.TimestampQword, videoFrameUtc))
            {
                return;
            }

            lock (_pendingLock)
            {
                // The sample is copied because only its bytes are kept, not the caller's pointer.
                _pendingSamples.Add(copySample(appData));
            }
        }

        /// <summary>
        /// Applies every queued sample that the given video time has reached, without adding a new
        /// one.
        /// </summary>
        public void FlushTrackingDataToVideoTime(DateTime videoFrameUtc)
        {
            if (videoFrameUtc == DateTime.MinValue)
            {
                return;
            }

            applyPendingSamples(takePendingForVideo(videoFrameUtc));
        }

        /// <summary>
        /// Stores or refreshes the event for its object id and pushes it onto every tracking object
        /// with that id; events without an id are ignored.
        /// </summary>
        public void UpdateTrackingData(DetectorEventArgs detectorArgs)
        {
            if (!detectorArgs.UniqueVmdaObjectId.HasValue)
            {
                return;
            }

            VmdaObjectEventArgs vmdaEvent;

            if (_vmdaObjectEvents.TryGetValue(detectorArgs.UniqueVmdaObjectId.Value, out vmdaEvent))
            {
                vmdaEvent.EventArgs = detectorArgs;
            }
            else
            {
                _vmdaObjectEvents.Add(detectorArgs.UniqueVmdaObjectId.Value,
                    new VmdaObjectEventArgs(detectorArgs.UniqueVmdaObjectId.Value, detectorArgs));
            }

            _trackingObjects.Values
                .Where(trackingObject => trackingObject.UniqueVmdaObjectId.HasValue &&
                                         trackingObject.UniqueVmdaObjectId.Value == detectorArgs.UniqueVmdaObjectId.Value)
                .ForEach(trackingObject => trackingObject.EventArgs = detectorArgs);
        }

        /// <summary>
        /// Parses one sample and runs the three collector passes; the change event fires once if
        /// any pass changed the set.
        /// </summary>
        private void applyTrackingData(SAppDataRenderingResults appData)
        {
            // Converts the sample timestamp with FromTimestampQword and then to local time; it
            // becomes the fallback timestamp for objects that report none.
            var appDataReceivedUtc = appData.TimestampQword.FromTimestampQword();
            var appDataTimestampLocal = appDataReceivedUtc.ToLocalTime();

            // Snapshot taken before this sample's objects are added; the prune passes walk it, so
            // objects created in this call are not checked for removal.
            ICollection<IDetectorTrackingObject> trackingObjects = _trackingObjects.Values;

            // Must run before the collectors load, since all three load from this reader.
            _appDataReader.Read(appData);

            // Non-short-circuit | makes all three passes run; with || the bone and mask passes
            // would be skipped whenever plain objects changed.
            if (updateTrackingData(appData, appDataTimestampLocal, trackingObjects) |
                updateTrackingBonesData(appData, appDataTimestampLocal, trackingObjects) |
                updateTrackingMaskData(appData, appDataTimestampLocal, trackingObjects))
            {
                onTrackingResultsChanged();
            }
        }

        /// <summary>
        /// Rebuilds a rendering-results struct for each queued sample and applies it in list order.
        /// </summary>
        private void applyPendingSamples(List<PendingSample> samples)
        {
            foreach (var sample in samples)
            {
                // The array is pinned only while applyTrackingData runs, so its address stays
                // valid for the reader; finally frees it even when that call throws.
                GCHandle handle = default(GCHandle);

                try
                {
                    IntPtr dataPtr = IntPtr.Zero;

                    // Empty payloads are passed as a zero pointer with Length 0 instead of being
                    // pinned.
                    if (sample.Data != null && sample.Data.Length > 0)
                    {
                        handle = GCHandle.Alloc(sample.Data, GCHandleType.Pinned);

                        dataPtr = handle.AddrOfPinnedObject();
                    }

                    applyTrackingData(new SAppDataRenderingResults()
                    {
                        Length = sample.Data?.Length ?? 0,
                        TypeMagic = sample.TypeMagic,
                        TimestampQword = sample.TimestampQword,
                        DataPtr = dataPtr,
                        Viewport = sample.Viewport,
                        Cookie = sample.Cookie,
                    });
                }
                finally
                {
                    if (handle.IsAllocated)
                    {
                        handle.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Copies Length bytes from the unmanaged buffer into a new array; a zero length or null
        /// pointer gives an empty array.
        /// </summary>
        private static PendingSample copySample(SAppDataRenderingResults appData)
        {
            byte[] data;

            if (appData.Length > 0 && appData.DataPtr != IntPtr.Zero)
            {
                data = new byte[appData.Length];

                Marshal.Copy(appData.DataPtr, data, 0, appData.Length);
            }
            else
            {
                data = new byte[0];
            }

            return new PendingSample()
            {
                TimestampQword = appData.TimestampQword,
                TypeMagic = appData.TypeMagic,
                Viewport = appData.Viewport,
                Cookie = appData.Cookie,
                Data = data,
            };
        }

        /// <summary>
        /// Compares the converted sample time with the video time; negative deltas, samples behind
        /// the video, never count as ahead.
        /// </summary>
        private static bool isTrackAheadOfVideo(ulong trackTimestampQword, DateTime videoFrameUtc)
        {
            var delta = trackTimestampQword.FromTimestampQword() - videoFrameUtc;

            return delta.TotalMilliseconds > ALLOW_AHEAD_MS;
        }

        /// <summary>
        /// Example: a delta of 5.2 s gives TotalSeconds above 5, so true; 4.9 s gives false.
        /// </summary>
        private static bool isTrackTooFarAheadOfVideo(ulong trackTimestampQword, DateTime videoFrameUtc)
        {
            var delta = trackTimestampQword.FromTimestampQword() - videoFrameUtc;

            return delta.TotalSeconds > MAX_HOLD_AHEAD_SECONDS;
        }

        /// <summary>
        /// Under the lock, drops samples too far ahead, sorts the rest by timestamp and removes and
        /// returns the leading run the video has reached.
        /// </summary>
        private List<PendingSample> takePendingForVideo(DateTime videoFrameUtc)
        {
            lock (_pendingLock)
            {
                _pendingSamples.RemoveAll(sample => isTrackTooFarAheadOfVideo(sample.TimestampQword, videoFrameUtc));

                if (_pendingSamples.IsNullOrEmpty())
                {
                    return new List<PendingSample>();
                }

                _pendingSamples.Sort((left, right) => left.TimestampQword.CompareTo(right.TimestampQword));

                // Example: queued deltas of +10, +30 and +80 ms give two samples, since +80
                // exceeds 40; the sort makes this leading run hold exactly the due samples.
                var samples = _pendingSamples.TakeWhile(sample => !isTrackAheadOfVideo(sample.TimestampQword, videoFrameUtc)).ToList();

                _pendingSamples.RemoveRange(0, samples.Count);

                return samples;
            }
        }

        private void clearPendingSamples()
        {
            lock (_pendingLock)
            {
                _pendingSamples.Clear();
            }
        }

        /// <summary>
        /// Bone pass: every skeleton in the sample updates or creates its object, then bone objects
        /// of this viewport missing from the sample are removed.
        /// </summary>
        private bool updateTrackingBonesData(SAppDataRenderingResults appData, 
            DateTime appDataTimestampLocal, ICollection<IDetectorTrackingObject> trackingObjects)
        {
            var aliveObjects = new HashSet<string>();
            var isChanged = false;

            try
            {
                _collectorBones.Load(_appDataReader);

                foreach (var boneObject in _collectorBones.Objects)
                {
                    var vmdaObjectInfo = new VmdaBoneObjectInfo(appData.Viewport, boneObject);

                    if (boneObject.Timestamp == DateTime.MinValue)
                    {
                        vmdaObjectInfo.Timestamp = appDataTimestampLocal;
                    }

                    IDetectorTrackingObject trackingObject;

                    if (_trackingObjects.TryGetValue(vmdaObjectInfo.UniqueId, out trackingObject))
                    {
                        trackingObject.Update(vmdaObjectInfo);
                    }
                    else
                    {
                        _trackingObjects[vmdaObjectInfo.UniqueId] = createDetectorTrackingObject(vmdaObjectInfo);
                    }

                    isChanged = true;

                    aliveObjects.Add(vmdaObjectInfo.UniqueId);
                }

                // Only objects flagged IsBones in this sample's viewport are pruned, so other
                // viewports and categories keep their objects.
                isChanged |= tryRemoveDeadTrackingObjects(appData.Viewport, trackingObjects,
                    o => o.IsBones && !aliveObjects.Contains(o.UniqueId));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "updateTrackingBonesData");
            }
            return isChanged;
        }

        private bool updateTrackingMaskData(SAppDataRenderingResults appData,
            DateTime appDataTimestampLocal, ICollection<IDetectorTrackingObject> trackingObjects)
        {
            var isChanged = false;

            try
            {
                var aliveMaskIds = new HashSet<string>();

                _collectorMask.Load(_appDataReader);

                // A null object list means no masks, which still lets the prune below remove every
                // mask of this viewport.
                if(_collectorMask.Objects != null)
                {
                    foreach (var maskObject in _collectorMask.Objects)
                    {
                        var vmdaObjectInfo = new VmdaMaskObjectInfo(appData.Viewport, maskObject);

                        // Masks of Unknown type are neither created nor marked alive, so an
                        // existing mask reported as Unknown is pruned.
                        if (vmdaObjectInfo.MaskType != VmdaMaskType.Unknown)
                        {
                            if (vmdaObjectInfo.Timestamp == DateTime.MinValue)
                            {
                                vmdaObjectInfo.Timestamp = appDataTimestampLocal;
                            }

                            IDetectorTrackingObject trackingObject;
                            if (_trackingObjects.TryGetValue(vmdaObjectInfo.UniqueId, out trackingObject))
                            {
                                trackingObject.Update(vmdaObjectInfo);
                            }
                            else
                            {
                                _trackingObjects[vmdaObjectInfo.UniqueId] = createDetectorTrackingObject(vmdaObjectInfo);
                            }

                            isChanged = true;

                            aliveMaskIds.Add(vmdaObjectInfo.UniqueId);
                        }
                    }
                }

                isChanged |= tryRemoveDeadTrackingObjects(appData.Viewport, trackingObjects,
                    pair => pair.IsMask && !aliveMaskIds.Contains(pair.UniqueId));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "updateTrackingMaskData");
            }
            return isChanged;
        }

        /// <summary>
        /// Finds the first source bound to the object's viewport; with no match the source and
        /// detector stay null.
        /// </summary>
        private DetectorTrackingObject createDetectorTrackingObject(IVmdaObjectInfo vmdaObjectInfo, 
            bool isExpiringLifetime = true)
        {
            var sourceMonitorOfTrackingObject = VmdaTrackingObjects.Select(item => item)
                .Where(item => item.Value.TrackingViewportId == vmdaObjectInfo.NgpViewportId)
                .Select(item => item.Key)
                .FirstOrDefault();

            var detector = sourceMonitorOfTrackingObject?.ParentDetector;
            if (detector != null)
            {
                // Head and Plate masks do not expire by lifetime, and any existing object of the
                // same detector name and mask type is removed first, leaving only the new one.
                if (vmdaObjectInfo is VmdaMaskObjectInfo maskObjectInfo &&
                    maskObjectInfo.MaskType.In(VmdaMaskType.Head, VmdaMaskType.Plate))
                {
                    isExpiringLifetime = false;

                    _trackingObjects.Values
                        .Where(o => o.Detector?.Name == detector.Name && o.MaskType == maskObjectInfo.MaskType)
                        .ToList().ForEach(e => tryRemoveTrackingObject(e.UniqueId));
                }
            }

            return new DetectorTrackingObject(vmdaObjectInfo, isExpiringLifetime, sourceMonitorOfTrackingObject);
        }

        /// <summary>
        /// Plain-object pass: updates or creates each object, attaches stored detector events and
        /// drives target lifetime, then prunes this viewport's plain objects the sample no longer
        /// reports.
        /// </summary>
        private bool updateTrackingData(SAppDataRenderingResults appData, DateTime appDataTimestampLocal, 
            ICollection<IDetectorTrackingObject> trackingObjects)
        {
            var aliveObjects = new HashSet<string>();
            var isChanged = false;

            try
            {
                _collector.Load(_appDataReader);

                foreach (var dataObject in _collector.Objects)
                {
                    var vmdaObjectInfo = new VmdaObjectInfo(appData.Viewport, dataObject);

                    if (dataObject.Timestamp == DateTime.MinValue)
                    {
                        vmdaObjectInfo.Timestamp = appDataTimestampLocal;
                    }

                    IDetectorTrackingObject trackingObject;

                    if (_trackingObjects.TryGetValue(vmdaObjectInfo.UniqueId, out trackingObject))
                    {
                        trackingObject.Update(vmdaObjectInfo);
                    }
                    else
                    {
                        _trackingObjects[vmdaObjectInfo.UniqueId] = createDetectorTrackingObject(vmdaObjectInfo);
                    }
                    
                    // trackingObject is only set when the key already existed, so event linking
                    // runs only for objects seen in an earlier sample.
                    if (trackingObject?.Detector != null)
                    {
                        if (dataObject.UniqueObjectId.HasValue)
                        {
                            VmdaObjectEventArgs VmdaEvent;

                            // Reading EventArgs here also restarts the event's expiry stopwatch.
                            if (_vmdaObjectEvents.TryGetValue(dataObject.UniqueObjectId.Value, out VmdaEvent))
                            {
                                trackingObject.EventArgs = VmdaEvent.EventArgs;

                                // Only the first TargetLifeInfo detail is used, and only when its
                                // ObjectId matches this object.
                                var targetLifeInfo = VmdaEvent.EventArgs.Details
                                    .OfType<TargetLifeInfo>()
                                    .FirstOrDefault();

                                if (targetLifeInfo != null && trackingObject.ObjectId == targetLifeInfo.ObjectId)
                                {
                                    if (VmdaEvent.EventArgs.State == DetectorAlertState.Start)
                                    {
                                        // Start begins lifetime calculation only once; a repeated
                                        // Start while a lifetime is held does nothing.
                                        if (!trackingObject.TargetLifetime.HasValue)
                                        {
                                            trackingObject.StartLifetimeCalculation();
                                        }
                                    }
                                    else if (VmdaEvent.EventArgs.State == DetectorAlertState.Stop)
                                    {
                                        trackingObject.StopLifetimeCalculation(targetLifeInfo.TargetLifetime);
                                    }
                                }
                            }
                        }
                    }

                    isChanged = true;

                    aliveObjects.Add(vmdaObjectInfo.UniqueId);
                }

                // Removes objects that are neither bones nor masks and are absent from this
                // sample, within this viewport only.
                isChanged |= tryRemoveDeadTrackingObjects(appData.Viewport, trackingObjects,
                    o => !o.IsBones && !o.IsMask && !aliveObjects.Contains(o.UniqueId));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "updateTrackingData");
            }

            return isChanged;
        }

        /// <summary>
        /// Removes one object and also drops its stored detector event; returns false if the key
        /// was absent.
        /// </summary>
        private bool tryRemoveTrackingObject(string key)
        {
            IDetectorTrackingObject trackingObject;
            if (!_trackingObjects.TryRemove(key, out trackingObject))
            {
                return false;
            }

            if (trackingObject.UniqueVmdaObjectId.HasValue)
            {
                _vmdaObjectEvents.Remove(trackingObject.UniqueVmdaObjectId.Value);
            }

            return true;
        }

        private bool removeVmdaSourceMonitorBinding(IVmdaSource vmdaSource, out int trackingViewPortId)
        {
            // Zero is the value reported when the source is not bound.
            trackingViewPortId = 0; 

            IVmdaTrackingObject vmdaTrackingObject;

            if (!_sourceTrackingObjects.TryGetValue(vmdaSource, out vmdaTrackingObject))
            {
                return false;
            }
            
            trackingViewPortId = vmdaTrackingObject.TrackingViewportId;

            _sourceTrackingObjects.TryRemove(vmdaSource, out vmdaTrackingObject);

            return true;
        }

        // Actions
        public void CleanOrphanObjects()
        {
            // Expired events are dropped without raising the change event; only tracking-object
            // removals set hasChanges.
            var hasChanges = false;

            var expiredVmdaEvents = _vmdaObjectEvents.Values.Where(objectEvent => objectEvent.IsExpired);

            if (expiredVmdaEvents.Any())
            {
                expiredVmdaEvents.ToList().ForEach(objectEvent =>
                    _vmdaObjectEvents.Remove(objectEvent.UniqueVmdaObjectId));
            }

            // Objects whose detector is no longer activated are removed, whatever their own state.
            var orphanByDisabledDetector = _trackingObjects.Values.Where(o => o.Detector != null && !o.Detector.IsActivated);

            if (orphanByDisabledDetector.Any())
            {
                // ToList materialises the matches before removal starts, so the query is not
                // re-evaluated while the map changes.
                orphanByDisabledDetector.ToList().ForEach(o => hasChanges |= tryRemoveTrackingObject(o.UniqueId));
            }

            var trackingOrphans = _trackingObjects.Values.Where(o => o.IsOrphan);

            if (trackingOrphans.Any())
            {
                trackingOrphans.ToList().ForEach(o => hasChanges |= tryRemoveTrackingObject(o.UniqueId));
            }

            if (hasChanges)
            {
                onTrackingResultsChanged();
            }
        }

        /// <summary>
        /// Calls Refresh on every object and restarts the expiry of its stored event, so events of
        /// live objects are not dropped by CleanOrphanObjects.
        /// </summary>
        public void RefreshObjects()
        {
            _trackingObjects.Values.ForEach(trackingObject =>
            {
                trackingObject.Refresh();

                if (trackingObject.UniqueVmdaObjectId.HasValue)
                {
                    VmdaObjectEventArgs VmdaEvent;
                    if (_vmdaObjectEvents.TryGetValue(trackingObject.UniqueVmdaObjectId.Value, out VmdaEvent))
                    {
                        VmdaEvent.Actualize();
                    }
                }
            });
        }

        /// <summary>
        /// Pending samples and events are cleared every time; the change event is raised only if
        /// objects existed.
        /// </summary>
        public void ClearResults()
        {
            clearPendingSamples();

            _vmdaObjectEvents.Clear();

            if (!_trackingObjects.Any())
            {
                return;
            }

            _trackingObjects.Clear();

            onTrackingResultsChanged();
        }

        /// <summary>
        /// Empties the queue, events, objects and source bindings; unlike ClearResults it raises no
        /// change event.
        /// </summary>
        public void Dispose()
        {
            clearPendingSamples();

            _vmdaObjectEvents.Clear();

            _trackingObjects.Clear();

            while (_sourceTrackingObjects.Count > 0)
            {
                _sourceTrackingObjects.Clear();
            }
        }

        private void onTrackingResultsChanged()
        {
            TrackingDataChanged.Call(this);
        }

        /// <summary>
        /// Removes from the map each snapshot object in the given viewport that matches the
        /// predicate; objects already removed elsewhere make TryRemove return false and count as no
        /// change.
        /// </summary>
        private bool tryRemoveDeadTrackingObjects(int viewport, ICollection<IDetectorTrackingObject> trackingObjects,
            Func<IDetectorTrackingObject, bool> predicate)
        {
            bool isChanged = false;

            foreach (var o in trackingObjects)
            {
                if (o.NgpViewportId == viewport && predicate(o))
                {
                    IDetectorTrackingObject trackingObject;
                    isChanged |= _trackingObjects.TryRemove(o.UniqueId, out trackingObject);
                }
            }

            return isChanged;
        }
    }
}
