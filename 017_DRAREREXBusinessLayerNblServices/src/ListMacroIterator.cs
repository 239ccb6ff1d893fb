/*
 * Supplies the ListMacrosV2 specifics to BaseAsyncStreamingIterator using a LogicService client.
 * The call carries a deadline from the deadline service, reads are wrapped in that service's
 * timeout, and paging copies the response's NextPageToken into the request.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.NblServices
{
	public class ListMacroIterator : BaseAsyncStreamingIterator<IMacro, ListMacrosRequest, ListMacrosResponse>
	{
		private readonly LogicService.LogicServiceClient _service;
		private readonly IRootContainer _root;

		public ListMacroIterator(IRootContainer root, ListMacrosRequest request) : base(request)
		{
			_root = root;
			_service = new LogicService.LogicServiceClient(root.Connection.CallInvoker);
		}

		/// <summary>
		/// An empty string, either before any response or when the server sends no token.
		/// </summary>
		protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

		protected override void SetPageToken()
		{
			Request.PageToken = NextPageToken;
		}

		protected override AsyncServerStreamingCall<ListMacrosResponse> Call(CancellationToken cancellationToken)
		{
			// The deadline is taken afresh for each call, so each page gets its own deadline.
			return _service.ListMacrosV2(Request, deadline: _root.DeadlineService.Deadline(_service), cancellationToken: cancellationToken);
		}

		protected override Task<bool> ConnectionWithTimeout(Task<bool> task, CancellationToken token)
		{
			return Connection.GrpcConnection.WithTimeout(task, _root.DeadlineService.Timeout(_service), token);
		}

		/// <summary>
		/// Null before the first response arrives, unlike the ACFA list's empty array.
		/// </summary>
		public override IReadOnlyList<IMacro> Current => Response?.Items;
	}
}
