/*
 * Wraps the realtime recognizer gRPC client and gates its reads on whether the recognizer is
 * running. The constructor subscribes to status notifications for this service on the sponsor host
 * and keeps a flag in step with them. GetLists, GetListsAsync and GetItemsAsync return empty
 * results without contacting the server while the flag is false. Read calls use the read deadline,
 * while the duplex list-change stream uses the create-or-update deadline. Dispose ends the status
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Realtimerecognizer;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;


using DrarerexService = Norvivio.Bl.Realtimerecognizer.RealtimeRecognizerService;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class RealtimeRecognizerServiceProxy : IRealtimeRecognizerServiceProxy
	{
		private const string REALTIME_RECOGNIZER_SERVICE_NAME = "RealtimeRecognizer.0";

		private readonly DrarerexService.RealtimeRecognizerServiceClient _service;
		private readonly IRootContainer _root;
		private readonly CompositeDisposable _cleanup;
		/// <summary>
		/// Starts false, so reads return empty until a status notification reports the service
		/// healthy.
		/// </summary>
		private bool _isServiceStarted;

        public RealtimeRecognizerServiceProxy(IRootContainer root)
		{
			_root = root;
			_service = new DrarerexService.RealtimeRecognizerServiceClient(root.Connection.CallInvoker);

			_cleanup = new CompositeDisposable();
			// Watches the item path hosts/<sponsor host>/RealtimeRecognizer.0.
			_cleanup.Add(_root.NotificationService.ItemStatus.Connect(new []{$"hosts/{root.SponsorHostName}/{REALTIME_RECOGNIZER_SERVICE_NAME}"}).Subscribe(s=>
			{
                // Only StateOk and StateOkLess count as started; any other status turns reads off
                // again.
                _isServiceStarted = s.Status.In(EStatus.StateOk, EStatus.StateOkLess);
            }));
        }

		#region IRealtimeRecognizerServiceProxy Members

		public IEnumerable<List> GetLists(EListType type, IEnumerable<string> listIds, CancellationToken token = default(CancellationToken))
		{
			if (!_isServiceStarted)
			{
				return Enumerable.Empty<List>();
			}

			var request = buildGetListsRequest(type, listIds);
		    try
		    {
				// Blocking unary call; any exception is logged and falls through to the empty
				// result below.
				return _service.GetLists(request, null, _root.DeadlineService.Deadline(_service, EServiceOpertions.Read),token).Lists;
		    }
		    catch (Exception e)
		    {
		        Log.Error(e);
			}			

			return Enumerable.Empty<List>();
		}

		public async Task<IReadOnlyList<List>> GetListsAsync(EListType type, IEnumerable<string> listIds = null,
		                                                                    CancellationToken token = default(CancellationToken))
		{
			if (!_isServiceStarted)
			{
				return Array.Empty<List>();
			}

			var request = buildGetListsRequest(type, listIds);
		    try
		    {
		        
                // Awaits the unary response without resuming on the captured context; failures are
                // logged and give an empty array.
                return (await _service.GetListsAsync(request, null, _root.DeadlineService.Deadline(_service, EServiceOpertions.Read),token)
		                                    .ResponseAsync.ConfigureAwait(false)).Lists;
            }
		    catch (Exception e)
		    {
		        Log.Error(e);
                return Array.Empty<List>();
            }			
		}

		public IEnumerable<Item> GetItems(IEnumerable<RequiredItem> itemIds, bool loadImages = false, bool loadVectors = false)
		{
			// Blocks on the async version with no cancellation token, so the same gating and
			// cancellation handling apply.
			return CallHelper.RunSynchronously(() => GetItemsAsync(itemIds, loadImages, loadVectors));
		}

		public async Task<IEnumerable<Item>> GetItemsAsync(IEnumerable<RequiredItem> itemIds, bool loadImages = false, bool loadVectors = false, 
														   CancellationToken token = default)
		{
			if (!_isServiceStarted)
			{
				return Enumerable.Empty<Item>();
			}

			var result = new List<Item>();
			var request = new GetItemsRequest
			{
				LoadImages = loadImages,
				LoadVectors = loadVectors
			};

			request.RequiredItems.AddRange(itemIds);
			var call = _service.GetItems(request, null, _root.DeadlineService.Deadline(_service, EServiceOpertions.Read), token);
			try
			{
				// Reads the server stream to its end, collecting each response's item in arrival
				// order.
				while (await call.ResponseStream.MoveNext(token).ConfigureAwait(false))
				{
					var current = call.ResponseStream.Current;
					result.Add(current.Item);
				}
            }
			catch (RpcException ex) when(ex.Status.StatusCode == StatusCode.Cancelled)
			{
				// stop loading, ignore
			}			

			// Also reached when the call is cancelled, returning the items read so far; other RPC
			// errors propagate to the caller.
			return result;
		}

        public AsyncDuplexStreamingCall<ChangeListsStreamRequest, ChangeListsStreamResponse> ChangeListsAsync(CancellationToken token = default(CancellationToken))
        {
            // Returns the open duplex call, which the caller writes to, reads from and disposes;
            // the service flag does not gate it.
            return _service.ChangeListsStream(null, _root.DeadlineService.Deadline(_service, EServiceOpertions.CreateOrUpdate), token);
		}
        #endregion

        #region Private methods

        private GetListsRequest buildGetListsRequest(EListType type, IEnumerable<string> listIds)
		{
			var request = new GetListsRequest
			{
				Type = type
			};

			if (listIds != null)
			{
				request.ListIds.AddRange(listIds);
			}

			return request;
		}

        #endregion

        #region Cleanup

        public void Dispose()
		{
			_cleanup?.Dispose();
		}

		#endregion
	}
}
