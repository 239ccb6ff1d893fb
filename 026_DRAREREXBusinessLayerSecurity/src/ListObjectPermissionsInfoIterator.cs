/*
 * Lists object permission records one page at a time from the security service. Call sends the
 * mutable Request with the caller's cancellation token and a per-client deadline. Current returns
 * the Items of the stored Response. SetPageToken must run between calls to copy the next-page
 * token into the request, or the same page is requested again.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Security
{
	internal class ListObjectPermissionsInfoIterator : BaseListPermissionsInfoIterator<ObjectPermissionsInfo,ListObjectsPermissionsInfoRequest,ListObjectsPermissionsInfoResponse>
	{
		public ListObjectPermissionsInfoIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root, ListObjectsPermissionsInfoRequest request, CancellationToken token) : base(root, request, token)
		{
		}

		/// <summary>
		/// Evaluates to an empty string when there is no response or no token, which keeps the
		/// request's page token non-null.
		/// </summary>
		protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

		protected override Task<ListObjectsPermissionsInfoResponse> Call(CancellationToken token)
			=> 
			Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => 
				client.ListObjectsPermissionsInfoAsync(Request, cancellationToken: token, deadline: Root.DeadlineService.Deadline(client)));


		/// <inheritdoc/>
		protected override void SetPageToken() => Request.PageToken = NextPageToken;

		/// <inheritdoc/>
		public override IReadOnlyList<ObjectPermissionsInfo> Current => Response?.Items;
	}
}
