/*
 * Serializable style for the search fragment event filter view, adding to EventFilterStyle the
 * heights of three selector sections and a composite background image for groups.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchFragmentEventDataDialog;
using DRAREREX.Framework.UI.GraphicControls.EventFilterDialog;

namespace DRAREREX.Framework.UI.GraphicControls.SearchFragmentEventDataDialog
{
    [Serializable]
    public class SearchFragmentEventFilterViewStyle : EventFilterStyle, ISearchFragmentEventFilterViewStyle
    {
        public int OtherEventsFilterHeight { get; set; }
        public int AlertTypeSelectorHeight { get; set; }
        public int AlertInitiatorSelectorHeight { get; set; }

        public ICompositeBackgroundImage GroupBackgroundImage { get; set; }
    }
}
