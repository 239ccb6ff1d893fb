/*
 * List widget contract with rows, columns and an image list. Rows are exposed read-only and
 * changed through AddRow, InsertRow, RemoveRow and Clear, while columns form a mutable list.
 * Selection, hover, clicks, row removal and tooltip requests arrive as events.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ListView {
    public interface IListView : IWidget {
        int RowHeight { get; }
        int SelectedItemIndex { get; set; }
        int TopVisibleRowIndex { get; }
        int BottomVisibleRowIndex { get; }
        bool IsToolTipButtonEnabled { get; set; }
        ReadOnlyCollection<IListViewRow> Rows { get; }
        IList<IListViewColumn> Columns { get; }
        IEnumerable<Bitmap> ImageList { get; set; }
        int AddRow(IListViewRow item);
        void InsertRow(int indexToInsert, IListViewRow row);
        int AddColumn(IListViewColumn column);
        /// <summary>
        /// Both overloads return a bool, whereas RemoveColumn returns nothing.
        /// </summary>
        bool RemoveRow(int index);
        bool RemoveRow(IListViewRow rowToRemove);
        void RemoveColumn(int index);
        void ScrollItemToVisibleArea(int index);
        void Clear();
        event DataEventHandler<int> SelectedIndexChanged;
        event DataEventHandler<int> RowRemoving;
        event DataEventHandler<int> HoveredIndexChanged;
        event DataEventHandler<int> RowClicked;
        event DataEventHandler<IListViewRow> ToolTipTextRequested;
    }
}
