/*
 * Pages through ListComponents results from the domain service, yielding one response's component
 * list per step through the base iterator's paging. It builds its own client on the root
 * connection's call invoker. The stream deadline and the timeout for each message wait both come
 * from the root's DeadlineService for read operations.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Grpc.Core;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class ListComponentIterator : BaseAsyncStreamingIterator<Component, ListComponentsRequest, ListComponentsResponse>
    {
        private readonly DomainService.DomainServiceClient _service;
        private readonly DRAREREX.BusinessLayer.Contracts.IRootContainer _root;

        public ListComponentIterator(DRAREREX.BusinessLayer.Contracts.IRootContainer root, ListComponentsRequest request) : base(request)
        {
            _root = root;
            _service = new DomainService.DomainServiceClient(root.Connection.CallInvoker);
        }

        /// <summary>
        /// Empty until the first response, and empty again when a response names no further page,
        /// which keeps the open stream in use.
        /// </summary>
        protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

        protected override void SetPageToken()
        {
            // Writes into the request object passed to the constructor, so the caller's request is
            // left holding the last page token.
            Request.PageToken = NextPageToken;
        }

        protected override AsyncServerStreamingCall<ListComponentsResponse> Call(CancellationToken cancellationToken)
        {
            return _service.ListComponents(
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
        /// Null before the first response arrives.
        /// </summary>
        public override IReadOnlyList<Component> Current => Response?.Items;
    }
}
