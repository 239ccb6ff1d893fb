using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.Factories {

    /// <summary>
    /// The view tabs the older object tree panel (133 ObjectTreePanel) asks the factory for; the running client calls
    /// it nowhere.
    /// </summary>
    public partial interface IGraphicControlsFactory {

        IObjectTreeTabPanel CreateObjectTreeTabPanel(string skinId);
    }
}
