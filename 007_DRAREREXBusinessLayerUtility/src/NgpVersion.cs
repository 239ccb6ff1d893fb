/*
 * Records, per domain, the lowest server version among its NGP nodes and answers whether that
 * version is exactly 4.6.0. RegisterAsync fills a static thread-safe cache keyed by domain name.
 * The Is460Branch overloads read the version from domain components or from this cache and compare
 * Major, Minor and Build.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Manage NGP node version
    /// </summary>
    public static class NgpVersion
    {
        /// <summary>
        /// Together these make 4.6.0, the version is460Branch checks and the one stored when
        /// registration fails.
        /// </summary>
        private const int OUTDATED_MAJOR_VERSION = 4;
        private const int OUTDATED_MINOR_VERSION = 6;
        private const int OUTDATED_BUILD_VERSION = 0;

        /// <summary>
        /// Shared across all roots; a later registration for the same domain overwrites its entry.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Version> _domainNodeVersions =
            new ConcurrentDictionary<string, Version>();
        /// <summary>
        /// Version 0.0, returned for domains never registered, so they never count as 4.6.0.
        /// </summary>
        private static readonly Version _emptyVersion = new Version();

        /// <summary>
        /// Register for NGP node of domain version
        /// </summary>
        public static async Task RegisterAsync(IBaseRootContainer root)
        {
            try
            {
                var nodes = (await root.Grpc.ExecuteAsync<DomainService.DomainServiceClient, ListNodesResponse>(
                        c => c.ListNodesAsync(
                            new ListNodesRequest(),
                            deadline: root.DeadlineService.Deadline(c)
                        )))
                    .Nodes;

                // One platform-info request per node, all started together; any failure sends the
                // whole registration to the catch.
                var infos = await Task.WhenAll(nodes.Select(n => root.Grpc.ExecuteAsync<DomainService.DomainServiceClient, GetHostPlatformInfoResponse>(
                    c => c.GetHostPlatformInfoAsync(
                        new GetHostPlatformInfoRequest { NodeName = n.NodeName },
                        deadline: root.DeadlineService.Deadline(c)
                    ))));

                // The oldest node decides: nodes at 5.0 and 4.6.0 store 4.6.0.
                _domainNodeVersions[root.DomainName] = infos.Min(i => PlatformInfo.ParseVersion(i.ServerVersion));
            }
            catch
            {
                // Any failure stores 4.6.0, so a domain that cannot be queried is treated as on
                // that branch.
                _domainNodeVersions[root.DomainName] = new Version(OUTDATED_MAJOR_VERSION, OUTDATED_MINOR_VERSION, OUTDATED_BUILD_VERSION);
            }
        }

        /// <summary>
        /// Check NGP node version is 4.6.0 branch
        /// </summary>
        public static bool Is460Branch(IBaseRootContainer root)
        {
            return is460Branch(getCachedVersion(root.DomainName));
        }

        /// <summary>
        /// Check NGP node version is 4.6.0 branch
        /// </summary>
        public static bool Is460Branch(IRootContainer root)
        {
            return Is460Branch(root.DomainComponentCollections);
        }

        /// <summary>
        /// Check NGP node version is 4.6.0 branch
        /// </summary>
        public static bool Is460Branch(Contracts.Services.IDomainComponentCollections domainComponents)
        {
            // A non-null NodesVersion on the components wins over the cache.
            return is460Branch(domainComponents.NodesVersion ?? getCachedVersion(domainComponents.Domain));
        }

        private static Version getCachedVersion(string domainName)
        {
            return _domainNodeVersions.TryGetValue(domainName, out var version) ? version : _emptyVersion;
        }

        private static bool is460Branch(Version version)
        {
            return (version.Major == OUTDATED_MAJOR_VERSION && version.Minor == OUTDATED_MINOR_VERSION &&
                    version.Build == OUTDATED_BUILD_VERSION);
        }
    }
}
