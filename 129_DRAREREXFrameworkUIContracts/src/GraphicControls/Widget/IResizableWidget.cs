/*
 * Widget that takes child controls one at a time or as a list, with Edge values for the inner
 * anchor and the orthogonal alignment.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Widget
{
    public interface IResizableWidget : IWidget
    {
        void AddChildCollection(IList<IGraphicControl> controls);
        void AddNextChild(IGraphicControl child);
        void AddNextChild(IGraphicControl child, Edge orthogonalAligment);
        Edge InnerAnchorAlongMainDirection { get; set; }
        Edge OrthogonalInnerAligment { get; set; }
    }
}
