// Stand-in for the server's domain service: the one domain with its node, the node's platform and time zone, and the
// cameras of the seed; the stand-in has no other devices, archives, control panels or access-control components.
using System;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Domain;

namespace NgpServer
{
    internal class DomainServiceImpl : DomainService.DomainServiceBase
    {
        public const string SERVER_VERSION = "4.8.0.0";
        private readonly State _state;

        public DomainServiceImpl(State state)
        {
            _state = state;
        }

        public override Task<GetVersionResponse> GetVersion(GetVersionRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetVersionResponse { Version = SERVER_VERSION });
        }

        public override Task<ListNodesResponse> ListNodes(ListNodesRequest request, ServerCallContext context)
        {
            return Task.FromResult(new ListNodesResponse
            {
                Nodes = { new[] { _state.Node.Status }.Where(n => request.NodeName == "" || n.NodeName == request.NodeName) }
            });
        }

        public override Task<GetHostPlatformInfoResponse> GetHostPlatformInfo(GetHostPlatformInfoRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetHostPlatformInfoResponse
            {
                OsSysName = Environment.OSVersion.Platform.ToString(),
                OsVersion = Environment.OSVersion.VersionString,
                ComputerName = request.NodeName,
                ServerVersion = SERVER_VERSION,
                HostSystemIntegrityState = (ESystemIntegrityState)_state.Node.Status.Integrity
            });
        }

        /// <summary>The offset of the host's time zone from UTC, in minutes.</summary>
        public override Task<GetHostTimeZoneResponse> GetHostTimeZone(GetHostTimeZoneRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetHostTimeZoneResponse { TimeZone = (int)TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes });
        }

        /// <summary>All cameras, or those of the nodes asked for (an access point is "hosts/NODE/...").</summary>
        public override Task ListCameras(ListCamerasRequest request, IServerStreamWriter<ListCamerasResponse> responseStream, ServerCallContext context)
        {
            return responseStream.WriteAsync(new ListCamerasResponse
            {
                Items = { _state.Cameras.Items.Where(c => request.Nodes.Count == 0 || request.Nodes.Contains(c.AccessPoint.Split('/')[1])) }
            });
        }

        public override Task BatchGetCameras(BatchGetCamerasRequest request, IServerStreamWriter<BatchGetCamerasResponse> responseStream, ServerCallContext context)
        {
            var response = new BatchGetCamerasResponse();
            foreach (var item in request.Items)
            {
                var camera = _state.Cameras.Items.FirstOrDefault(c => c.AccessPoint == item.AccessPoint);
                if (camera != null)
                    response.Items.Add(camera);
                else
                    response.NotFoundObjects.Add(item.AccessPoint);
            }
            return responseStream.WriteAsync(response);
        }

        public override Task ListComponents(ListComponentsRequest request, IServerStreamWriter<ListComponentsResponse> responseStream, ServerCallContext context)
        {
            return Task.CompletedTask;
        }

        public override Task ListCommonDevices(ListCommonDevicesRequest request, IServerStreamWriter<ListCommonDevicesResponse> responseStream, ServerCallContext context)
        {
            return Task.CompletedTask;
        }

        public override Task ListControlPanels(ListControlPanelsRequest request, IServerStreamWriter<ListControlPanelsResponse> responseStream, ServerCallContext context)
        {
            return Task.CompletedTask;
        }

        public override Task ListArchives(ListArchivesRequest request, IServerStreamWriter<ListArchivesResponse> responseStream, ServerCallContext context)
        {
            return Task.CompletedTask;
        }

        public override Task ListAcfaComponents(ListAcfaComponentsRequest request, IServerStreamWriter<ListAcfaComponentsResponse> responseStream, ServerCallContext context)
        {
            return Task.CompletedTask;
        }

        public override Task ListGlobalTrackers(ListGlobalTrackersRequest request, IServerStreamWriter<ListGlobalTrackersResponse> responseStream, ServerCallContext context)
        {
            return Task.CompletedTask;
        }
    }
}
