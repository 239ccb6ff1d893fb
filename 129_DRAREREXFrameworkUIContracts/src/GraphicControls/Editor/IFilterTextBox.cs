/*
 * Widget that holds filter text and exposes its filter box as a graphic control.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Editor
{
    public interface IFilterTextBox : IWidget
    {
        string FilterText { get; set; }
        IGraphicControl FilterBox { get; }
    }
}
