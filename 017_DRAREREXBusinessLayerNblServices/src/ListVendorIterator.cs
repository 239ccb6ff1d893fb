/*
 * Lists vendor names from the devices catalog through ListVendorsV2, yielding each response's
 * vendor strings as one enumeration step. Paging comes from the base iterator. This class copies
 * the next page token into the request and uses read-operation deadlines and timeouts from the
 * root's DeadlineService.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Grpc.Core;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class ListVendorIterator : BaseAsyncStreamingIterator<string, ListVendorsRequest, ListVendorsResponse>
    {
        private readonly DevicesCatalog.DevicesCatalogClient _service;
        private readonly DRAREREX.BusinessLayer.Contracts.IRootContainer _root;

        public ListVendorIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root, ListVendorsRequest request) : base(request)
        {
            _root = root;
            _service = new DevicesCatalog.DevicesCatalogClient(root.Connection.CallInvoker);
        }

        /// <summary>
        /// A non-empty token makes the next step start a new ListVendorsV2 call for that page.
        /// </summary>
        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            // Writes into the caller's request object, which keeps the last page token after
            // iteration.
            Request.PageToken = NextPageToken;
        }

        protected override AsyncServerStreamingCall<ListVendorsResponse> Call(CancellationToken cancellationToken)
        {
            return _service.ListVendorsV2(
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
        /// Null before the first response; otherwise the vendor names carried by the latest
        /// message.
        /// </summary>
        public override IReadOnlyList<string> Current => Response?.Vendors;
    }
}
