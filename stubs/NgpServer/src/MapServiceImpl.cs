// Stand-in for the server's map service: the maps (each with its image and markers) and the map providers, held in
// memory, seeded from seed/maps.json (the change that creates the maps) and seed/map-providers.json. A list answers
// every map whole whatever its view, in the saved order; the providers come in one page. A saved change (created,
// updated and removed maps, sharing, images, order; a map's markers being the ones sent, less the removed) and a
// providers' change (changed ones added or replaced, removed ones dropped) give each thing a new etag, answered as its
// change info and sent on the event channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Norvivio.Bl.Events;
using Norvivio.Bl.Maps;
using Entity = Norvivio.Bl.Maps.ChangeInfo.Types.EEntity;
using MapAction = Norvivio.Bl.Events.MapsChangedEvent.Types.ChangeAction;
using ProviderAction = Norvivio.Bl.Events.MapProviderChangedEvent.Types.ChangeAction;

namespace NgpServer
{
    internal class MapServiceImpl : MapService.MapServiceBase
    {
        private readonly State _state;
        private readonly EventStore _events;
        private readonly List<MapFull> _maps = new List<MapFull>();
        private readonly Dictionary<string, MapImage> _images = new Dictionary<string, MapImage>();
        private readonly Dictionary<string, List<Marker>> _markers = new Dictionary<string, List<Marker>>();
        private readonly List<MapProvider> _providers;

        public MapServiceImpl(State state, EventStore events, string seedFolder)
        {
            _state = state;
            _events = events;
            var parser = new JsonParser(JsonParser.Settings.Default.WithIgnoreUnknownFields(true));
            change(parser.Parse<ChangeMapsRequest>(File.ReadAllText(Path.Combine(seedFolder, "maps.json"))), "");
            _providers = parser.Parse<ListMapProvidersResponse>(File.ReadAllText(Path.Combine(seedFolder, "map-providers.json"))).MapProviders.ToList();
        }

        public override Task<ListMapsResponse> ListMaps(ListMapsRequest request, ServerCallContext context)
        {
            lock (_maps)
                return Task.FromResult(new ListMapsResponse { Items = { _maps.Select(map => map.Clone()) } });
        }

        public override Task<BatchGetMapsResponse> BatchGetMaps(BatchGetMapsRequest request, ServerCallContext context)
        {
            lock (_maps)
            {
                var found = request.MapIds.Select(find).Where(map => map != null).ToList();
                return Task.FromResult(new BatchGetMapsResponse
                {
                    Items = { found.Select(map => map.Clone()) },
                    FailedMapIds = { request.MapIds.Where(id => found.All(map => map.Meta.Id != id)) }
                });
            }
        }

        public override Task<GetMapImageResponse> GetMapImage(GetMapImageRequest request, ServerCallContext context)
        {
            lock (_maps)
                return Task.FromResult(_images.TryGetValue(request.MapId, out var image)
                    ? new GetMapImageResponse { Image = image.Clone() }
                    : throw new RpcException(new Status(StatusCode.NotFound, "No image of map " + request.MapId)));
        }

        public override Task<GetMarkersResponse> GetMarkers(GetMarkersRequest request, ServerCallContext context)
        {
            var response = new GetMarkersResponse();
            lock (_maps)
                foreach (var marker in _markers.TryGetValue(request.MapId, out var markers) ? markers : new List<Marker>())
                    response.Markers.Add(marker.ComponentName != "" ? marker.ComponentName : Guid.NewGuid().ToString(), marker.Clone());
            return Task.FromResult(response);
        }

        public override Task<ChangeMapsResponse> ChangeMaps(ChangeMapsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new ChangeMapsResponse { Info = { change(request, _state.SessionUser(context)?.Index ?? "") } });
        }

        public override Task<UpdateMarkersResponse> UpdateMarkers(UpdateMarkersRequest request, ServerCallContext context)
        {
            var response = new UpdateMarkersResponse();
            lock (_maps)
                foreach (var update in request.Changed)
                {
                    _markers[update.MapId] = update.Updated.Where(marker => !update.Removed.Contains(marker.ComponentName)).ToList();
                    response.Info.Add(changed(update.MapId, Entity.Markers, MapAction.Markers, _state.SessionUser(context)?.Index ?? ""));
                }
            return Task.FromResult(response);
        }

        public override Task<ListMapProvidersResponse> ListMapProviders(ListMapProvidersRequest request, ServerCallContext context)
        {
            lock (_providers)
                return Task.FromResult(new ListMapProvidersResponse { MapProviders = { _providers.Select(provider => provider.Clone()) } });
        }

