using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls
{
    /// <summary>
    /// The older factory call of 046's root-level SideToolbarExtender: the older object tree panel
    /// (<see cref="ObjectTreePanel"/>, with its view tabs and pin button), where the factory's
    /// CreateObjectTreePanel makes the current side panel from the same arguments.
    /// </summary>
    public static class ObjectTreePanelOlderExtensions
    {
        public static IObjectTreePanel CreateOlderObjectTreePanel(this IGraphicControlsFactory factory, string skinId,
            ILayoutManager layoutManager, IBusinessLayerProvider bl, IGraphicControl filterControl)
        {
            return new ObjectTreePanel(skinId, (IUIControlsFactory)factory, factory.CreateGraphicControlRenderer(), layoutManager, bl, filterControl);
        }
    }
}
