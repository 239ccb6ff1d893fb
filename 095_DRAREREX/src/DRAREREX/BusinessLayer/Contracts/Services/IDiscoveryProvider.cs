/*
 * Device and node discovery: Probe lists devices for a connection string and brand, and node
 * discovery progress comes back as a stream.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Discovery;
using DRAREREX.BusinessLayer.Contracts.Connection;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface IDiscoveryProvider
    {
        Task<IEnumerable<DeviceDescription>> Probe(string connectionInfo, string brand, CancellationToken token);
        Task DiscoverNode(string node, CancellationToken token);

        /// <summary>
        /// The out parameter also reports which gRPC channel carries the stream.
        /// </summary>
        IStreamCall<GetDiscoveryProgressResponse> GetNodeDiscoveryProgress(CancellationToken token, out GrpcChannelIdentity channelId);
    }
}
