/*
 * Map plane for a plain raster image: the plane itself holds the children at scale 1, and child
 * maps are sized by the parent's units per image pixel. Moving the map moves the plane, and marker
 * map positions are not updated.
 */
using Axiom.Math;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using Map = global::DRAREREX.BusinessLayer.Model.Map.Map;

    internal class RasterMapImagePlane : MapImagePlane
    {

        public RasterMapImagePlane(MapScene scene, Map map, int levelIndex) : base(scene, map, levelIndex)
        {
            ChildrenHolder = this;
        }

        #region ChildrenScaleRelated
        public override double ChildrenScale
        {
            get { return 1; }
        }

        protected override void UpdateChildMapSize(Map parentMap, Map childMap)
        {
            // The parent's width per image pixel, e.g. 2000 over a 1000 px image gives 2, so a
            // 300x200 px child becomes 600x400.
            var relativeSize = (double) (parentMap.Size.x /parentMap.ImageResource.Width);
            childMap.Size = new Vector3(childMap.ImageResource.Width * relativeSize, childMap.ImageResource.Height * relativeSize, 0);
        }
        #endregion

        public override void UpdateMapPosition(global::System.Collections.Generic.IEnumerable<MarkerEntity> entities)
        {
        }

        public override void MoveMap(Vector3 positionDelta)
        {
            Move(positionDelta, 0, 1);
        }
    }
}
