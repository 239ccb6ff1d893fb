/*
 * Streams camera pages from the domain service over gRPC. The constructor builds a client on the
 * root container's call invoker. Call opens a ListCameras server stream with a read deadline, and
 * Current exposes the latest response's items. SetPageToken copies that response's next-page token
 * into the shared request, so the next call resumes where the last page ended.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

using DrarerexService = Norvivio.Bl.Domain.DomainService;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class ListCameraIterator : BaseAsyncStreamingIterator<Camera, ListCamerasRequest, ListCamerasResponse>
	{
		private readonly DrarerexService.DomainServiceClient _service;
		private readonly IRootContainer _root;



		public ListCameraIterator(IRootContainer root, ListCamerasRequest request) : base(request)
		{
			_root = root;
			_service = new DrarerexService.DomainServiceClient(root.Connection.CallInvoker);
		}

		protected override string NextPageToken
		{
			// Empty until a response has been received.
			get { return Response?.NextPageToken ?? string.Empty; }
		}

		protected override void SetPageToken()
		{
			Request.PageToken = NextPageToken;
		}

		protected override AsyncServerStreamingCall<ListCamerasResponse> Call(CancellationToken cancellationToken)
		{
			return _service.ListCameras(Request, null, _root.DeadlineService.Deadline(_service, EServiceOpertions.Read),cancellationToken);
		}

		protected override Task<bool> ConnectionWithTimeout(Task<bool> task, CancellationToken token)
		{
			// Wraps the given task with this client's read timeout.
			return Connection.GrpcConnection.WithTimeout(task, _root.DeadlineService.Timeout(_service, EServiceOpertions.Read), token);
		}

		public override IReadOnlyList<Camera> Current => Response?.Items;
	}
}
