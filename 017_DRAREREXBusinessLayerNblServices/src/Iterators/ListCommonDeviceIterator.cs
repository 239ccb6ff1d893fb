/*
 * Pages through common devices from the domain service's ListCommonDevices streaming call. Each
 * response's NextPageToken is written back into the request for the next page, and the Items of
 * the latest response are the current batch.
 */
using System.Collections.Generic;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
	public class ListCommonDeviceIterator :
		BaseAsyncStreamingIterator<CommonDevice, ListCommonDevicesRequest, ListCommonDevicesResponse>
	{
		public ListCommonDeviceIterator(IRootContainer root, ListCommonDevicesRequest request, CancellationToken token)
			: base(root, request, token)
		{
		}

		protected override string NextPageToken
		{
			// Falls back to an empty string when there is no response or no token.
			get { return Response?.NextPageToken ?? string.Empty; }
		}
		protected override void SetPageToken()
		{
			// Updates the request in place, ready for the following call.
			Request.PageToken = NextPageToken;
		}

		protected override string RequestToString()
			=> $"view={Request.View}, query={Request?.Query?.ToString() ?? "empty"}";

		protected override IStreamCall<ListCommonDevicesResponse> Call(
			CancellationToken token, out GrpcChannelIdentity channelId) =>
			Root.Grpc.GetStreamingCall<Norvivio.Bl.Domain.DomainService.DomainServiceClient, ListCommonDevicesResponse>(
				grpc => grpc.Client.ListCommonDevices(Request, deadline: grpc.Deadline, cancellationToken: token),
				Root.DeadlineService, token, out channelId
			);

		protected override IEnumerable<CommonDevice> CurrentItems =>
			Response?.Items;
	}
}
