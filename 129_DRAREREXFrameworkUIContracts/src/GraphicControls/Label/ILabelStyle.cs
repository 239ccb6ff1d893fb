/*
 * Groups what a label needs to lay out its text: a themed font, fixed-size flags, spacing between
 * strings, horizontal and vertical alignment, and Windows Forms text flags. Clone produces another
 * style instance.
 */
using DRAREREX.Framework.UI.Utility.Theme;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Label {
    public interface ILabelStyle {
        ThemeColoredFont FontParams { get; set; }
        bool IsFixedWidth { get; set; }
        bool IsFixedHeight { get; set; }
        int OffsetBetweenStrings { get; set; }
        HorizontalAlign TextAlign { get; set; }
        VerticalAlignment VerticalTextAlign { get; set; }
        TextFormatFlags TextFormat { get; set; }
        ILabelStyle Clone();
    }
}
