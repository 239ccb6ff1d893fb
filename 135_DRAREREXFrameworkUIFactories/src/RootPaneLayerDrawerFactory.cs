/*
 * Chooses how the root pane's layers are drawn: contexts without buffering support get
 * RootPaneLayerDrawerBase, and all others get RootPaneLayerDrawer, each with a new
 * RootPaneLayerDrawerPolicy.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;

namespace DRAREREX.Framework.UI.Factories
{
    public class RootPaneLayerDrawerFactory : IRootPaneLayerDrawerFactory
    {
        public IRootPaneLayerDrawer CreateRootPaneLayerDrawer(IRootPane rootPane, IRenderingContext renderingContext,
            IGraphicControlLayerFactory layerFactory)
        {
            if (!renderingContext.SupportBuffering)
            {
                // The as cast passes null whenever rootPane is not a RootPane.
                return new RootPaneLayerDrawerBase(rootPane as RootPane, renderingContext, new RootPaneLayerDrawerPolicy(), layerFactory);
            }
            return new RootPaneLayerDrawer(rootPane as RootPane, renderingContext, new RootPaneLayerDrawerPolicy(), layerFactory);
        }
    }
}
