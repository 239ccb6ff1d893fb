using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using System.Diagnostics.CodeAnalysis;
using static DRAREREX.Framework.UI.Contracts.LayoutManager.Edge;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
    /// <summary>
    /// Stacks children left to right from the left edge with the given spacing, aligning them to
    /// the bottom edge.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class HorizontalWidget : ResizableWidget, IHorizontalWidget
    {
        public HorizontalWidget(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory, int space) : 
            base(skinId, renderer, layerFactory, Direction.Horizontal, space, Left, Bottom)
        {
        }
    }
}
