/*
 * Starts discovery, probes devices and opens progress streams on the gRPC DiscoveryService.
 * DiscoverNode stores its request in a field. GetNodeDiscoveryProgress then uses that field to
 * choose a node-specific or a general progress stream, so the stream it opens depends on the last
 * DiscoverNode call. When the server answers NotFound to the node-specific call, it falls back to
 * discovering everything.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Discovery;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class DiscoveryProvider: IDiscoveryProvider
    {
        private readonly IRootContainer _root;
        /// <summary>
        /// A single Empty instance is reused for every call that takes no parameters.
        /// </summary>
        private readonly Empty _emptyRequest = new Empty();

        /// <summary>
        /// Null selects the general progress stream. It stays null until DiscoverNode runs and is
        /// set back to null by the fallback.
        /// </summary>
        private DiscoveryRequest _nodeDiscoveryRequest;


        public DiscoveryProvider(IRootContainer root) => _root = root;


        public async Task DiscoverNode(string node, CancellationToken token)
        {
            _nodeDiscoveryRequest = new DiscoveryRequest { Node = node };

            try
            {
                await _root.Grpc.ExecuteAsync<DiscoveryService.DiscoveryServiceClient, Empty>(client => client.DiscoverNodeAsync(_nodeDiscoveryRequest, default, default, token)).ConfigureAwait(false);
            }
            catch (RpcException ex) when (ex.StatusCode == StatusCode.NotFound)
            {
                // For older servers
                _nodeDiscoveryRequest = default;
                // The field is cleared first, so later progress streams also use the general
                // GetDiscoveryProgress call that matches this general discovery.
                await _root.Grpc.ExecuteAsync<DiscoveryService.DiscoveryServiceClient, Empty>(client => client.DiscoverAsync(_emptyRequest, default, default, token)).ConfigureAwait(false);
            }
        }


        public async Task<IEnumerable<DeviceDescription>> Probe(string connectionInfo, string brand, CancellationToken token)
        {
            // Brand and connection info are sent unchanged, and the response's DeviceDescription
            // collection is returned as it is.
            return (await _root.Grpc.ExecuteAsync<DiscoveryService.DiscoveryServiceClient, ProbeResponse>(client => client.ProbeAsync(new ProbeRequest { Brand = brand, ConnectionInfo = connectionInfo }, default, default, token)).ConfigureAwait(false)).DeviceDescription;
        }


        public IStreamCall<GetDiscoveryProgressResponse> GetNodeDiscoveryProgress(CancellationToken token, out GrpcChannelIdentity channelId)
        {
            // The deadline comes from grpc.Deadline, set up with _root.DeadlineService. The
            // channelId written out identifies the channel that callers such as
            // DiscoverCameraIterator pass back to Grpc.MoveNext.
            return _nodeDiscoveryRequest == null
                ? _root.Grpc.GetStreamingCall<DiscoveryService.DiscoveryServiceClient, GetDiscoveryProgressResponse>(grpc => grpc.Client.GetDiscoveryProgress(_emptyRequest, default, grpc.Deadline, token), _root.DeadlineService, token, out channelId)
                : _root.Grpc.GetStreamingCall<DiscoveryService.DiscoveryServiceClient, GetDiscoveryProgressResponse>(grpc => grpc.Client.GetNodeDiscoveryProgress(_nodeDiscoveryRequest, default, grpc.Deadline, token), _root.DeadlineService, token, out channelId);
        }
    }
}