        public override Task<ConfigureMapProvidersResponse> ConfigureMapProviders(ConfigureMapProvidersRequest request, ServerCallContext context)
        {
            var response = new ConfigureMapProvidersResponse();
            lock (_providers)
            {
                foreach (var provider in request.Changed.Select(provider => provider.Clone()))
                {
                    var index = _providers.FindIndex(p => p.Id == provider.Id);
                    provider.Etag = response.Etags[provider.Id] = etag();
                    if (index < 0)
                        _providers.Add(provider);
                    else
                        _providers[index] = provider;
                    _events.Send(EEventType.EtMapProviderChangedEvent, new MapProviderChangedEvent
                    {
                        MapProviderId = provider.Id, Action = index < 0 ? ProviderAction.Added : ProviderAction.Changed, Etag = provider.Etag
                    });
                }
                foreach (var removed in request.Removed)
                {
                    _providers.RemoveAll(p => p.Id == removed);
                    _events.Send(EEventType.EtMapProviderChangedEvent, new MapProviderChangedEvent { MapProviderId = removed, Action = ProviderAction.Removed });
                }
            }
            return Task.FromResult(response);
        }

        /// <summary>Takes in the change of the user (index) and answers what changed, with the new etags.</summary>
        private List<ChangeInfo> change(ChangeMapsRequest request, string user)
        {
            var info = new List<ChangeInfo>();
            lock (_maps)
            {
                foreach (var created in request.Created)
                {
                    _maps.Add(new MapFull
                    {
                        Meta = new MapMeta { Id = created.Id, Name = created.Map.Name, Type = created.Map.Type, Sharing = created.Sharing ?? new Sharing() },
                        Data = created.Map
                    });
                    _markers[created.Id] = created.Markers.ToList();
                    info.Add(changed(created.Id, Entity.Map, MapAction.Create, user));
                    if (!created.ImageData.IsEmpty)
                        _maps.Last().Meta.ImageEtag = (_images[created.Id] = new MapImage { Meta = created.Map.ImageMeta, Data = created.ImageData, Etag = etag() }).Etag;
                }
                foreach (var updated in request.Updated.Where(u => find(u.MapId) != null))
                {
                    var map = find(updated.MapId);
                    (map.Data, map.Meta.Name, map.Meta.Type) = (updated.Map, updated.Map.Name, updated.Map.Type);
                    info.Add(changed(updated.MapId, Entity.Map, MapAction.Changed, user));
                }
                foreach (var removed in request.Removed)
                {
                    _maps.Remove(find(removed));
                    _images.Remove(removed);
                    _markers.Remove(removed);
                    info.Add(changed(removed, Entity.Map, MapAction.Remove, user));
                }
                foreach (var sharing in request.UpdatedSharing.Where(s => find(s.MapId) != null))
                {
                    find(sharing.MapId).Meta.Sharing = sharing.Sharing;
                    info.Add(changed(sharing.MapId, Entity.MapSharing, MapAction.Share, user));
                }
                foreach (var image in request.UpdatedImages.Where(i => find(i.MapId) != null))
                {
                    _images[image.MapId] = image.Image;
                    find(image.MapId).Data.ImageMeta = image.Image.Meta;
                    info.Add(changed(image.MapId, Entity.Image, MapAction.Image, user));
                }
                if (request.UpdatedOrders.Count > 0)
                {
                    var positions = request.UpdatedOrders.ToDictionary(order => order.MapId, order => order.Position);
                    var ordered = _maps.OrderBy(map => positions.TryGetValue(map.Meta.Id, out var position) ? position : int.MaxValue).ToList();
                    _maps.Clear();
                    _maps.AddRange(ordered);
                    info.Add(changed("", Entity.Order, MapAction.Order, user));
                }
            }
            return info;
        }

        /// <summary>Gives the map's thing a new etag and sends the change; the change info of it.</summary>
        private ChangeInfo changed(string mapId, Entity entity, MapAction action, string user)
        {
            var tag = etag();
            var map = find(mapId);
            if (map != null && entity == Entity.Image)
                map.Meta.ImageEtag = _images[mapId].Etag = tag;
            else if (map != null && entity != Entity.Markers)
                map.Meta.Etag = tag;
            _events.Send(EEventType.EtMapsChangedEvent, new MapsChangedEvent { SubjectId = user, Action = action, MapId = mapId, Etag = tag });
            return new ChangeInfo { Id = mapId, Etag = tag, Entity = entity };
        }

        private MapFull find(string mapId)
        {
            return _maps.FirstOrDefault(map => map.Meta.Id == mapId);
        }

        private static string etag()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
