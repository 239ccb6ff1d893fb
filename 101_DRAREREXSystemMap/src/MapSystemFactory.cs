namespace DRAREREX.System.Map
{
    using global::System;
    using global::System.Drawing;
    using global::System.IO;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.BusinessLayer.Model.Map;
    using DRAREREX.Framework.UI.Component.Map;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapSearchDialog;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
    using DRAREREX.Framework.UI.Contracts.Map;
    using DRAREREX.Framework.UI.GraphicControls.MapSearchDialog;
    using DRAREREX.Framework.UI.Layouts.Springs;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.System.Map.AxiomRenderFramework;
    using DRAREREX.System.Map.AxiomRenderFramework.Entities;
    using DRAREREX.System.Map.Contracts;
    using DRAREREX.System.Map.Contracts.Entities;
    using DynamicData.Kernel;
    using Map = DRAREREX.BusinessLayer.Model.Map.Map;

    /// <summary>
    /// The client's map factory (registered at start as the IMapSystemFactory): creates the raster and geo maps
    /// of the model with their image resources and providers, the map surfaces, the map dialogs, and the
    /// selector, toolbar and geocoding controllers of the map view.
    /// </summary>
    public class MapSystemFactory : IMapSystemFactory
    {
        public IMapImageResource CreateMapImageResource(string resourceName, string imageFileName, ImageType type,
            int width, int height, IMapImageResourceLoader loader, Guid mapId)
        {
            return new MapImageResource(resourceName, imageFileName, type, width, height, loader, mapId);
        }

        public IMapImageResource CreateMapImageResource(string resourceName, string imageFileName, ImageType type,
            IMapImageResourceLoader loader, Guid mapId)
        {
            return new MapImageResource(resourceName, imageFileName, type, loader, mapId);
        }

        public IMap CreateMap(Guid mapId, string mapName, string providerId, string mapTypeId)
        {
            return new Map(mapId, providerId, mapTypeId) { Name = mapName };
        }

        public IMap CreateMap(string mapName, string providerId, string mapTypeId, IMapImageResource mapImageResource)
        {
            var map = CreateMap(Guid.NewGuid(), mapName, providerId, mapTypeId);
            map.ImageResource = mapImageResource;
            return map;
        }

        public IMap CreateMap(Guid mapId, string mapName, string providerId, string mapTypeId, string resourceName,
            string imageFileName, ImageType type, int width, int height, IMapImageResourceLoader loader)
        {
            var map = CreateMap(mapId, mapName, providerId, mapTypeId);
            map.ImageResource = CreateMapImageResource(resourceName, imageFileName, type, width, height, loader, mapId);
            return map;
        }

        public IGeoMap CreateGeoMap(string mapName, string providerId, string mapTypeId)
        {
            return CreateGeoMap(Guid.NewGuid(), mapName, providerId, mapTypeId);
        }

        public IGeoMap CreateGeoMap(Guid mapId, string mapName, string providerId, string mapTypeId)
        {
            return new GeoMap(mapId, providerId, mapTypeId) { Name = mapName };
        }

        /// <summary>
        /// The map shown when there is none to show: no name, no provider, the default map image.
        /// </summary>
        public IMap CreateNullMap()
        {
            return CreateMap(Guid.Empty, string.Empty, string.Empty, string.Empty, MapImageResource.Default);
        }

        private IMap CreateMap(Guid mapId, string mapName, string providerId, string mapTypeId, IMapImageResource mapImageResource)
        {
            var map = CreateMap(mapId, mapName, providerId, mapTypeId);
            map.ImageResource = mapImageResource;
            return map;
        }

        public IMapDialog CreateMapDialog(IUIControlsFactory controlsFactory, string caption, string extensionFilter,
            Size mapViewSize, IMap map = null, string guidChild = null)
        {
            return new MapDialog(controlsFactory, caption, extensionFilter, mapViewSize, map, guidChild);
        }

        public IMapSearchDialog CreateMapSearchDialog(IUIControlsFactory controlsFactory, IGeoMap map)
        {
            return new MapSearchDialog(controlsFactory, null, map);
        }

        public IMapSelectorController CreateMapSelectorController(IMapManager mapManager, IMapSelectorView view)
        {
            return new MapSelectorController(mapManager, view);
        }

        public IMapGeocodingController CreateMapGeocodingController(IGraphicControl addressTextBox, IMapSurface mapSurface,
            ContentAlignment menuPosition)
        {
            return new MapGeocodingController(addressTextBox, mapSurface, menuPosition);
        }

        public IMapToolbarManager CreateMapToolbarManager(IMapToolbar mapToolbar, ConstantSpring northEdgeSpring,
            IMapManager mapManager)
        {
            return new MapToolbarManager(mapToolbar, northEdgeSpring, mapManager);
        }

        /// <summary>
        /// A geo map gets a tile provider; any other map a provider of its single image, fitted to the view.
        /// </summary>
        public IMapProvider CreateMapProvider(IMap map, Size mapViewSize)
        {
            var geoMap = map as IGeoMap;
            if (geoMap != null)
            {
                return new GeoMapProvider(geoMap, getGeoMapSettings(map));
            }
            var raster = MapProviderDescriptor.Default;
            return new RasterMapProvider(map, new MapSettings { MinZoom = raster.MinZoom, MaxZoom = raster.MaxZoom, DefaultZoom = raster.DefaultZoom }, mapViewSize);
        }

        /// <summary>
        /// A geo map's zoom limits and key come from its map type in the server's provider.
        /// </summary>
        private static MapSettings getGeoMapSettings(IMap map)
        {
            var provider = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<IMapManager>()?
                .AvailableMapProviders.Lookup(map.ProviderId).ValueOrDefault();
            Norvivio.Bl.Maps.MapType type = null;
            provider?.MapTypes.TryGetValue(map.MapTypeId, out type);
            return new MapSettings { ApiKey = provider?.ApiKey, MinZoom = type?.MinZoom, MaxZoom = type?.MaxZoom, DefaultZoom = type?.DefaultZoom };
        }

        public IMapSurface CreateRasterMapSurface(IMapSurfaceRenderer mapSurfaceRenderer)
        {
            return new MapSurface(this, mapSurfaceRenderer);
        }

        public IMapSurface CreateAxiomMapSurface()
        {
            return new MapSurface(this, new AxiomMapSurfaceRenderer());
        }

        public IAsyncMapImageLoadCommand CreateAsyncMapImageLoadCommand(string fileName, int mapImageMaxSizeInPixels)
        {
            return new AsyncMapImageLoadCommand(fileName, this, mapImageMaxSizeInPixels);
        }

        public IMapImageResourceLoader CreateMapImageBufferLoader(Stream bufferStream)
        {
            return new MapImageBufferLoader(bufferStream);
        }

        public IMapImagePlane CreateMapImagePlane(IMapScene scene, IMap map, int level)
        {
            if (map is IGeoMap)
            {
                return new GeoMapImagePlane((MapScene)scene, (Map)map, level);
            }
            return new RasterMapImagePlane((MapScene)scene, (Map)map, level);
        }

        public void Dispose()
        {
        }
    }
}
