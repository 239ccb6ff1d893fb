/*
 * Pages through cameras from the domain service's ListCameras streaming call. After each response,
 * SetPageToken copies that response's NextPageToken into the request, so the next call resumes
 * where the last page ended. The items of the current response form the current batch.
 */
using System.Collections.Generic;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.Contracts;
using Norvivio.Bl.Domain;

using ListCamerasRequest = Norvivio.Bl.Domain.ListCamerasRequest;
using ListCamerasResponse = Norvivio.Bl.Domain.ListCamerasResponse;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
	public class ListCameraIterator : BaseAsyncStreamingIterator<Camera, ListCamerasRequest, ListCamerasResponse>
	{
		public ListCameraIterator(IRootContainer root, ListCamerasRequest request, CancellationToken token) : base(root, request, token)
		{
		}

		protected override string NextPageToken
		{
			// An empty string when there is no response yet or the server returned no token.
			get { return Response?.NextPageToken ?? string.Empty; }
		}
		protected override void SetPageToken()
		{
			// Mutates the shared Request in place, so the next call sends the updated token.
			Request.PageToken = NextPageToken;
		}

		protected override string RequestToString()
			=> $"nodes={Request.Nodes?.Count ?? 0}, groupIds={Request.GroupIds?.Count ?? 0}, view={Request.View}, filter={Request?.Query?.ToString() ?? "empty"}";

		protected override IStreamCall<ListCamerasResponse> Call(
			CancellationToken token, out GrpcChannelIdentity channelId) =>
				Root.Grpc.GetStreamingCall<Norvivio.Bl.Domain.DomainService.DomainServiceClient, ListCamerasResponse>(
					grpc => grpc.Client.ListCameras(Request, deadline: grpc.Deadline, cancellationToken: token),
					Root.DeadlineService, token, out channelId
				);

		protected override IEnumerable<Camera> CurrentItems => Response?.Items;
	}
}
