/*
 * Keeps a live cache of NGP nodes found on the network, keyed by host name, by polling a native
 * querier from CorbaHelpers.dll. Adding the first handler to DiscoverHostsUpdated starts a
 * reactive loop that runs discoverNodesAsync, waits an adaptive interval and repeats, and Refresh
 * can trigger extra passes. Removing the last handler stops the loop and destroys the native
 * querier. Each pass reads the native result strings under _querierLock and parses them into
 * ConnectionNode values. When that set differs from the cache, the pass rewrites the cache in one
 * edit and raises the event, and Watch lets callers follow one host's entry as the cache changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System.Reactive.Subjects;
using System.IO;
using System.Reactive.Linq;
using System.Reactive;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Сервис подключений NGP серверов, обнаруженных в сети
    /// </summary>
    public sealed class HostNamesList : IHostNamesList, IDisposable
    {
        /// <summary>
        /// Poll delay after a pass that found changes or nothing, and also the step by which the
        /// delay grows after each unchanged pass.
        /// </summary>
        private const int SHORT_TIMEOUT_MS = 500;
        /// <summary>
        /// Upper bound for the delay: from 500 ms, unchanged passes give 1000, 1500 and so on,
        /// reaching 5000 after nine of them and staying there.
        /// </summary>
        private const int LONG_TIMEOUT_MS = 5000;

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<HostNamesList>();
        /// <summary>
        /// Holds one entry per host name, so a later node with the same HostName replaces the
        /// earlier one.
        /// </summary>
        private readonly SourceCache<ConnectionNode, string> _connectionNodes;
        private bool _isDisposed = false;
        /// <summary>
        /// Non-null while polling runs; startDiscover checks it so a second loop is never started.
        /// </summary>
        private IDisposable? _discoverSubscription;

        #region Unmanaged implementation

        /// <summary>
        /// Creates the native querier handle; a zero result means creation failed, and each pass
        /// then returns false until a later attempt succeeds.
        /// </summary>
        [DllImport("CorbaHelpers.dll",
          EntryPoint = "Querier_Create2",
          CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr Querier_Create2(
          [MarshalAs(UnmanagedType.LPWStr)] string logfilePathUtf16,
          int logLevel);

        /// <summary>
        /// Starts the node query on a new querier; createQuerier calls it once right after
        /// creation, and later passes only read results.
        /// </summary>
        [DllImport("CorbaHelpers.dll",
          EntryPoint = "Querier_Query_Ngp_Nodes",
          CallingConvention = CallingConvention.Cdecl)]
        private static extern int Querier_Query_Ngp_Nodes(IntPtr querier);

        /// <summary>
        /// Returns a native array of count string pointers, which must be handed back to
        /// Querier_FreeResults with the same count.
        /// </summary>
        [DllImport("CorbaHelpers.dll",
          EntryPoint = "Querier_GetResults",
          CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr Querier_GetResults(IntPtr querier, out int count);

        [DllImport("CorbaHelpers.dll",
          EntryPoint = "Querier_FreeResults",
          CallingConvention = CallingConvention.Cdecl)]
        private static extern void Querier_FreeResults(IntPtr results, int count);

        /// <summary>
        /// Called only from stopDiscover, under _querierLock, after which the handle is reset to
        /// zero.
        /// </summary>
        [DllImport("CorbaHelpers.dll",
          EntryPoint = "Querier_Destroy",
          CallingConvention = CallingConvention.Cdecl)]
        private static extern void Querier_Destroy(IntPtr querier);

        #endregion

    /// <summary>
    /// Backing field of the public event; it becoming null is what stops discovery.
    /// </summary>
    private event EventHandler _discoverHostsUpdated;
        private IntPtr _querier = IntPtr.Zero;
        /// <summary>
        /// Serialises native calls on _querier between pool-thread passes and stopDiscover, so the
        /// handle is not destroyed while results are being read.
        /// </summary>
        private readonly object _querierLock = new object();
        /// <summary>
        /// Each value pushed here runs one extra discovery pass beside the timed loop.
        /// </summary>
        private readonly Subject<Unit> _manualRefresh = new Subject<Unit>();
        /// <summary>
        /// Current wait between timed passes, reset to the short value whenever discovery starts.
        /// </summary>
        private int _currentInterval = SHORT_TIMEOUT_MS;

        /// <summary>
        /// Makes HostNamesList
        /// </summary>
        public HostNamesList()
        {
            _connectionNodes = new SourceCache<ConnectionNode, string>(s => s.HostName);
        }

        /// <summary>
        /// Список нод
        /// </summary>
        public IEnumerable<ConnectionNode> ConnectionNodes
        {
          get { return _connectionNodes.Items; }
        }

        /// <summary>
        /// Возникает при обновлении списка узлов.
        /// </summary>
        public event EventHandler? DiscoverHostsUpdated
        {
            add
            {
                _discoverHostsUpdated += value;
                // Every added handler calls startDiscover, which returns at once when a loop is
                // already running.
                startDiscover();
            }
            remove
            {
                _discoverHostsUpdated -= value;
                // Discovery stops only once the last handler is gone.
                if (_discoverHostsUpdated == null)
                    stopDiscover();
            }
        }

        /// <summary>
        /// Make refresh
        /// </summary>
        public void Refresh()
        {
            // Has an effect only while discovery runs, since the subject is subscribed only inside
            // the startDiscover pipeline.
            _manualRefresh.OnNext(Unit.Default);
        }

        /// <summary>
        /// Watch hostname
        /// </summary>
        public IObservable<ConnectionNode?> Watch(string hostname)
        {
            return _connectionNodes.WatchValue(hostname);
        }

        /// <summary>
        /// Запускает опрос хостов в сети
        /// </summary>
        private void startDiscover()
        {
            if (_discoverSubscription != null)
            return;

            Log.Info("Start discover nodes");
            _currentInterval = SHORT_TIMEOUT_MS;

            // The timed branch starts its timer only after a pass finishes, so timed passes never
            // overlap each other, but Refresh passes run independently and can overlap them, which
            // is why native access goes through _querierLock. Select(_ => 0L) gives the manual
            // branch the same long element type as Timer so the two can be merged. RetryWhen logs
            // each error and resubscribes instead of ending the loop.
            _discoverSubscription = Observable
                .Merge(
                    // Основной цикл с адаптивным таймаутом
                    Observable.Defer(() =>
                        Observable
                            .Repeat(
                                Observable
                                    .FromAsync(discoverNodesAsync)
                                    .Do(changed =>
                                    {
                                        // Адаптивная логика таймаута
                                        _currentInterval = changed || _connectionNodes.Count == 0
                                            ? SHORT_TIMEOUT_MS
                                            : Math.Min(_currentInterval + SHORT_TIMEOUT_MS, LONG_TIMEOUT_MS);
                                    })
                                    .SelectMany(_ => Observable.Timer(TimeSpan.FromMilliseconds(_currentInterval)))
                            )
                    ),
                    // Ручное обновление
                    _manualRefresh
                        .SelectMany(_ => Observable
                            .FromAsync(discoverNodesAsync)
                            .Select(_ => 0L)) // Пустое событие таймера
                )
                .RetryWhen(errors =>
                    errors
                        .Do(ex => Log.Error(ex, "Error in discover nodes loop, retrying..."))
                )
                .Subscribe();
        }

        /// <summary>
        /// Останавливает опрос хостов в сети
        /// </summary>
        private void stopDiscover()
        {
            // The loop is ended before the querier is destroyed, and a pass waiting on the lock
            // then sees a zero handle and returns false.
            _discoverSubscription?.Dispose();
            _discoverSubscription = null;

            lock (_querierLock)
            {
                if (IntPtr.Zero != _querier)
                    Querier_Destroy(_querier);
                // Zeroing the handle lets a later startDiscover create a fresh querier on its
                // first pass.
                _querier = IntPtr.Zero;
            }
            Log.Info("Stop discover nodes");
        }

        /// <summary>
        /// Makes query for discover nodes
        /// </summary>
        private async Task<bool> discoverNodesAsync(CancellationToken token = default)
        {
            try
            {
                // The querier is created lazily on the first pass after discovery starts.
                if (IntPtr.Zero == _querier)
                    createQuerier();

                // If creation failed the pass returns false; with an empty cache the next timed
                // try then comes after the short delay.
                if (IntPtr.Zero == _querier)
                    return false;

                // Native calls run on a pool thread, and the token from FromAsync is checked
                // between steps so a stopped subscription returns false without touching the
                // cache.
                return await Task.Run(() =>
                {
                  lock (_querierLock)
                  {
                    if (token.IsCancellationRequested || IntPtr.Zero == _querier)
                        return false;

                    var unmanagedStrArray = Querier_GetResults(_querier, out var strCount);
                    try
                    {
                        if (token.IsCancellationRequested)
                            return false;

                        convert(unmanagedStrArray, strCount, out var array);
                        // Lines that fail to parse become null and are dropped.
                        var list = array.Select(parse).Where(n => null != n).ToList();
                        var changed = nodesChanged(list);

                        if (token.IsCancellationRequested)
                            return false;

                        if (changed)
                        {
                            list.ForEach(node =>
                            {
                                Log.Trace(string.Format(
                                    "AddOrUpdate node with params" +
                                    " url: {0}, node: {1}, port: {2}, isService: {3}, isCloud: {4}, isOnline: {5}",
                                    node.ResolveUrl(), node.QualifiedNodeName, node.Port,
                                    node.IsService, node.ConnectToCloud, node.IsOnline));
                            });

                            // Nodes missing from the new list are removed, then the rest are
                            // added or replaced, in one edit so subscribers get one change set.
                            _connectionNodes.Edit(updater =>
                            {
                                // ToList snapshots the keys to remove before the updater changes
                                // them.
                                updater.RemoveKeys(updater.Keys.Except(list.Select(n => n.HostName)).ToList());
                                updater.AddOrUpdate(list);
                            });

                            // The event is raised only after the cache edit, so handlers reading
                            // ConnectionNodes see the new set.
                            CallHelper.AsyncCall(this, _discoverHostsUpdated);
                        }

                        // An empty native result also counts as changed, so strCount 0 returns
                        // true and keeps polling at 500 ms while no node answers.
                        return changed || strCount == 0;
                    }
                    finally
                    {
                        // The results are freed on every exit path, including the cancellation
                        // returns, whenever the array pointer is non-zero.
                        if (unmanagedStrArray != IntPtr.Zero)
                            Querier_FreeResults(unmanagedStrArray, strCount);
                    }
                  }
                }, token);
            }
            catch (Exception ex)
            {
                // Any failure, native or managed, ends the pass with false.
                Log.Error(ex , "");
                return false;
            }
        }

        /// <summary>
        /// Creates Querier
        /// </summary>
        private void createQuerier()
        {
            _querier = Querier_Create2(getQuerierLogPath(), Log.CurrentLogLevel.ToCorbaInt());
            if (IntPtr.Zero != _querier)
                Querier_Query_Ngp_Nodes(_querier);
        }

        private static string getQuerierLogPath()
        {
            string logFilename = string.Empty;
            IApplicationEnvironment? applicationEnvironmentService =
                DependencyInjector.ServiceLocator.GetInstanceOrDefault<IApplicationEnvironment>();
            if (!string.IsNullOrEmpty(applicationEnvironmentService?.ApplicationSuffix))
                logFilename = applicationEnvironmentService.ApplicationSuffix;

            // With the suffix "Two" the file is MdnsQuerierTwo.log; with no service or an empty
            // suffix it is MdnsQuerier.log, both in Log.CurrentLogDirectory.
            return Path.Combine(Log.CurrentLogDirectory, $"MdnsQuerier{logFilename}" + ".log");
        }

        private static void convert(IntPtr unmanagedStrArray, int strCount, out string[] result)
        {
            // The result always has strCount entries; with a zero array pointer they stay null.
            result = new string[strCount];
            if (strCount == 0 || unmanagedStrArray == IntPtr.Zero)
                return;

            var unmanagedArray = new IntPtr[strCount];
            // The native block is an array of string pointers: the pointers are copied first, then
            // each is read as an ANSI string.
            Marshal.Copy(unmanagedStrArray, unmanagedArray, 0, strCount);
            for (var i = 0; i < strCount; i++)
                result[i] = Marshal.PtrToStringAnsi(unmanagedArray[i]);
        }

        private static ConnectionNode? parse(string txt)
        {
            string? nodeName = null, endpointsBl = null, endpoints = null, domain = null;
            try
            {
                // Each result is whitespace-separated key=value pairs: "node=a bl-endpoints=b
                // domain=d" yields node a with BL endpoint b and domain d. Unknown keys are
                // ignored, and a value keeps only the text before any second '='. A known key with
                // no '=' throws, and the exception is logged and stops reading the rest, keeping
                // the fields found earlier.
                foreach (var part in txt.Split())
                {
                    var kv = part.Split(new[] { '=' });
                    switch (kv[0])
                    {
                        case "node":
                            nodeName = kv[1];
                            break;
                        case "domain":
                            domain = kv[1];
                            break;
                        case "bl-endpoints":
                            endpointsBl = kv[1];
                            break;
                        case "endpoints":
                            endpoints = kv[1];
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot parse node endpoints.");
            }

            // node and bl-endpoints are required; domain and endpoints may stay null.
            if (string.IsNullOrEmpty(nodeName) || string.IsNullOrEmpty(endpointsBl))
                return null;

            // Аутентификация не ожидается, будет установлена позже, ретранслируется от домена.
            return new ConnectionNode(nodeName, endpointsBl, 0) { Domain = domain, CorbaEndpoints = endpoints };
        }

        private bool nodesChanged(IList<ConnectionNode> y)
        {
            // A change is any count difference, a cached host missing from y, or a failed
            // EqualsCollection between the cached items and y.
            return _connectionNodes.Count != y.Count ||
                _connectionNodes.Keys.Except(y.Select(c => c.HostName)).Any() ||
                !ConnectionNode.EqualsCollection(_connectionNodes.Items, y);
        }

        private void dispose(bool disposing)
        {
            // Runs once; stopDiscover runs on both paths, while the subject and cache are only
            // touched when called from Dispose.
            if (_isDisposed)
                return;

            stopDiscover();
            if (disposing)
            {
                _manualRefresh.Dispose();
                _connectionNodes.Clear();
            }

            _isDisposed = true;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~HostNamesList()
        {
            dispose(false);
        }
    }
}
