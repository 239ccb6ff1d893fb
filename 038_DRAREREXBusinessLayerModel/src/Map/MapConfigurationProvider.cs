/*
 * Loads, saves and updates maps and their markers through a remote gRPC map service, reached via
 * the root container's Grpc executor. Each call takes its deadline from the root's
 * DeadlineService, with GetOperation for reads and ExecOperation for writes. The listing paths
 * fetch the maps first, then fetch each map's markers concurrently and wrap every result in a
 * GeoMap or a Map. The root container is the only shared state, and SetCurrentDomainAsync can
 * replace it; each request uses whatever root the field holds when its code reads it.
 */
namespace DRAREREX.BusinessLayer.Model.Map
{
    using global::System;
    using global::System.Linq;
    using global::System.Runtime.CompilerServices;
    using global::System.Threading.Tasks;

    using Norvivio.Bl.Maps;
    using static Norvivio.Bl.Maps.MapService;

    using DynamicData.Kernel;

    using Grpc.Core;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DeadlineService = DRAREREX.BusinessLayer.Contracts.DeadlineService;
    using DRAREREX.Framework.BaseUtils.Extensions;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.Utility;

    /// <inheritdoc/>
    public sealed class MapConfigurationProvider : IMapConfigurationProvider
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<MapConfigurationProvider>();
        /// <summary>
        /// Set by the constructor and replaced by setCurrentDomain; request lambdas read it when
        /// they run, not when the public method was entered.
        /// </summary>
        private IRootContainer _root;

        /// <summary>
        /// Конструктор MapConfigurationProvider.
        /// </summary>
        /// <param name="root">Корневой контейнер бизнес логики.</param>
        public MapConfigurationProvider(IRootContainer root)
        {
            setCurrentDomain(root);
        }

