using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VisualFormSelector;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// The older map-object dialog's controls that IGraphicControlsFactory.MapObjectDialog asks for.
    /// </summary>
    public partial class UIControlsFactory
    {
        public IMapObjectTreePanel CreateMapObjectTreePanel(string skinId)
        {
            return new GraphicControls.MapObjectDialog.MapObjectTreePanel(skinId, this, CreateGraphicControlRenderer());
        }

        public IMarkerVisualFormSelector CreateMarkerVisualSelector(string skinId, IUIControlsFactory controlsFactory, string name)
        {
            return new GraphicControls.VisualFormSelector.MarkerVisualFormSelector(skinId, controlsFactory, CreateGraphicControlRenderer(), name);
        }

        public IVisualFormSelector CreateVisualSelector(string skinId, IUIControlsFactory controlsFactory, string name)
        {
            return new GraphicControls.VisualFormSelector.VisualFormSelector(skinId, controlsFactory, CreateGraphicControlRenderer(), name);
        }
    }
}
