/*
 * Renders one map level as a plane in the scene, built from the tiles that the map's provider
 * supplies. Surface and provider events rebuild the tile layer: tiles the provider no longer lists
 * are disposed, unchanged tiles get new bounds, and new or re-imaged tiles are recreated. Setting
 * a new map on the surface drops all tiles. Move writes the position, angle and size back to the
 * Map model and repositions two drag buttons, which are shown only while editing. Mouse input that
 * dragging does not claim goes on to the scene, and dispose undoes the constructor's event
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Axiom.Core;
using Axiom.Math;

using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using Utility = Axiom.Math.Utility;
    using Framework.Utility;
    using Framework.Utility.CustomUIA;
    using Framework.Utility.Geometry;
    using static Framework.Utility.CollectionExtensions;
    using BusinessLayer.Contracts.Map;
    using BusinessLayer.Model.Map;
    using Framework.UI.Contracts.GraphicControls;
    using Framework.UI.Component;

    using SizeF = global::System.Drawing.SizeF;

    /// <summary>
    /// Inheritors supply ChildrenHolder, ChildrenScale, child-map sizing and how the map and its
    /// markers are moved.
    /// </summary>
    internal abstract class MapImagePlane : SpriteBase, IMapImagePlane
    {
        private const string MAP_IMAGE_PLANE_BACKGROUND_MATERIAL_NORMAL = "MapImagePlane/Normal";
        private const string MAP_IMAGE_PLANE_BACKGROUND_MATERIAL_TRANSPARENT = "MapImagePlane/Transparent";
        /// <summary>
        /// updateTransparency maps Transparency.Value 0 to opacity 1 and Value 1 to opacity 0.
        /// </summary>
        private const double MIN_TRANSPARENCY = 0;
        private const double MAX_TRANSPARENCY = 1;
        /// <summary>
        /// Every main-layer tile gets this value as its ParentPriorityOffset.
        /// </summary>
        private const int MAIN_LAYER_PRIORITY = 2;

        private bool _backgroundVisible;
        private bool _isEditable;

        /// <summary>
        /// Holds the tiles keyed by provider tile name. Tiles are disposed when they are removed,
        /// replaced or cleared.
        /// </summary>
        private readonly Dictionary<string, MapTile> _mainLayerTiles = new Dictionary<string, MapTile>();

        /// <summary>
        /// Index 0 sits on the X axis and index 1 on the Y axis; see
        /// updatePositionsOfChangeButtons.
        /// </summary>
        private readonly CameraSectorDirectionChangeButton[] _changeButtons = new CameraSectorDirectionChangeButton[2];

        protected MapImagePlane(MapScene scene, Map map, int levelIndex)
            : base(scene)
        {
            LevelIndex = levelIndex;

            // _backgroundVisible is still false here, so the plane always starts with the
            // transparent material.
            var material = selectMaterial();
            var size = map.Size.ToSizeF();

            CreateEntity(material, size, RenderQueueGroupID.One);

            IsClickEventAllowedAfterDragging = true;

            Map = map;
            // MapProvider must be set before SubscribeSceneMapSurface, which subscribes to its
            // TilesUpdated event.
            MapProvider = Scene.MapSurface.MapProviders[map.Id];

            SubscribeSceneMapSurface();

            // Each animated property is given the method that applies its Value to the plane.
            Offset = new AnimatedProperty<Vector3>(updatePosition);
            Transparency = new AnimatedProperty<double>(updateTransparency);

            // updateTransparency sets IsVisible itself, so visibility is not taken from the
            // parent.
            InheritParentVisibility = false;
            CanCaptureMouse = true;

            // The buttons start hidden because _isEditable is still false.
            createChangeButtons();
        }

        #region Subscribing/unsubscribing SceneMapSurface
        /// <summary>
        /// Allows to override/extend subscription logic.
        /// </summary>
        protected virtual void SubscribeSceneMapSurface()
        {
            Scene.MapSurface.Updated += mapSurface_Updated;
            MapProvider.TilesUpdated += mapProvider_TilesUpdated;
            Scene.MapSurface.MapSet += mapSurface_MapSet;
        }

        /// <summary>
        /// Allows to override/extend unsubscription logic.
        /// </summary>
        protected virtual void UnsubscribeSceneMapSurface()
        {
            Scene.MapSurface.Updated -= mapSurface_Updated;
            MapProvider.TilesUpdated -= mapProvider_TilesUpdated;
            Scene.MapSurface.MapSet -= mapSurface_MapSet;
        }
        #endregion

        protected IMapProvider MapProvider { get; }

        public Map Map { get; }

        public int LevelIndex { get; }

        public SceneEntityBase ChildrenHolder
        {
            get;
            protected set;
        }

        /// <summary>
        /// A scene direction turned into the plane's children's frame.
        /// </summary>
        public Vector3 ToRelativeRotate(Vector3 direction) =>
            ChildrenHolder.ToRelativePosition(ChildrenHolder.ToAbsolutePosition(Vector3.Zero) + direction);

        public AnimatedProperty<Vector3> Offset
        {
            get;
            private set;
        }

        public AnimatedProperty<double> Transparency
        {
            get;
            private set;
        }

        public bool BackgroundVisible
        {
            get { return _backgroundVisible; }
            set
            {
                if (_backgroundVisible != value)
                {
                    _backgroundVisible = value;
                    SetMaterial(selectMaterial());
                }
            }
        }

        private string selectMaterial()
        {
            return _backgroundVisible ? MAP_IMAGE_PLANE_BACKGROUND_MATERIAL_NORMAL : MAP_IMAGE_PLANE_BACKGROUND_MATERIAL_TRANSPARENT;
        }

        private MapImagePlane parentImagePlane
        {
            get {return this.GetImagePlane(); }
        }

        public Vector3 StaticAbsolutePosition => GetStaticAbsolutePosition(parentImagePlane);

        /// <summary>
        /// The position resolves recursively up the ancestor planes: the parent's static position
        /// plus this plane's LocalPosition, turned into an absolute offset by the parent's children
        /// holder. A plane with no parent plane returns LocalPosition.
        /// </summary>
        protected virtual Vector3 GetStaticAbsolutePosition(MapImagePlane parentPlane)
        {
            if (parentPlane != null)
                return parentPlane.StaticAbsolutePosition + parentPlane.ChildrenHolder.ToAbsoluteOffset(LocalPosition);

            return LocalPosition;
        }

        public VideoCameraFieldOfView GetDefaultFieldOfView()
        {
            var fieldOfView = new FieldOfView();
            // The angle is the smaller of 60° and twice atan(Width / Height). For a 100×200 plane,
            // 2·atan(0.5) ≈ 0.927 rad ≈ 53°, so that value is used.
            fieldOfView.Angle = Math.Min((float)Utility.DegreesToRadians(60), (float)Math.Atan(Width / Height) * 2);
            // The direction points along -Y by a quarter of the plane's height, divided by the
            // holder's X scale.
            fieldOfView.Direction = new Vector3(0, -Height / ChildrenHolder.LocalScale.x / 4, 0);

            return fieldOfView.ToFieldOfView();
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            base.ProcessMouseDown(e);

            if (!DragBehavior.CanBeDragged(e))
                Scene.ProcessMouseDown(e);
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            base.ProcessMouseMove(e);

            // Scene handling is skipped when the event was trapped, a drag is possible, or a scene
            // state transition is running.
            if (!e.Trapped && !DragBehavior.CanBeDragged(e) && !Scene.IsStateTransitionInProgress)
                Scene.ProcessMouseMove(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (!e.Trapped && !DragBehavior.CanBeDragged(e) && !Scene.IsStateTransitionInProgress)
                Scene.ProcessMouseUp(e);
        }

        public override void ProcessMouseClick(ChainedMouseEventArgs e)
        {
            base.ProcessMouseClick(e);

            // The plane-specific scene handler runs before the trap check, so it sees every click
            // that reaches this point.
            Scene.OnMapImagePlaneMouseClick(this, e);

            if (!e.Trapped)
                Scene.ProcessMouseClick(e);
        }

        /// <summary>
        /// Defines whether image plane should be in editable mode.
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                // Only levels above index 0 can be edited. Setting true on level 0 stores false,
                // so the buttons stay hidden.
                _isEditable = value && (LevelIndex > 0);
                updateChangeButtonsVisibility();
            }
        }

        [Obsolete("Implement difference via appropriate inheritor instead of IsGeoMap flag usage")]
        public bool IsGeoMap => Map is IGeoMap;

        public void Move(Vector3 positionDelta, double angleDelta, double scaleDelta)
        {
            var angleQuaternion = Quaternion.FromAngleAxis((Real) angleDelta, Vector3.UnitZ);
            // scaleDelta is a factor: a 100×50 plane with scaleDelta 1.5 becomes 150×75. Node
            // scale is reset to unit and the new size is applied through Resize instead.
            var newScale = (Vertex) this.Size * scaleDelta;
            SetLocalTransform(LocalPosition + positionDelta, Vector3.UnitScale, LocalOrientation * angleQuaternion);
            Resize((SizeF) newScale);

            Map.RelativePosition = LocalPosition;
            // The model's angle is the XY angle of +Y after the new orientation is applied.
            Map.Angle = (LocalOrientation * Vector3.UnitY).AngleXY();
            Map.Size = newScale.ToVector3();

            // The buttons follow the new half sizes, and the tiles are refreshed for the changed
            // plane.
            updatePositionsOfChangeButtons();
            updateMainLayer();
        }

        protected IEnumerable<MarkerEntity> MarkerEntities => ChildrenHolder.Children.OfType<MarkerEntity>();

        public Vector3 FromMapPointToRelative(PointF mapPoint)
        {
            return MapProvider.FromMapPointToRelative(mapPoint, Scene.PixelScaleFactor);
        }

        public void UpdateRelativePosition(IEnumerable<MarkerEntity> entities)
        {
            // Each marker becomes an offset from the map's own converted position. For example, a
            // marker at (30, 20) on a map at (10, 5) gives (20, 15). This overload is called
            // without the scene's PixelScaleFactor.
            var basePos = MapProvider.FromMapPointToRelative(Map.Position);
            entities.ForEach(child => {
                var pos = MapProvider.FromMapPointToRelative(child.Marker.Position);
                child.ChangeRelativePosition(pos - basePos);
            });
        }

        public void AddChildMap(Map map, Vector3 relativePosition)
        {
            Map.AddChildMap(map, relativePosition);
            // The inheritor recalculates the child size only after the model link is made.
            UpdateChildMapSize(Map, map);
        }

        public void AddParentMap(Map parentMap, Vector3 relativePosition)
        {
            Map.AddParentMap(parentMap, relativePosition);
            UpdateChildMapSize(parentMap, Map);
        }

        public abstract double ChildrenScale { get; }

        public override double GetTopEdgeViewportPosition(Frustum camera)
        {
            if (IsDisposed)
                return base.GetTopEdgeViewportPosition(camera);

            // The four corners of the plane are projected and the smallest viewport Y is kept. It
            // is returned only if it is a number no greater than 1; otherwise the base value is
            // returned.
            var w = Width/2d;
            var h = Height/2d;
            var topEdgeY = new[]
            {
                new Vector3(w, h, 0), new Vector3(-w, h, 0),
                new Vector3(-w, -h, 0), new Vector3(w, -h, 0)
            }.Select(p => camera.ProjectPointToViewport(ToAbsolutePosition(p)).Y).Min();

            if (double.IsNaN(topEdgeY) == false && topEdgeY <= 1)
                return topEdgeY;
            
            return base.GetTopEdgeViewportPosition(camera);
        }
         
         private void updateTransparency()
         {
             // Value is mapped linearly from 0..1 to 1..0, so a Value of 0.25 gives 0.75. The
             // plane hides once the result is 0.01 or less, that is, once Value is 0.99 or more.
             var transparency = MAX_TRANSPARENCY + (MIN_TRANSPARENCY - MAX_TRANSPARENCY) * Transparency.Value;
             _mainLayerTiles.Values.ForEach(tile => tile.Transparency = (float)transparency);

             IsVisible = transparency > 0.01; // hide the plane when its transparency is close to zero
         }
 
         private void updatePosition()
         {
             AbsoluteOffset = Offset.Value;
         }
 
         private void clearLayer(Dictionary<string, MapTile> layer)
         {
             layer.Values.ForEach(tile =>tile.Dispose());
             layer.Clear();
         }
 
         private void mapSurface_Updated(object sender, EventArgs e)
         {
             updateLayers();
         }

         private void mapProvider_TilesUpdated(object sender, EventArgs e)
         {
             updateLayers();
         }
 
         private void updateLayers()
         {
             // Tile events that arrive while the entity has no scene node are ignored.
             if (Node == null)
                 return;
 
             updateMainLayer();
         }
 
         private void updateMainLayer()
         {
             // ToDictionary throws if the provider returns two tiles with the same name.
             var tiles = MapProvider.SurfaceTiles.ToDictionary(tile => tile.Name);
 
             removeAbsentTilesFromCurrentLayer(tiles);
 
             foreach (var tile in tiles.Values)
             {
                 MapTile existingTile;
 
                 // A stored tile is reused and only given new bounds when its image is unchanged.
                 // Otherwise a new MapTile replaces any old one of that name.
                 if (!tile.IsImageUpdated && _mainLayerTiles.TryGetValue(tile.Name, out existingTile))
                     existingTile.SetBounds(tile);
                 else
                     createMapTileEntity(tile);
             }
         }
 
         private void removeAbsentTilesFromCurrentLayer(Dictionary<string, ITile> mapSurfaceTiles)
         {
             // ToList takes a copy of the names first, because removeTile changes _mainLayerTiles
             // while the loop runs.
             _mainLayerTiles.Keys.Where(mapTileName => mapSurfaceTiles.ContainsKey(mapTileName) == false).ToList().ForEach(removeTile);
         }
 
         private void removeTile(string tileName)
         {
             MapTile tile;

             // Names that are not stored are ignored.
             if (_mainLayerTiles.TryGetValue(tileName, out tile))
             {
                 _mainLayerTiles.Remove(tileName);
                 tile.Dispose();
             }
         }
 
         private void createMapTileEntity(ITile tile)
         {
             // Any tile already stored under this name is disposed before the new one takes its
             // key.
             removeTile(tile.Name);
             var mapTile = new MapTile(Scene, tile, this);
             mapTile.ParentPriorityOffset = MAIN_LAYER_PRIORITY;
             mapTile.AttachTo(this);
             _mainLayerTiles[mapTile.TileName] = mapTile;
         }
 
         #region Event Handlers
         private void mapSurface_MapSet(object sender, EventArgs e)
         {
             // After a new map is set, tiles return only when updateMainLayer next runs.
             clearLayer(_mainLayerTiles);
         }
         #endregion Event Handlers
 
         protected override void dispose(bool disposeManagedResources)
         {
             // Unsubscribing and tile disposal happen only once and only for managed disposal. The
             // base dispose always runs.
             if (!IsDisposed)
             {
                 if (disposeManagedResources)
                 {
                     UnsubscribeSceneMapSurface();
                     clearLayer(_mainLayerTiles);
                 }
             }
             
             base.dispose(disposeManagedResources);
         }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Attachment happens here rather than in the constructor, using the plane's size at
            // attach time. A ChildrenHolder that is the plane itself is not attached to itself.
            _changeButtons.ForEach(b => b.AttachTo(this));
            updatePositionsOfChangeButtons();
            if (ChildrenHolder != this)
                ChildrenHolder.AttachTo(this);
        }

        private void createChangeButtons()
        {
            for (var i = 0; i < 2; ++i)
            {
                var button = new CameraSectorDirectionChangeButton(Scene);

                button.DragBehavior = new ImagePlaneChangeByDragging(this, button);
                button.SetSkin("{19DF8248-158D-4436-BC78-49F1680CC7C8}");
                button.ToolTipInfo.Title = StringResources.PlaneChangeButton_Title;

                _changeButtons[i] = button;
            }

            updateChangeButtonsVisibility();
        }

        private void updatePositionsOfChangeButtons()
        {
            for (var i = 0; i < 2; ++i)
            {
                var position = Vector3.Zero;
                // Button i is placed at half the size along axis i. For a 100×50 plane, button 0
                // goes to (50, 0, 0) and button 1 to (0, 25, 0).
                position[i] = (Real) (((Vertex)Size)[i]/2);
                _changeButtons[i].LocalPosition = position;
            }
        }

        private void updateChangeButtonsVisibility()
        {
            _changeButtons.ForEach(b => b.IsVisible = _isEditable);
        }

        /// <summary>
        /// AddChildMap and AddParentMap call this after linking, passing the parent first and the
        /// child second.
        /// </summary>
        protected abstract void UpdateChildMapSize(Map parentMap, Map childMap);

        public abstract void MoveMap(Vector3 positionDelta);
        public abstract void UpdateMapPosition(IEnumerable<MarkerEntity> entities);
    }
}
