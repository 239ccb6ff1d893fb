/*
 * Serves statistic points to subscribers by polling a gRPC statistics service and caching the
 * results per key. A shared five-second timer fetches all keys that currently have a per-key
 * observable, and each Watch call also fetches its own keys once right away. Results pass through
 * a source cache, and subscribers see only added or updated points. Per-key observables are shared
 * and ref-counted; their release action stops that key's hold on the timer and drops the key from
 * both the dictionary and the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Statistics;
using DynamicData;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Contracts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using static Norvivio.Bl.Statistics.StatisticService;
using StatsResponse = Norvivio.Bl.Statistics.StatsResponse;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class StatisticsServiceProxy : IStatisticsServiceProxy
    {
        private readonly IRootContainer _root;
        private readonly IObservable<Unit> _statisticsUpdater;
        private readonly ConcurrentDictionary<StatPointKey, IObservable<StatPoint>> _statPointObservables = new ConcurrentDictionary<StatPointKey, IObservable<StatPoint>>();
        private readonly SourceCache<StatPoint, StatPointKey> _cache = new SourceCache<StatPoint, StatPointKey>(s => s.Key);
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        public StatisticsServiceProxy(IRootContainer root)
        {
            _root = root;

            // Publish and RefCount keep one timer running only while some per-key observable holds
            // a subscription. Concat runs fetches one after another, so a slow request delays the
            // next tick instead of overlapping it.
            _statisticsUpdater = Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(5))
                .Select(_ => Observable.FromAsync(token => updateStatisticsAsync(_statPointObservables.Keys, token)))
                .Concat()
                .Publish()
                .RefCount();
        }

        public IObservable<StatPoint> Watch(params StatPointKey[] keys)
        {
            return Observable.Create<StatPoint>(observer =>
            {
                // This one-off fetch lets new subscribers get values without waiting up to five
                // seconds for the next tick.
                var subscribe = Observable.FromAsync(token => updateStatisticsAsync(keys, token)).Subscribe();
                var statPointSubscribe = 
                    keys.Select(key => _statPointObservables.GetOrAdd(key, addStatPointObservable))
                    .Merge()
                    .SubscribeSafe(observer);
                
                var disposable = new CompositeDisposable { subscribe, statPointSubscribe };
                _cleanup.Add(disposable);

                return Disposable.Create(() =>
                {
                    // The subscription's disposables are released only if the proxy's collection
                    // still holds them, so disposal after the whole proxy was disposed does
                    // nothing extra.
                    if (_cleanup.Remove(disposable))
                    {
                        disposable.Dispose();
                    }
                });
            });
        }

        private IObservable<StatPoint> addStatPointObservable(StatPointKey key)
        {
            // Each key takes its own subscription on the shared timer, so polling keeps going
            // while any key is watched.
            var updaterSubscribe = _statisticsUpdater.Subscribe();

            return new ConnectableObservableWrapper<StatPoint>(
                _cache.Watch(key)
                    .Where(v => v.Reason == ChangeReason.Add || v.Reason == ChangeReason.Update)
                    .Select(v => v.Current)
                    .Publish(),
                () =>
                {
                    updaterSubscribe.Dispose();
                    _statPointObservables.TryRemove(key, out _);
                    _cache.RemoveKey(key);
                })
                .RefCount();
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        private async Task<IList<StatPoint>> getStatisticsAsync(IEnumerable<StatPointKey> keys, CancellationToken token)
        {
            return (await _root.Grpc.ExecuteAsync(
                    (StatisticServiceClient client) => client.GetStatisticsAsync(new StatsRequest { Keys = { keys } }, cancellationToken: token))
                .ConfigureAwait(false)).Stats;
        }

        private async Task updateStatisticsAsync(IEnumerable<StatPointKey> keys, CancellationToken token)
        {
            // While the root is suspended, both the timer ticks and the one-off fetches do nothing
            // and leave the cache as it is.
            if (_root.IsSuspended)
            {
                return;
            }

            try
            {
                var stats = await getStatisticsAsync(keys, token).ConfigureAwait(false);

                var changedStats = stats.Where(s =>
                {
                    // A key that is not in the cache always passes; a cached key passes only when
                    // the cached lookup does not equal the fetched point.
                    var cached = _cache.Lookup(s.Key);
                    if (!cached.HasValue)
                    {
                        return true;
                    }
                    return !cached.Equals(s);
                });

                _cache.AddOrUpdate(changedStats);
            }
            catch (Grpc.Core.RpcException ex)
            {
                // Cancelled calls are expected when a subscription is disposed mid-request, so
                // only other RPC failures are logged.
                if (ex.StatusCode != Grpc.Core.StatusCode.Cancelled)
                {
                    Log.Error(ex, "Getting statistics failed.");
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed rather than rethrown, which keeps the concatenated polling
                // stream from terminating after one failed fetch.
                Log.Error(ex, "Getting statistics failed.");
            }
        }
    }
}
