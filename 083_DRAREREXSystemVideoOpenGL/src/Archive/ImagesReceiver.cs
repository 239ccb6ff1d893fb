/*
 * Spreads archive image requests, grouped by video channel, over pools of ArchiveImagesReceiver
 * instances and passes their results on through the Images event. RequestImages puts each request
 * into a per-channel dictionary keyed by request id and creates that channel's receivers on first
 * use. A background loop, started by the constructor, runs every 50 ms: it gives the earliest
 * queued requests to receivers that are not busy, may add a receiver when a channel falls behind,
 * and calls KeepAlive on every receiver once per ten seconds. Results come back through a Subject
 * observed via ObserveOnMain and are turned into ImageResult objects. Cancelling and idle cleanup
 * drop both a channel's queue and its receivers.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.OpenGL.Archive
{
	public class ImagesReceiver : IDisposable
	{
		/// <summary>
		/// Payload of the Images event; onRequestCompleted sets Texture and PrivacyMaskSettings to
		/// null and TrackingObjects to an empty sequence for an empty result.
		/// </summary>
		public class ImageResult : IImageResult
		{
			public IArchiveImageRequest Request { get; internal set; }
			public DateTime Position { get; internal set; }
			public IVideoTexture Texture { get; internal set; }
			public IEnumerable<IDetectorTrackingObject> TrackingObjects { get; internal set; }
			public IPrivacyMaskSettings PrivacyMaskSettings { get; internal set; }
		}

		private const int MIN_RECEIVER_COUNT = 1;
		private const int MAX_RECEIVER_COUNT = 32;
		/// <summary>
		/// A channel's queue must be longer than this before shouldScaleUp allows one more
		/// receiver.
		/// </summary>
		private const int SCALE_UP_QUEUE_THRESHOLD = 5;
		/// <summary>
		/// Upper limit for auto-scaling a channel; a configured _receiverCount at or above this
		/// value turns scaling off.
		/// </summary>
		private const int MAX_RECEIVERS_PER_CAMERA = 4;
		private const int KEEP_ALIVE_INTERVAL_MS = 10 * 1000;
		/// <summary>
		/// Basis for the adaptive receiver count when hardware decoding is enabled, used in place
		/// of the thread pool size.
		/// </summary>
		private const int HW_DECODING_THREAD_COUNT = 8;

		private readonly string _ownerName;
		private ArchiveIteratorAdapter _archiveAdapter;

		private readonly IVideoMonitorModel _model;
		private readonly int _channelCount;
		private readonly int _receiverCount;
		private readonly Size _viewPortSize;
		private readonly bool _isPrecise;
		/// <summary>
		/// Volatile because the cleanup disposable sets it while the background loop task reads it.
		/// </summary>
		private volatile bool _finished;
		/// <summary>
		/// Created on the loop task, so Dispose reaches it through ?. in case the task has not
		/// started yet.
		/// </summary>
		private Stopwatch _keepAliveWatcher;

		private ITextureManager _textureManager;

		/// <summary>
		/// Lists are replaced as a whole through TryUpdate when scaling, never changed in place, so
		/// a reader holding an old list keeps a consistent snapshot.
		/// </summary>
		private readonly ConcurrentDictionary<string, List<ArchiveImagesReceiver>> _receivers = new ConcurrentDictionary<string, List<ArchiveImagesReceiver>>();
		private readonly object _receiversLock = new object();
		/// <summary>
		/// Pending requests per video channel, keyed by request id; loopIteration takes requests
		/// out of it as receivers become free.
		/// </summary>
		private readonly ConcurrentDictionary<string, ConcurrentDictionary<Guid, ArchiveImageRequest>> _requests = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, ArchiveImageRequest>>();
		private readonly Subject<ArchiveImageRequestResult> _onRequestCompleted = new Subject<ArchiveImageRequestResult>();
		/// <summary>
		/// Scale-up actions are sent here so they run through ObserveOnMain rather than on the loop
		/// task.
		/// </summary>
		private readonly Subject<Action> _onReceiverOperation = new Subject<Action>();
		private readonly CompositeDisposable _cleanup = new CompositeDisposable();

		public event DataEventHandler<IEnumerable<ImageResult>> Images;

		/// <summary>
		/// GetInstanceOrDefault may return null; null is cached, so the next access tries to
		/// resolve it again.
		/// </summary>
		private ITextureManager textureManager => _textureManager ?? (_textureManager = ServiceLocator.GetInstanceOrDefault<ITextureManager>());

		/// <summary>
		/// Starts with a fixed count of one receiver per channel, which auto-scaling can still grow
		/// to MAX_RECEIVERS_PER_CAMERA.
		/// </summary>
		public ImagesReceiver(string ownerName) : this(ownerName, 1, Size.Empty, true, 1)
		{
		}

		/// <summary>
		/// A receiverCount of 0 selects adaptive sizing in assureReceivers and turns off
		/// auto-scaling in shouldScaleUp.
		/// </summary>
		public ImagesReceiver(string ownerName, int channelCount, Size viewPortSize, bool isPrecise, int receiverCount = 0)
		{
			this._channelCount = channelCount;
			this._receiverCount = receiverCount;
			// Appends a random number from 0 to 999 to the owner name.
			this._ownerName = $"{ownerName}{new Random().Next(1000)}";
			this._model = ServiceLocator.GetInstance<IVideoMonitorModelProxy>().Model;
			this._viewPortSize = viewPortSize;
			this._isPrecise = isPrecise;

			// Disposing _cleanup cancels this token, which ends the loop's Task.Delay.
			var token = new CancellationDisposable();

			_cleanup.Add(token);
			// Also stops the loop at its next check when the token is not seen.
			_cleanup.Add(Disposable.Create(() => { this._finished = true; }));
			_cleanup.Add(this._onRequestCompleted.ObserveOnMain().Subscribe(onRequestCompleted));
			_cleanup.Add(this._onRequestCompleted);
			_cleanup.Add(this._onReceiverOperation.ObserveOnMain().Subscribe(action => action()));
			_cleanup.Add(this._onReceiverOperation);

			// Started last, so the subjects are already subscribed when the first results arrive.
			runLoopIteration(token.Token);
		}

		public void Dispose()
		{
			// Dispose can be entered twice, once by the caller and once from the loop's catch
			// blocks after cancellation.
			if (_cleanup.IsDisposed) return;

			_keepAliveWatcher?.Stop();
			// Receivers are unsubscribed and disposed while the subjects are still alive.
			Clear();
			_cleanup.Dispose();
		}

		#region CancelRequests
		public void Clear()
		{
			// forceClearAll removes every channel, whether or not its receivers are idle.
			clearIdleReceivers(true);
		}

		public void Clear(string videoChannel)
		{
			// The queue is removed first, so the loop stops handing this channel's requests out
			// before its receivers are torn down.
			if (_requests.TryRemove(videoChannel, out var requestQueue))
			{
				Log.Trace("Cancel all requests, camera.videoChannel=" + videoChannel);
			}

			if (!_receivers.TryRemove(videoChannel, out var receivers))
				return;

			// Scale-up actions take the same lock and look the channel up again, so once the entry
			// is removed they find no list to grow.
			lock (_receiversLock)
			{
				receivers.ForEach(receiver =>
				{
					unsubscribeReceiver(receiver);
					receiver.Dispose();
				});
			}

			Log.Trace("Remove all receivers, camera.videoChannel=" + videoChannel);
		}

		private void clearIdleReceivers(bool forceClearAll = false)
		{
			_receivers.Values.ForEach(receivers =>
			{
				// Stored lists are never empty (assureReceivers stores them only when Any holds,
				// and scale-up only adds), so First yields the channel key.
				if (forceClearAll || receivers.All(r => r.IsIdle))
				{
					Clear(receivers.First().VideoChannel);
				}
			});
		}

		private void keepAliveReceivers()
		{
			// Called on every 50 ms pass but acts at most once per interval.
			if (_keepAliveWatcher.ElapsedMilliseconds <= KEEP_ALIVE_INTERVAL_MS)
				return;

			// An exception is logged rather than ending the loop; receivers after the failing one
			// miss this round, and the watch still restarts.
			try
			{
				_receivers.Values.ForEach(receivers =>
				{
					receivers.ForEach(receiver =>
					{
						receiver.KeepAlive();
					});
				});
			}
			catch (Exception e)
			{
				Log.Warn(e, "KeepAliveReceivers");
			}

			_keepAliveWatcher.Restart();
		}
		#endregion

		#region RequestImages
		public void RequestImages(IEnumerable<ArchiveImageRequest> requests)
		{
			// Idle channels are dropped first, so channels that get new requests are rebuilt with
			// the camera and archives of those requests.
			clearIdleReceivers();

			// Requests without archives are ignored.
			requests
				.Where(r => r.Archives != null)
				.GroupBy(r => r.VideoChannel)
				.ForEach(group =>
				{
					// The whole group shares receivers built from the first request's camera and
					// archives.
					var firstRequest = group.First();
					assureReceivers(group.Key, firstRequest.Camera, firstRequest.Archives);

					if (!_requests.TryGetValue(group.Key, out var requestQueue))
					{
						requestQueue = new ConcurrentDictionary<Guid, ArchiveImageRequest>();
						_requests.TryAdd(group.Key, requestQueue);
					}

					group.ForEach(request =>
					{
						// A duplicate id keeps the request already queued.
						requestQueue.TryAdd(request.Id, request);
					});
				});
		}

		public void CancelRequests(IEnumerable<ArchiveImageRequest> requests)
		{
			requests.GroupBy(r => r.VideoChannel).ForEach(group =>
			{
				// When a channel has no receivers, its queued requests are left alone here.
				if (_receivers.TryGetValue(group.Key, out var receivers))
				{
					group.ForEach(request =>
					{
						// Every receiver is asked to cancel, because the queue does not record
						// which receiver took the request.
						receivers.ForEach(receiver => receiver.Cancel(request));
						if (_requests.TryGetValue(group.Key, out var requestQueue))
						{
							removeRequest(requestQueue, request);
						}
					});
				}
			});

			clearIdleReceivers();
		}

		public void CancelRequest(ICameraAdapter camera, Guid requestId)
		{
			if (camera == null)
				return;

			// camera.Name is used as the video-channel key.
			var key = camera.Name;

			if (_receivers.TryGetValue(key, out var receivers))
			{
				receivers.ForEach(receiver => receiver.Cancel(requestId));

				if (_requests.TryGetValue(key, out var requestQueue))
				{
					requestQueue.Values.Where(r => r.Id == requestId).ForEach(request =>
					{
						removeRequest(requestQueue, request);
					});
				}
			}

			clearIdleReceivers();
		}

		private void assureReceivers(string videoChannel, ICameraAdapter camera, IReadOnlyList<IArchiveDataSource> archives)
		{
			if (_receivers.TryGetValue(videoChannel, out var receivers))
			{
				return;
			}

			var receiverCount = _receiverCount;
			// In adaptive mode with an embedded archive, receiverCount stays 0 and the clamp below
			// makes it 1.
			if (receiverCount == 0) // adaptive mode
			{
				if (archives == null || !archives.Any(a => a != null && a.IsEmbedded))
				{
					var cpuCount = ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.EnableHWDecoding
							? HW_DECODING_THREAD_COUNT :
							CallHelper.GetThreadPoolSize();
					// Example: thread pool size 16 and 4 channels gives 4 receivers; 8 hardware
					// threads and 16 channels gives 0, raised to 1.
					receiverCount = Math.Max(cpuCount / _channelCount, MIN_RECEIVER_COUNT);
				}
			}
			// Clamps every mode to the range 1..32.
			receiverCount = Math.Max(Math.Min(receiverCount, MAX_RECEIVER_COUNT), MIN_RECEIVER_COUNT);

			receivers = new List<ArchiveImagesReceiver>();

			for (int i = 0; i < receiverCount; i++)
			{
				// Receivers are numbered from 1; scale-up continues this numbering with count + 1.
				var r = new ArchiveImagesReceiver(
						_ownerName,
						_model,
						textureManager,
						getArchiveAdapter(),
						camera, videoChannel,
						archives,
						i + 1, _viewPortSize, _isPrecise, true);
				subscribeReceiver(r);
				receivers.Add(r);
			}

			// Trace line reads, for example, "videoChannel=A[count=4]; videoChannel=B[count=2]".
			if (receivers.Any() && _receivers.TryAdd(videoChannel, receivers) && Log.IsTraceEnabled)
			{
				var info = _receivers.Keys.OrderBy(c => c).Select(c =>
				{
					return $"videoChannel={c}" +
						   $"[count={(_receivers.TryGetValue(c, out var x) ? x.Count : 0)}]";
				}).JoinToString("; ");
				Log.Trace("Receivers by cameras: " + info + ".");
			}
		}

		private void subscribeReceiver(ArchiveImagesReceiver receiver)
		{
			receiver.RequestCompleted += receiver_RequestCompleted;
			receiver.HasPrivacyVideoChanged += receiver_HasPrivacyVideoChanged;
		}

		private void unsubscribeReceiver(ArchiveImagesReceiver receiver)
		{
			receiver.RequestCompleted -= receiver_RequestCompleted;
			receiver.HasPrivacyVideoChanged -= receiver_HasPrivacyVideoChanged;
		}

		private void receiver_HasPrivacyVideoChanged(object sender, EventArgs e)
		{
			// Events that arrive after disposal are ignored.
			if (!(sender is ArchiveImagesReceiver receiver) || _cleanup.IsDisposed)
				return;

			if (_receivers.TryGetValue(receiver.VideoChannel, out var receivers))
			{
				// Copies the sender's privacy flag to every receiver of its channel, the sender
				// included.
				receivers.ForEach(r => r.HasPrivacyVideo = receiver.HasPrivacyVideo);
			}
		}

		private ArchiveIteratorAdapter getArchiveAdapter()
		{
			// One adapter is created lazily and shared by all receivers of all channels.
			return _archiveAdapter ?? (_archiveAdapter = new ArchiveIteratorAdapter(_model));
		}
		#endregion

		/// <summary>
		/// The least loaded receivers, by RequestCounter, come first.
		/// </summary>
		private ArchiveImagesReceiver[] receiversQueue(string videoChannel)
		{
			return _receivers.TryGetValue(videoChannel, out var receivers)
					? receivers.OrderBy(r => r.RequestCounter).ToArray()
					: Array.Empty<ArchiveImagesReceiver>();
		}

		private void receiver_RequestCompleted(object sender, DataEventArgs<ArchiveImageRequestResult> args)
		{
			// Results after disposal are dropped, because the subject is disposed by then.
			if (_cleanup.IsDisposed)
				return;

			this._onRequestCompleted.OnNext(args.Data);
		}

		private void onRequestCompleted(ArchiveImageRequestResult result)
		{
			if (Images == null)
				return;

			// Privacy masks apply when the user lacks PrivateMode feature access.
			var privacyMode = !SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.PrivateMode);

			IVideoTexture texture = result.IsEmpty ? null : result.Texture;
			IEnumerable<IDetectorTrackingObject> trackingObjects = result.IsEmpty ? Enumerable.Empty<IDetectorTrackingObject>() : result.TrackingObjects;
			IPrivacyMaskSettings privacySettings = !result.IsEmpty && privacyMode
					? result.Request.Camera.PrivacyMaskSettings
					: null;

			// Each completed request raises one event carrying a single ImageResult.
			CallHelper.Call(this, Images, new[] { new ImageResult { Request = result.Request, Position = result.Position, Texture = texture, TrackingObjects = trackingObjects, PrivacyMaskSettings = privacySettings } });
		}

		#region loop
		static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ImagesReceiver>();

		static readonly TimeSpan LOOP_INTERVAL = TimeSpan.FromMilliseconds(50.0);

		private void runLoopIteration(CancellationToken token)
		{
			CallHelper.AddTaskExceptionLogging(Task.Run(async () =>
			{
				try
				{
					// Started inside the task, so the first keep-alive comes ten seconds after the
					// loop starts.
					_keepAliveWatcher = Stopwatch.StartNew();

					while (!_finished && !token.IsCancellationRequested)
					{
						loopIteration();
						keepAliveReceivers();
						// When the token is cancelled the delay throws TaskCanceledException,
						// which is handled below.
						await Task.Delay(LOOP_INTERVAL, token).ConfigureAwait(false);
					}
				}
				catch (TaskCanceledException)
				{
					// The IsDisposed guard makes this a no-op if the caller has already disposed.
					Dispose();
				}
				catch (Exception e)
				{
					Log.Error(e, "loop iteration");
					// Any other error ends the loop for good and disposes the whole instance.
					Dispose();
				}
			}, token));
		}

		private void loopIteration()
		{
			if (_cleanup.IsDisposed)
				return;

			_requests.Keys.ForEach(videoChannel =>
			{
				// The queue can disappear or empty between the key snapshot and this check, when
				// Clear or a cancellation runs.
				if (_requests.TryGetValue(videoChannel, out var requestQueue) && requestQueue.Any())
				{
					autoScaleReceivers(videoChannel, requestQueue.Count);
					var queuedReceivers = receiversQueue(videoChannel).Where(r => !r.IsBusy).ToArray();

					if (queuedReceivers.Any())
					{
						foreach (var receiver in queuedReceivers)
						{
							// The queue is sorted again for each pick, so free receivers take
							// requests in position order; positions 5 s and 1 s with two free
							// receivers send 1 s to the first and 5 s to the second.
							var request
									= requestQueue.Values.OrderBy(key => key.Position).FirstOrDefault();

							if (request == default(ArchiveImageRequest))
								break;

							// A concurrent cancellation can win this removal; the receiver then
							// gets nothing in this pass.
							if (requestQueue.TryRemove(request.Id, out var removed))
							{
								Log.Trace($"Extract request, queue.Count={requestQueue.Count}, " +
								          $"{requestForLog(removed)}");

								receiver.RequestImage(removed);
							}
						}
					}
				}
			});
		}
		#endregion loop

		#region auto scale
		private void autoScaleReceivers(string videoChannel, int queueSize)
		{
			if (!_receivers.TryGetValue(videoChannel, out var receivers))
				return;

			// A quick check before posting; it is repeated inside the action because the receivers
			// or the queue may have changed by then.
			if (!shouldScaleUp(receivers, queueSize))
				return;

			// The new receiver takes its camera and archives from the channel's first receiver.
			var firstReceiver = receivers.First();

			_onReceiverOperation.OnNext(() =>
			{
				lock (_receiversLock)
				{
					if (!_receivers.TryGetValue(videoChannel, out var currentReceivers))
						return;

					if (!shouldScaleUp(currentReceivers, queueSize))
						return;

					var currentCount = currentReceivers.Count;
					var newReceiver = new ArchiveImagesReceiver(
							_ownerName,
							_model,
							textureManager,
							getArchiveAdapter(),

							firstReceiver.Camera, videoChannel, firstReceiver.Archives,
							currentCount + 1, _viewPortSize, _isPrecise, true);

					subscribeReceiver(newReceiver);
					// TryUpdate fails if the list was replaced or removed in the meantime; the new
					// receiver is then unsubscribed and disposed.
					var updatedReceivers = new List<ArchiveImagesReceiver>(currentReceivers) { newReceiver };
					if (!_receivers.TryUpdate(videoChannel, updatedReceivers, currentReceivers))
					{
						unsubscribeReceiver(newReceiver);
						newReceiver.Dispose();
						return;
					}
					Log.Info($"Scale UP: videoChannel={videoChannel}, receivers={currentCount} -> {updatedReceivers.Count}, queueSize={queueSize}");
				}
			});
		}

		private bool shouldScaleUp(List<ArchiveImagesReceiver> receivers, int queueSize)
		{
			// Scaling happens only with a configured count between 1 and MAX_RECEIVERS_PER_CAMERA
			// - 1.
			if (_receiverCount == 0 || _receiverCount >= MAX_RECEIVERS_PER_CAMERA)
				return false;

			// Channels with embedded archives are never scaled.
			if (receivers.Any(r =>
					r.Archives?.Any(a => a != null && a.IsEmbedded) == true))
				return false;

			var busyCount = receivers.Count(r => r.IsBusy);
			var totalCount = receivers.Count;
			// Example: 2 receivers, both busy, queue 6 returns true; queue 5, or one receiver
			// free, returns false.
			return queueSize > SCALE_UP_QUEUE_THRESHOLD &&
					busyCount == totalCount &&
					totalCount < MAX_RECEIVERS_PER_CAMERA;
		}
		#endregion auto scale

		private void removeRequest(ConcurrentDictionary<Guid, ArchiveImageRequest> requestQueue,
									ArchiveImageRequest request)
		{
			if (requestQueue.TryRemove(request.Id, out var removed))
			{
				Log.Trace($"Cancel request, queue.Count={requestQueue.Count}, " +
						  $"{requestForLog(removed)}");
			}
		}

		private string requestForLog(ArchiveImageRequest request)
		{
			// Builds the request details shared by the extraction and cancellation trace lines.
			return $"camera.displayId={request.Camera.Identity.DisplayId}, " +
				   $"requestId={request.Id.ToHexString()}, " +
				   $"position={request.Position.ToShortString()}";
		}
	}
}
