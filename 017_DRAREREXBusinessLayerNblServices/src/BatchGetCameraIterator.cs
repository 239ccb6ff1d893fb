/*
 * Opens the BatchGetCameras server stream in the constructor and reads it one message at a time.
 * MoveNext wraps each read in a time limit from the deadline service and keeps the message it
 * reads. Dispose disposes the stream. Cancellation comes only from the token given to the
 * constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using static Norvivio.Bl.Domain.DomainService;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class BatchGetCameraIterator : IDisposable
	{
		private BatchGetCamerasResponse _resp;
		private readonly IRootContainer _root;
		private readonly DomainServiceClient _client;
		private readonly AsyncServerStreamingCall<BatchGetCamerasResponse> _stream;

		public BatchGetCameraIterator(IRootContainer root, BatchGetCamerasRequest req, CancellationToken token = default(CancellationToken))
		{
			_root = root;
			_client = new DomainServiceClient(root.Connection.CallInvoker);
			_stream = _client.BatchGetCameras(req, deadline: _root.DeadlineService.Deadline(_client), cancellationToken: token);
		}

		public async Task<bool> MoveNext()
		{
			// The inner read gets no token; the time limit passed to WithTimeout is the deadline
			// service's Timeout for this client.
			var next = await Connection.GrpcConnection.WithTimeout(_stream.ResponseStream.MoveNext(), _root.DeadlineService.Timeout(_client)).ConfigureAwait(false);
			if (next)
				_resp = _stream.ResponseStream.Current;
			return next;
		}

		/// <summary>
		/// Null until the first successful MoveNext; after the stream ends it still holds the last
		/// message read.
		/// </summary>
		public BatchGetCamerasResponse Current => _resp;

		public void Dispose()
		{
			_stream?.Dispose();
		}
	}
}
