/*
 * Raises a periodic Elapsed event on the synchronization context captured at start, driven by a
 * loop on a thread-pool thread. Each turn of the loop posts a callback and waits up to five
 * seconds for onElapsed to set the shared AutoResetEvent. It then measures how long the frame
 * took, adapts the interval between the configured value and 200 ms, and sleeps for what remains
 * of it. A cookie stamps each post so that stale callbacks are skipped. Three timeouts in a row
 * end the loop, and a sampled subject observed on the main thread then restarts it. Elapsed time,
 * frame rate and interval statistics are logged periodically and when the loop stops.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Component
{
    public class FrameTimer : IFrameTimer
    {
        /// <summary>
        /// Smallest accepted interval, and also the sleep used when a frame overran its interval.
        /// </summary>
        private const int INTERVAL_MIN_MS = 1;
        /// <summary>
        /// Amount by which the adaptive interval grows or shrinks per frame.
        /// </summary>
        private const int INTERVAL_STEP_MS = 5;
        /// <summary>
        /// Upper limit for the adaptive interval.
        /// </summary>
        private const int INTERVAL_MAX_MS = 200;
        /// <summary>
        /// The frame rate is sampled every 50 signals between full statistics writes.
        /// </summary>
        private const int FRAME_RATE_BUFFER_SIGNAL_COUNT = 50;
        /// <summary>
        /// How long the loop waits for onElapsed; TIMEOUT_SIGNAL_COUNT consecutive misses end the
        /// loop.
        /// </summary>
        private const int WAIT_SIGNAL_TIMEOUT_MS = 5000;
        private const int TIMEOUT_SIGNAL_COUNT = 3;

        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<FrameTimer>();
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private CancellationDisposable _cancellation;
        private CompositeDisposable _cleanup = new CompositeDisposable();
        private AutoResetEvent _waitSignal;
        private SynchronizationContext _syncContext;
        private FrameRateCounter _frameRateCounter;
        private float _currentRate;
        private float _averageRate;
        private float _lowestRate;
        private float _highestRate;
        private int _originalInterval;
        private int _currentInterval;
        private float _averageInterval;
        private int _currentElapsed;
        private float _averageElapsed;
        private float _lowestElapsed;
        private float _highestElapsed;
        private int _timeoutSignalCounter;
        private int _signalCounter;
        private int _signalSkipped;
        /// <summary>
        /// Incremented for each post, and each posted callback captures the value. A callback runs
        /// onElapsed only if the value still matches, so a post that timed out and was followed by
        /// a newer post is counted as skipped if it runs late.
        /// </summary>
        private int _loopSignalCookie;
        private Subject<Unit> _onMessageLoopTimeout;

        /// <summary>
        /// Signals between full statistics writes; Start replaces this value according to the log
        /// level.
        /// </summary>
        private int _statisticBufferSignalCount = 500;

        public event EventHandler Elapsed;

        public int SignalCounter
        {
            get { return _signalCounter; }
        }

        public FrameTimer(int frameInterval)
        {
            // The configured interval must be at least 1 ms and is the lower bound for the
            // adaptive interval.
            this._originalInterval = Guard.ArgumentInRangeInclusive(frameInterval, "frameInterval", INTERVAL_MIN_MS, int.MaxValue);
            this._currentInterval = _originalInterval;
        }

        public void Start()
        {
            // 1500 under TRACE, 500 under DEBUG, 1000 otherwise.
            _statisticBufferSignalCount = Log.CurrentLogLevel == LogLevel.TRACE ? 1500 : (Log.CurrentLogLevel == LogLevel.DEBUG ? 500 : 1000);
            startMessageLoop();
        }

        public void Stop()
        {
            // Disposing the composite runs the stop action, cancels the loop's token, and disposes
            // the wait event and the timeout subject. With _waitSignal null, the loop's
            // null-conditional waits no longer block.
            _cleanup.Dispose();
            _waitSignal = null;
        }

        public void Dispose()
        {
            Stop();
        }

        public bool IsBusy
        {
            get;
            private set;
        }

        public int IntervalMilliseconds
        {
            get
            {
                return _originalInterval;
            }
            set
            {
                // Only the configured value changes. The loop reads it at once as the lower bound
                // of the adaptive interval, but _currentInterval is reset to it only on the next
                // start.
                _originalInterval = value;
            }
        }

        private void onMessageLoopTimeout()
        {
            // Tears down the old loop's resources and builds a fresh set on this thread.
            Log.Warn("MessageLoop timeout. Restart message loop");
            Stop();
            startMessageLoop();
        }

        private void startMessageLoop()
        {
            IsBusy = true;

            clearStatistics();

            _currentInterval = _originalInterval;
            _cancellation = new CancellationDisposable();

            // A restarted loop begins with no timeouts, no counted signals and a fresh cookie.
            Interlocked.Exchange(ref _signalCounter, 0);
            Interlocked.Exchange(ref _timeoutSignalCounter, 0);
            Interlocked.Exchange(ref _loopSignalCookie, 0);

            // Start must run on a thread that has a synchronization context; Elapsed handlers run
            // on it.
            _syncContext = SynchronizationContext.Current ?? throw new InvalidOperationException("Current SynchronizationContext is null");

            _stopwatch.Start();
            _waitSignal = new AutoResetEvent(false);
            Log.Info($"Started message loop with intervalMs={_originalInterval}, bufferSignalCount={_statisticBufferSignalCount}");

            _frameRateCounter = new FrameRateCounter();

            _onMessageLoopTimeout = new Subject<Unit>();
            // The first entry runs when the loop stops: it logs, clears IsBusy, and sets the event
            // to wake a waiting loop so it sees the cancellation. Timeout notifications are
            // sampled every 100 ms and observed on the main thread, where they restart the loop.
            _cleanup = new CompositeDisposable(
                Disposable.Create(() =>
                {
                    writeStatistics();
                    Log.Info("Stopped message loop");
                    IsBusy = false;
                    _stopwatch.Stop();
                    _waitSignal.Set();
                    Interlocked.Exchange(ref _loopSignalCookie, 0);
                }),
                _cancellation,
                _onMessageLoopTimeout.Sample(TimeSpan.FromMilliseconds(100)).ObserveOnMain().Subscribe(_ => onMessageLoopTimeout()),
                _waitSignal,
                _onMessageLoopTimeout);

            // The loop receives this run's token, so an older loop keeps seeing its own cancelled
            // token after a restart.
            ThreadPool.QueueUserWorkItem(beginMessageLoop, _cancellation.Token);
        }

        private void beginMessageLoop(object state)
        {
            CancellationToken cancellationToken = (CancellationToken)state;

            try
            {
                // Runs until cancelled or until TIMEOUT_SIGNAL_COUNT timeouts in a row.
                while (!cancellationToken.IsCancellationRequested && _timeoutSignalCounter < TIMEOUT_SIGNAL_COUNT)
                {
                    long signalStart = _stopwatch.ElapsedMilliseconds;

                    Interlocked.Increment(ref _loopSignalCookie);
                    int signalCookie = _loopSignalCookie;

                    _syncContext.Post(_ =>
                    {
                        if (signalCookie == _loopSignalCookie)
                        {
                            onElapsed();
                        }
                        else
                        {
                            Interlocked.Increment(ref _signalSkipped);
                            Log.Warn("Signal skipped");
                        }
                    }, null);

                    // False after 5000 ms with no signal; if Stop has nulled the event, the wait
                    // counts as a success.
                    bool signalSucceeded = _waitSignal?.WaitOne(WAIT_SIGNAL_TIMEOUT_MS) ?? true;

                    if (!signalSucceeded)
                    {
                        _timeoutSignalCounter++;
                        writeStatistics();
                        Log.Warn($"Signal timeout: counter={_timeoutSignalCounter}");
                        // After a timeout the loop posts again straight away, without sleeping.
                        continue;
                    }

                    if (_timeoutSignalCounter > 0)
                        Log.Warn($"Signal restored");

                    _timeoutSignalCounter = 0;

                    // Covers the time the callback waited on the synchronization context plus the
                    // handlers' run time.
                    var elapsed = (int)(_stopwatch.ElapsedMilliseconds - signalStart);
                    collectElapsed(elapsed);

                    // Example with configured and current interval 40: elapsed 30 gives 10 ms left
                    // and a proposed 35, which is below 40 and so rejected, and the loop sleeps 10
                    // ms. Elapsed 50 gives -10 and a proposed 45, which is accepted, and the loop
                    // sleeps 1 ms.
                    var alreadyElapsed = _currentInterval - elapsed;
                    // adaptive sleep
                    var potential = (alreadyElapsed <= 0 ? _currentInterval + INTERVAL_STEP_MS : _currentInterval - INTERVAL_STEP_MS);

                    bool intervalChanged = false;
                    if (_originalInterval <= potential && potential <= INTERVAL_MAX_MS && potential != _currentInterval)
                    {
                        _currentInterval = potential;
                        intervalChanged = true;
                    }

                    collectStatistics(intervalChanged);

                    var sleepDuration = alreadyElapsed <= 0 ? INTERVAL_MIN_MS : alreadyElapsed;
                    _waitSignal?.WaitOne(sleepDuration);
                }
            }
            catch (ObjectDisposedException)
            {
                // NOTE: the thread may continue to work after render looper is disposed
                // NOTE: as well as throws ObjectDisposedException
                // NOTE: expected, skip it
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed message loop");
            }
            finally
            {
                // A cancelled loop exits quietly. Otherwise the timeout limit triggers a restart
                // through the subject, and any other exit, which is after an exception, stops the
                // timer.
                if (!cancellationToken.IsCancellationRequested)
                {
                    if (_timeoutSignalCounter >= TIMEOUT_SIGNAL_COUNT)
                    {
                        _onMessageLoopTimeout.OnNext(Unit.Default);
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
        }

        private void collectStatistics(bool intervalChanged)
        {
            if (intervalChanged)
            {
                collectInterval();
            }

            _frameRateCounter.Increment();

            // With a buffer of 500, the frame rate is sampled at signals 50, 100 … 450. At 500 it
            // is sampled, all statistics are written and then cleared.
            if (_signalCounter > 0)
            {
                if (_signalCounter % _statisticBufferSignalCount == 0)
                {
                    collectFrameRate();
                    writeStatistics();
                    clearStatistics();
                }
                else if (_signalCounter % FRAME_RATE_BUFFER_SIGNAL_COUNT == 0)
                {
                    collectFrameRate();
                }
            }
        }

        private void writeStatistics()
        {
            Log.Info("Render statistics: " + elapsedToString() + ", " + frameRateToString() + ", " + intervalToString() + ", " + signalsToString());
        }

        #region statistic helpers

        private void collectInterval()
        {
            // Each new value weighs half, for example an average of 40 and a new value of 50 give
            // 45. Zero means no value yet.
            _averageInterval = _averageInterval == 0 ? (_currentInterval) : ((_averageInterval + _currentInterval) / 2);
        }

        private void collectElapsed(int elapsed)
        {
            _currentElapsed = elapsed;

            _averageElapsed = _averageElapsed == 0 ? _currentElapsed : ((_averageElapsed + _currentElapsed) / 2);

            // Zero stands for unset, so a real 0 ms minimum is replaced by the next value.
            if (_currentElapsed < _lowestElapsed || _lowestElapsed == 0)
            {
                _lowestElapsed = _currentElapsed;
            }

            if (_currentElapsed > _highestElapsed)
            {
                _highestElapsed = _currentElapsed;
            }
        }

        private void collectFrameRate()
        {
            _currentRate = _frameRateCounter.GetCurrentFps();

            _averageRate = _averageRate == 0 ? _currentRate : ((_averageRate + _currentRate) / 2);

            if (_currentRate < _lowestRate || _lowestRate == 0)
            {
                _lowestRate = _currentRate;
            }

            if (_currentRate > _highestRate)
            {
                _highestRate = _currentRate;
            }
        }

        private string elapsedToString()
        {
            return $"elapsedMs=[avg:{_averageElapsed:F0}; min:{_lowestElapsed:F0}; max:{_highestElapsed:F0}]";
        }

        private string frameRateToString()
        {
            return $"frameRate=[cur:{_currentRate:F2}; avg:{_averageRate:F2}; min:{_lowestRate:F2}; max:{_highestRate:F2}]";
        }

        private string intervalToString()
        {
            return $"intervalMs=[cur:{_currentInterval}; avg:{_averageInterval:F2}]";
        }

        private string signalsToString()
        {
            return $"signals=[skipped:{_signalSkipped}]";
        }

        private void clearStatistics()
        {
            _averageRate = 0;
            _lowestRate = 0;
            _highestRate = 0;
            _averageElapsed = 0;
            _lowestElapsed = 0;
            _highestElapsed = 0;
            _averageInterval = 0;
            // Set with Interlocked because the callback on the synchronization context increments
            // it.
            Interlocked.Exchange(ref _signalSkipped, 0);
        }

        #endregion

        private void onElapsed()
        {
            // Callbacks that arrive after Stop do nothing and do not set the event.
            if (_cleanup.IsDisposed)
                return;

            try
            {
                // Counted before the handlers run. The finally block sets the event even when a
                // handler throws, so a handler exception doesn't cause a wait timeout.
                Interlocked.Increment(ref _signalCounter);
                CallHelper.Call(Elapsed, this);
            }
            catch (Exception e)
            {
                Log.Error(e, "Unhandled exception in FrameTimer.Elapsed event.");
            }
            finally
            {
                _waitSignal?.Set();
            }
        }
    }
}
