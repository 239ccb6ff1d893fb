/*
 * Wraps an event-based remote settings request in a Task. The constructor subscribes to the
 * completion event. Request starts the request on a thread-pool task and blocks until the handler
 * stores the result or the token is cancelled. Dispose detaches the handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers
{
	public class RemoteSettingsRequestTask: IDisposable
	{
		private IRemoteSettingsRequester _remoteSettingsRequester;

		private bool _isDisposed;

		/// <summary>
		/// An AutoResetEvent keeps a Set made before the wait starts, so a completion raised inside
		/// RequestRemoteSettings is not lost.
		/// </summary>
		private AutoResetEvent _eventWait = new AutoResetEvent(false);
		private ERequestRemoteSettingsResult _result;

		public RemoteSettingsRequestTask(IRemoteSettingsRequester remoteSettingsRequester)
		{
			_remoteSettingsRequester = remoteSettingsRequester;
			_remoteSettingsRequester.RequestRemoteSettingsCompleted += remoteSettingsRequester_RequestRemoteSettingsCompleted;
			_result = ERequestRemoteSettingsResult.None;
		}

		public Task<ERequestRemoteSettingsResult> Request(CancellationToken token)
		{
			return Task.Factory.StartNew(() =>
			                             	{
			                             		_remoteSettingsRequester.RequestRemoteSettings();
			                             		WaitHandle.WaitAny(new WaitHandle[] { token.WaitHandle, _eventWait });
			                             		// A cancelled token ends the task with
			                             		// OperationCanceledException even if a result has
			                             		// arrived.
			                             		token.ThrowIfCancellationRequested();
			                             		return _result;
			                             	}, token, TaskCreationOptions.None, TaskScheduler.Default);
		}

		public void Dispose()
		{
			if (_isDisposed)
				return;
			_isDisposed = true;
			_remoteSettingsRequester.RequestRemoteSettingsCompleted -= remoteSettingsRequester_RequestRemoteSettingsCompleted;
			_remoteSettingsRequester = null;
		}

		private void remoteSettingsRequester_RequestRemoteSettingsCompleted(object sender,
																			RequestRemoteSettingsCompletedEventArg e)
		{
			// The handler detaches itself after the first completion, so each instance reports one
			// result; the field is copied first because Dispose may clear it.
			IRemoteSettingsRequester remoteSettingsRequester = _remoteSettingsRequester;
			if (remoteSettingsRequester != null)
				remoteSettingsRequester.RequestRemoteSettingsCompleted -= remoteSettingsRequester_RequestRemoteSettingsCompleted;
			_result = e.Result;
			_eventWait.Set();
		}
	} // class RemoteSettingsRequestTask
} // namespace DRAREREX.System.Configuration.Controllers
