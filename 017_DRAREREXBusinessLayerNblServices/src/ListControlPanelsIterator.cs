/*
 * Streams control panels from the domain service page by page, returning each response's list as
 * one enumeration step. The base iterator decides when a new ListControlPanels call is needed.
 * This class supplies the call, the page token handling, and the read deadline and timeout taken
 * from the root's DeadlineService.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Grpc.Core;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class ListControlPanelsIterator : BaseAsyncStreamingIterator<ControlPanel, ListControlPanelsRequest, ListControlPanelsResponse>
    {
        private readonly DomainService.DomainServiceClient _service;
        private readonly DRAREREX.BusinessLayer.Contracts.IRootContainer _root;

        public ListControlPanelsIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root, ListControlPanelsRequest request) : base(request)
        {
            _root = root;
            _service = new DomainService.DomainServiceClient(root.Connection.CallInvoker);
        }

        /// <summary>
        /// A non-empty value makes the next step reopen the stream for that page instead of reading
        /// on.
        /// </summary>
        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            // Changes the caller's own request object in place, so the page token remains set on
            // it after iteration.
            Request.PageToken = NextPageToken;
        }

        protected override AsyncServerStreamingCall<ListControlPanelsResponse> Call(CancellationToken cancellationToken)
        {
            return _service.ListControlPanels(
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
        /// Null until a response has been read.
        /// </summary>
        public override IReadOnlyList<ControlPanel> Current => Response?.Items;
    }
}
