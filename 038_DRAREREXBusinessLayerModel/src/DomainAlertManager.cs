/*
 * Keeps a live cache of a domain's open alerts, keyed by Id, and hands out filtered change streams
 * of it. Alerts reach the cache three ways: new alerts pushed by the notification service, pushed
 * state changes gathered into 50 ms batches, and a gRPC poll of all active alerts that reschedules
 * itself after each run. Pushed states are also held in a second cache for about a minute. That
 * way an alert that arrives after its state change, or a poll carrying an older state, still ends
 * up with the newest known state. Closed alerts are removed, and disposing ends the subscriptions,
 * the polling chain and both caches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using Norvivio.Bl;
using Norvivio.Bl.Events;
using DynamicData.Binding;
using DynamicData.Kernel;
using Norvivio.Bl.Logic;

namespace DRAREREX.BusinessLayer.Model
{
    public class DomainAlertManager : IDomainAlertManager, IDisposable
    {
        /// <summary>
        /// Shared counter that gives each instance its own log context suffix. Interlocked keeps
        /// the suffixes distinct when constructors run concurrently.
        /// </summary>
        private static int _id;
        /// <summary>
        /// Cached states expire after this time and are checked every ten seconds, so an entry may
        /// survive for roughly 70 seconds.
        /// </summary>
        private static readonly TimeSpan _statesExpirationTime = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan _statesCheckInterval = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Normal pause between polls. If a poll itself took longer than this, the next one waits
        /// only the minimum interval instead.
        /// </summary>
        private static readonly TimeSpan _defaultActiveAlertsQueryInterval = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan _minActiveAlertsQueryInterval = TimeSpan.FromSeconds(1);

        private readonly ILogger Log;
        private readonly IAlertManager _alertManager;
        private readonly IRootContainer _root;
        private readonly Stopwatch _alertsQueryStopwatch = new Stopwatch();

        /// <summary>
        /// Matches alerts by Id alone, so Union and EditDiff treat two proxies with different
        /// states as the same alert.
        /// </summary>
        private readonly IEqualityComparer<IAlert> _alertsComparator;

        private readonly SourceCache<IAlert, Guid> _alerts = new SourceCache<IAlert, Guid>(a => a.Id);
        /// <summary>
        /// Keyed by the string AlertId, while _alerts uses Guid keys. Lookups into _alerts convert
        /// the key with ToGuid.
        /// </summary>
        private readonly SourceCache<AlertState, string> _alertStates = new SourceCache<AlertState, string>(a => a.AlertId);
        private readonly CompositeDisposable _cleanUp;

        public DomainAlertManager(IAlertManager alertManager, IRootContainer root)
        {
            Log = Framework.BaseUtils.Logging.Log.WithContext($"{nameof(DomainAlertManager)}.{Interlocked.Increment(ref _id)}");
            _alertManager = alertManager;
            _root = root;
            _alertsComparator = new ExpressionEqualityComparer<IAlert>((alert1, alert2) => alert1.Id == alert2.Id);

            // Subscriptions and the first poll start here, inside the constructor, before any
            // caller has connected.
            var domainDisposable = subscribeToAlertEvents();
            var expirationsDisposable = _alertStates
                .ExpireAfter(s => _statesExpirationTime, _statesCheckInterval)
                .Subscribe(x =>
                {
                    Log.Trace($"{x.Count()} alert states expired");
                });

            _cleanUp = new CompositeDisposable(domainDisposable, _alerts, _alertStates, expirationsDisposable);
        }

        /// <summary>
        /// A subscriber first receives the matching alerts already cached, then later changes,
        /// filtered by the predicate.
        /// </summary>
        public IObservable<IChangeSet<IAlert, Guid>> Connect(Func<IAlert, bool> predicate)
        {
            return _alerts.Connect(predicate);
        }

        private IDisposable subscribeToAlertEvents()
        {
            Log.Debug($"Subscribing to {_root.DomainName} alert events...");

            var notificationService = _root.NotificationService;
            var composite = new CompositeDisposable();

            // With no notification service, only the periodic poll fills the cache.
            if (notificationService != null)
            {
                // Buffer emits every 50 ms even when nothing arrived, so empty batches are
                // filtered out.
                composite.Add(notificationService.AlertStateChanged.Connect()
                    .Buffer(TimeSpan.FromMilliseconds(50))
                    .Where(items => items.Count > 0)
                    .Subscribe(processAlertStateChanges));

                // processNewAlertEvent catches its own failures, transform included, so one bad
                // alert does not end the subscription.
                composite.Add(notificationService.Alert.Connect()
                    .Subscribe(processNewAlertEvent, onError));
            }

            // The first poll runs at once on the background scheduler. Each run schedules the next
            // one itself.
            composite.Add(Scheduler.ScheduleAsync(CallHelper.BackgroundScheduler, TimeSpan.Zero, updateActiveAlertsAsync));

            Log.Debug("Subscribed to alert events.");
            return composite;
        }

        private async Task<IEnumerable<Norvivio.Bl.Events.Alert>> getActiveAlerts(CancellationToken token)
        {
            // This exception is caught and logged by the poller's general handler, and polling
            // continues on the next interval.
            if (_root.Connection == null)
                throw new InvalidOperationException("Connection is lost.");
            try
            {
                var result = new List<Norvivio.Bl.Events.Alert>();
                // A server-streaming call. Alerts from every response message are collected until
                // the stream ends.
                using var call = _root.Grpc.GetStreamingCall<LogicService.LogicServiceClient, Norvivio.Bl.Logic.BatchGetActiveAlertsResponse>(
                    grpc => grpc.Client.BatchGetActiveAlerts(new BatchGetActiveAlertsRequest(), deadline: grpc.Deadline, cancellationToken: token), _root.DeadlineService, token,
                    out var channelId);
                Log.Debug($"Request active alerts, channelId={channelId}");
                while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
                {
                    result.AddRange(call.ResponseStream.Current.Alerts);
                }
                Log.Debug($"{result.Count} alerts received.");
                return result;
            }
            catch (Grpc.Core.RpcException rpcEx)
            {
                // Unimplemented is rethrown like any other error, but the poller treats it as a
                // reason to stop polling.
                if (rpcEx.StatusCode == Grpc.Core.StatusCode.Unimplemented)
                    Log.Warn("Method BatchGetActiveAlerts not implemented.");
                throw;
            }
        }

        private IAlert transformAlert(Norvivio.Bl.Events.Alert originalAlert)
        {
            // The proxy gets the zone of the camera's access point. A cached pushed state is then
            // applied only if updateAlertState accepts it as newer.
            var alert = new AlertProxy(originalAlert, _alertManager.GetZone(_root.DomainName, originalAlert.Camera.AccessPoint));
            _alertStates.Lookup(alert.State.AlertId)
                .IfHasValue(alertState =>
                {
                    updateAlertState(alert, alertState);
                });

            return alert;
        }

        private void processAlertStateChanges(IList<AlertState> alertStates)
        {
            try
            {
                // Sorting by TimeUtc applies the latest state last. For example, states at t=5 and
                // t=3 arrive in that order: t=3 is applied first, then t=5.
                alertStates
                    .OrderBy(alertState => alertState.TimeUtc)
                    .ForEach(alertState =>
                    {
                        if (Log.IsTraceEnabled)
                            Log.Trace($"Alert state changed. Alert: {alertState.AlertId}, timestamp: {alertState.Timestamp}, state: {alertState.State}, reviewerType: {alertState.ReviewerType}");
                        updateAlertState(alertState);
                    });
            }
            catch (Exception ex)
            {
                // An exception stops the rest of this batch, but the subscription stays alive for
                // later batches.
                Log.Error(ex, "Failed to process alert state changes.");
            }
        }

        private void processNewAlertEvent(Norvivio.Bl.Events.Alert originalAlert)
        {
            try
            {
                // Failures in the transform, such as the zone lookup, are caught here as well.
                AddOrUpdateAlert(transformAlert(originalAlert));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to process new alert.");
            }
        }

        public void AddOrUpdateAlert(IAlert alert)
        {
            _alerts.Edit(updater =>
            {
                _alertStates
                .Lookup(alert.State.AlertId)
                .IfHasValue(alertState =>
                {
                    // Only a strictly newer cached state replaces the incoming alert's own state.
                    if (alertState.TimeUtc > alert.State.TimeUtc)
                    {
                        Log.Info($"Alert state corrected. Alert: {alert.Id} ({alert.State.TimeUtc} {alert.State.State} -> {alertState.TimeUtc} {alertState.State})");
                        updateAlertState(alert, alertState);
                    }
                });
                updateOrRemoveAlert(updater, alert);
            });
        }

        private void updateOrRemoveAlert(ISourceUpdater<IAlert, Guid> updater, IAlert alert)
        {
            try
            {
                // A null state counts as open, so the alert is added or kept.
                if (alert.State?.Closed ?? false)
                {
                    Log.Trace($"Alert closed. Alert: {alert.Id}, stateTS: {alert.State.Timestamp}, reviewer - '{alert.State.Reviewer}', reviewerType - {alert.State.ReviewerType}, sourceAp: {alert.SourceAp}");
                    updater.Remove(alert.Id);
                }
                else
                {
                    // The lookup exists only to choose between the "added" and "updated" trace
                    // messages.
                    if (Log.IsTraceEnabled)
                        _alerts.Lookup(alert.Id)
                            .IfHasValue(existingAlert =>
                            {
                                Log.Trace($"Alert updated. Alert: {alert.Id}, state: {alert.State.State}, stateTS: {alert.State.Timestamp}, sourceAp: {alert.SourceAp}, sourceInitiator: {alert.SourceInitiator}");
                            }).Else(() =>
                            {
                                Log.Trace($"Alert added. Alert: {alert.Id}, state: {alert.State.State}, stateTS: {alert.State.Timestamp}, sourceAp: {alert.SourceAp}, sourceInitiator: {alert.SourceInitiator}");
                            });

                    updater.AddOrUpdate(alert);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged per alert and swallowed, so one bad alert does not abort the
                // surrounding Edit.
                Log.Error(ex, $"Alert {alert.Id}, camera: {alert.CameraName}");
            }
        }

        private async Task<IDisposable> updateActiveAlertsAsync(IScheduler scheduler, CancellationToken token)
        {
            // Elapsed times the fetch plus the cache edit and drives the choice of the next delay.
            _alertsQueryStopwatch.Restart();
            bool unimplemented = false;
            // When suspended, no request is made. Elapsed stays near zero, so the next poll uses
            // the default interval.
            if (_root.IsSuspended)
            {
                Log.Warn("Active alerts sync skipped. Grpc connection suspend");
            }
            else
            {
                try
                {
                    var serverAlerts = await getActiveAlerts(token).ConfigureAwait(false);
                    // A cancellation during the fetch drops the results instead of applying them.
                    token.ThrowIfCancellationRequested();

                    _alerts.Edit(updater =>
                    {
                        try
                        {
                            // Cached alerts changed in the last interval are kept even if the
                            // server left them out, since the poll may predate those changes.
                            // Union keeps the first copy it meets, so the server's proxy wins when
                            // both exist.
                            var alertsToUpdate = serverAlerts.Select(transformAlert).Where(alert => !alert.State.Closed)
                                .Union(updater.Items.Where(hasRecentStateChanges), _alertsComparator).ToList();

                            // Skips the edit and the logging when the server has no open alerts
                            // and the cache is empty.
                            if (alertsToUpdate.Count == 0 && updater.Count == 0)
                                return;

                            Log.Debug($"Active alerts to update: {alertsToUpdate.Count}.");

                            // A cached alert takes a newer polled state in place, as a pushed state
                            // does, so its review mode is kept. EditDiff compares by Id only, so
                            // alerts absent from the list are removed and new ones are added.
                            alertsToUpdate.ForEach(alert => updater.Lookup(alert.Id).IfHasValue(cached =>
                            {
                                // A cached alert that came through the Union as itself needs no
                                // update. The reference check below reruns add-or-remove only when
                                // a newer state was actually applied.
                                var state = cached.State;
                                if (!ReferenceEquals(cached, alert))
                                    updateAlertState(cached, alert.State);
                                if (!ReferenceEquals(state, cached.State))
                                    updateOrRemoveAlert(updater, cached);
                            }));
                            _alerts.EditDiff(alertsToUpdate, _alertsComparator);

                            Log.Debug($"Active alerts updated ({_alerts.Count}).");
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "Active alerts update failed!");
                        }
                    });
                }
                catch (OperationCanceledException)
                {
                    Log.Warn("Active alerts sync interrupted.");
                }
                catch (Grpc.Core.RpcException rpcEx)
                {
                    // Cancelled is not logged, since it comes from stopping the poll.
                    if (rpcEx.StatusCode != Grpc.Core.StatusCode.Cancelled)
                        Log.Error(rpcEx, "Failed to sync active alerts.");
                    if (rpcEx.StatusCode == Grpc.Core.StatusCode.Unimplemented)
                        unimplemented = true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Failed to sync active alerts.");
                }
                finally
                {
                    _alertsQueryStopwatch.Stop();
                }
            }

            // Polling stops on cancellation or when the server lacks the method. For example, a 12
            // s poll schedules the next one 1 s later, while a 3 s poll waits 10 s.
            if (!(token.IsCancellationRequested || unimplemented))
            {
                var delay = _alertsQueryStopwatch.Elapsed > _defaultActiveAlertsQueryInterval
                    ? _minActiveAlertsQueryInterval
                    : _defaultActiveAlertsQueryInterval;
                return Scheduler.ScheduleAsync(scheduler, delay, updateActiveAlertsAsync);
            }
            // Returning an empty disposable ends the reschedule chain.
            return Disposable.Empty;
        }

        private bool hasRecentStateChanges(IAlert alert)
        {
            // For example, a state updated 7 s ago gives 7 + 10 > 0 measured from now, so the
            // alert counts as recent. One updated 12 s ago does not.
            return alert.State.LastUpdated + _defaultActiveAlertsQueryInterval > DateTime.UtcNow;
        }

        private void updateAlertState(AlertState alertState)
        {
            _alerts.Edit(updater =>
            {
                // The state is cached even when its alert is not known yet, so transformAlert can
                // apply it when the alert arrives.
                _alertStates.AddOrUpdate(alertState);

                updater
                .Lookup(alertState.AlertId.ToGuid())
                .IfHasValue(alert => {
                    updateAlertState(alert, alertState);
                    updateOrRemoveAlert(updater, alert);
                })
                    .Else(() =>
                    {
                        if (Log.IsTraceEnabled)
                            Log.Trace($"Missed alert state changed: Alert: {alertState.AlertId}, Timestamp: {alertState.Timestamp}, State: {alertState.State}");
                    });
            });
        }

        private void updateAlertState(IAlert alert, AlertState state)
        {
            // Older or equal states are ignored unless the current state carries client time,
            // which any incoming state replaces. For example, current t=10 (server) and incoming
            // t=8 is ignored, but a current client-time state at t=10 gives way to t=8.
            if (state.TimeUtc <= alert.State.TimeUtc && !alert.State.IsClientTime)
                return;

            // For an alert under review, a clone receives the current review mode so the update
            // does not reset it. The AlertState held in _alertStates is left unchanged.
            if (alert.ReviewMode != AlertReviewMode.None)
            {
                var clone = state.Clone();
                clone.ReviewMode = alert.State.ReviewMode;
                alert.Update(clone);
                if (Log.IsTraceEnabled)
                    Log.Trace($"Alert under review updated. Alert: {alert.Id}, stateTS: {state.Timestamp}, state: {state.State}, reviewerType: {state.ReviewerType}, sourceAp: {alert.SourceAp}, sourceInitiator: {alert.SourceInitiator}");
            }
            else
            {
                alert.Update(state);
            }
        }

        private void onError(Exception error)
        {
            // This handler runs when the pushed-alert stream faults, and that subscription then
            // ends.
            Log.Error(error, $"Domain alerts processing failed.");
        }

        public void Dispose()
        {
            // The null check covers a Dispose call on an instance whose constructor threw before
            // _cleanUp was assigned.
            _cleanUp?.Dispose();
        }
    }
}
