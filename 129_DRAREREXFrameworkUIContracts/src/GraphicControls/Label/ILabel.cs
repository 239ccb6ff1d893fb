using DRAREREX.Framework.UI.Contracts.LayoutManager;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Label {
    /// <summary>
    /// Text widget that supports rotation, multiple lines and measuring text size.
    /// </summary>
    public interface ILabel : IWidget {
        RotateType RotateType { get; set; }
        bool IsMultiLine { get; set; }
        string Text { get; set; }
        /// <summary>
        /// Text as actually drawn, which can differ from Text when it does not fit.
        /// </summary>
        string VisibleText { get; }
        ILabelStyle Style { get; set; }
        Size TextSize { get; set; }
        bool ConstantSize { get; set; }
        Size GetRequiredSize(string text);
        /// <summary>
        /// Measures the text, wrapping it to no more than maxWidth.
        /// </summary>
        Size GetRequiredSize(string text, int maxWidth);
        Size GetRequiredSize(string text, Size maxSize);
        int GetRequiredWidth(string text);
    }
    /// <summary>
    /// Rotation of label text in quarter turns.
    /// </summary>
    public enum RotateType {
        RotateNone,
        Rotate90,
        Rotate180,
        Rotate270,
        // Name of RotateNone in the renderers (003's LabelRenderer).
        None = RotateNone,
        // Name of Rotate270 (a quarter turn counter-clockwise on screen) in the side toolbar.
        Ccw90 = Rotate270
    }

}
