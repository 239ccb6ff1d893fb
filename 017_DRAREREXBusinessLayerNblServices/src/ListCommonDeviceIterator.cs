/*
 * Streams common-device pages from the domain service over gRPC, in the same shape as the camera
 * iterator. Call opens ListCommonDevices with a read deadline, and Current gives the last
 * response's items. SetPageToken writes that response's next-page token back into the request that
 * the following call reuses.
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
	public class ListCommonDeviceIterator : BaseAsyncStreamingIterator<CommonDevice, ListCommonDevicesRequest, ListCommonDevicesResponse>
	{
		private readonly DrarerexService.DomainServiceClient _service;
		private readonly IRootContainer _root;


		public ListCommonDeviceIterator(IRootContainer root, ListCommonDevicesRequest request) : base(request)
		{
			_root = root;
			_service = new DrarerexService.DomainServiceClient(root.Connection.CallInvoker);
		}

		protected override string NextPageToken
		{
			// Before the first response it yields an empty token.
			get { return Response?.NextPageToken ?? string.Empty; }
		}

		protected override void SetPageToken()
		{
			Request.PageToken = NextPageToken;
		}

		protected override AsyncServerStreamingCall<ListCommonDevicesResponse> Call(CancellationToken cancellationToken)
		{
			// Headers are null; the deadline comes from the deadline service for this client's
			// read operations.
			return _service.ListCommonDevices(Request, null, _root.DeadlineService.Deadline(_service, EServiceOpertions.Read),cancellationToken);
		}

		protected override Task<bool> ConnectionWithTimeout(Task<bool> task, CancellationToken token)
		{
			return Connection.GrpcConnection.WithTimeout(task, _root.DeadlineService.Timeout(_service, EServiceOpertions.Read), token);
		}

		public override IReadOnlyList<CommonDevice> Current => Response?.Items;
	}
}
