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
    /// Stacks children top to bottom with the given spacing, anchoring them to the left and right
    /// edges.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class VerticalWidget : ResizableWidget, IVerticalWidget
    {
        public VerticalWidget(string skinId,IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory,int space):
            base(skinId,renderer, layerFactory, Direction.Vertical, space, Left, Right)
        {
        }
    }
}
