/*
 * Event filter style extended with a height for each of the three sections and a composite
 * background for groups.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog
{
    public interface ISearchFragmentEventFilterViewStyle : IEventFilterStyle
    {
        int OtherEventsFilterHeight { get; }

        int AlertTypeSelectorHeight { get; }

        int AlertInitiatorSelectorHeight { get; }

        ICompositeBackgroundImage GroupBackgroundImage { get; }
    }
}
