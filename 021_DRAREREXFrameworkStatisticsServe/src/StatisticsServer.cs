/*
 * Copies points from the shared Stats source into Prometheus metrics and, outside Unix, runs a
 * local Prometheus process that polls them. Start launches a loop thread that sleeps on the sync
 * monitor until Stats.PointAdded pulses it, then flushes Stats and turns each point into a cached
 * counter or gauge. Each Stats.Scrape event queues a task that inserts thread and thread-pool
 * counts back into Stats, so they come out on a later flush. Stop unhooks both events, cancels and
 * pulses the loop so it can exit; Dispose also waits for the loop to finish.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.Statistics;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using Prometheus;
using ThreadState = System.Diagnostics.ThreadState;

namespace DRAREREX.Framework.StatisticsServer
{
    public class StatisticsServer : IDisposable
    {
        public const string ENV_NGP_CLIENT_STATISTICS_ENABLED = "NGP_CLIENT_STATISTICS_ENABLED";
        public const string ENV_NGP_CLIENT_STATISTICS_PORT = "NGP_CLIENT_STATISTICS_PORT";

        private ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<StatisticsServer>();


        /// <summary>
        /// Start writes this text into dataDir with the scrape port put into the target, so the
        /// spawned Prometheus polls the MetricServer that Start opens on that same port.
        /// </summary>
        private const string YML = @"
        global:
          scrape_interval:     15s

        scrape_configs:
          - job_name:       'an_export'
            static_configs:
              - targets: ['127.0.0.1:XXXXX']
        ";

        /// <summary>
        /// Added to every Stats key to form the metric name, so "threads_count" is published as
        /// "an_threads_count".
        /// </summary>
        private const string CLIENT_KEY_PREFIX = "an_";

        private IMetricServer _server;

        private CancellationTokenSource _cancellationToken;
        /// <summary>
        /// Each label set has exactly one key, so threads_count gets the single dimension "state"
        /// and tp_avail_threads_count the single dimension "type".
        /// </summary>
        private readonly Dictionary<string, string> otherThreadsLabel = new Dictionary<string, string>() { { "state", "other" } };
        private readonly Dictionary<string, string> runningThreadsLabel = new Dictionary<string, string>() { { "state", "running" } };
        private readonly Dictionary<string, string> waitingThreadsLabel = new Dictionary<string, string>() { { "state", "waiting" } };
        private readonly Dictionary<string, string> transitionThreadsLabel = new Dictionary<string, string>() { { "state", "transition" } };
        private readonly Dictionary<string, string> threadPoolAvailWorkersLabel = new Dictionary<string, string>() { { "type", "worker" } };
        private readonly Dictionary<string, string> threadPoolAvailIOLabel = new Dictionary<string, string>() { { "type", "io" } };
        /// <summary>
        /// Caches keyed by prefixed name, so Metrics.Create* runs once per key and later points
        /// reuse the metric; the loop thread reads and writes them.
        /// </summary>
        private readonly IDictionary<string, Counter> _counters = new Dictionary<string, Counter>();
        private readonly IDictionary<string, Gauge> _gauges = new Dictionary<string, Gauge>();
        private Task _processDataTask;

        /// <summary>
        /// Monitor shared by the loop's Wait and the Pulse calls in doProcessData and Stop.
        /// </summary>
        private readonly object sync = new object();

        private ConsoleSubprocess _prometheusProcess;

        private bool _isLinux;

        public bool Enabled { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// Prometheus's own web listener, one above the scrape port, e.g. 9100 gives 9101.
        /// </summary>
        public int WebPort => Port + 1;

        /// <summary>
        /// Returns without doing anything when disabled or when scrapePort is 0; then no loop runs,
        /// no events are hooked, and _cancellationToken stays null.
        /// </summary>
        public void Start(int scrapePort, string dataDir)
        {
            if (!Enabled)
                return;
            if (scrapePort == 0)
                return;
            Port = scrapePort;
            _isLinux = PortabilityUtils.IsRunUnderUnix;
            _cancellationToken = new CancellationTokenSource();
            // On Unix neither Prometheus nor the MetricServer is started; only the loop runs.
            if (!_isLinux)
            {
                Stats.IsStopped = false;
                Task.Factory.StartNew(() =>
                {
                    var separator = Path.DirectorySeparatorChar;
                    File.WriteAllText($"{dataDir}{separator}prometheus.yml", YML.Replace("XXXXX", scrapePort.ToString()));
                    // Keeps Prometheus data under dataDir/statistics, capped at 7 days or 512MB,
                    // with its web UI bound to loopback on WebPort.
                    _prometheusProcess = new ConsoleSubprocess(PathUtility.GetUtilityPath("prometheus.exe"),
                        $"--config.file={dataDir}{separator}prometheus.yml --storage.tsdb.path={dataDir}{separator}statistics " +
                        $"--web.listen-address=127.0.0.1:{WebPort} --web.enable-lifecycle --log.level=info " +
                        $"--storage.tsdb.retention.time=7d --storage.tsdb.retention.size=512MB --storage.tsdb.wal-compression");
                    _prometheusProcess.Execute();
                }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);

                Task.Factory.StartNew(() =>
                {
                    _server = new MetricServer("127.0.0.1", Port);
                    // Stats.OnScrape runs before every collection of the default registry.
                    Metrics.DefaultRegistry.AddBeforeCollectCallback(Stats.OnScrape);
                    _server.Start();
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            // Not started with the token: a task cancelled before it ran would make Dispose's Wait throw; the loop checks it itself.
            _processDataTask = Task.Factory.StartNew(processData, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            // Handlers are attached only after the loop task exists.
            Stats.PointAdded += doProcessData;
            Stats.Scrape += threadPoolOverloadChecker;
        }

        /// <summary>
        /// Events are detached first so no new pulses arrive; the cancel and the pulse happen under
        /// sync, and the loop checks the token under the same lock before waiting, so it cannot
        /// sleep through the shutdown.
        /// </summary>
        public void Stop()
        {
            _prometheusProcess?.Close();
            Stats.Scrape -= threadPoolOverloadChecker;
            Stats.PointAdded -= doProcessData;
            lock (sync)
            {
                _cancellationToken?.Cancel();
                Monitor.Pulse(sync);
            }

            // IsStopped is cleared only on Start's non-Unix path, where _server is created.
            if (!Stats.IsStopped)
            {
                Stats.IsStopped = true;
                _server.Stop();
            }
            _gauges.Clear();
        }

        public void Dispose()
        {
            Stop();
            // Waiting before disposing the token source keeps the loop from reading a disposed
            // token.
            _processDataTask?.Wait();
            _cancellationToken?.Dispose();
            _processDataTask?.Dispose();
        }

        /// <summary>
        /// The first value is how long the queued task waited to start: if it starts 250 ms after
        /// the Scrape event, 250 is inserted.
        /// </summary>
        private void threadPoolOverloadChecker(object s, EventArgs e)
        {
            DateTime now = DateTime.UtcNow;
            Task.Factory.StartNew(() =>
            {
                Stats.Insert("task_invocation_wait_time", (DateTime.UtcNow - now).TotalMilliseconds);
                var threads = Process.GetCurrentProcess().Threads.OfType<ProcessThread>();

                Stats.Insert("threads_count", (double)threads.Count(t => t.ThreadState == ThreadState.Running), runningThreadsLabel);
                Stats.Insert("threads_count", (double)threads.Count(t => t.ThreadState == ThreadState.Wait), waitingThreadsLabel);
                Stats.Insert("threads_count", (double)threads.Count(t => t.ThreadState == ThreadState.Transition), transitionThreadsLabel);
                // The fourth count takes every state not in the first three, so the four values
                // add up to the process's thread count.
                Stats.Insert("threads_count", (double)threads.Count(t => t.ThreadState != ThreadState.Running && t.ThreadState != ThreadState.Wait && t.ThreadState != ThreadState.Transition), otherThreadsLabel);

                ThreadPool.GetAvailableThreads(out var availWorkers, out var availIO);
                Stats.Insert("tp_avail_threads_count", (double)availWorkers, threadPoolAvailWorkersLabel);
                Stats.Insert("tp_avail_threads_count", (double)availIO, threadPoolAvailIOLabel);
            });
        }

        /// <summary>
        /// Pulse wakes the loop only while it is inside Monitor.Wait; a pulse sent while it is
        /// flushing wakes nobody, and those points are handled after a later pulse.
        /// </summary>
        private void doProcessData(object sender, EventArgs e)
        {
            lock (sync)
            {
                Monitor.Pulse(sync);
            }
        }

        private void processData()
        {
            try
            {
                while (true)
                {
                    lock (sync)
                    {
                        if (_cancellationToken.Token.IsCancellationRequested)
                            return;
                        Monitor.Wait(sync);
                    }

                    // Flush runs outside the lock so event handlers calling doProcessData are not
                    // blocked while the batch is converted.
                    var p = Stats.Flush();
                    // On Unix the flushed points are dropped.
                    if (_isLinux)
                        continue;
                    foreach (var statPoint in p)
                    {
                        if (_cancellationToken.Token.IsCancellationRequested)
                            return;
                        var key = CLIENT_KEY_PREFIX + statPoint.Key;
                        var labels = statPoint.Labels;
                        // Value is cast through object, so a counter value must be a boxed int and
                        // a gauge value a boxed double; any other type throws here and ends the
                        // loop.
                        if (statPoint.IsCounter)
                            setCounter(key, (int)(object)statPoint.Value, statPoint.Hint, labels);
                        else
                            setGauge(key, (double)(object)statPoint.Value, statPoint.Hint, labels);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the loop for good; nothing restarts it.
                Log.Info($"Statistics error: {e}");
            }
        }

        /// <summary>
        /// Label names are fixed from the first point's keys; later points pass only their values
        /// in Values order, e.g. {state: running} gives label "state" with value "running".
        /// </summary>
        private void setGauge(string key, double val, string hint, Dictionary<string, string> labels)
        {
            Gauge gauge;
            if (_gauges.TryGetValue(key, out gauge))
            {
                if (labels == null)
                    gauge.Set(val);
                else
                    gauge.WithLabels(labels.Values.ToArray()).Set(val);
                return;
            }
            gauge = labels == null
                ? Metrics.CreateGauge(key, hint)
                : Metrics.CreateGauge(key, hint, labels.Keys.ToArray());
            gauge.Set(val);
            _gauges.Add(key, gauge);
        }

        /// <summary>
        /// For an existing counter val is an increment added to the current total.
        /// </summary>
        private void setCounter(string key, double val, string hint, Dictionary<string, string> labels)
        {
            Counter counter;
            if (_counters.TryGetValue(key, out counter))
            {
                if (labels == null)
                    counter.Inc(val);
                else
                    counter.WithLabels(labels.Values.ToArray()).Inc(val);
                return;
            }
            counter = labels == null
                ? Metrics.CreateCounter(key, hint)
                : Metrics.CreateCounter(key, hint, labels.Keys.ToArray());
            // A new counter starts at zero, so IncTo makes the first point's value its total;
            // later points add through Inc.
            if (labels == null)
                counter.IncTo(val);
            else
                counter.WithLabels(labels.Values.ToArray()).IncTo(val);
            _counters.Add(key, counter);
        }
    }
}
