/*
 * Caches recognizer lists and face items that are fetched over gRPC from the host's realtime
 * recognizer service, and invalidates those caches when the service reports list changes. The
 * constructor subscribes to the service's status, which drives the _isServiceStarted flag, and to
 * its list-changed events. Those events go through a subject, are gathered in 500 ms windows, are
 * deduplicated, and then evict cache entries and notify ListCacheChanged subscribers.
 * GetListsAsync fills the per-type cache on a miss, and GetFaceWithImageAsync streams a single
 * item with its images and caches it by id. While the service is not reported Started or Modified,
 * the public calls return empty or null without contacting it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Norvivio.Bl.Realtimerecognizer;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Recognizer;
using DRAREREX.BusinessLayer.NblServices.Recognizer;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class RecognizerServiceProxy : IRecognizerServiceProxy, IDisposable
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<RecognizerServiceProxy>();

        /// <summary>
        /// Length of the window in which list-change events are collected before one invalidation
        /// pass runs.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;
        private readonly IRootContainer _root;
        private readonly CompositeDisposable _cleanup;

        /// <summary>
        /// Set only from status notifications and false until the first one arrives, so calls made
        /// before that return empty results or null.
        /// </summary>
        private bool _isServiceStarted;
        private readonly Subject<EListType> _onListUpdateRequired = new Subject<EListType>();
        private readonly Subject<EListType> _listCacheChanged = new Subject<EListType>();
        public IObservable<EListType> ListCacheChanged => _listCacheChanged;
        /// <summary>
        /// Two-level cache: list type, then list id, then list. A type's inner dictionary is
        /// published only after a successful fetch, and the whole type is dropped on a change
        /// event.
        /// </summary>
        private readonly ConcurrentDictionary<EListType, ConcurrentDictionary<string, IRecognizerList>> _listCache = new ConcurrentDictionary<EListType, ConcurrentDictionary<string, IRecognizerList>>();
        /// <summary>
        /// Face items keyed by face id. The whole cache is cleared on any Faces change, not just
        /// the changed face.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, RecognizerFaceInfo> _faceItemsCache = new ConcurrentDictionary<Guid, RecognizerFaceInfo>();

        private const string REALTIME_RECOGNIZER_SERVICE_NAME = "RealtimeRecognizer.0";

        public RecognizerServiceProxy(IRootContainer root)
        {
            _root = root;
            var cleanup = new CompositeDisposable();
            cleanup.Add(_root.NotificationService.ItemStatus
                .Connect(new[] {$"hosts/{root.SponsorHostName}/{REALTIME_RECOGNIZER_SERVICE_NAME}"})
                .Subscribe(s =>
                    {
                        // Only Started and Modified count as running. Any other status stops every
                        // public call from reaching the service.
                        _isServiceStarted = s.Status.In(EStatus.Started, EStatus.Modified);
                    }
                )
            );
            cleanup.Add(
                _root.NotificationService.RealtimeRecognizerListChangedEvent
                    .Connect(new[] { $"hosts/{root.SponsorHostName}/{REALTIME_RECOGNIZER_SERVICE_NAME}/Recognizer" })
                    .Subscribe(onRecognizerListChanged)
            );

            // Buffer emits every 500 ms even when no events arrived, and the Where drops those
            // empty batches. Distinct means, for example, that three Faces events in one window
            // cause a single invalidation.
            cleanup.Add(
                _onListUpdateRequired
                    .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                    .Where(items => items.Count > 0)
                    .Subscribe(changes =>
                        {
                            onListUpdate(changes.Distinct());
                        }
                    )
            );


            // On dispose, both caches are emptied and ListCacheChanged is completed, so its
            // subscribers see the stream end.
            cleanup.Add(Disposable.Create(() =>
            {
                _listCache.Clear();
                _faceItemsCache.Clear();
                _listCacheChanged.OnCompleted();
            }));

            _cleanup = cleanup;
        }

        private void onListUpdate(IEnumerable<EListType> changes)
        {
            // Changes that arrive while the service is not running are dropped, and the cached
            // data is kept.
            if (!_isServiceStarted)
            {
                return;
            }

            changes.ForEach(changeType =>
            {
                if (changeType == EListType.Faces && _faceItemsCache.Keys.Any())
                {
                    Log.Trace("Face list change event received. Clear from cache list items with face images");
                    _faceItemsCache.Clear();
                }

                // A notification is raised only when a cached type was actually removed. A type
                // that was never loaded raises nothing.
                if (_listCache.TryRemove(changeType, out _))
                {
                    Log.Trace($"List change event received. Clear from cache lists for listType={changeType}");
                    _listCacheChanged.OnNext(changeType);
                }
            });
        }

        /// <summary>
        /// A fetch happens when the type has no cache yet (the whole type is loaded) or when some
        /// of the requested ids are missing from it. Otherwise the result is served from the cache
        /// alone.
        /// </summary>
        public async Task<IReadOnlyList<IRecognizerList>> GetListsAsync(string nodeName, EListType type, string[] listIds = null, CancellationToken token = default)
        {
            if (!_isServiceStarted || token.IsCancellationRequested)
            {
                return Array.Empty<IRecognizerList>();
            }

            var hasNewLists = false;
            if (!_listCache.TryGetValue(type, out var cacheTypeList))
            {
                // This dictionary is local until a successful response adds it to _listCache.
                cacheTypeList = new ConcurrentDictionary<string, IRecognizerList>();
                hasNewLists = true;
            }

            // Captured before the id check, so it is true only when the whole type was uncached.
            var loadFullType = hasNewLists;
            var listIdsForLoad = new List<string>();
            if (!listIds.IsNullOrEmpty())
            {
                var cacheList = cacheTypeList.Keys;
                listIdsForLoad.AddRange(listIds.Where(listId => !cacheList.Contains(listId)));
                hasNewLists |= listIdsForLoad.Any();
            }
            
            if (hasNewLists)
            {
                var request = new GetListsRequest {Type = type, NodeName = nodeName};
                // When only some ids are missing, the request carries every requested id, not just
                // the missing ones. For example, with A cached, a request for [A, B] sends [A, B].
                // A full-type load sends no ids.
                if (!loadFullType && !listIdsForLoad.IsNullOrEmpty())
                {
                    request.ListIds.AddRange(listIds);
                }

                try
                {
                    var response = await _root.Grpc.ExecuteAsync((RealtimeRecognizerService.RealtimeRecognizerServiceClient client) =>
                        client.GetListsAsync(request, null, _root.DeadlineService.Deadline(client), token))
                                      .ConfigureAwait(false);

                    // If cancellation comes after the response, nothing is cached and the method
                    // returns empty below.
                    if (!token.IsCancellationRequested)
                    {
                        if (!_listCache.ContainsKey(type))
                        {
                            // If another call published a dictionary for this type first, that one
                            // is kept.
                            if (_listCache.TryAdd(type, cacheTypeList))
                            {
                                Log.Trace($"Add to cache lists for listType={type}");
                            }
                        }

                        response.Lists.ForEach(list =>
                        {
                            // Any type other than Faces is mapped to Plates.
                            var recognizerList = new Recognizer.RecognizerList(list.Id, list.Name, type == EListType.Faces ? RecognizerListType.Faces : RecognizerListType.Plates);
                            // TryAdd keeps an already cached entry for the id, so a renamed list
                            // shows its new name only after its type is evicted.
                            if (cacheTypeList.TryAdd(list.Id, recognizerList))
                            {
                                Log.Trace($"Add to cache list for listType={type}, listName={list.Name}, listId={list.Id}");
                            }
                        });
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged and swallowed. The result then comes from whatever the
                    // cache holds, which may be nothing.
                    if (e is RpcException {StatusCode: StatusCode.Cancelled})
                    {
                        Log.Warn(e, $"Get lists was canceled for listType={type}");
                    }
                    else
                    {
                        Log.Error(e, $"Get lists failed for listType={type}");
                    }
                }
            }

            if (token.IsCancellationRequested)
            {
                return Array.Empty<IRecognizerList>();
            }

            List<IRecognizerList> result = new List<IRecognizerList>();

            // Result order follows listIds, and ids not found in the cache are silently left out.
            // With no ids, every cached list of the type is returned.
            if (!listIds.IsNullOrEmpty())
            {
                listIds.ForEach(listId =>
                {
                    if (cacheTypeList.TryGetValue(listId, out var list))
                    {
                        result.Add(list);
                    }
                });
            }
            else
            {
                result = cacheTypeList.Values.ToList();
            }

            return result;
        }

        private void onRecognizerListChanged(RRListChangedEvent e)
        {
            // The wire value is cast directly to EListType and queued for the buffered
            // invalidation.
            _onListUpdateRequired.OnNext((EListType)e.ListType);
        }

        public void Dispose()
        {
            _cleanup?.Dispose();
        }

        public RecognizerFaceInfo GetFaceWithImage(string nodeName, Guid faceId)
        {
            if (!_isServiceStarted)
            {
                return null;
            }

            // Blocking wrapper around the async call, using no cancellation token.
            return CallHelper.RunSynchronously(() => GetFaceWithImageAsync(nodeName, faceId));
        }

        public async Task<RecognizerFaceInfo> GetFaceWithImageAsync(string nodeName, Guid faceId, CancellationToken token = default)
        {
            if (!_isServiceStarted)
            {
                return null;
            }

            // A cache hit returns without any call.
            if (!_faceItemsCache.TryGetValue(faceId, out var faceItem))
            {
                var request = new GetItemsRequest
                {
                    NodeName = nodeName,
                    LoadImages = true
                };

                request.RequiredItems.Add(new RequiredItem
                {
                    ItemId = faceId.ToString()
                });

                using (var call = _root.Grpc.GetStreamingCall((Contracts.Connection.IGrpcClient<RealtimeRecognizerService.RealtimeRecognizerServiceClient> grpc) => grpc.Client.GetItems(request, null, grpc.Deadline, token), _root.DeadlineService, token, out var channelId))
                {
                    try
                    {
                        var faceInfo = new RecognizerFaceInfo();
                        // Fields are merged across streamed messages. A later non-null value
                        // overwrites an earlier one, and null values leave the earlier one in
                        // place.
                        while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
                        {
                            if (call.ResponseStream.Current.Item.DataImages != null)
                            {
                                faceInfo.DataImages = call.ResponseStream.Current.Item.DataImages;
                            }

                            if (call.ResponseStream.Current.Item.DataMeta != null)
                            {
                                faceInfo.DataMeta = call.ResponseStream.Current.Item.DataMeta;
                            }

                            if (call.ResponseStream.Current.Item.DataString != null)
                            {
                                faceInfo.DataString = call.ResponseStream.Current.Item.DataString;
                            }
                        }

                        // The result is cached only when at least one field arrived. Otherwise
                        // null is returned and the next call asks the service again.
                        if (faceInfo.DataMeta != null || faceInfo.DataImages != null || !string.IsNullOrEmpty(faceInfo.DataString))
                        {
                            faceItem = faceInfo;
                            if (_faceItemsCache.TryAdd(faceId, faceInfo))
                            {
                                Log.Trace($"Cached list item with faceId={faceId}");
                            }
                        }
                    }
                    catch (RpcException e)
                    {
                        // A cancelled call returns null without caching anything. Any other RPC
                        // error is rethrown, unlike in GetListsAsync.
                        if (e.Status.StatusCode != StatusCode.Cancelled)
                        {
                            throw;
                        }
                    }
                }
            }

            return faceItem;
        }
    }
}
