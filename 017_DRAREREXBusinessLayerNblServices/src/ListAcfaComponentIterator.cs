/*
 * Supplies the ListAcfaComponents specifics to BaseAsyncStreamingIterator: the streaming call with
 * a per-call deadline, a timeout wrapper for reads, and paging. Paging copies the response's
 * NextPageToken into the request. Current merges each response's relations and items into one
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using static Norvivio.Bl.Domain.DomainService;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class ListAcfaComponentIterator : BaseAsyncStreamingIterator<AcfaComponent, ListAcfaComponentsRequest, ListAcfaComponentsResponse>
	{
		private readonly DomainServiceClient _service;
		private readonly IRootContainer _root;

		public ListAcfaComponentIterator(IRootContainer root, ListAcfaComponentsRequest request) : base(request)
		{
			_root = root;
			_service = new DomainServiceClient(root.Connection.CallInvoker);
		}

		/// <summary>
		/// Gives an empty string both before the first response and when the server sends no token.
		/// </summary>
		protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

		protected override void SetPageToken()
		{
			Request.PageToken = NextPageToken;
		}

		protected override AsyncServerStreamingCall<ListAcfaComponentsResponse> Call(CancellationToken cancellationToken)
		{
			return _service.ListAcfaComponents(Request, deadline: _root.DeadlineService.Deadline(_service), cancellationToken: cancellationToken);
		}

		protected override Task<bool> ConnectionWithTimeout(Task<bool> task, CancellationToken token)
		{
			// The read time limit comes from the deadline service for the same client that makes
			// the call.
			return Connection.GrpcConnection.WithTimeout(task, _root.DeadlineService.Timeout(_service), token);
		}

		public override IReadOnlyList<AcfaComponent> Current
		{
			get
			{
				// Returns an empty array rather than null before the first response.
				if (Response == null)
					return new AcfaComponent[0];
				// Example: 2 relations and 3 items give 5 entries, with the relations first.
				// ToArray builds a new snapshot on each read.
				var components = Response.Relations.Any()
					? Response.Relations.Concat(Response.Items)
					: Response.Items;
				return components.ToArray();
			}
		}
	}
}
