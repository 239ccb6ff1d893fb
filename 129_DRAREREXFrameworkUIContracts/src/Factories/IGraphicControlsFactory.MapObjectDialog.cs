using DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VisualFormSelector;

namespace DRAREREX.Framework.UI.Contracts.Factories {

    /// <summary>
    /// The controls the older map-object dialog (133 MapObjectDialog) asks the factory for: its device-node tree and
    /// the marker and line look selectors; the running client calls none of them.
    /// </summary>
    public partial interface IGraphicControlsFactory {

        IMapObjectTreePanel CreateMapObjectTreePanel(string skinId);

        IMarkerVisualFormSelector CreateMarkerVisualSelector(string skinId, IUIControlsFactory controlsFactory, string name);

        IVisualFormSelector CreateVisualSelector(string skinId, IUIControlsFactory controlsFactory, string name);
    }
}
