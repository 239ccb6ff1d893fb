/*
 * Serializable settings for a chart background: three separator strings and the X and Y spacing;
 * ChartBackground uses XOffset to count nodes.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Chart
{
    using global::System;
    using Contracts.GraphicControls.Chart;

    [Serializable]
    public class ChartBackgroundStyle : IChartBackgroundStyle
    {
        public string XSeparator { get; set; }
        public string YSeparator { get; set; }
        public string YAdditionalSeparator { get; set; }
        public int XOffset { get; set; }
        public int YOffset { get; set; }
    }
}
