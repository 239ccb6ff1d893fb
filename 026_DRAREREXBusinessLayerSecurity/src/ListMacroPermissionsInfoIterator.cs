/*
 * Walks the paged list of macro permissions in the same way as the other permission iterators. The
 * one Request object is reused on every call. After each page, SetPageToken moves the server's
 * next-page token into it. Each page's entries are read from the response's MacrosAccess field
 * rather than from Items.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Security
{
	internal class ListMacroPermissionsInfoIterator : BaseListPermissionsInfoIterator<MacrosAccessData, ListMacrosPermissionsPagedRequest, ListMacrosPermissionsPagedResponse>
	{
		public ListMacroPermissionsInfoIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root, ListMacrosPermissionsPagedRequest request, CancellationToken token) : base(root, request, token)
		{
		}

		/// <summary>
		/// An empty string stands in for a missing response or token, so that assigning it to
		/// Request.PageToken never gets a null.
		/// </summary>
		protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;
		/// <inheritdoc/>
		protected override Task<ListMacrosPermissionsPagedResponse> Call(CancellationToken token)
			=> Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => client.ListMacrosPermissionsPagedAsync(Request, cancellationToken: token, deadline: Root.DeadlineService.Deadline(client)));

		/// <inheritdoc/>
		protected override void SetPageToken() => Request.PageToken = NextPageToken;

		/// <inheritdoc/>
		public override IReadOnlyList<MacrosAccessData> Current => Response?.MacrosAccess;


	}
}
