using global::System.Linq;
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

        public void SetSectorsVisibility(bool isVisible)
        {
            foreach (var camera in GetEntities<VideoCameraMarkerEntity>())
                camera.CameraSector2.IsVisible = isVisible;
        }
    }
}
