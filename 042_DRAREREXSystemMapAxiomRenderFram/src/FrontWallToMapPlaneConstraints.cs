/*
 * Keeps the front wall attached to the map plane's edge and wide enough to fill the view. Validate
 * first moves the wall to the plane's edge point and then recomputes its width from the camera's
 * field of view, the plane's incline and the scene's aspect ratio. The wall's height is never
 * changed.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using Utility = Axiom.Math.Utility;
    #region Using

    using global::System.Linq;

    using Axiom.Math;

    using Framework.BaseUtils;

    using Contracts.Entities;

    #endregion

    internal class FrontWallToMapPlaneConstraints : RelationConstraints
    {
        #region Fields

        private readonly IWall _wall;
        private readonly IMapPlane _mapPlane;

        #endregion Fields


        #region Constructors

        public FrontWallToMapPlaneConstraints(IWall wall, IMapPlane mapPlane)
        {
            _mapPlane = mapPlane.ArgumentNotNull("mapPlane");
            _wall = wall.ArgumentNotNull("wall");

            // Both entities are listed as linked, so the relation covers the map plane and the
            // wall together.
            LinkedEntityList.AddRange(new ISceneEntity[] { _mapPlane, _wall });
        }

        #endregion Constructors


        #region Overrided class methods

        #region RelationConstraints implementation

        public override void Validate()
        {
            updateWallPosition();
            updateWallSize();
        }

        #endregion RelationConstraints implementation

        #endregion Overrided class methods


        #region Private methods

        private void updateWallPosition()
        {
            // In plane-local coordinates, the edge lies half the plane's height along negative Z.
            // Rotating it by the plane's orientation and adding the plane's position gives the
            // world point. For a height of 100 with no rotation at the origin, that is (0,0,-50).
            Vector3 mapPlanePos = new Vector3(0, 0, -_mapPlane.Height / 2);
            mapPlanePos = _mapPlane.Node.Orientation * mapPlanePos + _mapPlane.Node.Position;
            
            // The position is written and the node updated only when it differs, which avoids
            // redundant scene graph updates on every validation.
            if (_wall.Node.Position != mapPlanePos)
            {
                _wall.Node.Position = mapPlanePos;
                _wall.Node.Update(true, true);
            }
        }

        private void updateWallSize()
        {
            // Uses half of the first camera's field of view. Enumerable.First throws if the scene
            // manager has no camera.
            var fov = _mapPlane.SceneManager.Cameras.First().FieldOfView / 2;
            var tangens = Utility.Tan(fov);
            // The plane's height is projected by the cosine of its incline in degrees. A height of
            // 200 at 60 degrees gives 100.
            var mapPlaneScreenHeight = _mapPlane.Height * Utility.Cos(Utility.DegreesToRadians(_mapPlane.Incline));

            var wallOwner = _wall.Scene;
            var aspect = (float)wallOwner.Width / wallOwner.Height;
            // With a 90 degree view (tan 1), a 100 projected height and an 800x600 scene, the
            // width is (600+2*1*100)*1.333, about 1066.7.
            float newWidth = (float)(wallOwner.Height + 2 * tangens * mapPlaneScreenHeight) * aspect;
            _wall.Resize(newWidth, _wall.Height);
        }

        #endregion Private methods
    }
}
