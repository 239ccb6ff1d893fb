/*
 * Supplies the security gRPC roles listing to the base paging iterator. Call sends the current
 * request with a per-client deadline and the given token. SetPageToken copies the last response's
 * next-page token into the request for the following call. NextPageToken is empty when there is no
 * response or no token. Current holds only the latest page's roles and is null before the first
 * response.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Iterators;

namespace DRAREREX.BusinessLayer.Security
{
    internal class ListRolesIterator : BaseListIterator<Norvivio.Bl.Security.Role, ListRolesRequest, ListRolesResponse>
    {
        public ListRolesIterator(IBaseRootContainer root, ListRolesRequest request, CancellationToken token)
        : base(root, request, token)
        {
        }

        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override Task<ListRolesResponse> Call(CancellationToken token)
        {
            return Root.Grpc.ExecuteAsync(
                (SecurityService.SecurityServiceClient client) => client.ListRolesAsync(
                    Request, deadline: Root.DeadlineService.Deadline(client), cancellationToken: token));
        }

        protected override void SetPageToken()
        {
            Request.PageToken = NextPageToken;
        }

        public override IReadOnlyList<Norvivio.Bl.Security.Role> Current => Response?.Roles;
    }
}
