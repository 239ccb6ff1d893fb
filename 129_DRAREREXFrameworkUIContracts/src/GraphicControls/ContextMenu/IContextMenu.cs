/*
 * Context menu widget contract. It holds a read-only, ordered list of menu items that is changed
 * through Add, Insert, Remove and Clear and reported by ItemsChanged. It can be shown plainly or
 * with a given item selected, hidden, and checked through CanShow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu
{
    public interface IContextMenu : IWidget
    {
        IGraphicControl Owner { get; set; }
        IReadOnlyList<IMenuItem> Items { get; }
        event EventHandler ItemsChanged;
        event EventHandler<HideEventArgs> MenuHide;
        bool CanShow { get; }

        void Hide();
        void Show();
        void Show(IMenuItem selectingItem);
        void Add(IMenuItem item);
        void Insert(int index, IMenuItem item);
        void Clear();
        void Remove(IMenuItem item);
        /// <summary>
        /// Computes a size from a limit on the number of displayed items and the size of the root
        /// pane.
        /// </summary>
        Size MeasureMaximumSize(int maxDisplayItemCount, Size rootPaneSize);
    }
}
