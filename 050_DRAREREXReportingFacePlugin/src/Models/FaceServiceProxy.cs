/*
 * Wraps a WCF channel to the face recognition service and adapts its calls to the plugin's own
 * types through Mapper. Each service method goes through invoke. invoke builds the factory and
 * channel when they are missing or no longer usable, runs the call, and tracks availability in
 * _isAlive. It raises Disconnected on the first failure and Connected on the next success.
 * Connection-level failures become WCFServiceNotAvailableException, or a default result when the
 * caller asks not to throw. Faults reported by the service itself are rethrown. Dispose raises
 * Disposing before closing or aborting the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using DRAREREX.Reporting.FacePlugin.Contract;
using Drarerex.FaceService.Contract;
using DRAREREX.Logging;
using DRAREREX.Reporting.FacePlugin.Contract.Exceptions;
using Drarerex.FaceService.Contract.FaceExceptions;
using DRAREREX.Reporting.FacePlugin.Mapping;
using DRAREREX.Reporting.FacePlugin.Models.Api;
using Drarerex.FaceService.Contract.Options;
using DRAREREX.Utility;
using Drarerex.FaceService.Contract.Requests;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Dynamic;
using RequestPage = DRAREREX.Reporting.FacePlugin.Models.Api.RequestPage;
using RequestSortOptions = DRAREREX.Reporting.FacePlugin.Contract.RequestSortOptions;
using RequestFilterOptions = Drarerex.FaceService.Contract.Options.RequestFilterOptions;
using FaceSortOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceSortOptions;
using FaceFilterOptions = DRAREREX.Reporting.FacePlugin.Contract.FaceFilterOptions;
using RequestStatus = DRAREREX.Reporting.FacePlugin.Contract.RequestStatus;

namespace DRAREREX.Reporting.FacePlugin.Models
{
	public class FaceServiceProxy : IFaceServiceProxy, IDisposable
	{
		/// <summary>
		/// The channel in _server is created from this factory; destroyProxy clears both together,
		/// so they are always rebuilt as a pair.
		/// </summary>
		ChannelFactory<IFaceService> _proxy;
		IFaceService _server;
		/// <summary>
		/// Starts true, so the first failure logs and raises Disconnected; later failures while
		/// already down do not repeat it.
		/// </summary>
		bool _isAlive = true;
		bool _disposed;

		/// <summary>
		/// Empty default handlers let the events be raised without null checks.
		/// </summary>
		public event EventHandler Disconnected = (b, c) => { };
		public event EventHandler Connected = (b, c) => { };
		public event EventHandler Disposing = (b, c) => { };

		public FaceServiceProxy(string name, string config)
		{
			Name = name;
			FaceServiceEndpointConfig = config;
		}

		/// <summary>
		/// Faulted is subscribed before Open, so a fault at any point after that clears _server and
		/// forces the next invoke to rebuild.
		/// </summary>
		void createProxy()
		{
			_proxy = new ChannelFactory<IFaceService>(FaceServiceEndpointConfig);
			_proxy.Faulted += handleFaultedInstance;
			_proxy.Open();
			_server = _proxy.CreateChannel();
		}

		public bool IsAlive
		{
			get { return _isAlive; }
		}

		void handleFaultedInstance(object sender, EventArgs e)
		{
			_server = null;
		}

		void invoke(Action<IFaceService> action)
		{
			invoke(action, true);
		}

		/// <summary>
		/// Wraps the action in a function returning 0, so void calls share the single generic
		/// implementation below.
		/// </summary>
		void invoke(Action<IFaceService> action, bool throwException)
		{
			invoke<int>((s) => { action(s); return 0; }, throwException);
		}

		TResult invoke<TResult>(Func<IFaceService, TResult> func)
		{
			return invoke(func, true);
		}

		TResult invoke<TResult>(Func<IFaceService, TResult> func, bool throwException)
		{
			// Only a healthy-to-failed transition logs and raises Disconnected. With
			// throwException false, the catch blocks below return default(TResult) instead of
			// throwing.
			Action<Exception> setNotAvailable = (e) =>
			{
				if (_isAlive)
				{
					Log.Error(e, "Disconnect with face recognition service \"{0}\".", Name);
					_isAlive = false;
					Disconnected(this, EventArgs.Empty);
				}
				if (throwException)
				{
					throw new WCFServiceNotAvailableException(Name, string.Format(Resources.NotAvailableServerError, Name));
				}
			};
			try
			{
				// The old factory is closed or aborted before a new one is created, so a stale
				// factory is never left open.
				if (_server == null || !isProxyValid())
				{
					destroyProxy();
					createProxy();
				}

				var result = func(_server);
				// A success after a failure restores availability and raises Connected once.
				if (!_isAlive)
				{
					Log.Warn("Connect with face recognition service \"{0}\".", Name);
					_isAlive = true;
					Connected(this, EventArgs.Empty);
				}
				return result;
			}
			catch (FaultException<ServiceIsNotReadyFault> ex3)
			{
				// A service that reports it is not ready counts as unavailable rather than as a
				// failed call.
				setNotAvailable(ex3);
				return default(TResult);
			}
			catch (FaultException<FaceServiceFault>)
			{
				// Caught ahead of the general FaultException handler, so these faults propagate
				// without being logged here.
				throw;
			}
			catch (FaultException<ExceptionDetail> ex_detail)
			{
				// Type.GetType returns null for a type name it cannot resolve, so such details
				// fall through to logging and rethrow.
				if (Type.GetType(ex_detail.Detail.Type) == typeof(NullReferenceException))
				{
					setNotAvailable(ex_detail);
					return default(TResult);
				}
				Log.Error(ex_detail, "{0} invoke failed.", func.Method.Name);
				throw;
			}
			catch (FaultException ex)
			{
				// All FaultException types derive from CommunicationException, so they must be
				// caught before the CommunicationException handler below, or they would be treated
				// as unavailability.
				Log.Error(ex, "{0} invoke failed.", func.Method.Name);
				throw;
			}
			catch (EndpointNotFoundException ex1)
			{
				setNotAvailable(ex1);
				return default(TResult);
			}
			catch (CommunicationException ex2)
			{
				setNotAvailable(ex2);
				return default(TResult);
			}
			catch (TimeoutException ex_timeout)
			{
				// TimeoutException is not a CommunicationException, so it needs its own handler.
				setNotAvailable(ex_timeout);
				return default(TResult);
			}
			catch (InvalidOperationException e)
			{
				setNotAvailable(e);
				return default(TResult);
			}
		}

		/// <summary>
		/// Close would throw on a faulted factory, so that state is aborted instead. Communication
		/// and timeout errors during Close are swallowed after Abort; any other error aborts and
		/// rethrows. The finally block clears both fields in every case.
		/// </summary>
		void destroyProxy()
		{
			try
			{
				if (_proxy != null)
				{
					if (_proxy.State != CommunicationState.Faulted)
					{
						_proxy.Close();
					}
					else
					{
						Log.Debug("destroyProxy() with _proxy.State={0}", _proxy.State);
						_proxy.Abort();
					}
				}
			}
			catch (CommunicationException c_ex)
			{
				Log.Debug(c_ex, "destroyProxy() CommunicationException");
				_proxy.Abort();
			}
			catch (TimeoutException t_ex)
			{
				Log.Debug(t_ex, "destroyProxy() TimeoutException");
				_proxy.Abort();
			}
			catch (Exception ex)
			{
				Log.Debug(ex, "destroyProxy() Exception");
				_proxy.Abort();
				throw;
			}
			finally
			{
				_proxy = null;
				_server = null;
			}
		}

		private bool isProxyValid()
		{
			// When the channel exposes its state, only a faulted channel is invalid; otherwise the
			// factory must be Opened.
			var commObj = _server as ICommunicationObject;
			if (commObj != null)
			{
				return commObj.State != CommunicationState.Faulted;
			}
			return _proxy != null && _proxy.State == CommunicationState.Opened;
		}

		#region IFaceService proxy implementation

		public string Name { get; set; }
		public string FaceServiceEndpointConfig { get; set; }

		public RequestPage GetRequests(int pageIndex, int pageSize, RequestSortOptions sort, RequestFilterOptions filter)
		{
			var _sort = Mapper.GetRequestSort(sort);
			// The filter is already the service's type, so only the sort needs mapping.
			var page = invoke(s => s.GetRequests(pageIndex, pageSize, _sort, filter));
			return Mapper.GetRequestPage(pageIndex, page);
		}

		public FacePage GetFaces(Guid requestUid, int pageIndex, int pageSize, FaceSortOptions sort, FaceFilterOptions filter)
		{
			var _sort = Mapper.GetFaceSort(sort);
			var _filter = Mapper.GetFaceFilter(filter);
			// The metadata list from Mapper tells the service which metadata to return with each
			// face.
			var response = invoke(s => s.GetFaces(requestUid, Mapper.GetRequredMetadata(), pageIndex, pageSize, _sort, _filter));
			return Mapper.GetFacePage(pageIndex, response);
		}

		public FacePhoto[] GetPhotos(Guid[] Uids)
		{
			var lst = new List<FacePhoto>();
			var photos = invoke(s => s.GetPhotos(Uids));
			foreach (var i in photos)
			{
				// Each photo is tagged with this proxy's Name so callers can tell which server it
				// came from.
				lst.Add(new FacePhoto() { Uid = i.Uid, Server = Name, Image = i.Image });
			}
			return lst.ToArray();
		}

		public void Create(RequestInfo requestInfo, FacePhoto photo)
		{
			var req = Mapper.GetRequest(requestInfo, photo.Image);
			invoke(s => s.Create(req));
		}

		public void Cancel(Guid requestId)
		{
			invoke(s => s.Cancel(requestId));
		}

		public RequestStatus GetStatus(Guid requestId)
		{
			var status = invoke(s => s.GetStatus(requestId));
			return Mapper.GetStatus(status);
		}

		/// <summary>
		/// The finalizer path only marks the instance disposed. Managed objects may already be
		/// finalized at that point, so events and proxy teardown run only from Dispose.
		/// </summary>
		private void dispose(bool disposing)
		{
			if (_disposed)
				return;

			if (disposing)
			{
				// Raised before teardown, so subscribers see the proxy while it still holds its
				// channel.
				Disposing(this, EventArgs.Empty);
				destroyProxy();
			}
			_disposed = true;
		}

		~FaceServiceProxy()
		{
			dispose(false);
		}

		public void Dispose()
		{
			dispose(true);
			GC.SuppressFinalize(this);
		}

		public void SetCategory(string server, Guid faceId, Guid categoryId)
		{
			// The category is sent as a metadata entry carrying only its Uid.
			invoke(s => s.SetMetadata(faceId, new Drarerex.FaceService.Contract.FaceMetadata.Category() { Uid = categoryId }));
		}

		public void RemoveCategory(string server, Guid faceId, Guid categoryId)
		{
			invoke(s => s.RemoveMetadata(faceId, categoryId));
		}

		public void Delete(Guid[] requestIds)
		{
			Guard.ArgumentNotNull(requestIds, "requestIds");
			// Passing false means an unavailable service does not throw here; the call just has no
			// effect, and the outage is still logged once.
			invoke(s => s.Delete(requestIds), false);
		}

		public void SetBookmark(Guid request, string[] tags, string comment)
		{
			invoke(s => s.SetBookmark(request, tags, comment), false);
		}

		public void DeleteBookmark(Guid request)
		{
			invoke(s => s.DeleteBookmark(request), false);
		}

		public SourceDescriptor[] GetSourceDescriptors()
		{
			Log.Debug("GetSourceDescriptors() -->");
			var result = invoke(s => s.GetSourceDescriptors());
			// The result is serialized as indented JSON, with enum names and ISO dates, only to be
			// logged.
			var json = JsonConvert.SerializeObject(result, Formatting.Indented, 
				new StringEnumConverter(), new IsoDateTimeConverter());
			Log.Debug("GetSourceDescriptors() <-- \n{0}", json);
			return result;
		}
		#endregion
	}
}
