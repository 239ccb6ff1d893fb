/*
 * Shows a scrollable, virtualized grid in which only the rows and columns that fit the viewport
 * get TableBand objects, and each row band and column band share one TableViewCell where they
 * cross. Two Bands objects, index 0 for columns and 1 for rows, keep header bands pinned at the
 * front of their visible lists and recycle bands that scroll out through a pool. Scroll bar
 * changes, resizes and SetTableSize all go through setTableOrigin, which rebuilds the visible band
 * lists, lays out cell bounds and validates content. Header cells are filled from BandHeader
 * content, and every other cell that needs content is raised through OnContentInvalidated for the
 * owner to fill. Mouse handling adds column resizing on header borders, cell dragging, context
 * menus and a row hover highlight driven by a global mouse-move event.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class TableView : UniversalWidget
    {
        public TableView()
        {
            // Subscribes to the global mouse-move event for row hovering; Dispose removes the
            // handler again.
            _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;

            // Both Bands objects are created before any band exists. The image paths are still
            // null here, so the property setters later push them down through
            // setRowsBackgroundImages.
            for (var i = 0; i < 2; i++)
            {
                var bands = new Bands(this, i, HoveredBackgroundImage, OddBackgroundImage);
                bands.OnContentInvalidated += bands_OnContentInvalidated;
                _bands[i] = bands;
            }

            // Reverse() only changes the order in which the bars are added to Controls, vertical
            // first. Each bar steps one band at a time, and any change of value moves the table
            // origin.
            _scrollBars.Reverse().ForEach(bar =>
            {
                bar.Increment = 1;
                bar.InvertAxis = true;

                bar.ValueChanged += (s, e) => scrollBarPositionChanged();
                bar.SliderScale = 10;

                FocusEventReceivers.Add(bar);
                Controls.Add(bar);
            });

            // Hosts every cell. Its size, set in updateScrollBars, is the viewport that the bands
            // are counted against.
            Controls.Add(_contentWidget);
            IsFocusable = true;
        }

        /// <summary>
        /// Raised with the non-header cells that need content, each paired with its table index.
        /// Header cells are filled from BandHeader.Content and are not reported here.
        /// </summary>
        public event DataEventHandler<IEnumerable<(TableViewCell,Int2, bool)>> OnContentInvalidated;

        /// <summary>
        /// Resource path of the image used for the hovered row; setting it forwards the path to
        /// both Bands.
        /// </summary>
        public string HoveredBackgroundImage
        {
            get => _hoveredBackgroundImage;
            set
            {
                _hoveredBackgroundImage = value;
                setRowsBackgroundImages();
            }
        }

        public string OddBackgroundImage
        {
            get => _oddBackgroundImage;
            set
            {
                _oddBackgroundImage = value;
                setRowsBackgroundImages();
            }
        }

        /// <summary>
        /// Stores the header by reference, so later changes to the same object, such as those
        /// setBandWidth makes, are seen by GetHeader. Only when the band is currently visible are
        /// its cells invalidated and its width clamped to 0..min(control width, 1000); the clamped
        /// value is then written back into the header. For example, a requested 1500 on a 400-wide
        /// control becomes 400. A header for a band that isn't visible keeps its width unclamped.
        /// </summary>
        public void SetHeader(int dimension, int index, BandHeader header)
        {
            _headers[dimension][index] = header;
            var band = _bands[dimension].GetBand(index);
            if (band != null)
            {
                band.InvalidateCells();
                if (header.Width != null)
                {
                    band.Width = header.Width.Value.FitToInterval(0, Math.Min(Width, 1000));
                    header.Width = band.Width;
                }
            }
        }

        /// <summary>
        /// A missing header yields a new default object that isn't stored, so changes to it have no
        /// effect until it is passed to SetHeader.
        /// </summary>
        public BandHeader GetHeader(int dimension, int index)
        {
            return !_headers[dimension].TryGetValue(index, out var header) ? new BandHeader() : header;
        }

        private void bands_OnContentInvalidated(object sender, DataEventArgs<IEnumerable<(TableViewCell, Int2, bool)>> e)
        {
            OnContentInvalidated.Call<IEnumerable<(TableViewCell, Int2, bool)>>(this, e.Data);
        }

        /// <summary>
        /// Used by column resizing: it writes the width into the header, then recomputes the
        /// visible bands and scroll limits because the band's extent changed. The callback gets the
        /// width after SetHeader's clamp, or the requested value when no clamp applied.
        /// </summary>
        private void setBandWidth(int dimension, int index, int width)
        {
            var header = GetHeader(dimension, index);
            header.Width = width;
            SetHeader(dimension, index, header);
            updateTableOrigin();

            BandWidthChanged?.Invoke(dimension, index, header.Width ?? width);
        }

        public Func<Int2, Task<IEnumerable<IItem>>> GetCellMenuAsync { get; set; }
        public Func<Int2, Tuple<string, string>> GetCellTooltip { get; set; }
        public Action<Int2> HeaderCellClick { get; set; }
        public Action<Int2> CellDrag { get; set; }
        public Action<int, int, int> BandWidthChanged { get; set; }

        /// <summary>
        /// The first scrolled (non-header) band index in each dimension.
        /// </summary>
        private Int2 tableOrigin => new Int2(_bands[0].Origin, _bands[1].Origin);
        private Int2 visibleCount => new Int2(_bands[0].VisibleCount, _bands[1].VisibleCount);
        /// <summary>
        /// A rectangle in table indices, not pixels: its location is the first scrolled column and
        /// row, and its size is the count of visible non-header bands, so pinned header bands lie
        /// outside it. For example, origin (2,5) with 4 columns and 10 rows visible gives
        /// {2,5,4,10}.
        /// </summary>
        public Rectangle VisibleCells => new Rectangle(tableOrigin, visibleCount);

        /// <summary>
        /// Number of leading bands in each dimension that stay pinned at the start of the visible
        /// list.
        /// </summary>
        public Int2 HeadersCount
        {
            get => new Int2(_bands[0].HeadersCount, _bands[1].HeadersCount);
            set
            {
                for (var i = 0; i < 2; i++)
                {
                    _bands[i].HeadersCount = value[i];
                    // Max is raised before Min is set, so Min never ends up above Max. Making Min
                    // equal to the header count lines the scroll value up with the table index of
                    // the first scrolled band.
                    _scrollBars[i].Max = Math.Max(_scrollBars[i].Max, value[i]);
                    _scrollBars[i].Min = value[i];
                }
            }
        }

        /// <summary>
        /// Default column width (X) and row height (Y), used by getBandWidth when a header has no
        /// width.
        /// </summary>
        public Int2 CellSize { get; set; } = new Int2(80, 20);
        /// <summary>
        /// Number of columns (X) and rows (Y) in the table, header bands included.
        /// </summary>
        private Int2 tableSize { get; set; } = new Int2(0, 0);

        /// <summary>
        /// With invalidateAll false, an unchanged size does nothing. Otherwise the visible bands
        /// are rebuilt, and when invalidateAll is true every visible cell is marked for refilling.
        /// </summary>
        public void SetTableSize(Int2 newSize, bool invalidateAll = true)
        {
            if (tableSize == newSize && !invalidateAll)
            {
                return;
            }
            tableSize = newSize;
            updateTableOrigin(invalidateAll);
        }

        /// <summary>
        /// Re-applies the current origin so the band lists match the current table size and
        /// viewport, then recomputes the scroll ranges. It runs after anything that changes band
        /// widths, table size or viewport.
        /// </summary>
        private void updateTableOrigin(bool invalidateAll = true)
        {
            setTableOrigin(tableOrigin, invalidateAll);
            setScrollbarsConstraints();
        }

        /// <summary>
        /// Takes a rectangle of table indices. Clipping it to VisibleCells drops header cells and
        /// anything scrolled out; for example, {0,0,3,8} against {2,5,4,10} becomes {2,5,1,3}. Only
        /// the row bands are invalidated and validated, and because each cell object is shared with
        /// its column band, that marks and refills the same cells.
        /// </summary>
        public void InvalidateCells(Rectangle rect)
        {
            rect = Rectangle.Intersect(rect, VisibleCells);
            if (rect.IsEmpty)
            {
                return;
            }

            if (_bands[1].InvalidateCells((Int2)rect.Location, (Int2)rect.Size))
            {
                _bands[1].ValidateContent();
            }
        }

        /// <summary>
        /// Maps a client pixel point to (column, row) table indices through each dimension's
        /// Bands.GetIndex. A coordinate outside the visible bands gives -1 in that dimension.
        /// </summary>
        private Int2 cellFromPoint(Point location)
        {
            var result = new Int2(0, 0);
            for (var i = 0; i < 2; i++)
            {
                result[i] = _bands[i].GetIndex(((Int2)location)[i]);
            }
            return result;
        }

        private static bool isValid(Int2 index)
        {
            return index.X >= 0 && index.Y >= 0;
        }

        /// <summary>
        /// Row index 0 counts as the header row here, whatever HeadersCount is. A right click below
        /// row 0 opens the cell menu, and a click of any button on row 0 reaches HeaderCellClick.
        /// The event is trapped even when no cell was hit.
        /// </summary>
        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            base.OnMouseClick(e);
            var index = cellFromPoint(e.Location);
            if (isValid(index))
            {
                if (e.Button == MouseButtons.Right && index.Y > 0)
                {
                    // The task isn't awaited; showPopupMenuAsync logs its own failures.
                    showPopupMenuAsync(index, e.Location);
                }
                else if (index.Y == 0)
                {
                    HeaderCellClick?.Invoke(index);
                }
            }

            e.Trapped = true;
        }

        /// <summary>
        /// Disposes the menu once it is hidden, which also clears _popupMenu so hovering resumes.
        /// </summary>
        private void popupMenu_VisibleChanged(object sender, EventArgs e)
        {
            if (sender == _popupMenu && !_popupMenu.IsVisible)
            {
                disposePopupMenu();
            }
        }

        /// <summary>
        /// The items are fetched first, and the menu is then shown inside CallHelper.AsyncInvoke,
        /// because after ConfigureAwait(false) the continuation may run off the calling thread.
        /// Errors from fetching or showing are logged, not rethrown.
        /// </summary>
        private async Task showPopupMenuAsync(Int2 index, Point location)
        {
            if (GetCellMenuAsync == null)
            {
                return;
            }

            try
            {
                var menuItems = await GetCellMenuAsync(index).ConfigureAwait(false);
                await CallHelper.AsyncInvoke(() =>
                {
                    _popupMenu = PopupMenu.Show(this, location, menuItems);
                    // PopupMenu.Show may return null, in which case no handler is attached.
                    if (_popupMenu != null)
                    {
                        _popupMenu.VisibleChanged += popupMenu_VisibleChanged;
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error loading popup menu");
            }
        }

        protected override void OnMouseDoubleClick(ChainedMouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            e.Trapped = true;
        }

        /// <summary>
        /// A left press starts a new gesture. If it lands on a resizable column border, the mouse
        /// is captured so that moves keep reaching this control while resizing.
        /// </summary>
        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);
            _drag = false;
            if (e.Button == MouseButtons.Left)
            {
                _columnToResize = getColumnToResize(e.Location);
                if (_columnToResize >= 0)
                {
                    Capture = true;
                }
                e.Trapped = true;
            }
        }

        /// <summary>
        /// Ends any resize; _drag stays set until the next press.
        /// </summary>
        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);
            Capture = false;
            _columnToResize = -1;
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                if (_columnToResize >= 0)
                {
                    // The width grows by the horizontal distance since the previous move event.
                    // For example, width 80 with the last X at 200 and the current X at 207 gives
                    // 87; setBandWidth then clamps it.
                    var newWidth = getBandWidth(0, _columnToResize) + e.X - _lastMousePoint.X;
                    setBandWidth(0, _columnToResize, newWidth);
                }
                else if (!_drag && !MouseProcessor.IsPointNearMouseDown(e.Location))
                {
                    // A drag starts once per press, after the pointer leaves the area around the
                    // mouse-down point. The dragged cell is the one under the original press
                    // point, converted from root coordinates.
                    var cellDrag = cellFromPoint(this.RootPointToClient(MouseProcessor.MouseDownPoint));
                    if (isValid(cellDrag))
                    {
                        CellDrag?.Invoke(cellDrag);
                    }
                    _drag = true;
                }
            }

            // Cursor feedback runs on every move, pressed or not. Near a resizable border, both
            // the child under the pointer and the content widget show the split cursor, and the
            // remembered child is reset when the pointer leaves the border.
            if (getColumnToResize(e.Location) >= 0)
            {
                _lastColumnCellToResize = _contentWidget.GetChildAtPoint(e.Location);
                _lastColumnCellToResize?.SetCursor(Cursors.VSplit);
                _contentWidget.SetCursor(Cursors.VSplit);
            }
            else
            {
                _lastColumnCellToResize?.SetCursor(Cursors.Default);
                _lastColumnCellToResize = null;
                _contentWidget.SetCursor(Cursors.Default);
            }
            // Updated on every move, including moves with no button pressed, so the first resize
            // step measures from the last known position.
            _lastMousePoint = e.Location;
        }

        private void setRowsBackgroundImages()
        {
            _bands.ForEach(band =>
                {
                    band.HoveredBackgroundImage = HoveredBackgroundImage;
                    band.OddBackgroundImage = OddBackgroundImage;
                }
            );
        }

        /// <summary>
        /// Unsubscribing from the global event means the event source no longer references this
        /// control. The menu and every band, pooled ones included, are then released.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            disposePopupMenu();
            _bands.ForEach(band => band.Dispose());
        }

        private void disposePopupMenu()
        {
            if (_popupMenu == null)
            {
                return;
            }

            _popupMenu.VisibleChanged -= popupMenu_VisibleChanged;
            _popupMenu.Dispose();
            _popupMenu = null;  
        }

        /// <summary>
        /// Uses global mouse moves so that hovering follows the pointer over child cells too. When
        /// the pointer is over a non-header row and the control under it is a TableViewCell or lies
        /// inside one, the row band owning that cell is found by checking each visible column's
        /// cell for every visible row. Unless a popup is open, the previously hovered row is
        /// cleared first, so leaving the table removes the highlight.
        /// </summary>
        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            if (_popupMenu != null)
            {
                //when popup is open we ignore hovering
                return;
            }

            TableBand hoveredRow = null;

            var index = cellFromPoint(this.RootPointToClient(e.Location));
            if (isValid(index) && index.Y > 0)
            {
                var cellUnderMouse = (e.ControlWithMouse as TableViewCell) ?? e.ControlWithMouse.FindAncestor<TableViewCell>(false);
                if (cellUnderMouse != null)
                {
                    foreach (var bandX in _bands[0].VisibleBands)
                    {
                        hoveredRow = _bands[1].VisibleBands.FirstOrDefault(bandY => bandX.GetCell(bandY) == cellUnderMouse);
                        if (hoveredRow != null)
                        {
                            break;
                        }
                    }
                }
            }

            if (_selectedTableBand != null)
            {
                _selectedTableBand.IsHovered = false;
            }
            if (hoveredRow != null)
            {
                hoveredRow.IsHovered = true;
            }
            _selectedTableBand = hoveredRow;
        }

        /// <summary>
        /// Returns the column whose right border lies within 5 pixels of the point. This applies
        /// only when header rows exist, only inside the top row's height, and only if that column's
        /// header allows resizing; otherwise it returns -1. The probes 5 pixels left and right must
        /// land in consecutive columns, or the right probe must fall past the last column. With
        /// unscrolled 80-pixel columns, X 78 gives column 0 on the left and 1 on the right, so the
        /// result is 0; X 40 gives 0 on both sides, so -1.
        /// </summary>
        private int getColumnToResize(Point p)
        {
            const int borderTolerance = 5;
            if (HeadersCount.Y > 0 && p.Y < getBandWidth(1, 0))
            {
                var indexLeft = cellFromPoint(new Point(p.X - borderTolerance, p.Y)).X;
                var indexRight = cellFromPoint(new Point(p.X + borderTolerance, p.Y)).X;
                if (indexLeft >= 0 && (indexRight == indexLeft + 1 || indexRight == -1) && GetHeader(0, indexLeft).UserCanResize)
                {
                    return indexLeft;
                }
            }

            return -1;
        }

        /// <summary>
        /// Pixel size of a band along its dimension (column width or row height): the header's
        /// width when set, else CellSize, which by default is 80 for columns and 20 for rows.
        /// </summary>
        private int getBandWidth(int dimension, int bandIndex)
        {
            return !_headers[dimension].TryGetValue(bandIndex, out var header) || !header.Width.HasValue
                ? CellSize[dimension]
                : header.Width.Value;
        }

        /// <summary>
        /// The central update path. Each Bands rebuilds its visible list for the viewport size in
        /// its dimension and, when asked, marks all visible cells invalid. Cell bounds are
        /// recomputed and content validated only when some visible band has invalid content, which
        /// adding a band that has cells causes.
        /// </summary>
        private void setTableOrigin(Int2 origin, bool invalidateAll = false)
        {
            for (var i = 0; i < 2; i++)
            {
                _bands[i].SetOrigin(origin[i], ((Int2)_contentWidget.Size)[i]);
                if (invalidateAll)
                {
                    _bands[i].InvalidateCells(new Int2(0, 0), new Int2(int.MaxValue, int.MaxValue));
                }
            }
            
            if (_bands.Any(band =>  band.NeedUpdate))
            {
                updateCells();
                _bands.ForEach(bands => bands.ValidateContent());
            }
        }

        /// <summary>
        /// Lays out the grid: columns go left to right and rows top to bottom in VisibleBands
        /// order, so header bands come first and stay pinned. Every visible column band has a cell
        /// for each visible row band because TableBand pairs each new band with all bands of the
        /// other dimension. For example, column widths 80,80 and row heights 20,20 put the second
        /// row's second cell at (80,20).
        /// </summary>
        private void updateCells()
        {
            var location = new Int2(0, 0);
            _bands[0].VisibleBands.ForEach(bandX =>
            {
                location.Y = 0;
                _bands[1].VisibleBands.ForEach(bandY =>
                {
                    bandX.GetCell(bandY).Bounds = new Rectangle(location, new Size(bandX.Width, bandY.Width));
                    location.Y += bandY.Width;
                });
                location.X += bandX.Width;
            });
        }

        /// <summary>
        /// Every cell lives in the content widget and gets its tooltip from onTooltipRequested.
        /// </summary>
        private TableViewCell createCell()
        {
            var cell = new TableViewCell();
            cell.ToolTipInfo.ToolTipRequested += onTooltipRequested;
            _contentWidget.Controls.Add(cell);
            return cell;
        }

        protected override void PerformLayout()
        {
            base.PerformLayout();
            updateCells();
        }

        /// <summary>
        /// The natural size is the full pixel extent of all columns and rows plus the scroll bar
        /// thicknesses. LayoutUtils combines it with the proposed size and then with MinimumSize.
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            proposedSize = ApplySizeConstraints(proposedSize);
            var contentSize = new Int2(_bands[0].Width, _bands[1].Width);
            var barsSize = new Int2(VerticalScrollBar.Width, HorizontalScrollBar.Height);
            return LayoutUtils.UnionSizes(LayoutUtils.IntersectSizes(contentSize + barsSize, proposedSize), MinimumSize);
        }

        public ScrollBar HorizontalScrollBar => _scrollBars[0];

        public ScrollBar VerticalScrollBar => _scrollBars[1];

        /// <summary>
        /// Places the vertical bar on the right edge and the horizontal bar along the bottom, each
        /// sized by the other's thickness. The content widget gets the remaining area whether or
        /// not the bars are visible; for example, a 400x300 control with 15-pixel bars gets a
        /// 385x285 viewport.
        /// </summary>
        private void updateScrollBars()
        {
            var barsSize = new Int2(VerticalScrollBar.Width, HorizontalScrollBar.Height);
            var contentSize = (Int2)Size - barsSize;
            VerticalScrollBar.Bounds = new Rectangle(contentSize.X, 0, barsSize.X, contentSize.Y);
            HorizontalScrollBar.Bounds = new Rectangle(0, contentSize.Y, contentSize.X, barsSize.Y);
            _contentWidget.Bounds = new Rectangle(Point.Empty, contentSize);
        }

        /// <summary>
        /// Rounds the bar values to band indices. invalidateAll stays false, so only bands that
        /// newly come into view or change index are refilled.
        /// </summary>
        private void scrollBarPositionChanged()
        {
            setTableOrigin(new Int2(HorizontalScrollBar.Value.Round(), VerticalScrollBar.Value.Round()));
        }

        /// <summary>
        /// Max is the number of bands that must scroll past to reveal the rest of the table, offset
        /// by Min (the header count). Each bar's visibility follows its CanScroll.
        /// </summary>
        private void setScrollbarsConstraints()
        {
            var size = (Int2)_contentWidget.Size;
            for (var i = 0; i < 2; i++)
            {
                _scrollBars[i].Max = _bands[i].GetScrollMax(size[i]) + _scrollBars[i].Min;
                _scrollBars[i].IsVisible = _scrollBars[i].CanScroll;
            }
        }

        /// <summary>
        /// The bars and viewport must be resized before updateTableOrigin, because band counting
        /// reads the content widget's size.
        /// </summary>
        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            updateScrollBars();
            updateTableOrigin();
        }

        /// <summary>
        /// The location is in root coordinates. The callback receives the cell index and returns a
        /// title and text; with no callback or no result, both stay null.
        /// </summary>
        private void onTooltipRequested(object sender, ToolTipRequestEventArgs e)
        {
            var tooltip = GetCellTooltip?.Invoke(cellFromPoint(this.RootPointToClient(e.Location)));
            e.Title = tooltip?.Item1;
            e.Text = tooltip?.Item2;
        }

        /// <summary>
        /// Per-band settings, kept in _headers by dimension and band index. Content fills header
        /// cells, Width overrides CellSize, and UserCanResize enables border dragging for columns.
        /// </summary>
        public class BandHeader
        {
            public object Content;
            public int? Width;
            public bool UserCanResize;
            public int MinimumWidth = 40;
        }

        /// <summary>
        /// One row or column, either in use or pooled. _cells maps each band of the other dimension
        /// to the cell where they cross, and the same cell object sits in that band's map too, so
        /// either side can invalidate, show or dispose it.
        /// </summary>
        private class TableBand : IDisposable
        {
            private readonly TableView _parent;
            private readonly int _dimension;

            private readonly Dictionary<TableBand, TableViewCell> _cells = new Dictionary<TableBand, TableViewCell>();
            private int _index;
            private bool _isVisible;
            private IWidgetImage _hoveredBackgroundImage;
            private IWidgetImage _oddBackgroundImage;
            private bool _isHovered;

            public string HoveredBackgroundImage { get; set; }
            public string OddBackgroundImage { get; set; }

            public bool IsHovered
            {
                get => _isHovered;
                set
                {
                    if (_isHovered == value)
                    {
                        return;
                    }
                    _isHovered = value;
                    updateBackground();
                }
            }

            public event DataEventHandler<IEnumerable<(TableViewCell, Int2, bool)>> OnContentInvalidated;
            
            /// <summary>
            /// Creates one cell for every existing band of the other dimension, visible or pooled,
            /// and registers it in both maps, so each pair of bands shares exactly one cell.
            /// </summary>
            public TableBand(TableView parent, int dimension, IEnumerable<TableBand> otherDimensionBands, string hoveredBackgroundImage, string oddBackgroundImage)
            {
                _parent = parent;
                _dimension = dimension;
                otherDimensionBands.ForEach(band =>
                {
                    var cell = _parent.createCell();
                    _cells[band] = cell;
                    band._cells[this] = cell;
                }); 
                HoveredBackgroundImage = hoveredBackgroundImage;
                OddBackgroundImage = oddBackgroundImage;
            }

            public TableViewCell GetCell(TableBand otherDimensionBand) => _cells[otherDimensionBand];

            /// <summary>
            /// A pooled band is reused at a new index. When the index changes, all its cells need
            /// new content, and a row's odd/even background may flip.
            /// </summary>
            public int Index
            {
                get => _index;
                set
                {
                    if (_index != value)
                    {
                        _index = value;
                        InvalidateCells();
                        updateBackground();
                    }
                }
            }

            public bool InvalidContent { get; private set; } = true;

            /// <summary>
            /// Marks the cells whose crossing band's Index falls in the range that starts at
            /// startIndex and spans count, crossings with pooled bands included. InvalidContent is
            /// set, and true returned, only when at least one cell was marked.
            /// </summary>
            public bool InvalidateCells(int startIndex = 0, int count = int.MaxValue)
            {
                var invalidated = false;
                _cells.Where(pair => MathHelper.InRange(pair.Key.Index, startIndex, startIndex + count)).ForEach(pair =>
                {
                    pair.Value.InvalidateContent();
                    invalidated = true;
                });
                if (invalidated)
                {
                    InvalidContent = true;
                }
                return invalidated;
            }

            public int Width { get; set; }

            /// <summary>
            /// Handles only cells that are visible and still marked invalid. A cell lying in a
            /// header band of one dimension gets the BandHeader content of its band in the other
            /// dimension; for example, with one header row, the cell at row 0, column 3 shows
            /// GetHeader(0, 3).Content. All other cells are collected and raised together in one
            /// event.
            /// </summary>
            public void ValidateContent()
            {
                if (!InvalidContent)
                {
                    return;
                }

                var invalidateArgs = new List<(TableViewCell, Int2, bool)>();
                _cells.Where(pair => pair.Value.IsVisible && pair.Value.InvalidContent).ForEach(cellBand =>
                {
                    // The flag is true for row bands, where this band's Index is the row. The code
                    // below reads index as X = column and Y = row.
                    var index = new Int2(Index, cellBand.Key.Index, _dimension == 1);
                    var displayHeader = false;
                    var headersCount = _parent.HeadersCount;
                    for (var i = 0; i < 2; ++i)
                    {
                        var other = i.Other();
                        if (index[i] >= headersCount[i])
                        {
                            continue;
                        }
                        var header = _parent.GetHeader(other, index[other]);
                        if (header == null)
                        {
                            continue;
                        }

                        displayHeader = true;
                        if (header.Content != null)
                        {
                            // A cell in both a header row and a header column is set twice; when
                            // both headers have content, the column header's content, set last,
                            // wins.
                            cellBand.Value.SetContent(header.Content, displayHeader);
                        }
                    }

                    if (!displayHeader)
                    {
                        invalidateArgs.Add((cellBand.Value, index, (index.Y < _parent.HeadersCount[1])));
                    }
                });

                if (invalidateArgs.Any())
                {
                    OnContentInvalidated.Call<IEnumerable<(TableViewCell, Int2, bool)>>(this, invalidateArgs);
                }
                // Cleared even when no cell was handled, so the band counts as valid until it is
                // invalidated again.
                InvalidContent = false;
            }

            /// <summary>
            /// A cell is visible only while both bands sharing it are visible. The other band's
            /// setter applies the same rule, so a change on either side updates the cell.
            /// </summary>
            public bool IsVisible
            {
                get => _isVisible;
                set
                {
                    if (_isVisible == value)
                    {
                        return;
                    }
                    _isVisible = value;

                    _cells.ForEach(cell => cell.Value.IsVisible = _isVisible && cell.Key.IsVisible);
                }
            }

            /// <summary>
            /// Hover takes priority over odd-row striping, and a row that is neither gets a null
            /// background. For example, row 3 not hovered uses the odd image, row 4 hovered uses
            /// the hovered image, and row 4 otherwise gets none. Each band creates its images once,
            /// on first use.
            /// </summary>
            private void updateBackground()
            {
                if (_dimension != 1)
                {
                    //background rows are set just in vertical row header
                    return;
                }
                IWidgetImage backgroundImage = null;
                if (_index % 2 != 0 && !OddBackgroundImage.IsNullOrEmpty())
                {
                    if (_oddBackgroundImage == null)
                    {
                        _oddBackgroundImage = new WidgetResourceImage(OddBackgroundImage, true, true);
                    }
                    backgroundImage = _oddBackgroundImage;
                }
                if (IsHovered && !HoveredBackgroundImage.IsNullOrEmpty())
                {
                    if (_hoveredBackgroundImage == null)
                    {
                        _hoveredBackgroundImage = new WidgetResourceImage(HoveredBackgroundImage, true, true);
                    }
                    backgroundImage = _hoveredBackgroundImage;
                }

                _cells.ForEach(cell => cell.Value.BackgroundImage = backgroundImage);
            }

            public void Dispose()
            {
                _cells.ForEach(cell => cell.Value.Dispose());
                // images are not disposable, they will be disposed by resource system, just rid of reference
                _hoveredBackgroundImage = null;
            }
        }

        /// <summary>
        /// All bands of one dimension. VisibleBands holds the HeadersCount pinned header bands
        /// (indices 0 upward) followed by consecutive bands from Origin, and _unusedBands pools
        /// hidden bands for reuse.
        /// </summary>
        private class Bands : IDisposable
        {
            private readonly TableView _parent;
            private readonly int _dimension;

            public event DataEventHandler<IEnumerable<(TableViewCell, Int2, bool)>> OnContentInvalidated;

            private string _hoveredBackgroundImage;
            /// <summary>
            /// Setting a new path forwards it to every band, pooled ones included.
            /// </summary>
            public string HoveredBackgroundImage
            {
                get => _hoveredBackgroundImage;
                set
                {
                    if (_hoveredBackgroundImage == value)
                    {
                        return;
                    }
                    _hoveredBackgroundImage = value;
                    allBands.ForEach(band => band.HoveredBackgroundImage = value);
                }
            }
            private string _oddBackgroundImage;
            public string OddBackgroundImage
            {
                get => _oddBackgroundImage;
                set
                {
                    if (_oddBackgroundImage == value)
                    {
                        return;
                    }
                    _oddBackgroundImage = value;
                    allBands.ForEach(band => band.OddBackgroundImage = value);
                }
            }

            public readonly List<TableBand> VisibleBands = new List<TableBand>();
            public int HeadersCount;
            private readonly List<TableBand> _unusedBands = new List<TableBand>();

            public Bands(TableView parent, int dimension, string hoveredBackgroundImage, string oddBackgroundImage)
            {
                _parent = parent;
                _dimension = dimension;
                HoveredBackgroundImage = hoveredBackgroundImage;
                OddBackgroundImage = oddBackgroundImage;
            }

            /// <summary>
            /// Rebuilds VisibleBands for a new origin and viewport width, keeping bands that stay
            /// in view. Origin is recomputed from the list after each step, and the arithmetic
            /// relies on that. With one header band and the list [0,3,4,5,6], scrolling to 5 with 5
            /// bands needed makes the first call drop 3 and 4 and the last call add 7 and 8.
            /// Scrolling back to 3, the second call trims the list to [0,5], the third inserts 3
            /// and 4, and the last appends 6.
            /// </summary>
            public bool SetOrigin(int newOrigin, int width)
            {
                var count = countBands(newOrigin, width);
                if (newOrigin != Origin || count != VisibleBands.Count)
                {
                    checkHeaderBands();
                    removeBands(HeadersCount, newOrigin - Origin);
                    removeBands(count - HeadersCount - (Origin - newOrigin), VisibleBands.Count);
                    addBands(HeadersCount, Origin - newOrigin, newOrigin);
                    addBands(VisibleBands.Count, count - VisibleBands.Count, newOrigin + VisibleCount);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Maps a pixel offset to a position in VisibleBands by counting the bands that end at
            /// or before it, then returns that band's table index. For example, with one 80-pixel
            /// header, origin 3, 80-pixel bands and offset 170, the header and band 3 fit fully,
            /// giving position 2 and index 4. Out-of-range positions give -1.
            /// </summary>
            public int GetIndex(int location)
            {
                var result = countBands(Origin, location, false);
                return !MathHelper.InRange(result, 0, VisibleBands.Count) ? -1 : VisibleBands[result].Index;
            }

            /// <summary>
            /// Pixel extent of the whole table in this dimension, header bands included.
            /// </summary>
            public int Width => Enumerable.Range(0, getTableSize()).Sum(index => _parent.getBandWidth(_dimension, index));

            //returns true if something has been invalidated
            public bool InvalidateCells(Int2 startIndex, Int2 count)
            {
                var result = false;
                var otherDimension = getOtherDimension();
                VisibleBands.Where(band => MathHelper.InRange(band.Index, startIndex[_dimension], startIndex[_dimension] + count[_dimension])).ForEach(band =>
                {
                    result |= band.InvalidateCells(startIndex[otherDimension], count[otherDimension]);
                });
                return result;
            }

            public bool NeedUpdate => VisibleBands.Any(band => band.InvalidContent);

            public TableBand GetBand(int index) => VisibleBands.FirstOrDefault(band => band.Index == index);

            private int getOtherDimension() => _dimension.Other();

            /// <summary>
            /// Header bands are counted first, and the width left over carries into the count from
            /// origin. With partial true, a band cut off by the edge counts, so 200 pixels over
            /// 80-pixel bands gives 3; with partial false, only whole bands count, giving 2.
            /// </summary>
            private int countBands(int origin, int width, bool partial = true)
            {
                return countBands(0, HeadersCount, ref width, partial) + countBands(origin, getTableSize(), ref width, partial);
            }

            private int countBands(int start, int end, ref int width, bool partial)
            {
                var count = 0;
                for (var i = start; i < end && width > 0; i++)
                {
                    width -= _parent.getBandWidth(_dimension, i);
                    if (partial || width >= 0)
                    {
                        ++count;
                    }
                }
                return count;
            }

            /// <summary>
            /// Inserts new header bands at the front when header slots are missing or the last slot
            /// holds the wrong index, as after HeadersCount grows. The existing bands are kept
            /// behind them.
            /// </summary>
            private void checkHeaderBands()
            {
                if (VisibleBands.Count < HeadersCount || (HeadersCount > 0 && VisibleBands[HeadersCount - 1].Index != HeadersCount - 1))
                {
                    addBands(0, HeadersCount, 0);
                }
            }

            public void ValidateContent()
            {
                VisibleBands.ForEach(band => band.ValidateContent());
            }

            /// <summary>
            /// With no scrolled band visible, the origin falls back to HeadersCount.
            /// </summary>
            public int Origin => VisibleBands.Count > HeadersCount ? VisibleBands[HeadersCount].Index : HeadersCount;

            public int VisibleCount => VisibleBands.Count - HeadersCount;

            /// <summary>
            /// Counts from index 0 how many bands must scroll out to use up the overflow past the
            /// viewport, a partly covered band included. For example, a 1000-pixel table in a
            /// 385-pixel viewport overflows by 615, which 80-pixel bands cover after 8. The result
            /// is zero when the table fits.
            /// </summary>
            public int GetScrollMax(int width)
            {
                var widthLeft = Width - width;
                if (Math.Abs(widthLeft) == 1)
                {
                    widthLeft = 0; //fixes few tens of pixels lost when max value ends in odd number 
                }
                return countBands(0, getTableSize(), ref widthLeft, true);
            }

            /// <summary>
            /// Clamps the range so header bands are never removed and it stays inside the list; a
            /// non-positive count does nothing. Removed bands are hidden and pooled.
            /// </summary>
            private void removeBands(int start, int count)
            {
                start = Math.Max(start, HeadersCount);
                count = Math.Min(count, VisibleBands.Count - start);
                if (count <= 0)
                {
                    return;
                }

                var removed = VisibleBands.GetRange(start, count);
                removed.ForEach(band => band.IsVisible = false);
                _unusedBands.AddRange(removed);
                VisibleBands.RemoveRange(start, count);
            }

            /// <summary>
            /// Pulls bands from the pool, gives each its index and width, and hides zero-width
            /// ones. Cells are invalidated explicitly because a reused band whose index is
            /// unchanged would not be invalidated by the Index setter.
            /// </summary>
            private void addBands(int start, int count, int startIndex)
            {
                for (var i = 0; i < count; i++)
                {
                    var band = getBand();
                    band.Index = startIndex + i;
                    band.Width = _parent.getBandWidth(_dimension, band.Index);
                    band.IsVisible = band.Width > 0;
                    VisibleBands.Insert(start + i, band);
                    band.InvalidateCells();
                }
            }

            private int getTableSize() => _parent.tableSize[_dimension];

            private IEnumerable<TableBand> allBands => VisibleBands.Concat(_unusedBands);

            /// <summary>
            /// When the pool is empty, a new band is created first, paired with every band of the
            /// other dimension. The pool then works as a stack, handing out its last band.
            /// </summary>
            private TableBand getBand()
            {
                if (!_unusedBands.Any())
                {
                    var band = new TableBand(_parent, _dimension, _parent._bands[getOtherDimension()].allBands, HoveredBackgroundImage, OddBackgroundImage);
                    band.OnContentInvalidated += band_OnContentInvalidated;
                    _unusedBands.Add(band);
                }
                var lastBand = _unusedBands.Last();
                _unusedBands.RemoveAt(_unusedBands.Count - 1);
                return lastBand;
            }

            private void band_OnContentInvalidated(object sender, DataEventArgs<IEnumerable<(TableViewCell,Int2,bool)>> e)
            {
                OnContentInvalidated.Call<IEnumerable<(TableViewCell,Int2,bool)>>(this, e.Data);
            }

            public void Dispose()
            {
                allBands.ForEach(band => band.Dispose());
            }
        }

        /// <summary>
        /// Set once a drag has been reported for the current press, so CellDrag fires at most once
        /// per press.
        /// </summary>
        private bool _drag;
        private Point _lastMousePoint;
        /// <summary>
        /// Index 0 holds columns (horizontal) and index 1 rows (vertical); the same convention
        /// indexes _scrollBars, _headers and Int2 components.
        /// </summary>
        private readonly Bands[] _bands = new Bands[2];
        private readonly ScrollBar[] _scrollBars = { new ScrollBar(true) { Max = 0 }, new ScrollBar(false) { Max = 0 } };
        /// <summary>
        /// Headers for each dimension, keyed by band index.
        /// </summary>
        private readonly Dictionary<int, BandHeader>[] _headers = {new Dictionary<int, BandHeader>(), new Dictionary<int, BandHeader>()};
        private readonly UniversalWidget _contentWidget = new UniversalWidget();
        /// <summary>
        /// Column whose border is being dragged, or -1.
        /// </summary>
        private int _columnToResize = -1;
        private readonly IGlobalEvents _globalEvents;
        private PopupMenu _popupMenu;
        /// <summary>
        /// Row band currently highlighted as hovered.
        /// </summary>
        private TableBand _selectedTableBand;
        private string _hoveredBackgroundImage;
        private string _oddBackgroundImage;
        /// <summary>
        /// Child whose cursor was set to the split cursor, kept so its cursor can be reset.
        /// </summary>
        private IMouseSupport _lastColumnCellToResize;
    }
}
