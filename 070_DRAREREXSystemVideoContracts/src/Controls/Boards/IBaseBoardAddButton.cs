/*
 * Declares an add button widget with a filter. It takes filter options as object-to-label pairs
 * and exposes the filter text. It raises events for text changes and for items that are added,
 * selected or expanded.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Boards
{
    public interface IBaseBoardAddButton : IWidget
    {
        event DataEventHandler<IItem> AddItemRequested;
        event DataEventHandler<string> FilterTextChanged;
        event DataEventHandler<IItem> FilterItemSelected;
        event DataEventHandler<IItem> FilterItemExpanded;
        string FilterText { get; set; }

        void SetFilterOptions(IDictionary<object, string> items);
    }
}
