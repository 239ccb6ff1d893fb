/*
 * A chart background widget that hands drawing to its renderer, which also supplies the main Y
 * separator positions, and that works out from the style's X spacing how many nodes fit across its
 * width.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Chart
{
    using global::System.Collections.Generic;
    using BaseUtils;
    using Contracts;
    using Contracts.Factories;
    using Contracts.GraphicControls.Chart;
    using Widget;

    public class ChartBackground : Widget, IChartBackground
    {
        private readonly IChartBackgroundlRenderer _renderer;

        public IChartBackgroundStyle Style { get; set; }

        public IEnumerable<int> MainYSeparatorLocation
        {
            get
            {
                return _renderer.MainYSeparatorLocation;
            }
        }

        public int NodeCount
        {
            get
            {
                // Integer division plus one counts both ends: a width of 100 with XOffset 25 gives
                // 100 / 25 + 1 = 5 nodes, and with no style the count is 0.
                return Style == null ? 0 : (Width / Style.XOffset) + 1;
            }
        }

        public ChartBackground(string skinId, IChartBackgroundlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            _renderer.Draw(this);

            base.OnDraw(graphics, selector);
        }
    }
}
