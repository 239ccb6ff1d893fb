/*
 * Reads face search results for one camera and time range from the event history gRPC service, and
 * wraps each result in a FaceDetectedInfo. The constructor builds one FindSimilarObjectsRequest
 * from the face query and adds server-side field filters. ReadEventsAsync reuses that same request
 * for each sub-range and only overwrites its Range. Results from FindSimilarObjects2 are then
 * filtered locally by face attribute codes. If the server reports that call as unimplemented, the
 * older FindSimilarObjects call is used, and gender, age and liveliness are checked locally
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Norvivio.Bl.Events;
using Norvivio.Bl.Primitive;
using TimeRange = Norvivio.Bl.Primitive.TimeRange;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	/// <summary>
	/// Class represents system events history.
	/// </summary>
	public class FaceSystemEventsHistory : BaseSystemEventsHistory<SimilarObject, FaceDetectedInfo, SearchFilterArray>
	{
		/// <summary>
		/// Path prefix for the server-side field filters; for example, the gender filter path
		/// becomes this prefix followed by the lower-cased PropertyName.Gender.
		/// </summary>
		private const string FACE_RECOGNITION_FIELD_PREFIX = "details.faceRecognitionResult.";

		/// <summary>
		/// Built once in the constructor and mutable shared state: each read sets its Range before
		/// sending it.
		/// </summary>
		private readonly FindSimilarObjectsRequest _searchRequest;
		private readonly IFaceRequest _faceRequest;

		public FaceSystemEventsHistory(IFaceRequest request, TimeSpan rangeSeparator, CancellationToken token) :
			base(request.TraceId, request.Camera.Root, request.Range.Begin, request.Range.End, filters: default, token: token, rangeSeparator: rangeSeparator)
		{
			// Must be assigned first, because createSearchRequest and addAttributeFilters both
			// read the query, and addAttributeFilters also needs _searchRequest to exist.
			_faceRequest = request;
			_searchRequest = createSearchRequest();
			addAttributeFilters();
		}

		protected override async Task<IEnumerable<SimilarObject>> ReadEventsAsync(TimeRange requestRange, CancellationToken token)
		{
			// Overwrites the previous sub-range on the shared request, so the call below searches
			// only requestRange.
			_searchRequest.Range = requestRange;
			IStreamCall<FindSimilarObjectsResponse> asyncCall = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, FindSimilarObjectsResponse>(
				grpc => grpc.Client.FindSimilarObjects2(_searchRequest, deadline: grpc.Deadline), Root.DeadlineService, token, out GrpcChannelIdentity identity);

			try
			{
				// Collects the Items of every streamed response, then keeps only those matching
				// the requested face attribute codes.
				IEnumerable<SimilarObject> results = await ReadBatchEvents(identity, asyncCall, r => r.Items);
				return applyFaceAttributesFilters(results);
			}
			catch (Grpc.Core.RpcException e) when (e.StatusCode == Grpc.Core.StatusCode.Unimplemented) // Support backward compatibility
			{
				// Fallback for servers without FindSimilarObjects2: the same request is sent
				// through the older method on a new call, which is disposed afterwards. The
				// identity is replaced by the new channel's one.
				using (IStreamCall<FindSimilarObjectsResponse> obsoleteCall = Root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, FindSimilarObjectsResponse>(
						grpc => grpc.Client.FindSimilarObjects(_searchRequest, deadline: grpc.Deadline), Root.DeadlineService, token, out identity))
				{
					IEnumerable<SimilarObject> results = await ReadBatchEvents(identity, obsoleteCall, r => r.Items);
					// On this path only gender, age and liveliness are rechecked locally; the
					// attribute-code filters are not applied.
					return applyFilters(results);
				}
			}
		}

		protected override bool TryConvertGrpcEvent(SimilarObject blEvent, string domain, out FaceDetectedInfo systemEvent)
		{
			// Every result converts, so no search result is ever skipped here.
			systemEvent = new FaceDetectedInfo(blEvent);
			return true;
		}

		private IEnumerable<SimilarObject> applyFilters(IEnumerable<SimilarObject> results)
		{
			GenderType gender = _faceRequest.Query.Gender;
			ValueRange<int> ageSpan = _faceRequest.Query.AgeSpan;
			FaceLivelinessType liveliness = _faceRequest.Query.Liveliness;

			// With no criterion set, the results are returned without being enumerated or logged.
			if (gender == GenderType.Unknown && ageSpan == null && liveliness == FaceLivelinessType.Unknown)
				return results;

			int initialCount = results.Count();
			results = results
				.Where(r =>
				{
					// Uses the first FaceRecognitionResult detail. When any criterion is set,
					// events without one are dropped.
					DetectorEvent.Types.FaceRecognitionResult faceResult = r.Event.Details?
						.FirstOrDefault(d => d.ValueCase == DetectorEvent.Types.Details.ValueOneofCase.FaceRecognitionResult)?.FaceRecognitionResult;

					if (faceResult == null)
						return false;

					// Compares numeric enum values, so GenderType must share its numbering with
					// the protobuf gender enum.
					if (gender != GenderType.Unknown && (int)faceResult.Gender != (int)gender)
						return false;

					// Both bounds are inclusive: with 20-30, ages 20 and 30 pass and 31 is
					// dropped.
					if (ageSpan != null)
						if (faceResult.Age < ageSpan.Begin || faceResult.Age > ageSpan.End)
							return false;

					// A true Liveness counts as Real and false as Fake, and a missing value drops
					// the event. For example, a Fake query against Liveness true compares Real
					// with Fake and rejects the event.
					if (liveliness != FaceLivelinessType.Unknown)
						if (!faceResult.Liveness.HasValue || (faceResult.Liveness.Value ? (int)FaceLivelinessType.Real : (int)FaceLivelinessType.Fake) != (int)liveliness)
								return false;

					return true;
				})
				.ToList();

			Log.Debug($"{_faceRequest.TraceId} Applied filters - Gender: {gender}, " +
			          $"AgeSpan: {(ageSpan != null ? $"{ageSpan.Begin}-{ageSpan.End}" : "null")}, " +
			          $"Liveliness: {liveliness}. Initial: {initialCount}, Filtered: {results.Count()}");

			return results;
		}

		private IEnumerable<SimilarObject> applyFaceAttributesFilters(IEnumerable<SimilarObject> results)
		{
			int[] facialHair = _faceRequest.Query.FacialHair;
			int[] glasses = _faceRequest.Query.Glasses;
			int[] hairColor = _faceRequest.Query.HairColor;
			int[] hairType = _faceRequest.Query.HairType;
			int[] headwear = _faceRequest.Query.Headwear;

			// A null array means that attribute is not filtered. A non-null empty array matches
			// nothing, because Contains is then always false.
			if (facialHair == null && glasses == null && hairColor == null && hairType == null && headwear == null)
				return results;

			int initialCount = results.Count();
			results = results
				.Where(r =>
				{
					// Events whose Data lacks a FaceAttributes struct are dropped whenever any
					// attribute array is set.
					if (!r.Event.Data.Fields.TryGetValue(PropertyName.FaceAttributes, out Value attributes) || attributes.StructValue == null)
						return false;

					var fields = attributes.StructValue.Fields;

					// The stored double is converted to an int code: 3.0 becomes 3, and the event
					// is kept only if 3 is in the array.
					if (facialHair != null)
						if (!fields.TryGetValue(PropertyName.FacialHair, out Value value) || !facialHair.Contains(Convert.ToInt32(value.NumberValue)))
							return false;

					if (glasses != null)
						if (!fields.TryGetValue(PropertyName.Glasses, out Value value) || !glasses.Contains(Convert.ToInt32(value.NumberValue)))
							return false;

					if (hairColor != null)
						if (!fields.TryGetValue(PropertyName.HairColor, out Value value) || !hairColor.Contains(Convert.ToInt32(value.NumberValue)))
							return false;

					if (hairType != null)
						if (!fields.TryGetValue(PropertyName.HairType, out Value value) || !hairType.Contains(Convert.ToInt32(value.NumberValue)))
							return false;

					if (headwear != null)
						if (!fields.TryGetValue(PropertyName.Headwear, out Value value) || !headwear.Contains(Convert.ToInt32(value.NumberValue)))
							return false;

					return true;
				})
				.ToList();

			Log.Debug($"{_faceRequest.TraceId} Applied face attributes filters - FacialHair: {formatArray(facialHair)}, Glasses: {formatArray(glasses)}, " +
					  $"HairColor: {formatArray(hairColor)}, HairType: {formatArray(hairType)}, " +
					  $"Headwear: {formatArray(headwear)}. Initial: {initialCount}, Filtered: {results.Count()}");

			return results;
		}

		private FindSimilarObjectsRequest createSearchRequest()
		{
			// Similarity is a percentage, so 75 becomes a minimal score of 0.75.
			var request = new FindSimilarObjectsRequest
			{
				Session = 0,
				IsFace = _faceRequest.Query.IsFace,
				MinimalScore = _faceRequest.Query.Similarity / 100f
			};

			request.OriginIds.Add(_faceRequest.Camera.Name);

			// A face id takes priority over the image. A match on the camera's node searches by
			// object id; otherwise a set timestamp is used. Either way, the request is returned
			// without an image.
			if (!_faceRequest.Query.FaceId.IsEmpty)
			{
				if (_faceRequest.Query.FaceId.HostName == _faceRequest.Camera.NodeName)
				{
					request.ObjectIds.Add(_faceRequest.Query.FaceId.Id.ToString());
					return request;
				}

				if (_faceRequest.Query.FaceId.Timestamp != DateTime.MinValue)
				{
					request.Timestamp = _faceRequest.Query.FaceId.Timestamp.ToUtcTimestamp();
					return request;
				}
			}

			// Without an image the threshold drops to 0, so results are not limited by score.
			if (!_faceRequest.Query.Image.IsNullOrEmpty())
				request.JpegImage = ByteString.CopyFrom(_faceRequest.Query.Image);
			else
				request.MinimalScore = 0f;

			return request;
		}

		private void addAttributeFilters()
		{
			// Replaces any existing filters; each criterion set in the query adds one field
			// filter.
			_searchRequest.Filters = new FieldsFilterArray();

			// The value is the upper-cased name of the GenderType value.
			if (_faceRequest.Query.Gender != GenderType.Unknown)
				_searchRequest.Filters.Filters.Add(new FieldFilter
				{
					FullPathToField = FACE_RECOGNITION_FIELD_PREFIX + PropertyName.Gender.ToLower(),
					ValueString = _faceRequest.Query.Gender.ToString().ToUpper()
				});

			// Real becomes "true" and Fake becomes "false", because the lower-cased bool text is
			// used.
			if (_faceRequest.Query.Liveliness != FaceLivelinessType.Unknown)
				_searchRequest.Filters.Filters.Add(new FieldFilter
				{
					FullPathToField = FACE_RECOGNITION_FIELD_PREFIX + PropertyName.Liveness.ToLower(),
					ValueString = (_faceRequest.Query.Liveliness == FaceLivelinessType.Real).ToString().ToLower()
				});

			if (_faceRequest.Query.AgeSpan != null)
			{
				ValueRange<int> range = _faceRequest.Query.AgeSpan;
				// The age bounds are sent as doubles, so 20-30 becomes 20.0-30.0.
				_searchRequest.Filters.Filters.Add(new FieldFilter
				{
					FullPathToField = FACE_RECOGNITION_FIELD_PREFIX + PropertyName.Age.ToLower(),
					ValueRange = new FieldFilter.Types.Range { Begin = (double)range.Begin, End = (double)range.End }
				});
			}
		}

		/// <summary>
		/// Formats for the log: null or empty gives "-", and { 1, 3 } gives "[1, 3]".
		/// </summary>
		private string formatArray(int[] array)
		{
			if (!array.IsNullOrEmpty())
				return "[" + string.Join(", ", array) + "]";
			return "-";
		}
	}
}
