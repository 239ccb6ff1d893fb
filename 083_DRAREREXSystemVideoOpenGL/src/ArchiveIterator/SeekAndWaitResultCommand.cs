/*
 * Seeks the archive and then polls every 50 ms until the requested frame arrives with a non-empty
 * texture, the request stops being current, the caller cancels, or the attempts run out.
 * BeginCommand starts a keep-alive stopwatch and subscribes to RequestedFrameReceived. Each
 * TrySeekExecute restarts the stopwatch. A timeout or an empty texture triggers another seek. The
 * event handler sets the shared _finished flag, and stopWaitingResult disposes _commandToken,
 * which ends the loop. EndCommand always runs stopWaitingResult once BeginCommand has succeeded,
 * so the subscription is removed.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Model;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
	public class SeekAndWaitResultCommand : SeekCommand
	{
		/// <summary>
		/// Disposing this token is what ends the wait loop. It is used as a one-way stop flag
		/// rather than as a cancellation token.
		/// </summary>
		private readonly CancellationDisposable _commandToken = new CancellationDisposable();
		private readonly int _maxAttempts;
		private readonly int _timeout;
		private static readonly TimeSpan LOOP_INTERVAL = TimeSpan.FromMilliseconds(50);
		/// <summary>
		/// Volatile because the event handler writes it while the polling loop reads it.
		/// </summary>
		private volatile bool _finished;
		/// <summary>
		/// Measures the time since the last seek was sent, so each retry gets a fresh timeout
		/// window.
		/// </summary>
		private Stopwatch _keepAliveWatcher;

		public SeekAndWaitResultCommand(IVideoMonitorModel model, VideoData data, int requestId, DateTime positionUtc,
			SeekPosition seekPosition, bool isPrecise, int maxAttempts, int timeout) : base(model, data, requestId,
			positionUtc, seekPosition, isPrecise)
		{
			_maxAttempts = maxAttempts;
			_timeout = timeout;
		}

		/// <summary>
		/// The subscription happens only after the base checks pass. If they fail, EndCommand is
		/// never reached, so the stopwatch is not touched while still null.
		/// </summary>
		protected override bool BeginCommand()
		{
			if (!base.BeginCommand())
				return false;
			_keepAliveWatcher = Stopwatch.StartNew();
			Data.RequestedFrameReceived += data_RequestedFrameReceived;
			return true;
		}

		protected override void EndCommand()
		{
			stopWaitingResult();
			base.EndCommand();
		}

		protected override bool TrySeekExecute()
		{
			_keepAliveWatcher.Restart();
			return base.TrySeekExecute();
		}

		public override async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
		{
			if (!BeginCommand())
				return;
			try
			{
				if (TrySeekExecute())
				{
					var attempts = 1;
					var requestCanceled = false;
					// Keeps waiting even after a frame event if the texture is still empty, since
					// an empty frame counts as a failed attempt rather than a result.
					while ((!_finished || (Data.Texture?.IsEmpty ?? true)) && !token.IsCancellationRequested && !_commandToken.IsDisposed &&
					       attempts <= _maxAttempts)
					{
						requestCanceled = isArchiveRequestCanceled();
						if (!requestCanceled && _keepAliveWatcher.ElapsedMilliseconds >= _timeout)
						{
							LogWarn(string.Format("Receiving timeout {0}ms, attempt={1} of {2}", _timeout, attempts, _maxAttempts));
							if (++attempts < _maxAttempts)
								requestCanceled = !TrySeekExecute();
						}
						else if (_finished && (Data.Texture?.IsEmpty ?? true))
						{
							LogWarn(string.Format("Received texture=EMPTY, attempt={0} of {1}", attempts, _maxAttempts));
							// Clearing the flag lets the next frame event be told apart from this
							// empty one.
							_finished = false;
							if (++attempts >= _maxAttempts)
								break;
							requestCanceled = !TrySeekExecute();
						}
						else if (requestCanceled)
						{
							// The request has gone stale without a timeout, so the loop stops
							// without seeking again.
							stopWaitingResult();
						}

						if (!_finished && !token.IsCancellationRequested && !_commandToken.IsDisposed)
							await Task.Delay(LOOP_INTERVAL, token).ConfigureAwait(false);
					}
					if (requestCanceled)
					{
						LogDebug("Command canceled. Archive request canceled");
						return;
					}
					if (_finished)
					{
						LogTrace(string.Format("Frame received{0}. LastRenderedFrameTime={1}, EOF:{2}",
							attempts > 1 ? string.Format(", attempts={0}", Math.Min(attempts, _maxAttempts)) : "",
							Data.LastRenderedFrameTime.ToLocalTime().ToShortString(), Data.EOS));
					}
					else
					{
						LogError(string.Format("Not received frame, all attempts={0}", Math.Min(attempts, _maxAttempts)));
						// Forces an update of the view even though no frame arrived.
						Data.OnUpdated(true);
					}
				}
			}
			catch (TaskCanceledException)
			{
				LogDebug("Command canceled. Task was canceled");
			}
			catch (ObjectDisposedException)
			{
				//do nothing
			}
			catch (Exception e)
			{
				LogError(e, "Can't execute seek command");
			}
			finally
			{
				EndCommand();
			}
		}

		private bool isArchiveRequestCanceled()
		{
			int viewportId, ngpViewportId;
			// The request also counts as cancelled once any group member has moved on to another
			// archive request id.
			return !IsRequestActual(out viewportId, out ngpViewportId) ||
			       GetGroupMembers().Any(item => item.ArchiveRequestId != RequestId);
		}

		private void data_RequestedFrameReceived(object sender, EventArgs e)
		{
			_finished = true;
			// An empty texture leaves the subscription in place, so a later retry can still
			// deliver a frame to this handler.
			if (Data.Texture?.IsEmpty ?? true)
				return;
			stopWaitingResult();
		}

		private void stopWaitingResult()
		{
			Data.RequestedFrameReceived -= data_RequestedFrameReceived;
			_keepAliveWatcher.Stop();
			_commandToken.Dispose();
		}
	}
}
