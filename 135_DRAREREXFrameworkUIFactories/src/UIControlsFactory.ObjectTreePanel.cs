using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// The older object tree panel's view tabs that IGraphicControlsFactory.ObjectTreePanel asks for.
    /// </summary>
    public partial class UIControlsFactory
    {
        public IObjectTreeTabPanel CreateObjectTreeTabPanel(string skinId)
        {
            return new GraphicControls.ObjectTreeTabPanel(skinId, this, CreateGraphicControlRenderer());
        }
    }
}
