/*
 * Pages through group permission records over gRPC. Each Call sends the shared Request through the
 * security service client, with a deadline taken from the root's deadline service. Current exposes
 * the items of the latest Response. SetPageToken writes that response's next-page token back into
 * the same Request, so the following Call asks for the next page.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Security
{
	internal class ListGroupPermissionsInfoIterator : BaseListPermissionsInfoIterator<GroupPermissionsInfo, ListGroupsPermissionsInfoRequest,ListGroupsPermissionsInfoResponse>
	{
		public ListGroupPermissionsInfoIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root, ListGroupsPermissionsInfoRequest request, CancellationToken token) : base(root, request, token)
		{
		}

		/// <summary>
		/// Falls back to an empty string when no response exists yet or the server sent no token,
		/// so the token assigned to the request is never null.
		/// </summary>
		protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

		protected override Task<ListGroupsPermissionsInfoResponse> Call(CancellationToken token)
			=> Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => client.ListGroupsPermissionsInfoAsync(Request, cancellationToken: token, deadline: Root.DeadlineService.Deadline(client)));

		/// <inheritdoc/>
		protected override void SetPageToken() => Request.PageToken = NextPageToken;

		/// <inheritdoc/>
		public override IReadOnlyList<GroupPermissionsInfo> Current => Response?.Items;

	}
}
