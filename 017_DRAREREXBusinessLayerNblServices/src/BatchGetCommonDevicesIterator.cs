/*
 * Reads one response from the BatchGetCommonDevices server stream and exposes its items as a
 * one-step async sequence. The first MoveNext opens the stream with a deadline from the deadline
 * service, reads one message and stores it. Every later call returns false. A Cancelled
 * RpcException returns false instead of throwing, and Dispose disposes the opened stream through
 * the registered cleanup.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using static Norvivio.Bl.Domain.DomainService;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class BatchGetCommonDevicesIterator : IAsyncEnumerable<IEnumerable<CommonDevice>>, IAsyncEnumerator<IEnumerable<CommonDevice>>
	{
		private readonly IRootContainer _root;
		private readonly BatchGetCommonDevicesRequest _request;
		private readonly DomainServiceClient _client;
		private AsyncServerStreamingCall<BatchGetCommonDevicesResponse> _stream;
		private CompositeDisposable _cleanup;
		private BatchGetCommonDevicesResponse _response;

		public BatchGetCommonDevicesIterator(IRootContainer root, BatchGetCommonDevicesRequest request)
		{
			_root = root;
			_request = request;
			_client = new DomainServiceClient(root.Connection.CallInvoker);
			// The closure reads _stream at disposal time, so the stream opened later in MoveNext
			// is the one disposed.
			_cleanup = new CompositeDisposable
			{
				Disposable.Create(() => _stream?.Dispose())
			};
		}

		public IEnumerable<CommonDevice> Current
		{
			get
			{
				// Copies the items into a new list on each read, and returns an empty list before
				// any response arrives.
				var items = new List<CommonDevice>();
				if (_response?.Items != null)
					items.AddRange(_response.Items);
				return items;
			}
		}

		public async Task<bool> MoveNext(CancellationToken token)
		{
			// A stored response blocks all further reads, so only the first message of the stream
			// is ever used.
			if (_cleanup.IsDisposed || _response != null)
				return false;
			try
			{
				if (_response == null)
					_stream = _client.BatchGetCommonDevices(_request, deadline: _root.DeadlineService.Deadline(_client), cancellationToken: token);
				var next = await _stream.ResponseStream.MoveNext(token).ConfigureAwait(false);
				if (next)
					_response = _stream.ResponseStream.Current;
				// If no message arrives, _response stays null, and the next call opens a new
				// stream.
				return next;
			}
			catch (RpcException e)
			{
				switch (e.Status.StatusCode)
				{
					case StatusCode.Cancelled:
						return false;
					default:
						throw;
				}
			}
		}

		public IAsyncEnumerator<IEnumerable<CommonDevice>> GetEnumerator()
		{
			return this;
		}

		public void Dispose()
		{
			_cleanup.Dispose();
		}
	}
}
