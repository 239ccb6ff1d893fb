/*
 * LDAP service that does not contact the directory itself; it sends a server description to the
 * security service over gRPC. Initialize replaces that description. Each search writes its filters
 * and attribute names into the same object before sending it, so those values stay on it and a
 * later TestConnectionAsync sends them too. Calls made before Initialize send a newly constructed
 * LDAPServer that has no settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Iterator;

namespace DRAREREX.BusinessLayer.Security
{
    public class NblLdapService : ILdapService, IDisposable
    {
        private readonly IRootContainer _root;
        /// <summary>
        /// Holds an empty server description until Initialize replaces it.
        /// </summary>
        private LDAPServer _ldapServer = new LDAPServer();

        public NblLdapService(IRootContainer root)
        {
            _root = root;
        }

        public void Initialize(string host, int port, string login, string password, string baseDn, bool useSsl, LDAPServer.Types.SearchMode searchMode)
        {
            // Creates a new object instead of updating the old one, so filters left by earlier
            // searches are discarded.
            _ldapServer = new LDAPServer
            {
                ServerName = host,
                Port = port,
                Login = login,
                Password = password,
                BaseDn = baseDn,
                UseSsl = useSsl,
                SearchMode = searchMode
            };
        }

        public async Task<IEnumerable<LdapEntry>> GetLdapGroupsAsync(string searchFilter, string groupSearchFilter, string userNameAttribute, string dnAttribute)
        {
            _ldapServer.SearchFilter = searchFilter;
            _ldapServer.UsernameAttribute = userNameAttribute;
            _ldapServer.DnAttribute = dnAttribute;
            _ldapServer.GroupSearchFilter = groupSearchFilter;

            var request = new SearchLDAPGroupsRequest { LdapServer = _ldapServer };

            // Each call takes its deadline from the root's deadline service for that client.
            // ConfigureAwait(false) resumes without returning to the caller's context.
            var response = await _root.Grpc.ExecuteAsync<SecurityService.SecurityServiceClient, SearchLDAPGroupsResponse>(
                              client => client.SearchLDAPGroupsAsync(request, deadline: _root.DeadlineService.Deadline(client)))
                          .ConfigureAwait(false);
            // For group results the group name goes into Username. The projection is lazy and runs
            // when the caller enumerates it.
            return response.Entries.Select(entry => new LdapEntry { Username = entry.GroupName, Dn = entry.Dn });
        }

        public async Task TestConnectionAsync()
        {
            var request = new TestLDAPConnectionRequest { LdapServer = _ldapServer };

            await _root.Grpc.ExecuteAsync<SecurityService.SecurityServiceClient, TestLDAPConnectionResponse>(
                              client => client.TestLDAPConnectionAsync(request, deadline: _root.DeadlineService.Deadline(client)))
                          .ConfigureAwait(false);
        }

        public async Task<IEnumerable<LdapEntry>> SearchLdapAsync(string searchFilter, string groupSearchFilter, string userNameAttribute, string dnAttribute)
        {
            _ldapServer.SearchFilter = searchFilter;
            _ldapServer.UsernameAttribute = userNameAttribute;
            _ldapServer.DnAttribute = dnAttribute;
            _ldapServer.GroupSearchFilter = groupSearchFilter;

            // The iterator walks the search results and is disposed asynchronously when the method
            // exits. Because CancellationToken.None is passed, this search cannot be cancelled.
            await using var iterator = new SearchLdapIterator(_root, _ldapServer, CancellationToken.None);
            // The results are materialized with ToListAsync before the iterator is disposed, so
            // the returned list is still usable afterwards.
            return await iterator.Traverse().Select(entry => new LdapEntry
            {
                Username = entry.Username,
                Dn = entry.Dn
            }).ToListAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Holds no resources of its own to release.
        /// </summary>
        public void Dispose()
        {
        }

    }
}
