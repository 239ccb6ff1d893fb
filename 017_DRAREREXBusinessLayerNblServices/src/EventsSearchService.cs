/*
 * Searches event history over gRPC for faces that match either a time range or a supplied JPEG
 * image and object id, limited to one camera on its node. FindAlienFacesAsync picks the query.
 * Both private methods open a server-streaming call, collect the Items of every streamed response
 * into one list and return it. All calls share a cancellation token that Dispose cancels through
 * the CompositeDisposable.
 */
using DRAREREX.BusinessLayer.Contracts.Connection;
namespace DRAREREX.BusinessLayer.NblServices
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Drawing;
  using global::System.Threading.Tasks;
  using Norvivio.Bl.Events;
  using DRAREREX.BusinessLayer.Contracts;
  using DRAREREX.BusinessLayer.Contracts.Domain.Component;
  using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
  using DRAREREX.BusinessLayer.Utility;
  using DRAREREX.Framework.Utility;
  using Google.Protobuf;
  using global::System.Reactive.Disposables;

  public class EventsSearchService : IEventsSearchService
  {
    private readonly IRootContainer _root;
    private readonly CancellationDisposable _cancellationToken;
    private readonly CompositeDisposable _cleanup;

    public EventsSearchService(IRootContainer root)
    {
      _cleanup = new CompositeDisposable();
      _cancellationToken = new CancellationDisposable();

      _root = root;
      _cleanup.Add(_cancellationToken);
    }

    public void Dispose()
    {
      _cleanup.Dispose();
    }

    public async Task<List<SimilarObject>> FindAlienFacesAsync(Image image, TimeRange range, float minimalScore, ICameraAdapter camera, Guid faceId)
    {
      var jpeg = image.TranscodeToJpegBuffer();
      var node = new NodeDescription
      {
        NodeName = camera.NodeName
      };

      var cameraName = camera.Name;
      // An empty JPEG together with a non-empty faceId selects the time-range search; any other
      // combination, including an image with no face id, uses the image search with faceId as a
      // string.
      return jpeg.Length == 0 && faceId != Guid.Empty
        ? await findStrangersAsync(range, minimalScore, node, cameraName).ConfigureAwait(false)
        : await findStrangersByObjectsAsync(jpeg, minimalScore, node, cameraName, faceId.ToString()).ConfigureAwait(false);
    }

    private async Task<List<SimilarObject>> findStrangersAsync(TimeRange range, float minimalScore,
      Norvivio.Bl.Events.NodeDescription node, string cameraName)
    {
      // Session 0, offset 0 and limit 2000 ask only for the first page; no further pages are
      // requested.
      var findStrangersRequest = new FindStrangersRequest
      {
        IsFace = true,
        Range = new Norvivio.Bl.Primitive.TimeRange
        {
          BeginTime = range.Begin.ToUtcTimestamp(),
          EndTime = range.End.ToUtcTimestamp()
        },
        NodeDescriptions = { node },
        MinimalScore = minimalScore,
        OriginIds = { cameraName },
        Session = 0,
        Offset = 0,
        Limit = 2000
      };
      GrpcChannelIdentity channelId;
      // channelId comes out of GetStreamingCall and has to be passed to MoveNext for every read of
      // the same call.
      using (var call = _root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, FindStrangersResponse>(
               grpc => grpc.Client.FindStrangers(findStrangersRequest, deadline: grpc.Deadline), _root.DeadlineService, _cancellationToken.Token, out channelId))
      {
        var similarObjects = new List<SimilarObject>();
        // Each MoveNext awaits the next streamed message; the loop ends when the stream completes,
        // and the using block disposes the call on every exit.
        while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
        {
          similarObjects.AddRange(call.ResponseStream.Current.Items);
        }

        return similarObjects;
      }
    }

    private async Task<List<SimilarObject>> findStrangersByObjectsAsync(byte[] image, float minimalScore,
      Norvivio.Bl.Events.NodeDescription node, string cameraName, string objectId)
    {
      // Unlike the time-range request, this one carries the image bytes, copied into a ByteString,
      // and the object id, and sets no range or limit.
      var findStrangersRequest = new FindStrangersByObjectsRequest
      {
        IsFace = true,
        JpegImage = ByteString.CopyFrom(image),
        MinimalScore = minimalScore,
        Session = 0,
        OriginIds = { cameraName },
        ObjectIds = { objectId },
        NodeDescriptions = { node }
      };
      GrpcChannelIdentity channelId;
      using (var call = _root.Grpc.GetStreamingCall<EventHistoryService.EventHistoryServiceClient, FindStrangersByObjectsResponse>(
               grpc => grpc.Client.FindStrangersByObjects(findStrangersRequest, deadline: grpc.Deadline), _root.DeadlineService, _cancellationToken.Token, out channelId))
      {
        var similarObjects = new List<SimilarObject>();
        while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
        {
          similarObjects.AddRange(call.ResponseStream.Current.Items);
        }

        return similarObjects;
      }
    }
  }
}
