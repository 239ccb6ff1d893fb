/*
 * Pages through control panels from the domain service's ListControlPanels streaming call. Each
 * response's NextPageToken is written back into the request before the next page, and the Items of
 * the latest response are the current batch.
 */
using System.Collections.Generic;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
	public class ListControlPanelsIterator :
		BaseAsyncStreamingIterator<ControlPanel, ListControlPanelsRequest, ListControlPanelsResponse>
	{
		public ListControlPanelsIterator(IRootContainer root, ListControlPanelsRequest request, CancellationToken token)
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
			// Updates the request in place so that the next call fetches the following page.
			Request.PageToken = NextPageToken;
		}

		protected override string RequestToString()
			=> $"view={Request.View}";

		protected override IEnumerable<ControlPanel> CurrentItems =>
			Response?.Items;

		protected override IStreamCall<ListControlPanelsResponse> Call(
			CancellationToken token, out GrpcChannelIdentity channelId) =>
			Root.Grpc.GetStreamingCall<Norvivio.Bl.Domain.DomainService.DomainServiceClient, ListControlPanelsResponse>(
				grpc => grpc.Client.ListControlPanels(Request, deadline: grpc.Deadline, cancellationToken: token),
				Root.DeadlineService, token, out channelId
			);
	}
}
