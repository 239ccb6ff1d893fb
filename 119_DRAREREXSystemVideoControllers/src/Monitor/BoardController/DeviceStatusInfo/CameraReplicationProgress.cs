/*
 * Follows video archive replication for one camera and reduces it to one estimate of the time
 * left. For each replication binding the camera has in its host domain's archives, it keeps a
 * binding-to-tracker map and a tracker-to-progress map. It subscribes to binding state changes and
 * to tracker progress and error events, and starts each tracker. Each of these events updates its
 * record and recomputes the longest estimate. Invalidate only marks the maps stale, and the next
 * read of HasReplicas or FinishEstimation syncs them with the domain's bindings. Dispose nulls
 * both maps, and members copy a map into a local and stop on null, so later events do nothing.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Linq;
using garvito.ngp.BusinessLayer.Archive;
using garvito.ngp.BusinessLayer.Impl.ArchiveImpl;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.DeviceStatusInfo
{
    /// <summary>
    /// При создании заполняет репликацию видеоархива на камере и подписывается на события о прогрессе выполнения
    /// Должен быть обязательно всегда явно уничтожен
    /// </summary>
    public class CameraReplicationProgress : IDisposable
    {
        /// <summary>
        /// Progress record for each started tracker. HasReplicas counts these entries, so a binding
        /// whose tracker could not be created does not count.
        /// </summary>
        private ConcurrentDictionary<IReplicationProgressTracker, ReplicationProgress> _progressTrackers = new ConcurrentDictionary<IReplicationProgressTracker, ReplicationProgress>();
        /// <summary>
        /// Every known binding, holding a null tracker while none could be created; StateChanged
        /// later fills such entries.
        /// </summary>
        private ConcurrentDictionary<IReplicationArchiveBinding, IReplicationProgressTracker> _bindings = new ConcurrentDictionary<IReplicationArchiveBinding, IReplicationProgressTracker>();
        /// <summary>
        /// Cached result that calcReplicationFinishEstimation sets through the private setter.
        /// </summary>
        private TimeSpan? _finishEstimation;
        /// <summary>
        /// Set by Invalidate and cleared when updateTrackers finishes; it stays set if disposal
        /// cuts the update short.
        /// </summary>
        private bool _trackersUpdateRequired;

        public CameraReplicationProgress(ICameraAdapter camera)
        {
            Camera = camera;
            // Trackers for the bindings that exist now are created and started during
            // construction.
            addTrackers(getReplicationBindings());
        }

        public ICameraAdapter Camera { get; private set; }

        /// <summary>
        /// Если у камеры нет ни одного реплиоцированного архива, вернется false
        /// </summary>
        public bool HasReplicas
        {
            get
            {
                var trckers = _progressTrackers;
                if (trckers == null) return false;
                // The sync runs lazily on read, and the map is read again afterwards because
                // Dispose may have nulled it meanwhile.
                if (_trackersUpdateRequired) updateTrackers();
                trckers = _progressTrackers;
                return trckers != null && trckers.Count > 0;
            }
        }

        /// <summary>
        /// Вернет null, если у камеры нет ни одного реплиоцированного архива или информация о процессе недоступна
        /// Вернет время до окончания (самое длительное) - с учетом всех реплик видеоархива на камере
        /// </summary>
        public TimeSpan? FinishEstimation
        {
            get
            {
                var trckers = _progressTrackers;
                if (trckers == null) return null;
                // Returns the cached estimate, which a sync has just recalculated when one was
                // pending.
                if (_trackersUpdateRequired) updateTrackers();
                return _finishEstimation;
            }
            private set { _finishEstimation = value; }
        }

        public void Invalidate()
        {
            _trackersUpdateRequired = true;
        }

        public void Dispose()
        {
            var trackers = _progressTrackers;
            if (trackers == null) return;
            var bindings = _bindings;
            // Removing every binding detaches all handlers and disposes all registered trackers
            // before both maps are nulled.
            if (bindings != null) removeTrackers(bindings.Keys.ToArray());
            _progressTrackers = null;
            _bindings = null;
        }

        private IReplicationArchiveBinding[] getReplicationBindings()
        {
            // Collects the replication bindings for this camera's name from every archive of the
            // camera's host domain.
            return Camera.Host.Domain.Archives.SelectMany(archive => archive.GetBindings<IReplicationArchiveBinding>(Camera.Name)).ToArray();
        }

        private void updateTrackers()
        {
            var bindings = getReplicationBindings();
            var currentBindings = _bindings;
            if (currentBindings == null) return;
            // Bindings are compared by their own equality: those gone from the domain are removed
            // first, and then those new to the map are added. The map is read again between the
            // two steps because Dispose may null it.
            var removedBindings = currentBindings.Keys.Except(bindings).ToArray();
            removeTrackers(removedBindings);
            currentBindings = _bindings;
            if (currentBindings == null) return;
            var addedBindings = bindings.Except(currentBindings.Keys).ToArray();
            addTrackers(addedBindings);
            // Recalculated after the sync so that removed trackers no longer count.
            calcReplicationFinishEstimation();
            _trackersUpdateRequired = false;
        }

        private void removeTrackers(IReplicationArchiveBinding[] deletedBindings)
        {
            foreach (var archiveBinding in deletedBindings)
            {
                var currentBindings = _bindings;
                if (currentBindings == null) continue;
                IReplicationProgressTracker tracker;
                // Only a binding still in the map is processed, so a second removal of the same
                // binding does nothing.
                if (!currentBindings.TryRemove(archiveBinding, out tracker)) continue;
                archiveBinding.StateChanged -= replicationArchiveBinding_StateChanged;
                var currentTrackers = _progressTrackers;
                ReplicationProgress progress;
                // A null tracker or one without a progress entry is neither detached nor disposed.
                if (tracker == null || currentTrackers == null || !currentTrackers.TryRemove(tracker, out progress)) continue;
                tracker.Progress -= tracker_Progress;
                tracker.Error -= tracker_Error;
                tracker.Dispose();
            }
        }

        private void addTrackers(IReplicationArchiveBinding[] addedBindings)
        {
            foreach (var archiveBinding in addedBindings)
            {
                // Subscribing before the tracker is created lets a binding whose tracker comes
                // back null get one later, when its state changes.
                archiveBinding.StateChanged += replicationArchiveBinding_StateChanged;
                var tracker = archiveBinding.As<IOfflineAnaliticsSupported>().CreateReplicationTracker();
                var currentBindings = _bindings;
                // The binding is stored even with a null tracker; only a non-null tracker is
                // registered and started.
                if (currentBindings == null || !currentBindings.TryAdd(archiveBinding, tracker) || tracker == null) continue;
                addTracker(tracker);
            }
        }

        private void addTracker(IReplicationProgressTracker tracker)
        {
            var currentTrackers = _progressTrackers;
            // Start is called after the progress entry exists and the handlers are attached, so
            // the first Progress event finds its record; a tracker already present is not started
            // again.
            if (currentTrackers == null || !currentTrackers.TryAdd(tracker, new ReplicationProgress())) return;
            tracker.Progress += tracker_Progress;
            tracker.Error += tracker_Error;
            tracker.Start();
        }
        #region Event handlers
        /// <summary>
        /// Acts only for a known binding whose tracker is still null, and creates it now. The
        /// binding's entry is updated to the created tracker.
        /// </summary>
        private void replicationArchiveBinding_StateChanged(object sender, ArchiveStateEventArgs e)
        {
            var bindings = _bindings;
            IReplicationProgressTracker tracker;
            if (bindings == null || !bindings.TryGetValue(sender.As<IReplicationArchiveBinding>(), out tracker) || tracker != null) return;
            tracker = sender.As<IOfflineAnaliticsSupported>().CreateReplicationTracker();
            if (tracker == null) return;
            // TryUpdate replaces the entry only while it is still null; if it changed meanwhile,
            // the newly created tracker is disposed and dropped.
            if (!bindings.TryUpdate(sender.As<IReplicationArchiveBinding>(), tracker, null))
            {
                tracker.Dispose();
                return;
            }
            addTracker(tracker);
            calcReplicationFinishEstimation();
        }

        private void tracker_Error(object sender, ReplicationExceptionEventArgs e)
        {
            var trackers = _progressTrackers;
            ReplicationProgress progress;
            if (trackers == null || !trackers.TryGetValue(sender.As<IReplicationProgressTracker>(), out progress)) return;
            // An error clears only the estimate and keeps the last status, so if that status is
            // InProgress the overall estimate becomes null.
            progress.FinishEstimation = null;
            calcReplicationFinishEstimation();
        }

        private void tracker_Progress(object sender, ReplicationProgressEventArgs e)
        {
            var trackers = _progressTrackers;
            ReplicationProgress progress;
            if (trackers == null || !trackers.TryGetValue(sender.As<IReplicationProgressTracker>(), out progress)) return;
            progress.FinishEstimation = e.FinishEstimation;
            progress.Status = e.Status;
            calcReplicationFinishEstimation();
        }
        #endregion
        /// <summary>
        /// Takes the largest estimate over all trackers. A tracker that is InProgress without an
        /// estimate makes the result null, while a tracker in another status without an estimate
        /// counts as zero. Example: InProgress at 5 minutes plus another status with null gives 5
        /// minutes; adding an InProgress tracker with null gives null; no trackers at all gives
        /// null.
        /// </summary>
        private void calcReplicationFinishEstimation()
        {
            var trackers = _progressTrackers;
            if (trackers == null) return;
            TimeSpan? result = null;
            foreach (var progress in trackers.Values)
            {
                if (progress.Status == EImportProgressStatus.InProgress && progress.FinishEstimation == null)
                {
                    result = null;
                    break;

                }
                var time = progress.FinishEstimation ?? TimeSpan.Zero;
                result = result == null ? time : MathHelper.Max(result.Value, time);
            }
            FinishEstimation = result;
        }

        /// <summary>
        /// Last reported state of one tracker; Status holds the enum's default value until the
        /// first Progress event.
        /// </summary>
        private class ReplicationProgress
        {
            public TimeSpan? FinishEstimation { get; set; }
            public EImportProgressStatus Status { get; set; }
        }
    }
}
