/*
 * Builds every render entity of the map scene through one object. Each method constructs a new
 * instance on every call and hands the scene on to it. Entities that create their own children
 * also receive this factory, so the whole tree of entities comes from the same factory. Nothing is
 * cached or tracked here, so callers own and dispose what they get.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework
{
    #region Using

    using global::System.Drawing;

    using Framework.UI.Contracts.GraphicControls.VideoFrame;

    using Axiom.Core;

    using BusinessLayer.Contracts.Map;

    using Contracts;
    using Contracts.Entities;

    using Entities;

    #endregion Using

    internal class EntityFactory : IEntityFactory
    {
        #region IEntityFactory implementation

        public IWall CreateWall(IMapScene scene, BoxPlane boxPlane, SizeF size)
        {
            // A new wall is created on every call, with the given box plane and size.
            return new Wall(scene, boxPlane, size);
        }

        public ISprite CreateCurtain(IMapScene scene)
        {
            return new Curtain(scene);
        }

        public IMapPlane CreateMapPlane(IMapScene scene, SizeF size)
        {
            // The map plane receives this factory so that it can create its own child entities.
            return new MapPlane(scene, size, this);
        }

        public IVideoCamera CreateVideoCamera(IMapScene scene, IVideoCameraMarker marker, VideoCameraState state, FieldOfView fieldOfView, IVideoCameraStyle style, bool onlyViewOnArm)
        {
            // The factory is inserted before onlyViewOnArm. The other arguments are passed through
            // unchanged.
            return new VideoCamera(scene, marker, state, fieldOfView, style, this, onlyViewOnArm);
        }

        public ICameraSector CreateCameraSector(IMapScene scene, string cameraName, FieldOfView fieldOfView, ColorEx backgroundColor, IEntityFactory entityFactory)
        {
            // Unlike the other builders, this one passes on the factory given by the caller rather
            // than this one.
            return new CameraSector(scene, cameraName, fieldOfView, backgroundColor, entityFactory);
        }

        public ILine CreateLine(IMapScene scene)
        {
            // Lines receive the factory so that they can build further entities through it.
            return new Line(scene, this);
        }

        public ILabel CreateLabel(IMapScene scene)
        {
            // Labels, curtains, buttons and other simple entities are built from the scene alone.
            return new Label(scene);
        }

        public ICameraVideoFrame CreateCameraVideoFrame(IMapScene scene, IVideoData videoData, IVideoCamera videoCamera)
        {
            // No factory is passed on, only the video data and the owning camera.
            return new CameraVideoFrame(scene, videoData, videoCamera);
        }

        public IRelay CreateRelay(IMapScene scene, IRelayMarker marker, IRelayStyle style, RelayState state)
        {
            // The relay's state goes after the factory, while Sensor takes its state before it.
            // The order of each constructor must be kept.
            return new Relay(scene, marker, style, this, state);
        }

        public IDeviceNodeMarkerEntity CreateDeviceNode(IMapScene scene, IDeviceNodeMarker marker, global::System.Collections.Generic.Dictionary<string, IDeviceNodeMarkerStyle> styles, global::System.Collections.Generic.Dictionary<string, IDeviceNodeLineStyle> lineStyles, DeviceNodeState state)
        {
            // Both style dictionaries are handed over as given, keyed by string.
            return new DeviceNodeMarkerEntity(scene, marker, styles, lineStyles, this, state);
        }

        public IDeviceNodeMarkerSegmentEntity CreateDeviceNodeMarkerSegment(IMapScene scene, IDeviceNodeMarkerSegmentStyle style)
        {
            // The factory comes before the style, the reverse of the marker builders below.
            return new DeviceNodeMarkerSegmentEntity(scene, this, style);
        }

        public ISimpleImage CreateSimpleImage(IMapScene scene, string imageName)
        {
            return new SimpleImage(scene, imageName);
        }

        public IMapInclineChangeBar CreateMapInclineChangeBar(IMapScene scene)
        {
            return new MapInclineChangeBar(scene);
        }

        public IButton CreateButton(IMapScene scene)
        {
            return new Button(scene);
        }

        public IMapInclineChangeButton CreateMapInclineChangeButton(IMapScene scene)
        {
            return new MapInclineChangeButton(scene);
        }

        public ICameraSectorChangeButton CreateCameraSectorChangeButton(IMapScene scene)
        {
            return new CameraSectorChangeButton(scene);
        }

        public ILineChangeButton CreateLineChangeButton(IMapScene scene)
        {
            return new LineChangeButton(scene);
        }

        public IMapInclineSlideBar CreateMapInclineSlideBar(IMapScene scene)
        {
            // The slide bar receives the factory, which it can use to create its elements, for
            // example through CreateMapInclineSlideBarElement.
            return new MapInclineSlideBar(scene, this);
        }

        public IMapInclineSlideBarElement CreateMapInclineSlideBarElement(IMapScene scene, string materialName)
        {
            // The material name decides the element's initial texture and therefore its size.
            return new MapInclineSlideBarElement(scene, materialName);
        }

        public IMapInclineSlider CreateMapInclineSlider(IMapScene scene)
        {
            return new MapInclineSlider(scene);
        }

        public ISensor CreateSensor(IMapScene scene, ISensorMarker marker, ISensorStyle style, SensorState state)
        {
            // The state is passed before the factory here, not after it as for Relay.
            return new Sensor(scene, marker, style, state, this);
        }

        public ITransitionToLinkedMap CreateTransitionToLinkedMap(IMapScene scene, ITransitionToLinkedMapMarker marker, ITransitionToLinkedMapStyle style)
        {
            // Marker entities get the factory between the marker and the style.
            return new TransitionToLinkedMap(scene, marker, this, style);
        }

        public IMapPlace CreateMapPlace(IMapScene scene, IMapPlaceMarker marker, IMapPlaceStyle style)
        {
            return new MapPlace(scene, marker, this, style);
        }

        public IImmersionModeMarkerEntity CreateImmersionModeMarkerEntity(IMapScene scene, IImmersionModeMarker marker, IImmersionModeMarkerStyle style)
        {
            // The factory is passed in the same position as for MapPlace and
            // TransitionToLinkedMap.
            return new ImmersionModeMarkerEntity(scene, marker, this, style);
        }

        public ICameraSectorDirectionChangeButton CreateCameraSectorDirectionChangeButton(IMapScene scene)
        {
            return new CameraSectorDirectionChangeButton(scene);
        }

        public IMapTile CreateMapTile(IMapScene scene, ITile tile)
        {
            // Each map tile entity wraps the given tile.
            return new MapTile(scene, tile);
        }

        #endregion
    }
}
