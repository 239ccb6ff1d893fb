/*
 * A top panel widget with a settable panel height.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.TopPanel
{
    public interface IBaseTopPanel : IWidget
    {
        int PanelHeight { get; set; }
    }
}
