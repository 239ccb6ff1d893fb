/*
 * Streams the cameras for the requested components from the domain service's
 * GetCamerasByComponents call. The request is sent unchanged, since this iterator overrides no
 * page token. Each streamed response's Items become the current batch, and the stream's channel is
 * reported back through channelId.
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
	public class GetCamerasByComponentsIterator : BaseAsyncStreamingIterator<Camera, GetCamerasByComponentsRequest, GetCamerasByComponentsResponse>
	{
		public GetCamerasByComponentsIterator(IRootContainer root, GetCamerasByComponentsRequest request, CancellationToken token)
			: base(root, request, token)
		{
		}

		/// <summary>
		/// Null until a response has been received.
		/// </summary>
		protected override IEnumerable<Camera> CurrentItems => Response?.Items;

		/// <summary>
		/// Logs only the number of requested items, not the items themselves.
		/// </summary>
		protected override string RequestToString()
			=> $"items={Request.Items.Count}";

		protected override IStreamCall<GetCamerasByComponentsResponse> Call(
			CancellationToken token, out GrpcChannelIdentity channelId) =>
				Root.Grpc.GetStreamingCall<Norvivio.Bl.Domain.DomainService.DomainServiceClient, GetCamerasByComponentsResponse>(
					grpc => grpc.Client.GetCamerasByComponents(Request, deadline: grpc.Deadline, cancellationToken: token),
					Root.DeadlineService, token, out channelId
				);
	}
}
