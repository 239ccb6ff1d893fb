/*
 * Scrollable event filter view made of three parts: a tree selector for event initiators, the
 * other-events filter, and an alert type selector.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog
{
    public interface ISearchFragmentEventFilterView : IScrollableContent
    {
        ITreeViewSelector EventInitiatorSelector { get; }
        IOtherEventsFilter OtherEventsFilter { get; }
        IEventFilterView AlertTypeSelector { get; }
    }
}
