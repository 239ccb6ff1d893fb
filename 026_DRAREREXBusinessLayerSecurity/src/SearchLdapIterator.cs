/*
 * Pages through LDAP directory entries for one server, given by id or as a server object, in pages
 * of up to 1000 entries. Each page is fetched with the gRPC SecurityService call under a per-call
 * deadline. The base iterator drives the calls, and this class supplies the request, the call, the
 * entries and the next-page token.
 */
using Norvivio.Bl.Security;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Iterators;

namespace DRAREREX.BusinessLayer.Security
{
    class SearchLdapIterator : BaseListIterator<SearchLDAPResponse2.Types.Entry, SearchLDAPRequest2, SearchLDAPResponse2>
    {
        /// <summary>
        /// Sent as PageSize on every request, so a 2500-entry result arrives as pages of 1000, 1000
        /// and 500.
        /// </summary>
        const int DEFAULT_PAGE_SIZE = 1000;

        public SearchLdapIterator(IBaseRootContainer root, string ldapServerId,
            CancellationToken token = default(CancellationToken)) 
            : base(root,
                  new SearchLDAPRequest2
                  {
                      LdapServerId = ldapServerId,
                      PageSize = DEFAULT_PAGE_SIZE
                  }, token)
        {
        }

        public SearchLdapIterator(IBaseRootContainer root, LDAPServer ldapServer,
            CancellationToken token = default(CancellationToken))
            : base(root,
                  new SearchLDAPRequest2
                  {
                      LdapServer = ldapServer,
                      PageSize = DEFAULT_PAGE_SIZE
                  }, token)
        {
        }

        /// <summary>
        /// Empty until a response arrives, and empty again when the last response carries no token.
        /// </summary>
        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;
        protected override Task<SearchLDAPResponse2> Call(CancellationToken token)
        {
            // Always sends the shared Request, so the token written by SetPageToken selects the
            // page.
            return Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => client.SearchLDAP2Async(Request, null,
                    Root.DeadlineService.Deadline(client), token)
                );
        }

        /// <summary>
        /// Null before the first response; otherwise holds only the entries of the latest page.
        /// </summary>
        public override IReadOnlyList<SearchLDAPResponse2.Types.Entry> Current => Response?.Entries;

        protected override void SetPageToken()
        {
            // Copies the latest response's token into the request so the next Call fetches the
            // following page.
            Request.PageToken = NextPageToken;
        }
    }
}
