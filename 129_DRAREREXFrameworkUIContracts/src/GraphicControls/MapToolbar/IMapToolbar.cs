/*
 * Map toolbar contract exposing its map selector view, an edit mode flag and a visibility update
 * driven by permission.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar
{
    public interface IMapToolbar : IWidget
    {
        IMapSelectorView MapSelectorView { get; }
        bool IsEditMode { get; set; }

        void UpdateControlsVisibilityAccordingToPermission(bool isMapChangingPermitted);
    }
}