        /// <inheritdoc/>
        public MapImage LoadMapImage(Guid mapId)
        {
            // Blocking call; the id is sent in Guid's default hyphenated text form, and only the
            // Image field of the response is returned.
            return _root.Grpc.Execute<MapServiceClient, GetMapImageResponse>(client => client.GetMapImage(new GetMapImageRequest { MapId = mapId.ToString() }, deadline: _root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.GetOperation))).Image;
        }

        /// <inheritdoc/>
        public Task<IMap[]> SetCurrentDomainAsync(IRootContainer root, global::System.Threading.CancellationToken token)
        {
            // The root is swapped before listing, so the returned maps come from the new domain's
            // service.
            setCurrentDomain(root);
            return GetMapsAsync(token);
        }

        /// <inheritdoc/>
        public Task<IMap[]> GetMapsAsync(global::System.Threading.CancellationToken token)
        {
            // The Full view yields MapFull items, so overload resolution picks the MapFull
            // transformMapsAsync.
            return getMapsInternalAsync(
                EViewMode.MapFull,
                response => response.Items,
                transformMapsAsync,
                token);
        }

        public Task<IMap[]> GetMapsMetaAsync(global::System.Threading.CancellationToken token)
        {
            // The PropsOnly view keeps only each item's Meta, which selects the MapMeta overload;
            // markers are still requested for every map.
            return getMapsInternalAsync(
                EViewMode.PropsOnly,
                response => response.Items.Select(m => m.Meta).ToList(),
                transformMapsAsync,
                token);
        }

        public async Task<IMap[]> GetMapsAsync(global::System.Collections.Generic.IEnumerable<string> mapIds, global::System.Threading.CancellationToken token)
        {
            // The collection initializer copies every id, duplicates included; an empty sequence
            // returns an empty array without any RPC.
            var request = new BatchGetMapsRequest { MapIds = { mapIds } };
            if (request.MapIds.Count == 0)
            {
                return Array.Empty<IMap>();
            }

            var mapResponse = await _root.Grpc.ExecuteAsync<MapServiceClient, BatchGetMapsResponse>(client =>
                client.BatchGetMapsAsync(request,
                    deadline:_root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.GetOperation),
                    cancellationToken:token))
                .ConfigureAwait(false);

            // The batch result goes through the same per-map marker loading as the list paths.
            return await transformMapsAsync(mapResponse.Items, token).ConfigureAwait(false);
        }

        /// <summary>
        /// The generic T lets one flow serve both MapFull and MapMeta items; mapSelector and
        /// transformMaps must agree on T, which the callers fix at compile time.
        /// </summary>
        private async Task<IMap[]> getMapsInternalAsync<T>(
            EViewMode viewMode,
            Func<ListMapsResponse, global::System.Collections.Generic.IList<T>> mapSelector,
            global::System.Func<global::System.Collections.Generic.IList<T>, global::System.Threading.CancellationToken, Task<IMap[]>> transformMaps,
            global::System.Threading.CancellationToken token)
        {
            try
            {
                // Map providers must be ready before the list is requested; a failure here is not
                // an RpcException and propagates.
                await _root.DomainComponentCollections.EnsureMapProviders().ConfigureAwait(false);
                var response = await _root.Grpc.ExecuteAsync<MapServiceClient, ListMapsResponse>(client =>
                {
                    return client.ListMapsAsync(
                        new ListMapsRequest { View = viewMode },
                        deadline: _root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.GetOperation),
                        cancellationToken: token);
                }).ConfigureAwait(false);

                // Logs the meta of every item before the view-specific selection is applied.
                response.Items.ForEach(item =>
                {
                    Log.Trace("ListMaps: Map Meta.Name=" + item.Meta.Name + ", Id=" + item.Meta.Id);
                });

                var mapItems = mapSelector(response);
                return await transformMaps(mapItems, token).ConfigureAwait(false);
            }
            catch (RpcException ex)
            {
                // PermissionDenied turns into an empty result, so a user without rights sees no
                // maps instead of an error; any other status is rethrown with its original stack.
                if (ex.StatusCode == StatusCode.PermissionDenied)
                {
                    return Array.Empty<IMap>();
                }

                throw;
            }
        }

        /// <summary>
        /// Заполняет список объектов клиентской части Карт информацией с сервера.
        /// </summary>
        /// <param name="maps">Список карт с сервера.</param>
        /// <param name="token">Токен отмены.</param>
        /// <returns>Список объектов клиентской части карт.</returns>
        private Task<IMap[]> transformMapsAsync(global::System.Collections.Generic.IList<MapFull> maps, global::System.Threading.CancellationToken token)
        {
            // Select is lazy; Task.WhenAll enumerates it once, starting one marker request per map
            // at the same time, and the result array keeps the input order.
            var mapTasks =
                maps.Select(
                    async mapFull =>
                        {
                            // Only EMapType.MapGeo produces a GeoMap; every other type, unknown
                            // values included, produces a plain Map.
                            IMap map = mapFull.Meta.Type == EMapType.MapGeo ? (IMap)new GeoMap(mapFull) : new Map(mapFull);

                            // A marker failure for one map is logged and swallowed, and that map
                            // is still returned without markers. Because Exception is caught,
                            // cancellation through token also ends here and does not fail the
                            // whole list.
                            try
                            {
                                Log.Trace($"Getting markers for {mapFull.Meta.Name} {mapFull.Meta.Id}");
                                var markerResponse = await _root.Grpc.ExecuteAsync<MapServiceClient, GetMarkersResponse>(client =>
                                {
                                    var request = new GetMarkersRequest()
                                    {
                                        MapId = mapFull.Meta.Id,
                                    };
                                    return client.GetMarkersAsync(request,
                                                               deadline: _root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.GetOperation),
                                                               cancellationToken: token);
                                }).ConfigureAwait(false);

                                Log.Trace($"GetMarkersResponse: Map.Name={mapFull.Meta.Name}, Map.Id={mapFull.Meta.Id}, MarkersCount={markerResponse.Markers.Count}, CollapsedMarkersCount={markerResponse.CollapsedMarkers.Count}");

                                // Only the Markers values are converted and added;
                                // CollapsedMarkers appear only as a count in the trace above.
                                map.AddMarkers(markerResponse.Markers.Values.Select(marker => MapBlConverter.Convert(marker, null, false) as IMarker));
                            }
                            catch (global::System.Exception ex)
                            {
                                Log.Error(ex, $"Failed to get information on the markers on the map name = " + map.Name);
                            }

                            // Runs after the try block whether or not markers were added, so
                            // changes made while loading are cleared before the map reaches the
                            // caller.
                            map.ResetModified();

                            return map;
                        });

            return Task.WhenAll<IMap>(mapTasks);
        }

        /// <summary>
        /// Заполняет список объектов клиентской части Карт информацией с сервера.
        /// </summary>
        /// <param name="maps">Список карт с сервера.</param>
        /// <param name="token">Токен отмены.</param>
        /// <returns>Список объектов клиентской части карт.</returns>
        private Task<IMap[]> transformMapsAsync(global::System.Collections.Generic.IList<MapMeta> maps, global::System.Threading.CancellationToken token)
        {
            // Same flow as the MapFull overload, but type, id and name are read from the meta
            // itself.
            var mapTasks =
                maps.Select(
                    async mapMeta =>
                    {
                        // Same rule: MapGeo gives a GeoMap, anything else a Map.
                        IMap map = mapMeta.Type == EMapType.MapGeo ? (IMap)new GeoMap(mapMeta) : new Map(mapMeta);

                        try
                        {
                            Log.Trace($"Getting markers for {mapMeta.Name} {mapMeta.Id}");
                            // One marker request per map, all in flight together; failures are
                            // handled per map as in the MapFull overload.
                            var markerResponse = await _root.Grpc.ExecuteAsync<MapServiceClient, GetMarkersResponse>(client =>
                            {
                                var request = new GetMarkersRequest
                                              {
                                                  MapId = mapMeta.Id,
                                              };
                                return client.GetMarkersAsync(request,
                                    deadline: _root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.GetOperation),
                                    cancellationToken: token);
                            }).ConfigureAwait(false);

                            Log.Trace($"GetMarkersResponse: Map.Name={mapMeta.Name}, Map.Id={mapMeta.Id}, MarkersCount={markerResponse.Markers.Count}, CollapsedMarkersCount={markerResponse.CollapsedMarkers.Count}");

                            map.AddMarkers(markerResponse.Markers.Values.Select(marker => MapBlConverter.Convert(marker, null, false) as IMarker));
                        }
                        catch (global::System.Exception ex)
                        {
                            Log.Error(ex, $"Failed to get information on the markers on the map name = " + map.Name);
                        }

                        // Reset after the marker attempt, whatever its outcome.
                        map.ResetModified();

                        return map;
                    });

            return Task.WhenAll<IMap>(mapTasks);
        }

        /// <inheritdoc/>
        public Task<ChangeMapsResponse> SaveMapCollectionAsync(ChangeMapsRequest changeRequest, global::System.Threading.CancellationToken token)
        {
            // Logs only the sizes of the created, updated and removed sets; the task is returned
            // without awaiting, so RPC errors reach the caller unchanged.
            Log.Debug($"SaveMapCollection: Created={changeRequest.Created.Count}, Updated={changeRequest.Updated.Count}, Removed={changeRequest.Removed.Count}");
            return _root.Grpc.ExecuteAsync<MapServiceClient, ChangeMapsResponse>(client =>
                client.ChangeMapsAsync(changeRequest, deadline: _root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.ExecOperation), cancellationToken: token));
        }

        /// <inheritdoc/>
        public Task<UpdateMarkersResponse> UpdateMarkersAsync(UpdateMarkersRequest updateRequest, global::System.Threading.CancellationToken token)
        {
            // Write path with the ExecOperation deadline; as with SaveMapCollectionAsync, errors
            // are not caught here.
            Log.Debug($"UpdateMarkers: Changed={updateRequest.Changed.Count}");
            return _root.Grpc.ExecuteAsync<MapServiceClient, UpdateMarkersResponse>(client =>
                client.UpdateMarkersAsync(updateRequest, deadline: _root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.ExecOperation), cancellationToken: token));
        }

        /// <inheritdoc/>
        public async Task<Guid[]> GetMapsOrderAsync(global::System.Threading.CancellationToken token)
        {
            // Any failure, PermissionDenied and cancellation included, is logged and yields null
            // rather than an empty array, so callers must check for null.
            try
            {
                return (await _root.Grpc.ExecuteAsync<MapServiceClient, ListMapsResponse>(client =>
                    client.ListMapsAsync(
                    new ListMapsRequest { View = EViewMode.PropsOnly },
                    deadline: _root.DeadlineService.Deadline(client, DeadlineService.EServiceOpertions.GetOperation),
                    cancellationToken: token))
                    .ConfigureAwait(false)).Items.Select(item => item.Meta.Id.ToGuid()).AsArray();

            }
            catch (global::System.Exception ex)
            {
                Log.Error(ex, "");
            }

            return null;
        }

        /// <summary>
        /// Stores the root without a null check; a null root fails at the next request.
        /// </summary>
        private void setCurrentDomain(IRootContainer root)
        {
            _root = root;
        }
    }
}
