/*
 * Pages through the ListSimilarUnits unary call using BaseListIterator. Each call sends the base
 * headers and a deadline. Every returned unit is stamped with the node name from the request.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
	internal class ListSimilarUnitsIterator : BaseListIterator<SimilarUnit, ListSimilarUnitsRequest, ListSimilarUnitsResponse>
	{
		private readonly ConfigurationService.ConfigurationServiceClient _service;

		public ListSimilarUnitsIterator(IRootContainer root, ListSimilarUnitsRequest request) : base(root, request)
		{
			_service = new ConfigurationService.ConfigurationServiceClient(root.Connection.CallInvoker);
		}

		protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

		protected override Task<ListSimilarUnitsResponse> Call(CancellationToken cancellationToken)
		{
			// Only the response message is awaited; the base class moves on to the next page when
			// this token is non-empty.
			return _service.ListSimilarUnitsAsync(Request, Headers, deadline: Root.DeadlineService.Deadline(_service), cancellationToken: cancellationToken).ResponseAsync;
		}

		protected override void SetPageToken()
		{
			Request.PageToken = NextPageToken;
		}

		public override IReadOnlyList<SimilarUnit> Current
		{
			get
			{
				// Runs on every read of Current and changes the response's units in place, so
				// repeated reads write the same value again. Before the first response the
				// property returns null.
				Response?.SimilarUnits.ForEach(assignNodeName);
				return Response?.SimilarUnits;
			}
		}

		void assignNodeName(SimilarUnit unit)
		{
			unit.NodeName = Request.NodeName;
		}
	}
}
