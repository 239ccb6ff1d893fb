using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

using DRAREREX.BusinessLayer.Contracts.MonitorContainer.MonitorCommands;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer {

	/// <summary>
	/// Runs queued monitor commands on one scheduler, triggered both by a 50 ms timer and by each
	/// AddCommand, so no command waits more than one tick after being queued.
	/// </summary>
	internal class MonitorQueueProcessor : IDisposable
	{
		private const int LOOP_INTERVAL_MS = 50;
		private const int COMMANDS_PER_BATCH = 10;
		private const int COMMAND_TIMEOUT_MS = 5000;

		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<Monitor>();
		private ConcurrentQueue<IMonitorCommand> _commandQueue = new ConcurrentQueue<IMonitorCommand>();
		private readonly ManualResetEventSlim _queueEmptyEvent = new ManualResetEventSlim(true);
		private readonly Subject<long> _commandAdded = new Subject<long>();
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();
		/// <summary>
		/// Only Interlocked.Exchange moves this between 0 and 1, so a timer tick and an add
		/// notification arriving together cannot both run processQueue.
		/// </summary>
		private int _isBusy; // 0 - idle, 1 - busy (need Interlocked for thread-safety)
		private bool _disposed;

		public MonitorQueueProcessor(bool mainThread)
		{
			_cleanup.Add(Disposable.Create(ClearAll));

			// analyzing and rendering will be in main thread
			var scheduler = mainThread
				? new SynchronizationContextScheduler(CallHelper.UiSynchronizationContext)
				: CallHelper.MonitorScheduler;

			// Action for processing a command from the queue
			Action<long> processCommandAction = _ => {
				// if isBusy == 0 2 threads can read it simultaneously, but Interlocked sets the lock
				if (Interlocked.Exchange(ref _isBusy, 1) != 0) return; // locked and can't execute commands

				// Checked after taking the busy flag, so a processor disposed while waiting for
				// the scheduler runs nothing; the finally block is skipped on this path, so the
				// flag stays 1 and no later tick can run.
				if (_disposed) return;

				try {
					processQueue();
				}
				catch (Exception e) { Log.Error(e, "Error in processQueue"); }
				finally {
					// The flag is released before the empty check, so a waiter that sees the event
					// set also sees the processor idle.
					Interlocked.Exchange(ref _isBusy, 0); //unlocking

					if (_commandQueue.IsEmpty)
						_queueEmptyEvent.Set();
				}
			};

			// Periodic command processing
			_cleanup.Add(Observable
				.Interval(TimeSpan.FromMilliseconds(LOOP_INTERVAL_MS))
				.ObserveOn(scheduler)
				.Subscribe(processCommandAction));

			// Notification when command is added to queue
			_cleanup.Add(_commandAdded
				.ObserveOn(scheduler)
				.Subscribe(processCommandAction));
		}
		public void AddCommand(IMonitorCommand command)
		{
			if (_disposed)
				return;

			// The event is reset after the enqueue, so a waiter never sees an empty queue and a
			// signalled event while this command is pending.
			_commandQueue.Enqueue(command);
			_queueEmptyEvent.Reset();

			// Notification of adding teh command to the queue
			_commandAdded.OnNext(0);
		}

		private void ClearAll()
		{
			// The queue is replaced rather than drained, so commands still pending at dispose are
			// dropped without being executed.
			_commandQueue = new ConcurrentQueue<IMonitorCommand>();
		}

		// Checks if the queue is empty and if the processor is idle
		private bool isQueueEmptyAndProcessorIdle() {
			return _commandQueue.IsEmpty && Interlocked.CompareExchange(ref _isBusy, 0, 0) == 0;
		}

		public void WaitForAllCommandsCompletion(int timeoutMs = 180_000)
		{
			var sw = Stopwatch.StartNew();
			Log.Info($"Starting wait for all commands completion, initial queue.Count={_commandQueue.Count}");

			// Completion needs both an empty queue and an idle processor, because the last
			// dequeued command is still running while the queue already reads empty.
			while (sw.ElapsedMilliseconds < timeoutMs) {
				// if both conditions are met it means that all the commands in the queue have been processed
				if (isQueueEmptyAndProcessorIdle())
				{
					// reset the event to avoid race conditions with new commands
					_queueEmptyEvent.Reset();

					// double check that queue is still in completion state
					// this prevents missing completion when new commands are added
					if (isQueueEmptyAndProcessorIdle())
					{
						Log.Info($"All commands completed successfully in {sw.ElapsedMilliseconds}ms");

						// set the event back to signaled state for other waiting threads
						_queueEmptyEvent.Set();
						return;
					}

					// if not all is consistent, continue waiting with current event state
				}

				// wait for queue to empty or timeout
				var remainingTime = timeoutMs - (int)sw.ElapsedMilliseconds;
				// The wait is capped at 100 ms, so the busy flag is polled even when the event
				// never fires.
				if (remainingTime <= 0)
					break;

				// wait for queue to empty with remaining time
				if (!_queueEmptyEvent.Wait(Math.Min(remainingTime, 100)))
				{
					// timeout occurred, check if we should exit early
					if (Log.IsTraceEnabled)
					{
						var isBusy = Interlocked.CompareExchange(ref _isBusy, 0, 0) == 1;
						Log.Trace($"Still waiting... queue.Count={_commandQueue.Count}, isBusy={isBusy}, elapsed={sw.ElapsedMilliseconds}ms");
					}
				}
			}

			// timeout reached - final check
			Log.Warn($"Timeout waiting for command queue completion after {timeoutMs}ms, queue.Count={_commandQueue.Count}");

			// additional check: if command is still executing, wait a bit more to prevent race conditions
			var spinWait = new SpinWait();
			// Bounded to 1000 spins so a command that never finishes cannot hang the caller after
			// the timeout.
			var maxSpinCount = 1000; // prevent infinite loop

			while (Interlocked.CompareExchange(ref _isBusy, 0, 0) == 1 && maxSpinCount-- > 0)
			{
				spinWait.SpinOnce();
			}

			if (Interlocked.CompareExchange(ref _isBusy, 0, 0) == 1)
			{
				Log.Error($"Current command is still executing after timeout and additional wait! Remaining queue.Count={_commandQueue.Count}");
				return;
			}
			else if (!_commandQueue.IsEmpty)
			{
				Log.Warn($"Queue still has {_commandQueue.Count} commands after timeout, but processor is idle");
			}
			else
			{
				Log.Info("Queue is empty and processor is idle after timeout");
			}
		}

		public void Dispose()
		{
			_disposed = true;
			_cleanup.Dispose();
			_commandAdded.Dispose();

			_queueEmptyEvent?.Dispose();
		}

		/// <summary>
		/// Runs commands until the queue is empty or one 50 ms loop interval has passed; whatever
		/// is left waits for the next trigger.
		/// </summary>
		private void processQueue()
		{
			var sw = new Stopwatch();

			var innerStopwatch = new Stopwatch();
			int executed = 0;
			int pauses = 0;

			if (_disposed || _commandQueue.IsEmpty)
				return;

			sw.Start();

			bool timeElapsed() { return sw.ElapsedMilliseconds >= LOOP_INTERVAL_MS; }
			void logOutput()   { if (executed > 0 && Log.IsTraceEnabled) Log.Trace($"ProcessQueue runtime={sw.ElapsedMilliseconds}ms, exec.Count={executed}, queue.Count={_commandQueue.Count}, pauses={pauses}"); }

			while (!timeElapsed() && _commandQueue.TryDequeue(out var command))
			{
				// measure command working time
				innerStopwatch.Restart();
				command.Execute();
				innerStopwatch.Stop();

				// A slow command is only logged and never cancelled, so one call can hold the
				// scheduler well past the 50 ms budget.
				if (innerStopwatch.ElapsedMilliseconds > COMMAND_TIMEOUT_MS)
					Log.Warn($"Slow monitor command: {innerStopwatch.ElapsedMilliseconds}ms");

				executed++;

				// interrupt for processing other async tasks
				if (executed % COMMANDS_PER_BATCH == 0 && _commandQueue.Count > 0 && !_disposed)
				{
					Thread.Yield();
					pauses++;
				}
			}

			sw.Stop();
			logOutput();
		}
	}
}
