/*
 * Builds the map area as a root sprite holding one MapImagePlane per map, keyed by map name,
 * starting from the scene's current map and recursing through its child maps. Each child plane is
 * attached to its parent image's ChildrenHolder, one level deeper than the parent. UpdateMap
 * disposes and rebuilds all images, then UpdateLevelHeight lifts every non-root plane on local z
 * by a height taken from the base image's width.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class MapPlane : SpriteBase
    {
        /// <summary>
        /// Keyed by map name; Dictionary.Add throws on a name that is already present.
        /// </summary>
        public Dictionary<string, MapImagePlane> MapImages { get; } = new Dictionary<string, MapImagePlane>();

        private const int LEVEL_PRIORITY = 1000;

        public MapPlane(MapScene scene, SizeF size) : base(scene)
        {
            CreateEntity("TransparentBackground", size, RenderQueueGroupID.One);
            SetPriority(0);
        }

        public double AbsoluteLevelHeight { get; private set; }

        public void UpdateMap()
        {
            clearImages();
            createImages();
            UpdateLevelHeight();
        }

        private void createImages()
        {
            // Reset before the rebuild; UpdateLevelHeight overwrites it whenever the computed
            // height differs.
            AbsoluteLevelHeight = 6;
            addImagePlane(null, Scene.CurrentMap);
        }

        private void addImagePlane(BusinessLayer.Model.Map.Map parentMap, BusinessLayer.Model.Map.Map map)
        {
            // The parent is looked up by name, so it must be added before its children, which the
            // recursion does. The root gets level 0 and a priority offset of 1, and children get
            // LEVEL_PRIORITY. Children take the map's relative position and a rotation about Z by
            // map.Angle, while the root uses identity.
            var parentImage = parentMap != null ? MapImages[parentMap.Name] : null;
            var level = parentImage != null
                ? parentImage.LevelIndex + 1
                : 0;

            var image = createMapImagePlane(Scene, map, level);
            MapImages.Add(map.Name, image);
            image.DragBehavior = new MapImageReposition(image);
            image.ParentPriorityOffset = parentImage != null ? LEVEL_PRIORITY : 1;
            image.IsEditable = Scene.IsEditMode;

            image.AttachTo(parentImage?.ChildrenHolder ?? this);
            image.SetLocalTransform(
                position: parentMap != null ? map.RelativePosition : Vector3.Zero,
                scale: Vector3.UnitScale,
                rotation: parentMap != null ? Quaternion.FromAngleAxis(map.Angle, Vector3.UnitZ) : Quaternion.Identity
            );
            
            foreach (BusinessLayer.Model.Map.Map child in map.ChildMaps)
            {
                addImagePlane(map, child);
                if (!(map is IGeoMap))
                {
                    map = child;
                }
            }
        }

        private MapImagePlane createMapImagePlane(MapScene scene, BusinessLayer.Model.Map.Map map, int level)
        {
            if (map is IGeoMap)
            {
                return new GeoMapImagePlane(scene, map, level);
            }
            return new RasterMapImagePlane(scene, map, level);
        }

        /// <summary>
        /// The root plane is the one at level 0.
        /// </summary>
        public MapImagePlane MapImage => MapImages.Values.FirstOrDefault(image => image.LevelIndex == 0);

        public override IntersectResult IntersectsWith(Ray ray)
        {
            // Hit-tests a rectangle placed at the node's world position and rotated by the node's
            // world orientation.
            var orient = new OrientedRectangle
            {
                Position = Node.DerivedPosition,
                Size = Size,
                Normal = Node.DerivedOrientation * Normal
            };
            return orient.IntersectsWith(ray);
        }

        /// <summary>
        /// For a geo root the base is the widest plane among the root's direct child maps;
        /// otherwise it is the root itself. It is null when no root exists.
        /// </summary>
        public MapImagePlane BaseImage
        {
            get
            {
                var baseImage = MapImage;                
                return baseImage?.Map is IGeoMap
                    ? MapImages.Values
                        .Where(plane => baseImage.Map.ChildMaps.Contains(plane.Map))
                        .OrderByDescending(plane => plane.Size.Width)
                        .FirstOrDefault()
                    : baseImage;
            }
        }

        /// <summary>
        /// The level height is the base width / 10, and AbsoluteLevelHeight stores that times the
        /// root's ChildrenScale. Example: width 500 gives 50, and ChildrenScale 0.5 gives 25. Only
        /// on a change does every plane above level 0 get the unscaled height as its local z, after
        /// which level transparency is refreshed.
        /// </summary>
        public void UpdateLevelHeight()
        {
            var baseImage = BaseImage;
            if (baseImage == null)
                return;
            var newLevelHeight = baseImage.Size.Width / 10;
            var newChildrenPlanesHeight = newLevelHeight * MapImage.ChildrenScale;
            if (!MathHelper.DoubleEqual(newChildrenPlanesHeight, AbsoluteLevelHeight))
            {
                AbsoluteLevelHeight = newChildrenPlanesHeight;
                MapImages.Values
                    .Where(plane => plane.LevelIndex > 0)
                    .ForEach(plane =>
                    {
                        var newPosition = plane.LocalPosition;
                        newPosition.z = newLevelHeight;
                        plane.LocalPosition = newPosition;
                    });
                Scene.UpdateLevelsTransparency();
            }
        }

        private void clearImages()
        {
            // Each image is disposed before the dictionary is emptied.
            MapImages.Values.ForEach(image => image.Dispose());
            MapImages.Clear();
        }

        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed && disposeManagedResources)
            {
                clearImages();
            }
            base.dispose(disposeManagedResources);
        }
    }
}
