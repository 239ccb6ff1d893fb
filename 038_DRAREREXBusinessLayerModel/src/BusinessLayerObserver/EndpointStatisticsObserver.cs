/*
 * Tracks per-endpoint stream statistics (fps, bitrate, frame size, stream type) for endpoints that
 * consumers have registered, and raises EndpointStatisticsChanged with the names of endpoints
 * whose values changed. RegisterEndpoints creates a collector for each new endpoint and queues one
 * request per host. A background task drains that queue in half-second windows, merges requests
 * for the same host and asks the host for its current statistics. Later updates arrive through the
 * host event, and both paths go through updateEndpointStatistics. UnregisterEndpoints only lowers
 * consumer counts; a one-second timer removes collectors left with no consumers and clears them on
 * their host, and calls made before Start are ignored.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
	class EndpointStatisticsObserver : IEndpointStatisticsObserver
	{
		public event EventHandler<EndpointStatisticsChangedEventArgs> EndpointStatisticsChanged;

		/// <summary>
		/// Interval of the clear timer that sweeps out endpoints with no consumers left.
		/// </summary>
		const int STREAM_STATISTICS_UPDATE_INTERVAL_MS = 1000;
		/// <summary>
		/// Length of one collection window when draining the registration queue; also passed to the
		/// update group processor.
		/// </summary>
		const int TAKE_FROM_BUFFER_TIMEOUT_MS = 500;

		/// <summary>
		/// Collectors keyed by endpoint name; an endpoint has one entry however many consumers
		/// registered it.
		/// </summary>
		private ConcurrentDictionary<string, EndpointStatisticsCollector> _registeredEndpoints;
		private BlockingCollection<EndpointRegistrationRequest> _registrationQueue;
		private CancellationTokenSource _registrationTokenSource;
		private System.Timers.Timer _endpointsClearTimer;
		private readonly ThreadQueueGroupProcessor<UpdatedEndpoints> _endpointsUpdateQueueProcessor;
		/// <summary>
		/// Serializes lookup-then-add and consumer counting against the timer's sweep, so an
		/// endpoint cannot be removed between its lookup and its increment.
		/// </summary>
		private readonly object _lock = new object();

		private bool _isStarted;
		private readonly INotifyHostEvents _hostEvents;

		public EndpointStatisticsObserver(INotifyHostEvents hostEvents)
		{
			_registeredEndpoints = new ConcurrentDictionary<string, EndpointStatisticsCollector>();
			_hostEvents = hostEvents;
			_endpointsUpdateQueueProcessor = new ThreadQueueGroupProcessor<UpdatedEndpoints>(TAKE_FROM_BUFFER_TIMEOUT_MS, updatedEndpoints => onEndpointStatisticsChanged(updatedEndpoints));
		}

		public void Start()
		{
			if (_isStarted)
			{
				return;
			}

			_isStarted = true;

			// The timer has to exist before startRegistrationProcessing runs, because that method
			// starts it.
			_endpointsClearTimer = new System.Timers.Timer(STREAM_STATISTICS_UPDATE_INTERVAL_MS);
			_endpointsClearTimer.Elapsed += endpointsClearTimer_Elapsed;

			startRegistrationProcessing();

			// Subscribing last means host updates are handled only once the queue, worker and
			// timer are in place.
			_hostEvents.EndpointStatisticsChanged += hostEvents_EndpointStatisticsChanged;
		}

		public void Stop()
		{
			if (!_isStarted)
			{
				return;
			}

			_isStarted = false;

			_hostEvents.EndpointStatisticsChanged -= hostEvents_EndpointStatisticsChanged;

			// Cancelling ends the worker's drain loop; the next Start creates a fresh queue and
			// token.
			stopRegistrationProcessing();

			_endpointsClearTimer.Dispose();
		}

		public void RegisterEndpoints(IEnumerable<KeyValuePair<ICameraAdapter, List<string>>> cameras, EndpointStatisticsDetails details)
		{
			if (!_isStarted)
			{
				return;
			}

			// One registration request per host, so the worker asks each host only about its own
			// endpoints.
			foreach (var ipGrouping in cameras.GroupBy(c => c.Key.Host))
			{
				var host = ipGrouping.Key;
				EndpointRegistrationRequest request = new EndpointRegistrationRequest
				{
					IsRegistration = true,
					Host = host,
					Endpoints = new List<string>()
				};

				foreach (var item in ipGrouping)
				{
					var camera = item.Key;

					foreach (var rtspEndpoint in item.Value)
					{
						lock (_lock)
						{
							EndpointStatisticsCollector counter;
							// Only endpoints seen for the first time go into the request; a known
							// endpoint just gains another consumer, so its host is not queried
							// again. Two cameras listing the same endpoint share one collector,
							// bound to the first camera.
							if (!_registeredEndpoints.TryGetValue(rtspEndpoint, out counter))
							{
								_registeredEndpoints[rtspEndpoint] = new EndpointStatisticsCollector(camera, rtspEndpoint, details);
								request.Endpoints.Add(rtspEndpoint);
							}
							else
							{
								counter.ConsumerCounter.Increment(details);
							}
						}
					}
				}

				try
				{
					// A host whose endpoints were all known queues nothing; after Stop the
					// cancelled token makes Add throw, and that exception is swallowed.
					if (request.Endpoints.Count > 0)
					_registrationQueue.Add(request, _registrationTokenSource.Token);
				}
				catch (OperationCanceledException) { }
			}
		}

		/// <summary>
		/// Only decrements consumer counts; the collector and the host-side statistics remain until
		/// the clear timer finds no consumers left. Unknown endpoints are ignored.
		/// </summary>
		public void UnregisterEndpoints(IEnumerable<KeyValuePair<ICameraAdapter, List<string>>> cameras, EndpointStatisticsDetails details)
		{
			if (!_isStarted)
			{
				return;
			}

			foreach (var pair in cameras)
			{
				foreach (var endpoint in pair.Value)
				{
					lock (_lock)
					{
						EndpointStatisticsCollector counter;
						if (_registeredEndpoints.TryGetValue(endpoint, out counter))
						{
							counter.ConsumerCounter.Decrement(details);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a copy of the collector's current values; returns false with a default value
		/// when the endpoint was never registered or has already been swept out.
		/// </summary>
		public bool TryGetEndpointStatistics(string endpoint, out EndpointStatistics statistics)
		{
			EndpointStatisticsCollector hashedStatisitics;
			if (_registeredEndpoints.TryGetValue(endpoint, out hashedStatisitics))
			{
				statistics = new EndpointStatistics
				{
					Fps = hashedStatisitics.Fps,
					Bitrate = hashedStatisitics.Bitrate,
					FrameSize = hashedStatisitics.FrameSize,
					StreamType = hashedStatisitics.StreamType
				};

				return true;
			}

			statistics = default(EndpointStatistics);

			return false;
		}

		void hostEvents_EndpointStatisticsChanged(object sender, garvito.ngp.BusinessLayer.EndpointStatisticsEventArgs e)
		{
			updateEndpointStatistics(e.Statistics);
		}

		private void startRegistrationProcessing()
		{
			_registrationQueue = new BlockingCollection<EndpointRegistrationRequest>();
			_registrationTokenSource = new CancellationTokenSource();
			// The worker loops until this token is cancelled in stopRegistrationProcessing.
			Task.Factory.StartNew(() => processRegistrationQueue(_registrationTokenSource.Token), _registrationTokenSource.Token);
			_endpointsClearTimer.Start();
		}

		private void stopRegistrationProcessing()
		{
			_registrationTokenSource.Cancel();
		}

		private void processRegistrationQueue(CancellationToken token)
		{
			while (!token.IsCancellationRequested)
			{
				List<EndpointRegistrationRequest> requests;

				if (tryTakeRegistrationRequestsFromQueue(token, out requests))
				{
					processRegistrationRequests(token, requests);
				}
			}
		}

		/// <summary>
		/// Requests keep queue order, and runs of consecutive requests with the same kind and host
		/// are merged into one call. Example: hosts [A, A, B, A] give three calls: A with both
		/// endpoint lists, then B, then A. On cancellation the pending merged request is dropped.
		/// </summary>
		private void processRegistrationRequests(CancellationToken token, List<EndpointRegistrationRequest> requests)
		{
			if (token.IsCancellationRequested)
			{
				return;
			}

			EndpointRegistrationRequest currentRequest = null;

			foreach (EndpointRegistrationRequest request in requests)
			{
				if (currentRequest == null)
				{
					currentRequest = request;
				}
				else if (currentRequest.IsRegistration == request.IsRegistration && currentRequest.Host == request.Host)
				{
					// Append the current collection to the current request collection
					currentRequest.Endpoints = currentRequest.Endpoints.Concat(request.Endpoints).ToList();
				}
				else
				{
					// Start new request series (Different (Unregistration/Registration / Host) from the current one
					performRegistrationRequest(currentRequest);

					currentRequest = request;
				}

				if (token.IsCancellationRequested)
				{
					return;
				}
			}

			if (currentRequest != null)
			{
				performRegistrationRequest(currentRequest);
			}
		}

		private void performRegistrationRequest(EndpointRegistrationRequest request)
		{
			registerEndpoints(request.Host, request.Endpoints);
		}

		private void registerEndpoints(IHost host, IEnumerable<string> endpoints)
		{
			try
			{
				// Pulls the host's current statistics for the new endpoints so their collectors
				// are filled without waiting for a host event; on failure the error is logged and
				// they wait for that event.
				var statistics = host.EndpointStatistics.TryGetEndpointStatistics(endpoints);

				updateEndpointStatistics(statistics);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "An error while registering endpoints to EndpointStatistics.");
			}
		}

		private void unregisterEndpoins(IHost host, IEnumerable<string> endpoints)
		{
			try
			{
				host.EndpointStatistics.Clear(endpoints);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "An error while unregistering endpoints from EndpointStatistics.");
			}
		}

		/// <summary>
		/// Gathers every request that arrives within one window measured from the call. Example: a
		/// request at 120 ms leaves 380 ms for the next TryTake, and the batch closes once 500 ms
		/// have passed. Returns false on cancellation or when nothing arrived; other errors are
		/// logged and whatever was collected is still returned.
		/// </summary>
		private bool tryTakeRegistrationRequestsFromQueue(CancellationToken token, out List<EndpointRegistrationRequest> requests)
		{
			requests = null;
			int timeout = TAKE_FROM_BUFFER_TIMEOUT_MS;
			var stopwatch = Stopwatch.StartNew();

			try
			{
				EndpointRegistrationRequest request;
				while (_registrationQueue.TryTake(out request, timeout, token))
				{
					if (requests == null)
					{
						requests = new List<EndpointRegistrationRequest>();
					}

					requests.Add(request);

					timeout = (int)(TAKE_FROM_BUFFER_TIMEOUT_MS - stopwatch.ElapsedMilliseconds);

					if (timeout <= 0 || token.IsCancellationRequested)
					{
						break;
					}
				}
			}
			catch (OperationCanceledException)
			{
				return false;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Endpoint registration processing error.");
			}

			return requests != null ? requests.Count > 0 : false;
		}

		/// <summary>
		/// Called both from the host event and from the registration worker. Statistics for
		/// endpoints not in the dictionary are ignored, and a name is reported only when a value
		/// actually differs, with fps compared through MathHelper.FloatEqual. Frame-rate data and
		/// size data carry their own endpoint names and are matched separately.
		/// </summary>
		private void updateEndpointStatistics(IEnumerable<SEndpointStatistics> statistics)
		{
			var changedEndpoints = new HashSet<string>();

			statistics.ForEach(s =>
			{
				var frameStreamStatistics = s.StreamStatistics;

				EndpointStatisticsCollector collector;

				if (_registeredEndpoints.TryGetValue(frameStreamStatistics.EndpointName, out collector))
				{
					bool hasChanges = false;

					if (collector.Bitrate != frameStreamStatistics.Bitrate)
					{
						collector.Bitrate = frameStreamStatistics.Bitrate;
						hasChanges = true;
					}

					if (!MathHelper.FloatEqual(collector.Fps, frameStreamStatistics.FPS))
					{
						collector.Fps = frameStreamStatistics.FPS;
						hasChanges = true;
					}

					if (collector.StreamType != frameStreamStatistics.StreamType)
					{
						collector.StreamType = frameStreamStatistics.StreamType;
						hasChanges = true;
					}

					if (hasChanges)
					{
						changedEndpoints.Add(frameStreamStatistics.EndpointName);
					}
				}

				var resolutionStatistics = s.SizeStatistics;

				if (_registeredEndpoints.TryGetValue(resolutionStatistics.EndpointName, out collector))
				{
					Size frameSize = new Size(resolutionStatistics.Width, resolutionStatistics.Height);

					if (collector.FrameSize != frameSize)
					{
						collector.FrameSize = frameSize;
						changedEndpoints.Add(resolutionStatistics.EndpointName);
					}
				}
			});

			// Only non-empty change sets are queued; the group processor later passes the sets it
			// has gathered to onEndpointStatisticsChanged.
			if(changedEndpoints.Count > 0)
			{
				_endpointsUpdateQueueProcessor.AddItem(new UpdatedEndpoints { Endpoints = changedEndpoints });
			}
		}

		void onEndpointStatisticsChanged(IEnumerable<UpdatedEndpoints> updatedEndpoints)
		{
			// Flattens all received sets into one array for a single event; an endpoint changed in
			// several sets appears once for each set.
			var resolvedEndpoints = updatedEndpoints.SelectMany(e => e.Endpoints).ToArray();

			CallHelper.Call(this, EndpointStatisticsChanged, new EndpointStatisticsChangedEventArgs(resolvedEndpoints));
		}

		private void endpointsClearTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			IEnumerable<IGrouping<IHost, string>> byHostUnusedEndpoints;

			// ToList runs inside the lock so that the TryRemove side effect in Where happens under
			// it; without ToList the removal would run later, outside the lock, when the groups
			// are enumerated. Only collectors actually removed are kept, grouped by their camera's
			// host.
			lock (_lock)
			{
				byHostUnusedEndpoints = _registeredEndpoints.Values
					.Where(counter =>
					{
						if (counter.ConsumerCounter.NoConsumers())
						{
							EndpointStatisticsCollector collector;
							return _registeredEndpoints.TryRemove(counter.Endpoint, out collector);
						}

						return false;
					})
					.GroupBy(c => c.Camera.Host, c => c.Endpoint)
					.ToList();
			}

			// Host calls are made outside the lock, with one Clear per host.
			byHostUnusedEndpoints.ForEach(group =>
			{
				try
				{
					unregisterEndpoins(group.Key, group);
				}
				catch (Exception ex)
				{
					Log.Error(ex, "An error while getting stream statistics.");
				}
			});
		}

		/// <summary>
		/// Wrapper for one change set handed to the group processor.
		/// </summary>
		struct UpdatedEndpoints
		{
			public IEnumerable<String> Endpoints;
		}
	}
}
