/*
 * Lists devices from the devices catalog through ListDevicesV2, yielding each streamed response's
 * device list as one step. Paging comes from the base iterator. This class copies the response's
 * next page token into the request and applies read-operation deadlines and per-message timeouts
 * from the root's DeadlineService.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Grpc.Core;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class ListDeviceIterator : BaseAsyncStreamingIterator<Device, ListDevicesRequest, ListDevicesResponse>
    {
        private readonly DevicesCatalog.DevicesCatalogClient _service;
        private readonly DRAREREX.BusinessLayer.Contracts.IRootContainer _root;

        public ListDeviceIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root, ListDevicesRequest request) : base(request)
        {
            _root = root;
            _service = new DevicesCatalog.DevicesCatalogClient(root.Connection.CallInvoker);
        }

        /// <summary>
        /// A null token on the response, or no response yet, counts as empty, which means no
        /// further page.
        /// </summary>
        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            // Mutates the request passed to the constructor, so the caller sees the last page
            // token on it afterwards.
            Request.PageToken = NextPageToken;
        }

        protected override AsyncServerStreamingCall<ListDevicesResponse> Call(CancellationToken cancellationToken)
        {
            return _service.ListDevicesV2(
                Request, null,
                _root.DeadlineService.Deadline(_service, DRAREREX.BusinessLayer.Contracts.DeadlineService.EServiceOpertions.Read),
                cancellationToken);
        }

        protected override Task<bool> ConnectionWithTimeout(Task<bool> task, CancellationToken token)
        {
            return Connection.GrpcConnection.WithTimeout(task, _root.DeadlineService.Timeout(_service, DRAREREX.BusinessLayer.Contracts.DeadlineService.EServiceOpertions.Read),
                token);
        }

        /// <summary>
        /// Null before the first response; otherwise the device list of the latest message.
        /// </summary>
        public override IReadOnlyList<Device> Current => Response?.Devices;
    }
}
