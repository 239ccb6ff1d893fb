/*
 * Event filter widget: InitCheckBoxes builds the check boxes from a filter and SelectedFilter
 * returns the current choice. SelectedFilterChanged signals a change in that choice.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.EventFilterDialog
{
    public interface IEventFilterView : IWidget
    {
        EventFilter SelectedFilter { get; }
        IEventFilterStyle Style { get; set; }
        event EventHandler SelectedFilterChanged;
        int MaxLabelWidth { get; }
        void InitCheckBoxes(EventFilter filter);
    }
}
