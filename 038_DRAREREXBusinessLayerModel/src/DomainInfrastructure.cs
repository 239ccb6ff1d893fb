/*
 * Keeps a root collection connected to one or more domain hosts, each wrapped in a root container.
 * The base strategy tries its roots in order on ConnectAsync and promotes the one that succeeds to
 * MainRoot. It also tracks connected roots in a shared alive list by subscribing to each root's
 * ConnectedChanged stream. The single-root strategy builds a fixed list of roots from the given
 * nodes. The cross-system strategy mirrors an observable node list, retries each root after its
 * own random delay, and picks a new main root when the current one is no longer alive.
 * Subscriptions, roots and tokens are released through the Cleanup composite on Dispose.
 */
using Norvivio.Bl.Domain;
using Norvivio.Bl.Groups;
using DynamicData;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Shared connection logic for both strategies; derived classes supply Roots, which sets the
    /// order in which ConnectAsync tries hosts.
    /// </summary>
    abstract class BaseRootConnectionStrategy<T> : IRootConnectionStrategy
        where T : IBaseRootContainer
    {
        private readonly BaseRootCollection<T> _rootCollection;
        private readonly CancellationDisposable _connectionToken = new CancellationDisposable();
        protected readonly CompositeDisposable Cleanup = new CompositeDisposable();

        /// <summary>
        /// Roots currently reported as connected. It may be passed in so it is shared with the
        /// caller; otherwise a private list is created.
        /// </summary>
        protected readonly EnumerableSourceList<T> AliveRoots;

        protected BaseRootConnectionStrategy(BaseRootCollection<T> rootCollection, EnumerableSourceList<T> aliveRoots)
        {
            _rootCollection = rootCollection;
            AliveRoots = aliveRoots ?? new EnumerableSourceList<T>();
            Cleanup.Add(_connectionToken);
        }

        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Tries each root in Roots order and returns the first successful authentication result.
        /// AccessDeniedException and OperationCanceledException end the loop at once and propagate,
        /// while any other failure is remembered and the next root is tried. If every root fails,
        /// the last failure is rethrown; with no roots at all a bare Exception is thrown. Example:
        /// with roots A, B and C, if A fails with a timeout and B succeeds, B becomes MainRoot and
        /// its result is returned without trying C.
        /// </summary>
        public async Task<AuthenticationResult> ConnectAsync()
        {
            using var roots = Roots.GetEnumerator();
            Exception lastError = null;

            while (roots.MoveNext())
            {
                var root = roots.Current;
                try
                {
                    var result = await _rootCollection.ConnectAsync(root);

                    // Assigns only when the winner differs, so an unchanged main root is not set
                    // again.
                    if (!Equals(root, _rootCollection.MainRoot))
                        _rootCollection.MainRoot = root;

                    return result;
                }
                catch (Exception exception) when (exception is not (AccessDeniedException or OperationCanceledException))
                {
                    lastError = exception;
                }
            }

            throw lastError ?? new Exception();
        }

        protected abstract IEnumerable<T> Roots { get; }

        /// <summary>
        /// Cleanup is disposed first so the root subscriptions stop before the alive list is
        /// emptied.
        /// </summary>
        public virtual void Dispose()
        {
            Cleanup.Dispose();
            AliveRoots.Clear();
        }

        /// <summary>
        /// Hooks one root into the alive-list bookkeeping; the returned subscription must be kept,
        /// and both strategies add it to Cleanup. A service root, or any root when no main root
        /// exists yet, becomes MainRoot immediately.
        /// </summary>
        protected IDisposable SubscribeToRoot(T root)
        {
            if (root.IsService || _rootCollection.MainRoot == null)
                _rootCollection.MainRoot = root;

            return root.ConnectedChanged.Subscribe(
                connected =>
                {
                    // A connected event adds the root to AliveRoots. A disconnect removes it only
                    // once the domain itself is no longer alive, so a drop while the domain is
                    // still alive leaves the root listed.
                    if (connected)
                    {
                        Log.Trace($"Add host '{root.ConnectionNode.QualifiedNodeName}");
                        AliveRoots.Add(root);
                    }
                    else if (!root.IsDomainAlive)
                        DRAREREX.Framework.Utility.CallHelper.AsyncInvoke(() =>
                        {
                            Log.Trace($"Disconnect domain host '{root.ConnectionNode.QualifiedNodeName}");
                            // Remove returns false when the root was already taken out, which
                            // keeps Disconnect and OnConnectionBroken from running twice for one
                            // root.
                            if (AliveRoots.Remove(root))
                            {
                                root.Disconnect();
                                OnConnectionBroken(root);
                            }
                        });

                    // Runs for every value, connected or not, after the bookkeeping above has been
                    // started.
                    OnConnectionChanged(root, connected);
                },
                exception => Log.Error(exception));
        }

        protected virtual void OnConnectionBroken(T root)
        {
            _rootCollection.RaiseConnectionBroken();
        }

        protected virtual void OnConnectionChanged(T root, bool connected)
        {
        }

        /// <summary>
        /// Disposes the root on the default scheduler after its first false ConnectedChanged value,
        /// so disposal waits until the root reports the disconnect.
        /// </summary>
        protected void DestroyRoot(T root)
        {
            Log.Trace($"DestroyRoot '{root.ConnectionNode.QualifiedNodeName}");

            CallHelper.AsyncInvoke(() => root.ConnectedChanged
                .FirstAsync(v => !v)
                .ObserveOn(Scheduler.Default)
                .Subscribe(_ => root.Dispose(), error => Log.Error(error)));
        }
    }

    /// <summary>
    /// Strategy over a fixed set of nodes: roots are created once, and ConnectAsync tries them in
    /// node order.
    /// </summary>
    class SingleRootConnectionStrategy<T> : BaseRootConnectionStrategy<T> where T : IBaseRootContainer
    {
        private readonly List<T> _roots;

        public SingleRootConnectionStrategy(BaseRootCollection<T> rootCollection, 
            IEnumerable<ConnectionNode> nodes, 
            EnumerableSourceList<T> aliveRoots = null) :
            base(rootCollection, aliveRoots)
        {
            // ToList runs the Select at once, so every root is created and subscribed during
            // construction rather than on each enumeration of Roots.
            _roots = nodes.Select(node =>
            {
                var root = rootCollection.CreateRootContainer(node);
                Cleanup.Add(SubscribeToRoot(root));
                // Disposed with the strategy, as the cross-system strategy's roots are: DestroyRoot waits for a
                // disconnection that a root still connected at log-off never reports.
                Cleanup.Add(root);
                return root;
            }).ToList();

            // Clearing the list means a ConnectAsync after disposal finds no roots and throws.
            Cleanup.Add(Disposable.Create(() =>
            {
                _roots.ForEach(DestroyRoot);
                _roots.Clear();
            }));
        }

        protected override IEnumerable<T> Roots => _roots;
    }

    /// <summary>
    /// Strategy for several domain hosts at once, kept in step with an observable node list. Each
    /// root connects independently, and the main root is chosen again from the alive roots when
    /// needed.
    /// </summary>
    class CrossSystemConnectionStrategy : BaseRootConnectionStrategy<IRootContainer>
    {
        private readonly EnumerableSourceList<IRootContainer> _roots;
        private readonly EnumerableSourceList<IRootContainer> _aliveRoots;
        private readonly RootCollection _rootCollection;
        private readonly ConcurrentTaskScheduler _taskScheduler;
        /// <summary>
        /// Delay bounds in milliseconds for retrying an online host; Random.Next returns a value
        /// from 1000 up to 4999.
        /// </summary>
        private readonly Pair<int, int> _reconnectTimeoutRange = new Pair<int, int>(1000, 5000);
        /// <summary>
        /// Longer bounds, 30000 to 59999 ms, used while the node reports itself offline.
        /// </summary>
        private readonly Pair<int, int> _reconnectOfflineTimeoutRange = new Pair<int, int>(30000, 60000);
        private readonly Random _rnd = new Random();
        private readonly CancellationDisposable _connectionToken = new CancellationDisposable();

        public CrossSystemConnectionStrategy(RootCollection rootCollection, IObservableList<ConnectionNode> nodes, EnumerableSourceList<IRootContainer> aliveRoots)
            : base(rootCollection, aliveRoots)
        {
            _rootCollection = rootCollection;
            _aliveRoots = aliveRoots;
            _roots = new EnumerableSourceList<IRootContainer>();
            Cleanup.Add(_connectionToken);
            // Changes to the node list are mirrored into _roots by updateRoots.
            Cleanup.Add(nodes.Connect().Subscribe(updateRoots));
            // Removing a root from _roots destroys it. Each root in the list holds a
            // SubscribeToRoot subscription, which SubscribeMany disposes when the root leaves.
            Cleanup.Add(_roots.Connect()
                .OnItemRemoved(DestroyRoot)
                .SubscribeMany(SubscribeToRoot)
                .Subscribe());
            // On any change to the alive list, the main root is kept while its domain is alive;
            // otherwise a new one is selected.
            Cleanup.Add(_aliveRoots.Connect().Subscribe(_ =>
            {
                if (_rootCollection.MainRoot.IsDomainAlive)
                    return;

                selectMainRoot();
            }));

            // Example: with 8 processors and 2 roots, Min(8, Max(4, 2)) gives 4 threads; with 8
            // processors and 20 roots it gives 8.
            var taskSchedulerConcurrency = Math.Min(Environment.ProcessorCount, Math.Max(4, _roots.Count));
            Log.Info($"Run task scheduler in {taskSchedulerConcurrency} threads");
            _taskScheduler = new ConcurrentTaskScheduler(taskSchedulerConcurrency);
        }

        protected override IEnumerable<IRootContainer> Roots => _roots;

        /// <summary>
        /// Starts an attempt on the scheduler for each root without a connection. reconnectAsync
        /// reschedules itself while Connection stays null, so each such root keeps retrying until
        /// it connects, the root is disposed, or the strategy's token is disposed.
        /// </summary>
        public void ConnectMultiDomain()
        {
            var neededToConnect = _roots.Where(r => r.Connection == null).ToList();
            if (neededToConnect.Count > 0)
                Log.Info($"Scheduling {neededToConnect.Count} more servers to connect");

            foreach (var root in neededToConnect)
                CallHelper.AsyncInvoke(() => reconnectAsync(root), _connectionToken.Token, _taskScheduler).ConfigureAwait(false);
        }

        /// <summary>
        /// Base disposal has already disposed the roots added to Cleanup and ended the _roots
        /// subscriptions, so this only empties the list.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _roots.Clear();
        }

        /// <summary>
        /// Applies a DynamicData change set to _roots inside one Edit, so subscribers see a single
        /// batch. Only AddRange, Replace, Remove and RemoveRange are handled; other reasons are
        /// ignored.
        /// </summary>
        private void updateRoots(IChangeSet<ConnectionNode> connectionNodes)
        {
            _roots.Edit(innerList =>
            {
                foreach (var change in connectionNodes)
                {
                    switch (change.Reason)
                    {
                        case ListChangeReason.AddRange:
                            // Each new node gets a root that Cleanup owns and that is queued for a
                            // delayed first connection attempt.
                            var toAdd = change.Range.Select(_rootCollection.CreateRootContainer).ToList();
                            toAdd.ForEach(r =>
                            {
                                Cleanup.Add(r);
                                scheduleReconnect(r);
                            });
                            innerList.AddRange(toAdd);
                            break;

                        case ListChangeReason.Replace:
                            // Replace keeps the existing root and copies only the cloud status and
                            // credential onto its node. This happens only when both the old and
                            // the new node carry cloud data.
                            var replacingRoot = innerList[change.Item.CurrentIndex];
                            if (replacingRoot.ConnectionNode.CloudConnectionData != null &&
                                change.Item.Current.CloudConnectionData != null)
                            {
                                // Do not re-create object, because it is used elsewhere.
                                var domainWentOffline = replacingRoot.ConnectionNode.IsOnline && !change.Item.Current.IsOnline;

                                replacingRoot.ConnectionNode.CloudConnectionData.Status =
                                    change.Item.Current.CloudConnectionData.Status;
                                var cloudCredential = change.Item.Current.CloudConnectionData.CloudCredential;
                                replacingRoot.ConnectionNode.CloudConnectionData.CloudCredential =
                                    cloudCredential;

                                if (replacingRoot.Connection != null)
                                {
                                    // The token is cleared first and then set to a fresh
                                    // X-Cloud-Auth entry that carries the new access token; the
                                    // live connection also receives the updated cloud data.
                                    replacingRoot.Connection.AuthToken = null;
                                    replacingRoot.Connection.AuthToken = new Metadata.Entry("X-Cloud-Auth",
                                        cloudCredential.AccessToken);
                                    replacingRoot.Connection.SetCloudConnectionData(replacingRoot.ConnectionNode
                                        .CloudConnectionData);
                                }

                                // Only a change from online to offline breaks the connection. The
                                // broken root then goes through OnConnectionBroken and is queued
                                // for reconnection.
                                if (domainWentOffline)
                                {
                                    // Restart connection if domain went offline.
                                    Log.Error($"[{replacingRoot.ConnectionNode.QualifiedNodeName}] Domain status changed to offline.");
                                    replacingRoot.BreakConnection();
                                }
                            }

                            break;

                        case ListChangeReason.Remove:
                            // The index from the node change is used directly because _roots holds
                            // one root per node, in node order.
                            innerList.RemoveAt(change.Item.CurrentIndex);
                            break;

                        case ListChangeReason.RemoveRange:
                            innerList.RemoveRange(change.Range.Index, change.Range.Count);
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Fire-and-forget: waits a random delay, then runs reconnectAsync on the task scheduler.
        /// Exceptions are caught here because async void cannot return them to a caller. Nothing is
        /// scheduled once the strategy's token or the root is disposed.
        /// </summary>
        private async void scheduleReconnect(IRootContainer root)
        {
            if (_connectionToken.IsDisposed || root.IsDisposed || _taskScheduler == null)
                return;

            // Example: an online node waits 1000–4999 ms, an offline one 30000–59999 ms.
            var timeout = getReconnectTimeout(root);

            try
            {
                await CallHelper.Delay(timeout, async () =>
                    {
                        Log.Debug($"Try reconnect to domain host '{root.ConnectionNode.QualifiedNodeName}' after {timeout}ms");
                        await reconnectAsync(root).ConfigureAwait(false);
                    }, _connectionToken.Token, _taskScheduler)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException) { }
            catch (Exception exception)
            {
                // Skip logging exceptions because they are harmless.
                if (exception is RpcException { StatusCode: StatusCode.Cancelled })
                    return;

                Log.Error(exception, $"Exception trying reconnect to domain host '{root.ConnectionNode?.QualifiedNodeName}'");
            }
        }

        /// <summary>
        /// Makes one attempt for a root, skipping offline nodes without trying. If the attempt
        /// fails or is skipped and Connection is still null, scheduleReconnect queues another,
        /// forming a retry loop.
        /// </summary>
        private async Task reconnectAsync(IRootContainer root)
        {
            if (root.IsDisposed)
                return;

            if (!root.ConnectionNode.IsOnline)
            {
                Log.Info($"Domain host '{root.ConnectionNode.QualifiedNodeName}' is offline. Attempt of reconnect is skipped.");
            }
            else
            {
                try
                {
                    await _rootCollection.ConnectAsync(root);
                }
                catch (Exception exception)
                {
                    Log.Error($"Failed to connect to '{root.ConnectionNode.QualifiedNodeName}': {exception.Message}");
                }
            }

            if (root.Connection == null)
                scheduleReconnect(root);
        }

        /// <summary>
        /// Stable connections come first, ordered by fewest cloud issues, and among them a service
        /// root wins over the first entry. With no stable root, the alive root with the fewest
        /// cloud issues is chosen; with no alive roots, MainRoot is left unchanged. Example: stable
        /// A with 0 issues and stable service root B with 2 issues gives B.
        /// </summary>
        private void selectMainRoot()
        {
            var stableAlive = _aliveRoots.Where(r => !r.Connection.UnstableConnection)
                .OrderBy(r => r.Connection.CloudIssueCount)
                .ThenByDescending(r => r.IsService)
                .ToList();

            IRootContainer mainRoot;
            if (!stableAlive.Any())
                mainRoot = _aliveRoots.OrderBy(r => r.Connection.CloudIssueCount).FirstOrDefault();
            else
                mainRoot = stableAlive.FirstOrDefault(r => r.IsService) ?? stableAlive.First();

            if (mainRoot != null)
                _rootCollection.MainRoot = mainRoot;
        }
        
        /// <summary>
        /// Every broken root is queued for reconnection before the alive check below.
        /// </summary>
        protected override void OnConnectionBroken(IRootContainer root)
        {
            scheduleReconnect(root);

            // Don't raise broken connection event if other servers are connected
            if (Roots.Any(r => r.IsDomainAlive))
                return;

            _rootCollection.RaiseConnectionBroken();
        }

        /// <summary>
        /// When the main root drops and its connection is marked unstable, a new main root is
        /// selected asynchronously.
        /// </summary>
        protected override void OnConnectionChanged(IRootContainer root, bool connected)
        {
            if (!connected && 
                root.Equals(_rootCollection.MainRoot) && 
                root.Connection is { UnstableConnection: true })
            {
                CallHelper.AsyncInvoke(selectMainRoot, false);
            }
        }

        private int getReconnectTimeout(IRootContainer root)
        {
            return root.ConnectionNode.IsOnline 
                ? _rnd.Next(_reconnectTimeoutRange.First, _reconnectTimeoutRange.Second)
                : _rnd.Next(_reconnectOfflineTimeoutRange.First, _reconnectOfflineTimeoutRange.Second);
        }
    }
}
