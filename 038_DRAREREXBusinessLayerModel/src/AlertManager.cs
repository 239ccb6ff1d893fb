/*
 * Merges the alerts of every connected domain into one cache keyed by alert Id and sends alert
 * actions to the domain's server over gRPC. subscribeToRoots creates one DomainAlertManager per
 * root container, and each one's changes, filtered by the current user's roles, are copied into
 * _alerts. All, Live and OrderedByTime are built in a chain on that cache. The review methods find
 * the alert and its domain manager first. Most of them then write a client-side AlertState into
 * the alert locally, push it back through the domain manager, and only then send the request.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using Norvivio.Bl.Logic;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Типизированный провайдер событий тревог. Агрегирует события тревог со всех серверов в один поток событий.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Провайдер предоставляет наблюдаемые потоки <see cref="Live"/> и <see cref="All"/> с действующими и архивными тревогами.
    /// Предоставляет методы для квитирования тревог.
    /// </para>
    /// </remarks>
    public sealed class AlertManager : IAlertManager
    {
        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AlertManager>();

        /// <summary>
        /// Root containers, looked up by domain name for each gRPC call, and whose Roots stream
        /// drives the creation and disposal of domain managers.
        /// </summary>
        private readonly IRootCollection _roots;
        /// <summary>
        /// Replaced by subscribeToRoots with the live subscription; starts as Disposable.Empty so
        /// it is never null.
        /// </summary>
        private IDisposable _rootSubscription = Disposable.Empty;

        /// <summary>
        /// One manager per domain name, added and removed only by the per-root subscription; the
        /// review methods return false when the alert's domain has no entry here.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDomainAlertManager> _domainAlertManagers;
        /// <summary>
        /// Master alert cache keyed by IAlert.Id; its only writer is the Clone of each domain
        /// manager's change sets in subscribeToRoots.
        /// </summary>
        private readonly ISourceCache<IAlert, Guid> _alerts;
        /// <summary>
        /// Zone proxies keyed by zone name alone, so two domains with the same zone name share one
        /// entry.
        /// </summary>
        private readonly SourceCache<ISecuredZoneProxy, string> _zones = new SourceCache<ISecuredZoneProxy, string>(z => z.Name);
        private readonly CancellationDisposable _cancellationToken = new CancellationDisposable();
        private readonly CompositeDisposable _cleanUp;

        private readonly ISystemEventsHistoryManager _systemEventsHistoryManager;

        /// <summary>
        /// Поставщик тревог (или провайдер событий тревог).
        /// </summary>
        /// <param name="roots">Корнеые контейнеры доменов.</param>
        /// <param name="systemEventsHistoryManager">Менеджер истории событий системы.</param>
        /// <remarks>Доменный поставщик события тревог создаётся один раз для каждого зарегистрированного в <paramref name="roots" /> корневого контейнера.</remarks>
        public AlertManager(IRootCollection roots, ISystemEventsHistoryManager systemEventsHistoryManager)
        {
            _roots = roots;
            _systemEventsHistoryManager = systemEventsHistoryManager;

            _alerts = new SourceCache<IAlert, Guid>(x => x.Id);
            _domainAlertManagers = new ConcurrentDictionary<string, IDomainAlertManager>();

            All = _alerts
                .Connect()
                .AsObservableCache();

            // The trace subscription is built only when tracing is enabled at construction time;
            // Total reads All.Count when each change set arrives.
            if (Log.IsTraceEnabled)
            {
                All.Connect().Subscribe(change =>
                {
                    Log.Trace(string.Format(
                        "Updates={0}, Adds={1}, Removes={2}, Total={3}",
                        change.Updates,
                        change.Adds,
                        change.Removes,
                        All.Count));
                });
            }

            // Only alerts that are not Closed pass into Live. Buffer emits a batch after 500 ms or
            // 20 change sets, whichever comes first, and SelectMany replays the batch one change
            // set at a time. A single change therefore reaches Live up to 500 ms late, while a
            // burst of 20 goes on at once.
            Live = All
                .Connect(alert => !alert.Closed)
                .Buffer(TimeSpan.FromMilliseconds(500), 20)
                .SelectMany(o => o)
                .AsObservableCache();

            // Highest Priority first, then newest RaisedAt within the same priority;
            // IgnoreEvaluates means refresh notifications do not move items, so the order only
            // changes on add, update or remove.
            OrderedByTime = Live
                .Connect()
                .Sort(
                    SortExpressionComparer<IAlert>.Descending(t => (IComparable) t.Priority)
                        .ThenByDescending(t => (IComparable) t.RaisedAt),
                    SortOptimisations.IgnoreEvaluates);

            Zones = _zones.AsObservableCache();

            // Must run after Live is built, as each domain manager's first alerts make their zones
            // (GetZone), which read Live, and before _cleanUp is built below, because _cleanUp captures
            // the current value of _rootSubscription; built earlier it would hold only Disposable.Empty
            // and the root subscription would never be disposed.
            subscribeToRoots();

            // Disposed in this order, so the root subscription, and with it every domain manager,
            // is torn down before the caches it writes to.
            _cleanUp = new CompositeDisposable(
                _cancellationToken,
                _rootSubscription,
                Zones,
                _zones,
                Live,
                All,
                _alerts);
        }

        /// <summary>
        /// Поток всех действующих и архивных тревог, проецированных в предметную область клиента из событий системы.
        /// </summary>
        public IObservableCache<IAlert, Guid> All { get; }

        /// <summary>
        /// Поток действующих тревог из потока <see cref="All"/>.
        /// </summary>
        public IObservableCache<IAlert, Guid> Live { get; }

        /// <summary>
        /// Отсортированный поток действующих тревог.
        /// </summary>
        /// <seealso cref="Live"/>
        public IObservable<ISortedChangeSet<IAlert, Guid>> OrderedByTime { get; }

        /// <summary>
        /// Проекции в поток тревог кешей секций домена.
        /// </summary>
        public IObservableCache<ISecuredZoneProxy, string> Zones { get; }

        private bool tryGetAlertManager(string domainName, out IDomainAlertManager alertManager)
        {
            return _domainAlertManagers.TryGetValue(domainName, out alertManager);
        }

        /// <summary>
        /// Lookup returns an optional value; on a miss the out value is set to null and false is
        /// returned.
        /// </summary>
        private bool tryGetAlert(Guid alertId, out IAlert alert)
        {
            var lookup = _alerts.Lookup(alertId);
            alert = lookup.HasValue ? lookup.Value : null;
            return lookup.HasValue;
        }

        /// <inheritdoc />
        public ISecuredZoneProxy GetZone(ICameraAdapter camera) => GetZone(camera.Domain, camera.Name);

        /// <inheritdoc />
        public ISecuredZoneProxy GetZone(string domainName, string name)
        {
            // The domainName argument is used only when a new proxy is created; for a name already
            // in the cache the existing proxy is returned whatever its domain.
            if (_zones.Lookup(name).HasValue) return _zones.Lookup(name).Value;

            // The proxy receives this manager, which is why Live must exist before the first zone
            // is made.
            _zones.AddOrUpdate(new SecuredZoneProxy(domainName, name, this));
            return _zones.Lookup(name).Value;
        }

        /// <inheritdoc />
        public void RemoveZone(ISecuredZoneProxy zone)
        {
            // A null zone is ignored, so callers may pass the result of a failed lookup.
            if (zone is null)
                return;

            // Removed by its Name key before the proxy is disposed, so subscribers to Zones see
            // the removal first.
            _zones.Remove(zone);
            zone.Dispose();
        }

        public async Task<IReadOnlyList<IAlert>> QueryAlertsAsync(string domain, string[] zones,
            TimeRange rangeRaised, CancellationToken token)
        {
            // Asks the history service only for alert events whose subjects are the given zone
            // names, between rangeRaised.Begin and rangeRaised.End.
            var filter = new SearchFilter {Type = EEventType.AcfAlert};
            filter.Subjects.AddRange(zones);
            var searchFilterArray = new SearchFilterArray {Filters = {filter}};

            List<IAlert> result = new List<IAlert>();
            var root = _roots.GetRoot(domain);
            // Cancellation is checked only once before the request; a token cancelled later is
            // passed on to the history request.
            if (token.IsCancellationRequested)
                return result;

            var events = await _systemEventsHistoryManager
                .RequestAlertEventsAsync(root, rangeRaised.Begin, rangeRaised.End, searchFilterArray, token)
                .ConfigureAwait(false);
            // Each result is a new AlertProxy that is not added to _alerts. GetZone creates a zone
            // for any camera access point not seen before, so a query can grow Zones.
            foreach (var ev in events)
            {
                result.Add(new AlertProxy(ev.ConcreteEvent, GetZone(domain, ev.CameraId.AccessPoint)));
            }

            return result;
        }

        /// <inheritdoc />
        public async Task<bool> RaiseAlertAsync(string domain, string zone)
        {
            // Unlike the review methods, this one needs only the domain and zone name, not an
            // alert already in the cache.
            Log.Info("Raise alert. Camera: " + zone);
            try
            {
                var root = _roots.GetRoot(domain);
                var r = await root.Grpc
                    .ExecuteAsync<LogicService.LogicServiceClient, RaiseAlertResponse>(client =>
                        client.RaiseAlertAsync(new RaiseAlertRequest {CameraAp = zone},
                            deadline: root.DeadlineService.Deadline(client,
                                EServiceOpertions.GrpcServiceRequest))).ConfigureAwait(false);

                // r.Result reports whether the server raised the alert; r.AlertId is only logged
                // here, and the new alert reaches All through the domain manager's stream.
                if (r.Result)
                    Log.Info(
                        $"Alert activated for camera {zone}. New alert {r.AlertId}");
                else
                    Log.Warn($"Alert can't activated for camera {zone}");

                return r.Result;
            }
            catch (Grpc.Core.RpcException ex)
            {
                // An RpcException with status Cancelled returns false without logging; any other
                // failure is logged and also returns false, so no exception escapes.
                if (ex.StatusCode != Grpc.Core.StatusCode.Cancelled) onError(ex, "Camera: " + zone);
            }
            catch (Exception ex)
            {
                onError(ex, "Camera: " + zone);
            }

            return false;
        }

        /// <inheritdoc />
        public async Task<bool> BeginAlertReviewAsync(Guid alertId, CancellationToken token = default(CancellationToken))
        {
            return await beginAlertReviewAsync(alertId, false, token).ConfigureAwait(false);
        }

        public async Task<bool> BeginAlertReviewInBoardAsync(Guid alertId, CancellationToken token)
        {
            return await beginAlertReviewAsync(alertId, true, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Shared by BeginAlertReviewAsync and BeginAlertReviewInBoardAsync; inBoard only chooses
        /// the review mode sent in the local state. It returns false before any request if the
        /// alert or its domain manager is missing.
        /// </summary>
        private async Task<bool> beginAlertReviewAsync(Guid alertId, bool inBoard, CancellationToken token)
        {
            if (!tryGetAlert(alertId, out var alert) ||
                !tryGetAlertManager(alert.Domain, out var alertManager))
                return false;

            Log.Info($"Begin alert review. Alert: {alertId}, inBoard: {inBoard}");

            var reviewMode = inBoard ? AlertReviewMode.AlertReviewBoard : AlertReviewMode.AlertReviewClient;

            var alertIdStr = alert.Id.ToString();
            // The Viewed state, with the domain's current user as reviewer, is applied and pushed
            // through the domain manager before the server call. Subscribers see it at once, even
            // if the server later returns false; it is not undone here.
            alert.Update(new AlertState
            {
                Guid = Guid.NewGuid().ToString(),
                AlertId = alertIdStr,
                State = AlertState.Types.EState.Viewed,
                Timestamp = DateTimeExtensions.NowUtcTimestamp(),
                IsClientTime = true,
                ReviewerType = AlertState.Types.EReviewerType.User,
                Reviewer = _roots.GetRoot(alert.Domain).SecurityManager.CurrentUser.Name,
                Priority = alert.Priority,
                ReviewMode = reviewMode
            });
            alertManager.AddOrUpdateAlert(alert);

            var root = _roots.GetRoot(alert.Domain);
            // Exceptions from the gRPC call are not caught in this method and reach the caller;
            // the token is passed on to the request.
            var r = await root.Grpc.ExecuteAsync<LogicService.LogicServiceClient, BeginAlertReviewResponse>(client =>
                    client.BeginAlertReviewAsync(new BeginAlertReviewRequest { CameraAp = alert.CameraName, AlertId = alertIdStr },
                        deadline: root.DeadlineService.Deadline(client, EServiceOpertions.GrpcServiceRequest), cancellationToken: token))
                .ConfigureAwait(false);
            if (!r.Result)
                Log.Warn($"Alert {alertId} can't review");
            return r.Result;
        }

        public async Task<bool> EscalateAlertAsync(Guid alertId, EAlertPriority priority, string userRole)
        {
            // Needs only the cached alert, not its domain manager, and changes no local state; the
            // new priority arrives only through the server's updates.
            if (!tryGetAlert(alertId, out var alert))
                return false;

            Log.Info($"Begin alert escalate. Alert: {alertId}, priority: {priority}, userRole: {userRole}");
            var request = new EscalateAlertRequest
            {
                CameraAp = alert.CameraName,
                AlertId = alert.Id.ToString(),
                Priority = priority,
            };
            // A null or empty role leaves UserRoles empty, so the request carries no role
            // restriction.
            if (!userRole.IsNullOrEmpty())
                request.UserRoles.Add(userRole);

            var root = _roots.GetRoot(alert.Domain);
            var r = await root.Grpc.ExecuteAsync<LogicService.LogicServiceClient, EscalateAlertResponse>(client =>
                    client.EscalateAlertAsync(request,
                        deadline: root.DeadlineService.Deadline(client, EServiceOpertions.GrpcServiceRequest)))
                .ConfigureAwait(false);
            if (!r.Result)
                Log.Warn($"Alert {alertId} can't escalate");
            return r.Result;
        }

        /// <inheritdoc />
        public async Task<bool> CompleteAlertReviewAsync(Guid alertId, AlertState.Types.ESeverity severity,
            string comment)
        {
            if (!tryGetAlert(alertId, out var alert) ||
                !tryGetAlertManager(alert.Domain, out var alertManager))
                return false;

            Log.Info($"Complete alert review. Alert: {alertId}, severity: {severity}");

            var alertIdStr = alert.Id.ToString();
            Bookmark bookmark = null;
            var nowDateTime = DateTime.Now;
            // The reviewer name comes from the main security manager through the service locator,
            // not from the alert's domain root as in beginAlertReviewAsync.
            var userName = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().MainSecurityManager
                .CurrentUser.Name;
            // A bookmark is built only when there is a comment. Its range is zero length at the
            // alert's RaisedAt, while its Timestamp is the moment of completion. For example, an
            // alert raised at 12:00:05 gives BeginTime = EndTime = that instant in UTC
            // milliseconds.
            if (!comment.IsNullOrEmpty())
            {
                var timestampMilliseconds = alert.RaisedAt.ToUtcTimestampMilliseconds();
                bookmark = new Bookmark
                {
                    Guid = Guid.NewGuid().ToString(),
                    Camera = new ComponentRef {AccessPoint = alert.CameraName},
                    Archive = new ComponentRef {AccessPoint = alert.ArchiveName},
                    Timestamp = nowDateTime.ToUtcTimestampMilliseconds(),
                    AlertId = alertIdStr,
                    User = userName,
                    Range = new Norvivio.Bl.Primitive.TimeRange {BeginTime = timestampMilliseconds, EndTime = timestampMilliseconds},
                    Message = comment
                };
            }

            // The same nowDateTime is used for the state and for the bookmark, so both carry one
            // instant; the local time is converted to a UTC timestamp.
            alert.Update(new AlertState
            {
                Guid = Guid.NewGuid().ToString(),
                AlertId = alertIdStr,
                State = AlertState.Types.EState.Closed,
                Severity = severity,
                Timestamp = nowDateTime.ToUtcTimestamp(),
                IsClientTime = true,
                ReviewerType = AlertState.Types.EReviewerType.User,
                Reviewer = userName
            });
            // The Closed state makes the alert fail Live's !Closed filter, so it leaves Live and
            // OrderedByTime while it stays in All.
            alertManager.AddOrUpdateAlert(alert);

            var root = _roots.GetRoot(alert.Domain);
            var r = await root.Grpc.ExecuteAsync<LogicService.LogicServiceClient, CompleteAlertReviewResponse>(
                    client => client.CompleteAlertReviewAsync(
                        new CompleteAlertReviewRequest
                        {
                            CameraAp = alert.CameraName,
                            AlertId = alertIdStr,
                            Severity = severity,
                            Bookmark = bookmark
                        },
                        deadline: root.DeadlineService.Deadline(client, EServiceOpertions.GrpcServiceRequest)))
                .ConfigureAwait(false);
            if (!r.Result)
                Log.Warn($"Alert {alertId} can't review complete");
            return r.Result;
        }

        /// <inheritdoc />
        public async Task<bool> CancelAlertReviewAsync(Guid alertId, CancellationToken token = default(CancellationToken))
        {
            if (!tryGetAlert(alertId, out var alert) ||
                !tryGetAlertManager(alert.Domain, out var alertManager))
                return false;

            Log.Info($"Cancel alert review. Alert: {alertId}");
            var alertIdStr = alert.Id.ToString();
            // Returns the alert to Pending with no reviewer, locally and before the server call,
            // clearing what beginAlertReviewAsync set.
            alert.Update(new AlertState
            {
                Guid = Guid.NewGuid().ToString(),
                AlertId = alertIdStr,
                State = AlertState.Types.EState.Pending,
                Timestamp = DateTimeExtensions.NowUtcTimestamp(),
                IsClientTime = true,
                ReviewerType = AlertState.Types.EReviewerType.Unspecified,
                Reviewer = ""
            });
            alertManager.AddOrUpdateAlert(alert);

            var root = _roots.GetRoot(alert.Domain);
            var r = await root.Grpc
                .ExecuteAsync<LogicService.LogicServiceClient, CancelAlertReviewResponse>(client =>
                        client.CancelAlertReviewAsync(new CancelAlertReviewRequest {AlertId = alertIdStr,
                            CameraAp = alert.CameraName},
                            deadline: root.DeadlineService.Deadline(client, EServiceOpertions.GrpcServiceRequest),
                            cancellationToken: token))
                .ConfigureAwait(false);
            if (!r.Result)
                Log.Warn($"Alert {alertId} can't cancel");
            return r.Result;
        }

        /// <inheritdoc />
        public async Task<bool> ContinueAlertReviewAsync(Guid alertId)
        {
            // Does not update the local state; only the server request is sent. Any exception,
            // including a cancelled RPC, is logged and gives false.
            if (!tryGetAlert(alertId, out var alert))
                return false;

            Log.Info($"Continue alert review {alertId}");
            try
            {
                var root = _roots.GetRoot(alert.Domain);

                var r = await root.Grpc.ExecuteAsync<LogicService.LogicServiceClient, ContinueAlertReviewResponse>(
                        client =>
                            client.ContinueAlertReviewAsync(
                                new ContinueAlertReviewRequest {AlertId = alertId.ToString(), CameraAp = alert.CameraName,},
                                deadline: root.DeadlineService.Deadline(client, EServiceOpertions.GrpcServiceRequest)))
                    .ConfigureAwait(false);
                if (!r.Result)
                    Log.Warn($"Alert {alertId} can't confirm review");

                return r.Result;
            }
            catch (Exception ex)
            {
                onError(ex, $"Alert {alertId}");
            }

            return false;
        }

        public void Dispose()
        {
            _cleanUp.Dispose();
        }

        /// <summary>
        /// SubscribeMany runs the factory once for each root added and disposes its result when
        /// that root is removed or when the whole subscription is disposed. The try/catch only
        /// covers failures thrown while the subscription is set up, not errors that reach the
        /// stream later.
        /// </summary>
        private void subscribeToRoots()
        {
            try
            {
                _rootSubscription = _roots.Roots.Connect()
                    .SubscribeMany(root =>
                    {
                        Log.Debug("Create domain alerts manager for " + root.DomainName);

                        IDomainAlertManager alertManager = new DomainAlertManager(this, root);
                        // The indexer overwrites, so a second root with the same DomainName
                        // replaces the first manager in the dictionary.
                        _domainAlertManagers[root.DomainName] = alertManager;

                        // matchToCurrentUser is a per-alert filter, so alerts the current user may
                        // not see never reach _alerts. Each change set is cloned into _alerts
                        // inside one Edit, so adds, updates and removes from a domain reach All as
                        // a single change set.
                        var subscribeToAlertManager = alertManager.Connect(alert => matchToCurrentUser(alert, root))
                            .Subscribe(changes => _alerts.Edit(updater =>
                            {
                                Log.Debug(
                                    $"Active alerts from domain '{root.DomainName}' are updated in alert manager. (changes: {changes.Count})");
                                updater.Clone(changes);
                            }));

                        // Disposing this stops the copy into _alerts first, then removes the
                        // domain manager from the dictionary and disposes it. Alerts already
                        // copied into _alerts are not removed here.
                        return new CompositeDisposable(
                            subscribeToAlertManager,
                            Disposable.Create(() =>
                            {
                                Log.Debug("Dispose domain alerts manager for " + root.DomainName);
                                if (_domainAlertManagers.TryRemove(root.DomainName, out var d))
                                    d.Dispose();
                            })
                        );
                    })
                    .Subscribe();
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.StatusCode != Grpc.Core.StatusCode.Cancelled)
                    onError(ex);
            }
            catch (Exception ex)
            {
                onError(ex);
            }
        }

        /// <summary>
        /// An alert with no UserRoles is visible to everyone. Otherwise the current user's role
        /// Sids, as strings, are checked against the alert's roles with IsIntersectWith; for
        /// example, alert roles {"A"} against user roles {"A","B"} passes. A null current user or
        /// no roles gives false, and any exception is logged and hides the alert.
        /// </summary>
        private bool matchToCurrentUser(IAlert alert, IRootContainer root)
        {
            try
            {
                var state = alert.State;
                if (!state.UserRoles.Any())
                    return true;

                var roles = root.SecurityManager.CurrentUser?.Roles.Select(r => r.Sid.ToString()).ToArray();
                return !roles.IsNullOrEmpty() &&
                       state.UserRoles.IsIntersectWith(roles);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Central error log for the gRPC and subscription failures; additional names the camera or
        /// alert involved.
        /// </summary>
        private static void onError(Exception error, string additional = "")
        {
            Log.Error(error, "Alerts processing failed. " + additional);
        }
    }
}
