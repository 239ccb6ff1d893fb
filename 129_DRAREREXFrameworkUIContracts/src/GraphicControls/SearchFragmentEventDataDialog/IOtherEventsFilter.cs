/*
 * Event filter control with two settable applicability flags and a settable event filter style.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog
{
    public interface IOtherEventsFilter : IGraphicControl
    {
        bool IsDetectorEventsApplicable { get; set; }

        bool IsStartFragmentApplicable { get; set; }

        IEventFilterStyle Style { get; set; }
    }
}
