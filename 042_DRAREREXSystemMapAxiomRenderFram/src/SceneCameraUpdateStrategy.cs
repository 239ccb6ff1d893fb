/*
 * Keeps the map scene's camera at the scene's default field of view, position and orientation.
 * Activate applies the defaults at once and applies them again on every DimensionsChanged event
 * until Deactivate removes the handler. Each Activate adds one handler, so calls should pair with
 * Deactivate.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    class SceneCameraUpdateStrategy : IStrategy
    {
        #region Properties and Fields

        protected IMapScene MapScene;

        #endregion

        #region Constructor

        public SceneCameraUpdateStrategy(IMapScene scene)
        {
            MapScene = Guard.ArgumentNotNull(scene, "scene");
        }

        #endregion

        #region Methods

        public void Activate()
        {
            if (MapScene == null)
            {
                return;
            }

            MapScene.DimensionsChanged += mapScene_DimensionsChanged;
            UpdateSceneCamera();
        }

        public void Deactivate()
        {
            if (MapScene == null)
            {
                return;
            }

            MapScene.DimensionsChanged -= mapScene_DimensionsChanged;
        }

        /// <summary>
        /// Virtual, so subclasses can place the camera differently; the final Update makes the
        /// parent node recompute its transform at once from the new values.
        /// </summary>
        protected virtual void UpdateSceneCamera()
        {
            MapScene.Camera.FieldOfView = MapScene.DefaultSceneCameraFieldOfView;
            MapScene.Camera.ParentNode.Position = MapScene.DefaultSceneCameraPosition;
            MapScene.Camera.ParentNode.Orientation = MapScene.DefaultSceneCameraOrientation;
            MapScene.Camera.ParentNode.Update(false, true);
        }

        private void mapScene_DimensionsChanged(object sender, global::System.EventArgs eventArgs)
        {
            UpdateSceneCamera();
        }

        #endregion
    }
}
