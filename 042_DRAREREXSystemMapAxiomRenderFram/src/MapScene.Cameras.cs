using global::System.Collections.Generic;
using global::System.Linq;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The scene's camera markers: the selected one and their field-of-view sectors.
    /// </summary>
    public partial class MapScene
    {
        /// <summary>
        /// Selects the named camera's marker and deselects every other marker (an unknown or null name deselects
        /// all).
        /// </summary>
        public void SetSelectedVideoCamera(string cameraName)
        {
            var camera = GetEntities<VideoCameraMarkerEntity>().FirstOrDefault(entity => entity.Name == cameraName);
            RemoveSelectionExcept(camera);
            if (camera != null)
                camera.IsSelected = true;
        }

        /// <summary>
        /// Puts an immersion link's map point on the map: a marker at its position relative to the camera.
        /// </summary>
        internal void CreateImmersionModeMarker(ImmersionModeMarker marker, VideoCameraMarkerEntity camera)
        {
            var entity = new ImmersionModeMarkerEntity(this, marker, new ImmersionModeMarkerStyle());
            entity.AttachTo(camera);
        }

        /// <summary>
        /// The camera markers the user selected.
        /// </summary>
        internal IEnumerable<VideoCameraMarkerEntity> SelectedCameras => GetEntities<VideoCameraMarkerEntity>().Where(camera => camera.IsSelected);

        /// <summary>
        /// The named camera's marker; null when the scene has none.
        /// </summary>
        internal VideoCameraMarkerEntity GetCamera(string cameraName) => GetEntities<VideoCameraMarkerEntity>().FirstOrDefault(camera => camera.Name == cameraName);

        public void ToggleBouncingStop(bool stop)
        {
            foreach (var camera in GetEntities<VideoCameraMarkerEntity>())
                camera.ToggleBouncingStop(stop);
        }

        public void SetSectorsVisibility(bool isVisible)
        {
            foreach (var camera in GetEntities<VideoCameraMarkerEntity>())
                camera.CameraSector2.IsVisible = isVisible;
        }
    }
}
