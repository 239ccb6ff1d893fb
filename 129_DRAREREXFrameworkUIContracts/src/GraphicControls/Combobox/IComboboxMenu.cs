/*
 * Contract for a combobox drop-down list, built on a scroll panel. Items are passed in as a
 * dictionary of object keys to strings. The menu raises events for item selection, removal, key
 * presses on the related control and clicks on the drop-down control. A maximum size, a drop
 * direction and several permission flags shape how the menu opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox
{
    public interface IComboboxMenu : IScrollPanel
    {
        event DataEventHandler<IComboboxItem> ItemSelected;
        /// <summary>
        /// The payload here is an object, the same type as the keys of the item dictionary passed
        /// to UpdateItems.
        /// </summary>
        event DataEventHandler<object> RemoveRequested;
        event EventHandler<KeyEventArgs> RelatedControlKeyDown;
        event EventHandler<ChainedMouseEventArgs> DropDownControlMouseClick;

        void ClearItems();
        bool IsItemRemovable { get; set; }
        void UpdateItems(IDictionary<object, string> items);
        IWidget RelatedControl { get; set; }
        Size MaximumMenuSize { get; set; }
        MenuDropDirection DropDirection { get; set; }
        IWidget DropDownControl { get; set; }
        bool IsDropDownAllowed { get; set; }
        bool IsProcessingClick { get; }
    }
}
