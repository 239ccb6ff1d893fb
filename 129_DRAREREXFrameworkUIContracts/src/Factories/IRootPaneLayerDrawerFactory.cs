/*
 * Declares a single factory call that builds an IRootPaneLayerDrawer from a root pane, a rendering
 * context and the IGraphicControlLayerFactory passed in.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
	public interface IRootPaneLayerDrawerFactory
	{
		IRootPaneLayerDrawer CreateRootPaneLayerDrawer(IRootPane rootPane, IRenderingContext renderingContext, IGraphicControlLayerFactory layerFactory);
	}
}
