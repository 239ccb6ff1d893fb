/*
 * Draws the whole root pane in one pass when the policy allows. It opens the rendering context,
 * draws the pane with a selector that treats every layer as active, closes the context and records
 * the draw call. The constructor rejects null dependencies through Guard, and LayerFactory is kept
 * for derived classes.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    public class RootPaneLayerDrawerBase : BaseGraphicRenderer, IRootPaneLayerDrawer
    {
        protected RootPane RootPane { get; }

        protected IRenderingContext RenderingContext { get; }

        protected RootPaneLayerDrawerPolicy Policy { get; }

        protected readonly IGraphicControlLayerFactory LayerFactory;

        public RootPaneLayerDrawerBase(RootPane rootPane, IRenderingContext renderingContext, RootPaneLayerDrawerPolicy policy, IGraphicControlLayerFactory layerFactory)
        {
            RootPane = Guard.ArgumentNotNull(rootPane, "rootPane");
            RenderingContext = Guard.ArgumentNotNull(renderingContext, "renderingContext");
            Policy = Guard.ArgumentNotNull(policy, "policy");
            LayerFactory = Guard.ArgumentNotNull(layerFactory, "layerFactory");
        }

        public virtual void Draw(bool invalidated)
        {
            if (!Policy.CanDraw(true))
            {
                // Returning here skips BeginDraw and leaves the recorded last draw call unchanged.
                return;
            }

            RenderingContext.BeginDraw();
            try
            {
                RootPane.Draw(RenderingContext.Graphics, new AlwaysActiveLayerSelector());
            }
            finally
            {
                RenderingContext.EndDraw();
            }
            
            Policy.UpdateLastDrawCall();
        }
    }
}
