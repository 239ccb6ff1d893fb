/*
 * Runs replication for one archive binding through a backup-source gRPC service.
 * StartReplicationAsync opens a BundleBackup stream over all source access points and keeps the
 * remaining time from each progress report. If the server answers Unimplemented, it falls back to
 * a single MakeBackup call and remembers the returned task id. That id, or the old-API flag,
 * steers StopReplicationAsync, IsReplicationInProgressAsync and GetReplicationProgressAsync to
 * server requests. The streaming path instead answers them from the cancellation source and the
 * last reported remainder. Failures other than cancellation reach listeners through
 * ReplicationErrorOccurred.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Domain;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
namespace DRAREREX.BusinessLayer.NblServices.Domain.Archive;

internal class ReplicationArchiveBindingImpl : ArchiveBindingImpl, IReplicationArchiveBinding, IArchiveBinding
{
	private const int REPORT_TIMEOUT_SEC = 1;

	private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ReplicationArchiveBindingImpl>();

	/// <summary>
	/// Cancellation source of the current streaming run; null or disposed when no run is active.
	/// </summary>
	private CancellationDisposable _taskCancellation;

	private bool _isOldApi;

	private string _oldApiTaskId;

	/// <summary>
	/// Milliseconds still to copy: the whole interval at start, then the RemainderMs of each
	/// report, and zero after a stop.
	/// </summary>
	private ulong _remainderMs;

	public string SourceArchiveName { get; }

	/// <summary>
	/// Sources with a non-empty OriginStorageSource; an empty array when the binding has no source
	/// list.
	/// </summary>
	public string[] SourceAccessPoints => Binding.Sources?.Where((StorageSource o) => o.OriginStorageSource != string.Empty).Select((StorageSource o) => o.AccessPoint).ToArray() ?? Array.Empty<string>();

	/// <summary>
	/// Access point for the old API: the first video source with an origin, else the first source,
	/// else an empty string.
	/// </summary>
	private string OldApiSourceAccessPoint => Binding.Sources?.FirstOrDefault((StorageSource o) => o.IsVideo() && o.OriginStorageSource != string.Empty)?.AccessPoint ?? Binding.Sources?.FirstOrDefault()?.AccessPoint ?? "";

	public override ArchiveWriteMode WriteMode
	{
		get
		{
			// Replication is reported only for a permanent binding that does not mix live and
			// replica sources; a permanent binding with both kinds yields Undefined.
			if (!Binding.IsPermanent || (Binding.HasLiveSources && Binding.HasReplicaSources))
			{
				return ArchiveWriteMode.Undefined;
			}
			return ArchiveWriteMode.Replication;
		}
	}

	public event DataEventHandler<Exception> ReplicationErrorOccurred;

	public ReplicationArchiveBindingImpl(IArchive parent, ArchiveBinding binding, IRootContainer root, string sourceArchiveName)
		: base(parent, binding, root)
	{
		SourceArchiveName = sourceArchiveName;
	}

	public Task StartReplicationAsync(DateTime beginTime, DateTime endTime)
	{
		_isOldApi = false;
		_remainderMs = 0uL;
		// Cancels any earlier streaming run before its field is replaced.
		stopNewApiReplication();
		CancellationDisposable taskCancellation = new CancellationDisposable();
		_taskCancellation = taskCancellation;
		// A one-hour interval starts the remainder at 3,600,000 ms until the first report arrives.
		_remainderMs = (ulong)(endTime - beginTime).TotalMilliseconds;
		return CallHelper.AddTaskExceptionLogging(Task.Run(async delegate
		{
			try
			{
				BundleBackupRequest request = new BundleBackupRequest();
				request.AccessPoints.AddRange(SourceAccessPoints);
				request.Intervals.Add(createInterval(beginTime, endTime));
				request.ReportTimeoutSec = 1u;
				using IStreamCall<BundleBackupResponse> call = ((IBaseRootContainer)Root).Grpc.GetStreamingCall((IGrpcClient<BackupSourceService.BackupSourceServiceClient> grpc) => grpc.Client.BundleBackup(request, null, grpc.Deadline, taskCancellation.Token), ((IBaseRootContainer)Root).DeadlineService, taskCancellation.Token, out var channelId);
				BundleBackupResponse.Types.EStatus status = BundleBackupResponse.Types.EStatus.Busy;
				try
				{
					// The loop ends on cancellation, at the end of the stream, or after a
					// Completed report, and it waits one second between reports.
					while (!taskCancellation.Token.IsCancellationRequested && await ((IBaseRootContainer)Root).Grpc.MoveNext(channelId, call).ConfigureAwait(continueOnCapturedContext: false) && status != BundleBackupResponse.Types.EStatus.Completed)
					{
						BundleBackupResponse current = call.ResponseStream.Current;
						_remainderMs = current.RemainderMs;
						status = current.Status;
						if (status != BundleBackupResponse.Types.EStatus.Completed)
						{
							await Task.Delay(1000, taskCancellation.Token).ConfigureAwait(continueOnCapturedContext: false);
						}
					}
				}
				finally
				{
					taskCancellation.Dispose();
					// Clears the field only if it still holds this run's source, so a run started
					// meanwhile keeps its own.
					global::System.Threading.Interlocked.CompareExchange(ref _taskCancellation, null, taskCancellation);
				}
			}
			catch (TaskCanceledException)
			{
			}
			catch (RpcException ex)
			{
				// Unimplemented means the server lacks BundleBackup, so the MakeBackup path runs
				// instead; a Cancelled status is not reported.
				if (ex.StatusCode == StatusCode.Unimplemented)
				{
					_isOldApi = true;
					Log.Warn("Method BundleBackup not implemented. Load old version MakeBackup");
					await startOldApiBackupAsync(beginTime, endTime).ConfigureAwait(continueOnCapturedContext: false);
				}
				else if (ex.StatusCode != StatusCode.Cancelled)
				{
					this.ReplicationErrorOccurred.Call(this, ex);
				}
			}
			catch (Exception ex)
			{
				this.ReplicationErrorOccurred.Call(this, ex);
			}
		}, _taskCancellation.Token));
	}

	public async Task StopReplicationAsync()
	{
		_remainderMs = 0uL;
		if (_oldApiTaskId.IsNullOrEmpty())
		{
			stopNewApiReplication();
		}
		else
		{
			await ((IBaseRootContainer)Root).Grpc.ExecuteAsync((BackupSourceService.BackupSourceServiceClient client) => client.CancelBackupAsync(new CancelBackupRequest
			{
				AccessPoint = OldApiSourceAccessPoint,
				TaskId = _oldApiTaskId
			})).ConfigureAwait(continueOnCapturedContext: false);
		}
	}

	public async Task<bool> IsReplicationInProgressAsync()
	{
		// On the old path, the backup counts as running while no task id has arrived yet; once
		// there is an id, the server is asked.
		if (!_oldApiTaskId.IsNullOrEmpty() || _isOldApi)
		{
			if (_oldApiTaskId.IsNullOrEmpty())
			{
				return true;
			}
			return (await ((IBaseRootContainer)Root).Grpc.ExecuteAsync((BackupSourceService.BackupSourceServiceClient client) => client.IsBackupInProgressAsync(new IsBackupInProgressRequest
			{
				AccessPoint = OldApiSourceAccessPoint
			})).ConfigureAwait(continueOnCapturedContext: false)).InProgress;
		}
		CancellationDisposable taskCancellation = _taskCancellation;
		// A streaming run counts as active until its finally block disposes the source.
		return taskCancellation != null && !taskCancellation.IsDisposed;
	}

	public async Task<TimeSpan> GetReplicationProgressAsync(DateTime endTime)
	{
		if (_oldApiTaskId.IsNullOrEmpty())
		{
			// endTime is used only on the old path; here the last reported remainder is returned.
			return TimeSpan.FromMilliseconds(_remainderMs);
		}
		GetRestProgressRequest request = new GetRestProgressRequest
		{
			AccessPoint = OldApiSourceAccessPoint,
			Time = endTime.ToTimestampQword()
		};
		return TimeSpan.FromMilliseconds((await ((IBaseRootContainer)Root).Grpc.ExecuteAsync((BackupSourceService.BackupSourceServiceClient client) => client.GetRestProgressAsync(request)).ConfigureAwait(continueOnCapturedContext: false)).RemainingDuration);
	}

	private void stopNewApiReplication()
	{
		_taskCancellation?.Dispose();
		_taskCancellation = null;
	}

	private async Task startOldApiBackupAsync(DateTime beginTime, DateTime endTime)
	{
		MakeBackupRequest request = new MakeBackupRequest
		{
			AccessPoint = OldApiSourceAccessPoint
		};
		request.Intervals.Add(createInterval(beginTime, endTime));
		MakeBackupResponse r = await ((IBaseRootContainer)Root).Grpc.ExecuteAsync((BackupSourceService.BackupSourceServiceClient client) => client.MakeBackupAsync(request, null, ((IBaseRootContainer)Root).DeadlineService.Deadline(client))).ConfigureAwait(continueOnCapturedContext: false);
		// StopReplicationAsync needs this task id to cancel the backup.
		_oldApiTaskId = r.TaskId;
	}

	private BackupTimeInterval createInterval(DateTime beginTime, DateTime endTime)
	{
		return new BackupTimeInterval
		{
			BeginTime = beginTime.ToTimestampQword(),
			EndTime = endTime.ToTimestampQword()
		};
	}
}
