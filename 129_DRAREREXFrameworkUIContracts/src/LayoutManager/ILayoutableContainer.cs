/*
 * A graphic control with a layout manager, whose laid-out children can be reached one at a time by
 * index or all together.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    public interface ILayoutableContainer : IGraphicControl
    {
        IControlLayoutManager Layout { get; set; }

        IEnumerable<ILayoutableControl> GetLayoutableControls();

        ILayoutableControl GetLayoutableControl(int index);
    }
}
