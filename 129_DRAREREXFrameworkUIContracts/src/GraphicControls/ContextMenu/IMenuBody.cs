/*
 * Menu body widget contract that tracks a selected item and raises events for selection changes,
 * selection location changes and item clicks. It also exposes a settable top item location and
 * lookups for items that are not visible at the top and at the bottom.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu
{
    public interface IMenuBody : IWidget
    {
        event EventHandler SelectedItemChanged;
        event DataEventHandler<IMenuItem> ItemClicked;
        event EventHandler SelectedItemLocationChanged;
        IMenuItem SelectedItem { get; set; }
        int TopItemLocation { get; set; }
        int MaxHeight { get;}
        int MaxWidth { get; set; }

        void Clear();
        IMenuItem GetTopInvisibleItem();
        IMenuItem GetBottomInvisibleItem();
    }
}
