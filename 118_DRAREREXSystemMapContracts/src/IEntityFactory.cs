/*
 * Factory for the map scene objects: walls, curtain, map plane and tiles, marker entities
 * (cameras, relays, sensors, device nodes, transitions, places, immersion mode), lines, labels,
 * images, and the buttons and bars of the incline and sector controls. Each create method takes
 * the target scene as its first argument. Marker methods also take the business marker and its
 * style, and relays, sensors, cameras and device nodes take a starting state as well.
 */
using System.Collections.Generic;
using System.Drawing;
using Axiom.Core;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.System.Map.Contracts.Entities;

// ReSharper disable once CheckNamespace
namespace DRAREREX.System.Map.Contracts
{
	public interface IEntityFactory
	{
		IWall CreateWall(IMapScene scene, BoxPlane boxPlane, SizeF size);
		ISprite CreateCurtain(IMapScene scene);
		IMapPlane CreateMapPlane(IMapScene scene, SizeF size);
		IVideoCamera CreateVideoCamera(IMapScene scene, IVideoCameraMarker marker,
			VideoCameraState state, FieldOfView fieldOfView, IVideoCameraStyle style, bool onlyViewOnArm);
		/// <summary>
		/// Takes an IEntityFactory as a parameter besides being one, so a caller can pass this
		/// factory or another.
		/// </summary>
		ICameraSector CreateCameraSector(IMapScene scene, string cameraName, FieldOfView fieldOfView,
			ColorEx backgroundColor, IEntityFactory entityFactory);
		ILine CreateLine(IMapScene scene);
		ILabel CreateLabel(IMapScene scene);
		ICameraVideoFrame CreateCameraVideoFrame(IMapScene scene, IVideoData videoData, IVideoCamera videoCamera);
		IRelay CreateRelay(IMapScene scene, IRelayMarker marker, IRelayStyle style, RelayState state);
		/// <summary>
		/// Device nodes receive dictionaries of marker styles and line styles keyed by string,
		/// instead of a single style.
		/// </summary>
		IDeviceNodeMarkerEntity CreateDeviceNode(IMapScene scene, IDeviceNodeMarker marker,
			Dictionary<string, IDeviceNodeMarkerStyle> styles, Dictionary<string, IDeviceNodeLineStyle> lineStyles,
			DeviceNodeState state);
		IDeviceNodeMarkerSegmentEntity CreateDeviceNodeMarkerSegment(IMapScene scene, IDeviceNodeMarkerSegmentStyle style);
		ISimpleImage CreateSimpleImage(IMapScene scene, string imageName);
		IMapInclineChangeBar CreateMapInclineChangeBar(IMapScene scene);
		IButton CreateButton(IMapScene scene);
		IMapInclineChangeButton CreateMapInclineChangeButton(IMapScene scene);
		IMapInclineSlideBar CreateMapInclineSlideBar(IMapScene scene);
		IMapInclineSlideBarElement CreateMapInclineSlideBarElement(IMapScene scene, string materialName);
		IMapInclineSlider CreateMapInclineSlider(IMapScene scene);
		ICameraSectorChangeButton CreateCameraSectorChangeButton(IMapScene scene);
		ILineChangeButton CreateLineChangeButton(IMapScene scene);
	    ISensor CreateSensor(IMapScene scene, ISensorMarker marker, ISensorStyle style, SensorState state);
	    ITransitionToLinkedMap CreateTransitionToLinkedMap(IMapScene scene, ITransitionToLinkedMapMarker marker, ITransitionToLinkedMapStyle style);
	    IMapPlace CreateMapPlace(IMapScene scene, IMapPlaceMarker marker, IMapPlaceStyle style);
		IImmersionModeMarkerEntity CreateImmersionModeMarkerEntity(IMapScene scene, IImmersionModeMarker marker, 
			IImmersionModeMarkerStyle style);
		ICameraSectorDirectionChangeButton CreateCameraSectorDirectionChangeButton(IMapScene scene);
		IMapTile CreateMapTile(IMapScene scene, ITile tile);
	}
}
