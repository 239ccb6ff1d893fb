/*
 * Graphic control that shows a map load error text, laid out by a style with padding, a control
 * indent, and minimum and maximum sizes.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapDialog {
    public interface IMapLoadError : IGraphicControl {
        string Text { get; set; }
        IMapLoadErrorStyle Style { get; set; }
    }

    public interface IMapLoadErrorStyle {
        Padding Padding { get; set; }
        int ControlsIndent { get; set; }
        System.Drawing.Size MinimumSize { get; set; }
        System.Drawing.Size MaximumSize { get; set; }
    }
}
