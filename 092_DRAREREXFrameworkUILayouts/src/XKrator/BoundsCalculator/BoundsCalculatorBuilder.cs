/*
 * Creates a new bounds calculator on each call. It chooses the search variant when the view mode
 * is searching or immersion searching, and the normal variant otherwise. It then copies the
 * builder's substrate offset and the mouse-idle flag into the calculator.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.Framework.UI.Layouts.XKrator.BoundsCalculator
{
    public class BoundsCalculatorBuilder
    {
        public AbstractBoundCalculator Build(MonitorViewMode mode, bool isMouseIdle)
        {
            var calculator = mode.IsSearching || mode.IsImmersionSearching
                                 ? new SearchModeBoundsCalculator() as AbstractBoundCalculator
                                 : new NormalModeBoundsCalculator();

            calculator.SubstrateOffset = SubstrateOffset;
            calculator.IsMouseIdle = isMouseIdle;
            return calculator;
        }

        public Padding SubstrateOffset { get; set; }
    }
}
