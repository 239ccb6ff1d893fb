/*
 * Restarts the main program after it exits. Watch polls each second for a live IntellectX process,
 * and the first one found ends the polling and gets an Exited handler. On exit, the handler waits
 * half a second, relaunches the program and polls again for the new instance.
 */
namespace DRAREREX.Application.TrayTool
{
	using System;
	using System.Diagnostics;
	using System.Linq;
	using System.Reactive.Disposables;
	using System.Reactive.Linq;
	using System.Threading;
	using System.Threading.Tasks;

	using DynamicData.Kernel;

	using DRAREREX.Framework.BaseUtils.Logging;

	internal class MainAppWatchDog : IDisposable
	{
		private const int DETECT_PERIOD_MS = 1000;

		private Process? _mainProgram;

		private IDisposable? _mainProgramDetector;

		private IDisposable? _cleanup;

		private CancellationDisposable? _cancellation;

		public void Watch() => detectMainProgram();

		private void detectMainProgram()
		{
			var period = TimeSpan.FromMilliseconds(DETECT_PERIOD_MS);
			// Concat runs the lookups one after another, and Where drops ticks that found no
			// process.
			_mainProgramDetector = Observable
				.Timer(period, period)
				.Select(_ => Observable.FromAsync(getMainProgramProcessAsync))
				.Concat()
				.RetryWithBackOff<Process?, Exception>((exception, failureCount) =>
				{
					Log.Error(exception, "");
					return period;
				})
				.Where(value => value != null)
				.Subscribe(startMainProgramCrashMonitoring, exception => Log.Error(exception, ""));

			_cleanup = Disposable.Create(() =>
			{
				if (_mainProgram != null)
					_mainProgram.Exited -= mainProgram_Exited;
				_mainProgramDetector?.Dispose();
				_cancellation?.Dispose();
			});
		}

		private void startMainProgramCrashMonitoring(Process process)
		{
			// This runs before the new cancellation is assigned, because the cleanup disposes
			// whatever _cancellation holds; it also stops the polling.
			_cleanup?.Dispose();
			_cancellation = new CancellationDisposable();

			_mainProgram = process;
			// Without this, Exited is never raised.
			_mainProgram.EnableRaisingEvents = true;
			_mainProgram.Exited += mainProgram_Exited;
		}

		private void mainProgram_Exited(object sender, EventArgs e)
		{
			var token = _cancellation!.Token;
			Task.Run(async () =>
			{
				try
				{
					// If the cancellation is disposed during this delay, the handler ends here
					// without a relaunch.
					await Task.Delay(500, token);
					if (!token.IsCancellationRequested)
					{
						CommandRunner.RunMainProgram();
						detectMainProgram();
					}
				}
				catch (TaskCanceledException)
				{
					//Сценарий использования оболочки не подразумевает ручное закрытие the main program
					//Сценарий этот используется в разработческих целях
				}
				catch (Exception exception)
				{
					Log.Error(exception, "");
				}
			}, token);
		}

		private Task<Process?> getMainProgramProcessAsync(CancellationToken token)
		{
			// Null when no matching process is still running.
			return Task.Run(() => Process.GetProcessesByName("IntellectX").FirstOrDefault(p => !p.HasExited), token);
		}

		public void Dispose() => _cleanup?.Dispose();
	}
}
