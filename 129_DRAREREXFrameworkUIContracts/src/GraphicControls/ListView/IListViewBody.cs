/*
 * Scrollable body of a list view. It holds rows and columns and tracks the vertical offset, the
 * visible row range, and the selected and hovered indexes. It also carries the row bitmaps, font,
 * text color and Windows Forms text format flags used for drawing. Several row operations and
 * events share names with IListView.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ListView
{
    public interface IListViewBody : IWidget {

        IList<IListViewRow> Rows { get; }
        IList<IListViewColumn> Columns { get; }
        IEnumerable<Bitmap> ImageList { get; set; }

        /// <summary>
        /// TotalRowsHeight, TopOffset and RowHeight are all ints; RowHeight is settable here but
        /// read-only on IListView.
        /// </summary>
        int TotalRowsHeight { get; }

        int TopVisibleRowIndex { get; }

        int BottomVisibleRowIndex { get; }

        int TopOffset { get; set; }

        Color RowTextColor { get; set; }

        int SelectedItemIndex { get; set; }

        int HoveredItemIndex { get; set; }

        bool IsToolTipButtonEnabled { get; set; }

        int RowHeight { get; set; }

        Bitmap RowBackgroundHoverImage { get; set; }

        Bitmap RowBackgroundNormalImage { get; set; }

        Bitmap RowBackgroundSelectedImage { get; set; }

        ThemeFont RowFont { get; set; }

        TextFormatFlags RowTextFormatFlags { get; set; }

        void InsertRow(int indexToInsert, IListViewRow row);

        void RemoveRow(int index);

        void Clear();

        void ScrollItemToVisibleArea(int index);

        event DataEventHandler<int> SelectedIndexChanged;

        event DataEventHandler<int> HoveredIndexChanged;

        event DataEventHandler<int> RowClicked;

        event DataEventHandler<IListViewRow> ToolTipTextRequested;

    }
}
