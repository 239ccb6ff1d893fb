/*
 * Holds the rows and columns of a list view body and tracks scrolling as TopOffset, which is zero
 * or negative, together with selected and hovered row indexes where -1 means none. Mouse moves set
 * the hovered row from the cursor's Y; clicks raise RowClicked and then select the row. Index
 * changes raise events, and a hover change also copies the row's tooltip into this control, asking
 * listeners for text when the row has none. Drawing is handed to the renderer. Style setters
 * invalidate its style, while row, offset and index changes invalidate its cached visible rows.
 * Insert, remove and clear scroll back to the top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.ListView
{
  public class ListViewBody : Widget.Widget, IListViewBody
  {
    public ListViewBody(IListViewBodyRenderer renderer, IGraphicControlsFactory factory)
      : base(renderer, factory.LayerFactory)
    {
      _renderer = Guard.ArgumentNotNull(renderer, "renderer");
      Guard.ArgumentNotNull(factory, "factory");
      ClippingState = true;
      Rows = new List<IListViewRow>();
      Columns = new List<IListViewColumn>();
      _selectedItemIndex = -1;
      _hoveredItemIndex = -1;
      // At this point Rows is empty and the selection is already -1, so Clear raises no
      // SelectedIndexChanged here.
      Clear();
    }

    /// <summary>
    /// Scrolls only when the row is outside the fully visible range. With RowHeight 20 and Height
    /// 100: row 10 above the top gives TopOffset = -200, putting it at the top edge. Row 10 below
    /// the bottom gives 100 - 200 - 20 = -120, putting its bottom at the bottom edge.
    /// </summary>
    public void ScrollItemToVisibleArea(int index)
    {
      if (!isIndexValid(index))
        return;
      // Only -1 was filtered above, so any other index outside 0..Rows.Count makes this guard
      // fail.
      Guard.ArgumentInRangeInclusive(index, "row index", 0, Rows.Count);

      var newItemOffset = index * RowHeight;
      if (index < TopVisibleRowIndex)
      {
        TopOffset = -newItemOffset;
      }
      else if (index > BottomVisibleRowIndex)
      {
        TopOffset = Height - newItemOffset - RowHeight;
      }
    }

    #region IListViewBody Members

    public event DataEventHandler<int> SelectedIndexChanged;

    public event DataEventHandler<int> HoveredIndexChanged;

    public event DataEventHandler<int> RowClicked;

    public event DataEventHandler<IListViewRow> ToolTipTextRequested;

    public IEnumerable<Bitmap> ImageList
    {
      get { return _imageList; }
      set
      {
        _imageList = value;
        invalidateControl();
      }
    }

    public Color RowTextColor { get; set; }

    public int TopOffset
    {
      get { return _topOffset; }
      set
      {
        if (_topOffset == value)
          return;

        // Positive values become 0, so the first row can never be pushed below the top edge;
        // scrolling down the list means a more negative offset.
        _topOffset = value < 0 ? value : 0;

        invalidateVisibleRowCache();
      }
    }

    public IList<IListViewRow> Rows { get; private set; }

    public IList<IListViewColumn> Columns { get; private set; }

    public int RowHeight { get; set; }

    public Bitmap RowBackgroundHoverImage
    {
      get { return _rowBackgroundHoverImage; }
      set
      {
        _rowBackgroundHoverImage = value;
        invalidateControl();
      }
    }

    public Bitmap RowBackgroundNormalImage
    {
      get { return _rowBackgroundNormalImage; }
      set
      {
        _rowBackgroundNormalImage = value;
        invalidateControl();
      }
    }

    public Bitmap RowBackgroundSelectedImage
    {
      get { return _rowBackgroundSelectedImage; }
      set
      {
        _rowBackgroundSelectedImage = value;
        invalidateControl();
      }
    }

    public ThemeFont RowFont { get; set; }
    public TextFormatFlags RowTextFormatFlags { get; set; }

    public int TotalRowsHeight
    {
      get { return Rows.Count * RowHeight; }
    }

    public int TopVisibleRowIndex
    {
      get
      {
        if (Rows.Count == 0)
          return -1;

        // Ceiling picks the first fully visible row: TopOffset -30 with RowHeight 20 gives
        // ceil(1.5) = 2, since row 1 is cut off.
        var rowIndex = (int)Math.Ceiling((double)(-TopOffset) / RowHeight);
        return Math.Min(Rows.Count - 1, rowIndex);
      }
    }

    public int BottomVisibleRowIndex
    {
      get
      {
        if (Rows.Count == 0)
          return -1;

        // Floor picks the last fully visible row: TopOffset -30, Height 100 and RowHeight 20 give
        // floor(6.5) - 1 = 5. The result is clamped to the last row.
        var rowIndex = (int)Math.Floor((double)(-TopOffset + Height) / RowHeight) - 1;
        return Math.Min(Rows.Count - 1, rowIndex);
      }
    }

    public int SelectedItemIndex
    {
      get { return _selectedItemIndex; }
      set
      {
        // Values at or beyond Rows.Count are ignored entirely, leaving selection, events and cache
        // untouched.
        if (value < Rows.Count)
        {
          var previousIndex = _selectedItemIndex;
          _selectedItemIndex = value;
          // The event fires only on a real change to an index other than -1, or when the list is
          // empty. Clearing the selection to -1 while rows exist is therefore silent.
          if (isIndexValid(_selectedItemIndex) || Rows.Count == 0)
          {
            if (_selectedItemIndex != previousIndex)
              onSelectedIndexChanged();
          }
          invalidateVisibleRowCache();
        }
      }
    }

    public int HoveredItemIndex
    {
      get { return _hoveredItemIndex; }
      set
      {
        // Order matters: listeners see the new index first, then the tooltip is rebuilt for that
        // row, then the renderer's row cache is dropped.
        if (_hoveredItemIndex != value)
        {
          _hoveredItemIndex = value;
          onHoveredIndexChanged();
          setToolTipInfoForHoveredRow();
          invalidateVisibleRowCache();
        }
      }
    }

    public bool IsToolTipButtonEnabled { get; set; }

    public void InsertRow(int indexToInsert, IListViewRow row)
    {
      Guard.ArgumentNotNull(row, "row");
      Guard.ArgumentInRangeInclusive(indexToInsert, "indexToInsert", 0, Rows.Count);

      Rows.Insert(indexToInsert, row);
      // Any insert scrolls back to the top. The selected index is not shifted, so it keeps its
      // number rather than its row.
      TopOffset = 0;
      checkHoveredItemIndex();
      invalidateVisibleRowCache();
    }

    private void checkHoveredItemIndex()
    {
      if (!isIndexValid(HoveredItemIndex))
        HoveredItemIndex = -1;
    }

    public void RemoveRow(int index)
    {
      // An empty list fails this guard, since the upper bound becomes -1.
      Guard.ArgumentInRangeInclusive(index, "index", 0, Rows.Count - 1);

      Rows.RemoveAt(index);
      TopOffset = 0;
      checkHoveredItemIndex();
      invalidateVisibleRowCache();

      // Removing the selected row clears the selection. Removing a row above it shifts it down so
      // the same row stays selected: with selection 5, removing row 2 gives 4 and raises
      // SelectedIndexChanged.
      if (index == _selectedItemIndex)
      {
        SelectedItemIndex = -1;
      }
      else if (index < _selectedItemIndex)
      {
        SelectedItemIndex--; 
      }
    }

    public void Clear()
    {
      // Rows are cleared before the selection is reset, so Rows.Count is 0 and
      // SelectedIndexChanged fires with -1 if a row had been selected.
      Rows.Clear();
      TopOffset = 0;
      SelectedItemIndex = -1;
      checkHoveredItemIndex();
      invalidateVisibleRowCache();
    }

    #endregion

    public override void ProcessMouseLeave()
    {
      // Resetting the hover also clears this control's tooltip title and text.
      HoveredItemIndex = -1;
      base.ProcessMouseLeave();
    }

    protected override void OnMouseMove(ChainedMouseEventArgs e)
    {
      // Becomes -1 when the cursor is below the last row.
      HoveredItemIndex = getRowIndexUnderCursor(e);
      e.Trapped = true;
      base.OnMouseMove(e);
    }

    protected override void OnMouseClick(ChainedMouseEventArgs e)
    {
      var rowIndex = getRowIndexUnderCursor(e);
      if (isIndexValid(rowIndex))
      {
        // RowClicked fires before the selection moves, so its handlers still see the previous
        // SelectedItemIndex.
        onRowClicked(rowIndex);
        SelectedItemIndex = rowIndex;
      }
      e.Trapped = true;
      base.OnMouseClick(e);
    }

    protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
    {
      _renderer.Draw(this);
      base.OnDraw(graphics, selector);
    }

    protected override void OnClientSizeChanged()
    {
      base.OnClientSizeChanged();
      // Height covered by rows from the top edge down; when it falls short of Height the offset is
      // moved toward 0, and the TopOffset setter caps it there.
      var totalRowsIsNotFilled = TotalRowsHeight + TopOffset;
      if (totalRowsIsNotFilled < Height)
      {
        var topInvisibleOffset = Height - totalRowsIsNotFilled;
        // Worked case: 10 rows of 20 (total 200), TopOffset -150 and Height 100 give 50, so the
        // offset gains 50 to become -100 and the last row ends at the bottom edge.
        TopOffset += topInvisibleOffset;
      }
      invalidateVisibleRowCache();
    }

    /// <summary>
    /// Converts cursor Y to a row by adding the scrolled-away height: TopOffset -30, Y 15,
    /// RowHeight 20 gives floor(45 / 20) = 2.
    /// </summary>
    private int getRowIndexUnderCursor(MouseEventArgs e)
    {
      if (Rows.Count == 0)
        return -1;

      var mouseYPosition = (-TopOffset + e.Y);
      var rowIndex = (int)Math.Floor((float)mouseYPosition / RowHeight);
      if (rowIndex >= Rows.Count)
        return -1;
      return rowIndex;
    }

    private void onSelectedIndexChanged()
    {
      CallHelper.Call(SelectedIndexChanged, this, _selectedItemIndex);
    }

    private void onHoveredIndexChanged()
    {
      CallHelper.Call(HoveredIndexChanged, this, _hoveredItemIndex);
    }

    private void onRowClicked(int rowIndex)
    {
      CallHelper.Call(RowClicked, this, rowIndex);
    }

    private void onToolTipTextRequested(IListViewRow row)
    {
      CallHelper.Call(ToolTipTextRequested, this, row);
    }

    private void setToolTipInfoForHoveredRow()
    {
      var row = getHoveredRow();
      if (row != null)
      {
        // Listeners may fill in the row's text during this call; the title is copied whether or
        // not the request happened.
        if (string.IsNullOrEmpty(row.ToolTipInfo.Text))
          onToolTipTextRequested(row);

        ToolTipInfo.Title = row.ToolTipInfo.Title;
        ToolTipInfo.Text = row.ToolTipInfo.Text;
      }
      else
      {
        ToolTipInfo.Title = string.Empty;
        ToolTipInfo.Text = string.Empty;
      }
    }

    private IListViewRow getHoveredRow()
    {
      if (!isIndexValid(HoveredItemIndex))
        return null;
      return Rows[HoveredItemIndex];
    }

    /// <summary>
    /// Only -1 counts as "no row"; there is no upper-bound check, so callers must keep indexes
    /// below Rows.Count.
    /// </summary>
    private static bool isIndexValid(int index)
    {
      return index != -1;
    }

    /// <summary>
    /// Used for appearance changes; the renderer must reload its style before repainting.
    /// </summary>
    private void invalidateControl()
    {
      _renderer.InvalidateStyle();
      Invalidate();
    }

    /// <summary>
    /// Used when which rows are visible, selected or hovered changes, so the renderer rebuilds its
    /// cached rows on the next draw.
    /// </summary>
    private void invalidateVisibleRowCache()
    {
      _renderer.InvalidateVisibleRowsCache();
      Invalidate();
    }

    private int _selectedItemIndex;
    private int _hoveredItemIndex;
    private IEnumerable<Bitmap> _imageList;
    private Bitmap _rowBackgroundHoverImage;
    private Bitmap _rowBackgroundNormalImage;
    private Bitmap _rowBackgroundSelectedImage;
    private int _topOffset;
    private readonly IListViewBodyRenderer _renderer;

    /// <summary>
    /// Adds the scroll, index and row values to the base diagnostic text; the visible indexes are
    /// computed at the time of reading.
    /// </summary>
    public override HelpText HelpText
    {
      get
      {
        var ht = base.HelpText;
        ht.AddValue("RowTextColor", RowTextColor);
        ht.AddValue("TopOffset", TopOffset);
        ht.AddValue("RowHeight", RowHeight);
        ht.AddValue("TotalRowsHeight", TotalRowsHeight);
        ht.AddValue("TopVisibleRowIndex", TopVisibleRowIndex);
        ht.AddValue("BottomVisibleRowIndex", BottomVisibleRowIndex);
        ht.AddValue("SelectedItemIndex", SelectedItemIndex);
        ht.AddValue("HoveredItemIndex", HoveredItemIndex);
        ht.AddValue("IsToolTipButtonEnabled", IsToolTipButtonEnabled);
        ht.AddValue("Rows", Rows);
        ht.AddValue("Columns", Columns);
        return ht;
      }
    }
  }
}
