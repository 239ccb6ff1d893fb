/*
 * Factory for the map subsystem. It builds map image resources, maps and geo maps, dialogs, and
 * the selector, geocoding and toolbar controllers. It also builds providers, raster or Axiom
 * surfaces, image loaders and image planes. Overloads differ in whether an image size, an existing
 * resource or a map id is given.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Drawing;
	using global::System.IO;
	using BusinessLayer.Contracts;
	using BusinessLayer.Contracts.Map;
	using Entities;
	using Framework.UI.Contracts;
	using Framework.UI.Contracts.Factories;
	using Framework.UI.Contracts.GraphicControls;
	using Framework.UI.Contracts.GraphicControls.MapDialog;
	using Framework.UI.Contracts.GraphicControls.MapSearchDialog;
	using Framework.UI.Contracts.GraphicControls.MapToolbar;
	using Framework.UI.Contracts.Map;
	using Framework.UI.Layouts.Springs;
	using Framework.UI.Utility;

	public interface IMapSystemFactory : IDisposable
	{
		/// <summary>
		/// Overload with explicit pixel width and height; the next overload omits both.
		/// </summary>
		IMapImageResource CreateMapImageResource(
			string resourceName,
			string imageFileName,
			ImageType type,
			int width,
			int height,
			IMapImageResourceLoader loader,
			Guid mapId);

		IMapImageResource CreateMapImageResource(
			string resourceName,
			string imageFileName,
			ImageType type,
			IMapImageResourceLoader loader,
			Guid mapId);

		/// <summary>
		/// Creates a map from an id and identifiers without an image resource; the next overload
		/// takes an existing resource and no id.
		/// </summary>
		IMap CreateMap(Guid mapId, string mapName, string providerId, string mapTypeId);

		IMap CreateMap(string mapName, string providerId, string mapTypeId, IMapImageResource mapImageResource);

		/// <summary>
		/// Combines map creation with the arguments of the first CreateMapImageResource overload.
		/// </summary>
		IMap CreateMap(
			Guid mapId,
			string mapName,
			string providerId,
			string mapTypeId,
			string resourceName,
			string imageFileName,
			ImageType type,
			int width,
			int height,
			IMapImageResourceLoader loader);

		IGeoMap CreateGeoMap(string mapName, string providerId, string mapTypeId);

		IGeoMap CreateGeoMap(Guid mapId, string mapName, string providerId, string mapTypeId);

		IMap CreateNullMap();

		IMapDialog CreateMapDialog(IUIControlsFactory controlsFactory, string caption, string extensionFilter, Size mapViewSize, IMap map = null, string guidChild = null);

		IMapSearchDialog CreateMapSearchDialog(IUIControlsFactory controlsFactory, IGeoMap map);

		IMapSelectorController CreateMapSelectorController(IMapManager mapManager, IMapSelectorView view);

		IMapGeocodingController CreateMapGeocodingController(
			IGraphicControl addressTextBox,
			IMapSurface mapSurface,
			ContentAlignment menuPosition);

		IMapToolbarManager CreateMapToolbarManager(IMapToolbar mapToolbar, ConstantSpring northEdgeSpring, IMapManager mapManager);

		IMapProvider CreateMapProvider(IMap map, Size mapViewSize);

		IMapSurface CreateRasterMapSurface(IMapSurfaceRenderer mapSurfaceRenderer);

		IMapSurface CreateAxiomMapSurface();

		/// <summary>
		/// Builds an async loader for a file with a maximum image size in pixels, returned as
		/// IAsyncMapImageLoadCommand.
		/// </summary>
		IAsyncMapImageLoadCommand CreateAsyncMapImageLoadCommand(string fileName, int mapImageMaxSizeInPixels);

		/// <summary>
		/// Wraps a stream as a loader that CreateMapImageResource can take.
		/// </summary>
		IMapImageResourceLoader CreateMapImageBufferLoader(Stream bufferStream);

		IMapImagePlane CreateMapImagePlane(IMapScene scene, IMap map, int level);
	}
}
