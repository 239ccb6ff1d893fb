/*
 * Tracks which alert the current user is reviewing, forwards zone alert and camera arm-state
 * changes as events, and keeps the alarm layout filled with cameras whose zones have pending
 * alerts. Every zone's alert changes are merged into one subject and handed through BufferAsync
 * with a 500 ms window to onZoneAlertChangedAsync. That handler updates ProcessedAlert, raises
 * ZoneStateChanged and requests a layout rebuild. Rebuild requests are throttled and run one after
 * another by processAlarmLayoutUpdatingAsync. A one-second self-rescheduling check requests a
 * rebuild when a layout camera has been idle past the configured timeout. Dispose cancels the
 * shared token that stops both the check loop and rebuilds in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model
{
    public class AlertWorkflowProcessor : IAlertWorkflowProcessor
    {
        /// <summary>
        /// Delay between runs of CheckExpiredCameras, which reschedules itself after each run.
        /// </summary>
        private const int EXPIRE_CHECK_PERIOD_IN_MSEC = 1000;
        /// <summary>
        /// Cell limit used only when the alarm layout is sized automatically, that is when
        /// AlarmLayoutGuid is empty.
        /// </summary>
        private const int ALARM_LAYOUT_MAX_CELLS_COUNT = 25;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AlertWorkflowProcessor>();

        private readonly IBusinessLayerProvider _businessLayerProvider;
        private IAlert _processedAlert;
        private readonly CancellationTokenSource _stopTokenSource;
        /// <summary>
        /// Nonzero while replaceAlarmLayout is inside ReplaceLayout, so
        /// layoutManager_LayoutReplaced ignores the replacement this class made itself instead of
        /// requesting another rebuild in a loop.
        /// </summary>
        private int _layoutReplacingCount;
        /// <summary>
        /// Single stream that the flattened ActiveAlerts changes of all zones are pushed into, so
        /// buffering covers changes from every zone together.
        /// </summary>
        private readonly Subject<Change<IAlert, Guid>> _activeAlerts = new Subject<Change<IAlert, Guid>>();
        /// <summary>
        /// Receiver registered through SetProcessedZoneActiveObserver; it is told the new zone
        /// whenever ProcessedAlert moves to a different non-null zone.
        /// </summary>
        private IObserver<ISecuredZoneProxy> _activeObserver;
        private bool _isAlarmLayoutUpdatingEnabled;
        /// <summary>
        /// Each OnNext is one rebuild request; the constructor's pipeline merges bursts of requests
        /// and runs the rebuilds in sequence.
        /// </summary>
        private readonly Subject<Unit> _updateAlarmLayoutRequested = new Subject<Unit>();
        /// <summary>
        /// Holds the subjects and subscriptions created in the constructor until Dispose releases
        /// them.
        /// </summary>
        private readonly CompositeDisposable _cleanUp;

        public event DataEventHandler<ISecuredZoneProxy> ProcessedAlertChanged;
        public event DataEventHandler<ISecuredZoneProxy> ZoneStateChanged;
        public event DataEventHandler<ISecuredZoneProxy> ZoneArmedStateChanged;

        public AlertWorkflowProcessor(IBusinessLayerProvider bl)
        {
            // The token source must exist before scheduleNextExpireCheckRun, which reads it.
            _stopTokenSource = new CancellationTokenSource();
            _businessLayerProvider = bl;
            _businessLayerProvider.LayoutManager.LayoutReplaced += layoutManager_LayoutReplaced;
            scheduleNextExpireCheckRun();

            // Seeds ProcessedAlert with the first live alert already on review by the current
            // user, if there is one.
            ProcessedAlert = _businessLayerProvider.AlertManager.Live.Items
                    .FirstOrDefault(alert => alert.OnReview && alert.Reviewer == CurrentUser);


            // Batches of changes pulled from _activeAlerts go to onZoneAlertChangedAsync, which
            // receives them as a list.
            var activeAlertSubscription =
                _activeAlerts.BufferAsync(onZoneAlertChangedAsync, TimeSpan.FromMilliseconds(500)).Subscribe();

            // SubscribeMany subscribes to each zone's ActiveAlerts as the zone appears and drops
            // that subscription when the zone is removed. SelectMany flattens each change set into
            // single changes, and ObserveOn moves them onto the default scheduler before they
            // enter _activeAlerts.
            var zonesAlertSubscription = _businessLayerProvider.AlertManager.Zones.Connect().SubscribeMany(zone =>
              zone.ActiveAlerts.Connect().SelectMany(c => c).ObserveOn(Scheduler.Default)
                .Subscribe(changes => { _activeAlerts.OnNext(changes); })
            ).Subscribe();

            // For every root, each camera arm-state change is observed via ObserveOnMain, mapped
            // to its zone by domain name and access point, and reported as ZoneArmedStateChanged.
            var armedSubscription = bl.RootCollection.Roots.Connect().SubscribeMany(r => r.CameraArmStateService.StateChanged.ObserveOnMain()
            .Subscribe(s =>
           {
               var zone = _businessLayerProvider.AlertManager.GetZone(r.DomainName, s.AccessPoint);
               CallHelper.Call(this, ZoneArmedStateChanged, zone);
           })).Subscribe();

            // Throttle collapses requests arriving within 1 ms into one. Each remaining request
            // becomes a deferred FromAsync, and Concat subscribes to them one at a time, so two
            // rebuilds never overlap. Catch logs and swallows a failed rebuild so the pipeline
            // keeps handling later requests.
            var alarmLayoutUpdatingSubscription =
                _updateAlarmLayoutRequested.Throttle(TimeSpan.FromMilliseconds(1))
                .Select(a =>
                    Observable
                    .FromAsync(_ => processAlarmLayoutUpdatingAsync())
                    .Catch<Unit, Exception>(ex =>
                        {
                            Log.Error(ex, "Error while updating alarm layout");
                            return Observable.Empty<Unit>();
                        })
             ).Concat().Subscribe();

            _cleanUp = new CompositeDisposable(
              _activeAlerts, activeAlertSubscription, zonesAlertSubscription, armedSubscription, _updateAlarmLayoutRequested);
        }

        private string CurrentUser
        {
            get { return _businessLayerProvider.MainSecurityManager.CurrentUser?.Name; }
        }

        /// <summary>
        /// A layout replacement made elsewhere triggers a rebuild; replacements made by
        /// replaceAlarmLayout are skipped through the counter.
        /// </summary>
        private void layoutManager_LayoutReplaced(object sender, EventArgs e)
        {
            if (_layoutReplacingCount > 0)
                return;
            UpdateAlarmLayout();
        }

        private async Task onZoneAlertChangedAsync(IList<Change<IAlert, Guid>> changes, CancellationToken token)
        {
            // An empty batch or a cancelled token ends the handler without touching state.
            if (changes.Count == 0 || token.IsCancellationRequested)
                return;
            try
            {
                // Only an Add or Update that puts an alert on review by the current user, outside
                // Window review mode, selects it. Failing that, any change in the batch for the
                // processed alert's Id clears ProcessedAlert.
                var onReviewChange =
                    changes.FirstOrDefault(
                        change =>
                            change.Reason.In(ChangeReason.Add, ChangeReason.Update) && change.Current.OnReview &&
                            change.Current.ReviewMode != AlertReviewMode.Window && change.Current.Reviewer == CurrentUser);
                if (onReviewChange.Current != null)
                {
                    ProcessedAlert = onReviewChange.Current;
                }
                else if (ProcessedAlert != null &&
                         changes.Any(change => change.Current.Id == ProcessedAlert.Id))
                {
                    ProcessedAlert = null;
                }

                // Each zone appearing in the batch is reported once, however many of its alerts
                // changed.
                changes.Select(change => change.Current.Zone).Distinct()
                    .ForEach(zone => CallHelper.Call(this, ZoneStateChanged, zone));

                // Changes in active alerts can alter which cameras belong on the alarm layout, so
                // a rebuild is queued after every non-empty batch.
                UpdateAlarmLayout();
            }
            catch (Exception e)
            {
                Log.Error(e, "Error while updating alarm layout after ZoneAlertChanged");
            }
        }

        public IAlert ProcessedAlert
        {
            get { return _processedAlert; }
            private set
            {
                // Comparison is by reference; assigning the same alert does nothing and raises no
                // event.
                if (_processedAlert == value)
                    return;

                var oldZone = _processedAlert != null ? _processedAlert.Zone : null;
                var newZone = value != null ? value.Zone : null;
                _processedAlert = value;
                // The observer is told only when the alert moves to a different, non-null zone;
                // clearing the alert does not notify it.
                if (newZone != null && oldZone != newZone)
                {
                    if (_activeObserver != null)
                    {
                        _activeObserver.OnNext(newZone);
                    }
                }
                // The event carries the new zone, or the old zone when the alert is cleared.
                CallHelper.Call(ProcessedAlertChanged, this, newZone ?? oldZone);
            }
        }

        /// <summary>
        /// Picks the zone's alert already processed by the current user if it differs from
        /// ProcessedAlert; otherwise takes the zone's next alert for review. This method does not
        /// assign ProcessedAlert; it only asks the zone to process the chosen alert.
        /// </summary>
        public async Task SelectAlertForReviewAsync(ISecuredZoneProxy zone)
        {
            IAlert newProcessedAlert = null;

            var currentlyProcessed = zone.ProcessedByCurrentUserAlert;
            if (currentlyProcessed != null)
            {
                if (ProcessedAlert == null || currentlyProcessed.Id != ProcessedAlert.Id)
                {
                    newProcessedAlert = currentlyProcessed;
                }
            }
            else
            {
                newProcessedAlert = zone.NextActiveAlertForReview;
            }
            if (newProcessedAlert != null)
            {
                // An alert that is already the processed one is not sent to the zone again.
                if (ProcessedAlert == null || ProcessedAlert.Id != newProcessedAlert.Id)
                {
                    await zone.ProcessAlertAsync(newProcessedAlert.Id).ConfigureAwait(false);
                }
            }
        }

        public async Task RaiseAlertAsync(ISecuredZoneProxy zone)
        {
            await zone.RaiseAlertAsync().ConfigureAwait(false);
        }

        public async Task CancelCurrentAlertProcessingAsync()
        {
            if (ProcessedAlert == null) return;

            // The zone is captured before the await because ProcessedAlert can change from the
            // alert stream meanwhile.
            var zone = ProcessedAlert.Zone;
            try
            {
                // A false result or an exception is logged, not thrown, so callers always complete
                // normally.
                var r = await zone.TryCancelCurrentAlertProcessingAsync().ConfigureAwait(false);
                if (r == false)
                {
                    Log.Error("Can't cancel current alert processing.");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Canceling current alert processing with error.");
            }
            Log.Info("CancelCurrentAlertProcessing processed alert is set to null");
        }

        public async Task EscalateAlertAsync(ISecuredZoneProxy zone, EAlertPriority priority, string userRole)
        {
            await zone.EscalateAlertAsync(priority, userRole).ConfigureAwait(false);
        }

        public Task<bool> BeginAlertReviewAsync(Guid alertId, CancellationToken token)
        {
            return _businessLayerProvider.AlertManager.BeginAlertReviewAsync(alertId, token);
        }

        public async Task CompleteAlertReviewAsync(ISecuredZoneProxy zone, AlertState.Types.ESeverity severity,
            string comment)
        {
            await zone.CompleteAlertReviewAsync(severity, comment).ConfigureAwait(false);
        }

        #region Alarm layout updating
        /// <summary>
        /// Falls back to 0 when configuration is missing; 0 turns off idle expiry in both the
        /// rebuild and the periodic check.
        /// </summary>
        private int MaxIdleTimeInSeconds
        {
            get { return _businessLayerProvider.MainConfigurationManager?.AlertTimeoutSettings?.AlertProcessingMaxIdleTimeInSeconds ?? 0; }
        }

        /// <summary>
        /// Empty AlarmLayoutGuid means automatic sizing; any other value names the template that
        /// fixes the cell count.
        /// </summary>
        private bool IsAutomaticLayoutSize
        {
            get { return _businessLayerProvider.LayoutManager.AlarmLayoutGuid == Guid.Empty; }
        }

        public void SetAlarmLayoutUpdatingEnabled(bool isEnabled)
        {
            // Only a real change has an effect; each change queues one rebuild, which returns
            // early when updating is disabled.
            if (_isAlarmLayoutUpdatingEnabled == isEnabled)
                return;
            _isAlarmLayoutUpdatingEnabled = isEnabled;
            UpdateAlarmLayout();
        }

        /// <summary>
        /// Replaces any earlier observer. The returned disposable clears it only if it is still
        /// this observer, so disposing an old registration leaves a newer one in place.
        /// </summary>
        public IDisposable SetProcessedZoneActiveObserver(IObserver<ISecuredZoneProxy> observer)
        {
            _activeObserver = observer;
            return Disposable.Create(() =>
            {
                if (_activeObserver == observer)
                {
                    _activeObserver = null;
                }
            });
        }

        /// <summary>
        /// Cameras in all layouts marked IsForAlarm; the rebuild uses their names as a filter.
        /// </summary>
        private IEnumerable<ICameraAdapter> getCamerasToFiltration()
        {
            return _businessLayerProvider.LayoutManager.SelectLayouts(o => o.IsForAlarm)
                .SelectMany(o => o.ContainedCameras);
        }

        private async Task processAlarmLayoutUpdatingAsync()
        {
            var alarmLayout = _businessLayerProvider.LayoutManager.AlarmLayout;
            // No rebuild without an alarm layout, while updating is disabled, or after Dispose.
            if (alarmLayout == null || !_isAlarmLayoutUpdatingEnabled || _stopTokenSource.IsCancellationRequested)
            {
                return;
            }

            bool updated = false;
            var currentTime = DateTime.Now;
            // Cutoff for idle cameras: with MaxIdleTimeInSeconds = 30 and now = T, cameras added
            // before T − 30 s are candidates to expire. With 0 the cutoff is DateTime.MinValue, so
            // nothing expires.
            var expiration = MaxIdleTimeInSeconds == 0 ? DateTime.MinValue : currentTime.AddSeconds(-MaxIdleTimeInSeconds);

            // Zone names are compared with camera names throughout this method.
            var alarmedCameraNames = _businessLayerProvider.AlertManager.Zones.Items
                .Where(zone => zone.HasActiveAlert)
                .Select(z => z.Name).Distinct().ToArray();

            var camerasToFiltration = getCamerasToFiltration().Select(x => x.Name).ToArray();
            // An empty filter list means no alarm layouts define cameras, and all alarmed cameras
            // are kept.
            if (camerasToFiltration.Any())
            {
                alarmedCameraNames = alarmedCameraNames.Intersect(camerasToFiltration).ToArray();
            }

            // Only cameras not yet on the layout need adapters resolved.
            var cameraNamesToAddOnLayout = alarmedCameraNames.Except(alarmLayout.ContainedCameras.Select(x => x.Name)).ToArray();
            var alarmedCameraAdapters = await _businessLayerProvider.GetCameraAdaptersAsync(cameraNamesToAddOnLayout, null, _stopTokenSource.Token)
                .ConfigureAwait(false);

            // Dispose may have run during the lookup, so cancellation is checked again before the
            // layout is touched.
            if (_stopTokenSource.IsCancellationRequested)
                return;

            // Names without adapters are logged and skipped.
            if (alarmedCameraAdapters.Count < cameraNamesToAddOnLayout.Length)
            {
                Log.Error($"Failed to find {cameraNamesToAddOnLayout.Length - alarmedCameraAdapters.Count} camera adapters");
            }
            var cameraAdaptersToAdd = new List<ICameraAdapter>();

            // A resolved camera is added only if its zone has a pending alert raised after the
            // adapter's AddedOnAlarmLayoutTime.
            foreach (var cameraAdapter in alarmedCameraAdapters)
            {
                if (_businessLayerProvider.AlertManager.Zones.Items
                    .Where(zone => zone.Name == cameraAdapter.Name)
                    .SelectMany(x => x.ActiveAlerts.Items)
                    .Any(x => x.Pending && x.RaisedAt > cameraAdapter.AddedOnAlarmLayoutTime))
                {
                    cameraAdaptersToAdd.Add(cameraAdapter);
                }
            }

            // Cameras whose zone no longer has an active alert, or that the filter excludes, are
            // removed.
            var layoutCamerasWhichShouldBeRemoved = alarmLayout.ContainedCameras.Select(x => x.Name)
                .Except(alarmedCameraNames).ToList();

            // A camera older than the cutoff is kept if its zone has a pending alert newer than
            // the cutoff, and its time becomes the earliest such alert's RaisedAt; otherwise it is
            // removed.
            var cameras = alarmLayout.ContainedCameras
                .Where(x => x.AddedOnAlarmLayoutTime < expiration).ToArray();

            foreach (var cameraAdapter in cameras)
            {
                var lastAlert = _businessLayerProvider.AlertManager.Zones.Items
                    .Where(zone => zone.Name == cameraAdapter.Name)
                    .SelectMany(x => x.ActiveAlerts.Items)
                    .Where(x => x.Pending && x.RaisedAt > expiration)
                    .OrderBy(z => z.RaisedAt)
                    .FirstOrDefault();

                if (lastAlert != null)
                {
                    cameraAdapter.AddedOnAlarmLayoutTime = lastAlert.RaisedAt;
                }
                else
                {
                    layoutCamerasWhichShouldBeRemoved.Add(cameraAdapter.Name);
                }
            }

            // The camera of the alert being reviewed stays on the layout; List.Remove drops only
            // its first occurrence from the removal list.
            var currentProcessedAlert = ProcessedAlert;
            if (currentProcessedAlert != null)
            {
                layoutCamerasWhichShouldBeRemoved.Remove(currentProcessedAlert.CameraName);
            }

            foreach (var removedCameraName in layoutCamerasWhichShouldBeRemoved)
            {
                // A non-null cell means a camera was actually cleared, which marks the layout as
                // changed.
                var cell = alarmLayout.ClearCell(removedCameraName);
                if (cell != null)
                {
                    Log.Trace($"Cleared camera cell {removedCameraName} at position {cell.Position}");
                    updated = true;
                }
            }

            // Template sizes are measured by building the template with no cameras and counting
            // its cells.
            var maxLayoutCells = IsAutomaticLayoutSize
                ? ALARM_LAYOUT_MAX_CELLS_COUNT
                : _businessLayerProvider.LayoutManager.CreateLayout(_businessLayerProvider.LayoutManager.AlarmLayoutGuid, new List<ICameraAdapter>()).Cells
                    .Count();
            // Free cells, never negative: with 25 cells and 22 cameras on the layout, 3 new
            // cameras can be taken.
            var takeCameras = maxLayoutCells > alarmLayout.ContainedCameras.Count()
                ? maxLayoutCells - alarmLayout.ContainedCameras.Count()
                : 0;
            // Cameras with the earliest pending alert newer than their AddedOnAlarmLayoutTime come
            // first; those without one sort last through DateTime.MaxValue.
            cameraAdaptersToAdd = cameraAdaptersToAdd.OrderBy(x => findLastAlertTime(x)).Take(takeCameras).ToList();

            if (IsAutomaticLayoutSize)
            {
                var cameraAdaptersToShow = alarmLayout.ContainedCameras.Concat(cameraAdaptersToAdd).ToList();
                // If the layout already holds more than the limit, cameras past it are reset to
                // DateTime.MinValue and the kept ones are stamped with the current time.
                if (cameraAdaptersToShow.Count > maxLayoutCells)
                {
                    cameraAdaptersToShow.Skip(maxLayoutCells)
                        .ForEach(x => x.AddedOnAlarmLayoutTime = DateTime.MinValue);

                    cameraAdaptersToShow =
                        cameraAdaptersToShow.Take(maxLayoutCells).ToList();
                    cameraAdaptersToShow.ForEach(x => x.AddedOnAlarmLayoutTime = currentTime);
                }

                Log.Trace($"Create new layout with auto size for {cameraAdaptersToShow.Count} cameras.");
                var layout = CreateNewAlarmLayout(cameraAdaptersToShow, alarmLayout.SelectedCamera);

                // With nothing cleared, nothing added and the same cell count, the layout is left
                // alone and no replacement happens.
                if (!updated && !cameraAdaptersToAdd.Any() && layout.Cells.Count == alarmLayout.Cells.Count)
                {
                    return;
                }

                alarmLayout = layout;
                cameraAdaptersToAdd.ForEach(ca => ca.AddedOnAlarmLayoutTime = currentTime);
                updated = true;
            }
            else
            {
                // When the template's cell count differs from the current layout, the layout is
                // rebuilt with existing cameras first and truncated. Cameras that do not fit keep
                // DateTime.MinValue; shown ones are stamped now.
                if (alarmLayout.Cells.Count != maxLayoutCells)
                {
                    alarmLayout.ContainedCameras.ForEach(x => x.AddedOnAlarmLayoutTime = DateTime.MinValue);
                    var cameraAdaptersToShow =
                        alarmLayout.ContainedCameras.Concat(cameraAdaptersToAdd)
                            .Take(maxLayoutCells)
                            .ToList();

                    Log.Trace($"Create new layout by template for {cameraAdaptersToShow.Count} cameras.");
                    alarmLayout = CreateNewAlarmLayout(cameraAdaptersToShow, alarmLayout.SelectedCamera);
                    alarmLayout.ContainedCameras.ForEach(ca => ca.AddedOnAlarmLayoutTime = currentTime);
                    updated = true;
                }
                else
                {
                    // When the size matches, each new camera fills the empty cell with the lowest
                    // position; once no empty cell remains, the rest are skipped.
                    cameraAdaptersToAdd.ForEach(cameraAdapter =>
                    {
                        var firstEmptyCell = alarmLayout.Cells
                            .Where(o => o.CameraAdapter.IsEmpty)
                            .OrderBy(o => o.Position).FirstOrDefault();
                        if (firstEmptyCell != null)
                        {
                            Log.Trace(
                                $"Fill camera cell {cameraAdapter.Name} at position {firstEmptyCell.Position}");
                            firstEmptyCell.CameraAdapter = cameraAdapter;
                            firstEmptyCell.CameraAdapterNameForResolve = cameraAdapter.Name;
                            cameraAdapter.AddedOnAlarmLayoutTime = currentTime;
                            updated = true;
                        }
                    });
                }
            }

            // Nothing is replaced after Dispose has cancelled the token.
            if (updated && !_stopTokenSource.IsCancellationRequested)
            {
                replaceAlarmLayout(alarmLayout);
            }

            // Sort key for new cameras: RaisedAt of the earliest pending alert newer than the
            // camera's AddedOnAlarmLayoutTime.
            DateTime findLastAlertTime(ICameraAdapter cameraAdapter)
            {
                var lastAlert = _businessLayerProvider.AlertManager.Zones.Items
                    .Where(zone => zone.Name == cameraAdapter.Name)
                    .SelectMany(zone => zone.ActiveAlerts.Items).Where(x => x.Pending && x.RaisedAt > cameraAdapter.AddedOnAlarmLayoutTime).OrderBy(x => x.RaisedAt)
                    .FirstOrDefault();

                return lastAlert?.RaisedAt ?? DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Builds either an automatic or a template layout, then marks it with the fixed alarm Guid
        /// and localized name and keeps the previous selection.
        /// </summary>
        private ILayout CreateNewAlarmLayout(List<ICameraAdapter> cameraAdapters, ICameraAdapter selectedCamera)
        {
            var layout = IsAutomaticLayoutSize
            ? _businessLayerProvider.LayoutManager.CreateLayout(cameraAdapters)
            : _businessLayerProvider.LayoutManager.CreateLayout(_businessLayerProvider.LayoutManager.AlarmLayoutGuid, cameraAdapters);
            layout.LayoutGuid = StandardLayoutId.ALARM_GUID;
            layout.DisplayName = StringResources.LayoutSelectorView_AlarmedCameras;
            layout.SelectedCamera = selectedCamera;
            return layout;
        }

        private void replaceAlarmLayout(ILayout layout)
        {
            // A LayoutReplaced raised while ReplaceLayout runs sees a nonzero count; finally
            // restores it even if ReplaceLayout throws.
            Interlocked.Increment(ref _layoutReplacingCount);
            try
            {
                _businessLayerProvider.LayoutManager.ReplaceLayout(layout);
            }
            finally
            {
                Interlocked.Decrement(ref _layoutReplacingCount);
            }
        }

        /// <summary>
        /// Only queues a request; the rebuild runs later through the throttled pipeline.
        /// </summary>
        public void UpdateAlarmLayout()
        {
            _updateAlarmLayoutRequested.OnNext(Unit.Default);
        }

        /// <summary>
        /// Each call schedules one delayed run of CheckExpiredCameras; its finally block schedules
        /// the next, forming a loop that stops once the token is cancelled.
        /// </summary>
        private void scheduleNextExpireCheckRun()
        {
            if (_stopTokenSource.IsCancellationRequested)
                return;
            CallHelper.Delay(EXPIRE_CHECK_PERIOD_IN_MSEC,
                CheckExpiredCameras,
                _stopTokenSource.Token,
                TaskScheduler.Default);
        }

        private void CheckExpiredCameras()
        {
            try
            {
                var alarmLayout = _businessLayerProvider.LayoutManager.AlarmLayout;
                // No expiry while the user is reviewing an alert, while updating is disabled, when
                // the timeout is off, or when the layout is empty.
                if (alarmLayout == null || !_isAlarmLayoutUpdatingEnabled || ProcessedAlert != null || MaxIdleTimeInSeconds <= 0 ||
                     !alarmLayout.ContainedCameras.Any())
                {
                    return;
                }
                var expiration = DateTime.Now.AddSeconds(-MaxIdleTimeInSeconds);
                if (alarmLayout.ContainedCameras.Any(x => x.AddedOnAlarmLayoutTime < expiration))
                    UpdateAlarmLayout();
            }
            catch (Exception e)
            {
                Log.Error(e, "Error while checking expired cameras");
            }
            finally
            {
                // Rescheduling sits in finally so an exception does not end the periodic loop.
                scheduleNextExpireCheckRun();
            }
        }
        #endregion Alarm layout updating

        public void Dispose()
        {
            // The handler is removed first so no replacement can queue a request into disposed
            // subjects. The token is then cancelled to stop the check loop and any rebuild in
            // progress.
            _businessLayerProvider.LayoutManager.LayoutReplaced -= layoutManager_LayoutReplaced;
            _cleanUp?.Dispose();
            _stopTokenSource.Cancel();
            _stopTokenSource.Dispose();
        }
    }
}
