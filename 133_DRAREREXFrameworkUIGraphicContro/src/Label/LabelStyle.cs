/*
 * Holds the text settings a Label reads for measuring and drawing: font and colour, fixed width
 * and height flags, alignment, line offset and format flags. One constructor fills in defaults
 * from a theme. The other copies each value from an existing style, and Clone uses it to produce
 * an independent instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.GraphicControls.Label
{
    [Serializable]
    public class LabelStyle : ILabelStyle
    {
        public LabelStyle(ITheme theme)
        {
            // Defaults to the theme's regular normal font at size 10 in black. The label has a
            // fixed height but grows in width, text is centred both ways and overflow ends in an
            // ellipsis.
            FontParams = new ThemeColoredFont(theme.GetNormalFont(10, FontStyle.Regular), Color.Black);
            IsFixedWidth = false;
            IsFixedHeight = true;
            OffsetBetweenStrings = 0;
            TextAlign = HorizontalAlign.Center;
            VerticalTextAlign = VerticalAlignment.Center;
            TextFormat = TextFormatFlags.EndEllipsis;
        }
        
        public LabelStyle(ILabelStyle other)
        {
            Guard.ArgumentNotNull(other, nameof(other));

            // A new ThemeColoredFont is built from the source's font, so the copy does not share
            // that font object with the original.
            FontParams = new ThemeColoredFont(other.FontParams);
            IsFixedWidth = other.IsFixedWidth;
            IsFixedHeight = other.IsFixedHeight;
            OffsetBetweenStrings = other.OffsetBetweenStrings;
            TextAlign = other.TextAlign;
            VerticalTextAlign = other.VerticalTextAlign;
            TextFormat = other.TextFormat;
        }

        #region ILabelStyle Members

        public ThemeColoredFont FontParams { get; set; }
        public bool IsFixedWidth { get; set;}
        public bool IsFixedHeight { get; set;}
        public HorizontalAlign TextAlign { get; set; }
        public VerticalAlignment VerticalTextAlign { get; set; }
        public int OffsetBetweenStrings { get; set; }
        public TextFormatFlags TextFormat { get; set; }

        public ILabelStyle Clone()
        {
            // Because Label's Style setter compares properties, assigning a clone with equal
            // values only invalidates and does not remeasure.
            return new LabelStyle(this);
        }

        #endregion
    }
}
