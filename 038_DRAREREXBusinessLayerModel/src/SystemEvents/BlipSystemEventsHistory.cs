/*
 * Searches one camera's stored objects for matches to a text prompt over a time range, streaming
 * the results through the base history's batch reader. The request is built once in the
 * constructor, and only its Range is rewritten on each read. Every returned SimilarObject becomes
 * a BlipInfo with no filtering or rejection.
 */
using Norvivio.Bl.Events;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	public class BlipSystemEventsHistory : BaseSystemEventsHistory<SimilarObject, BlipInfo, SearchFilterArray>
	{
		#region Private Fields

		private readonly FindByPromptRequest _searchRequest;

		#endregion

		public BlipSystemEventsHistory(IBlipRequest request, TimeSpan rangeSeparator, CancellationToken token)
			: base(request.TraceId, request.Camera.Root, request.Range.Begin, request.Range.End, default, token, true, rangeSeparator)
		{
			// Similarity is scaled down by 100, so a similarity of 75 becomes a minimal score of
			// 0.75.
			_searchRequest = new FindByPromptRequest()
			{
				MinimalScore = request.Query.Similarity / 100f,
				Prompt = request.Query.Prompt,
			};

			// Restricts the search to the request's camera, using its name as the origin id.
			_searchRequest.OriginIds.Add(request.Camera.Name);
		}

		#region Protected Methods

		protected override async Task<IEnumerable<SimilarObject>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
		{
			// Because the single request object is reused, each read overwrites the range that the
			// previous read set.
			_searchRequest.Range = requestRange;
			var call = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, FindByPromptResponse>(
				grpc => grpc.Client.FindByPrompt(_searchRequest, deadline: grpc.Deadline),
				Root.DeadlineService,
				token,
				out var channelIdentity);

			return await ReadBatchEvents(channelIdentity, call, r => r.Items).ConfigureAwait(false);
		}

		protected override bool TryConvertGrpcEvent(SimilarObject blEvent, string domain, out BlipInfo systemEvent)
		{
			systemEvent = new BlipInfo(blEvent);

			// Conversion cannot fail, so every item is accepted.
			return true;
		}

		#endregion
	}
}
