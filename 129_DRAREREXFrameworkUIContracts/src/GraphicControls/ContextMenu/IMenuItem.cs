/*
 * Menu entry contract that is also a simple button. Entries form a tree through ParentItem and
 * Children, and items can be looked up by key or by child index. An entry can carry a popup
 * submenu attached through AddSubMenu or an inline submenu, and it raises MaxWidthChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;


namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu
{
    public interface IMenuItem : ISimpleButton, IComparable<IMenuItem>
    {
        Size HoverStateMinimumSize { get; set; }
        Size NormalStateMinimumSize { get; set; }
        string Key { get;}
        ICollection<IMenuItem> Children { get;}
        IMenuItem ParentItem { get;}
        bool IsUpperLevel { get;}
        bool IsTextVisible { get; set;}
        int MaxWidth { get;}
        /// <summary>
        /// Together with IComparable, the settable SortIndex lets lists of menu items be put in
        /// order.
        /// </summary>
        int SortIndex { get; set;}
        event EventHandler MaxWidthChanged;
        int ChildrenCount { get; }
        bool HasPopupSubMenu { get;}
        bool HasInlineSubMenu { get;}
        bool HasSubMenu { get; }

        void Clear();
        void AddChild(IMenuItem item);
        IMenuItem GetChildBy(int index);
        IEnumerable<IMenuItem> GetItemsBy(string key);
        void SetBackButtonWidth(int backButtonWidth);
        bool OwnsControl(IMouseSupport control);
        void AddSubMenu(IPopupMenu submenu);
    }
}
