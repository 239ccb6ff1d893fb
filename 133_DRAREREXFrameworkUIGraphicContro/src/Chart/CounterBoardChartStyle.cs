/*
 * Holds the settings for the counter board chart as a plain serializable bag: colors, line and
 * point widths, padding, fonts, text format flags and image names. It has no logic of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.GraphicControls.Chart
{
    /// <summary>
    /// Every property is a public auto-property with a setter, so the whole style can be filled in
    /// and serialized field by field.
    /// </summary>
    [Serializable]
    public class CounterBoardChartStyle : ICounterBoardChartStyle
    {
        #region ICounterBoardChartStyle Members

        public Color ChartColor { get; set; }
        public Color ChartAdditionalColor { get; set; }
        public Color TextColor { get; set; }
        public Color SelectionTimeTextColor { get; set; }
        public int VerticalTextPadding { get; set; }
        public int NodePointWidth { get; set; }
        public int LineWidth { get; set; }
        public int LineAdditionalWidth { get; set; }
        public int ShadowWidth { get; set; }
        public ThemeFont Font { get; set; }
        public ThemeFont SelectionTimeFont { get; set; }
        public ThemeFont SelectionCounterFont { get; set; }
        public TextFormatFlags TextFormat { get; set; }
        public string SelectedPointLineImage { get; set; }
        public string SelectedPointMarkImage { get; set; }

        #endregion
    }
}
