/*
 * Lays out a set of child controls as a table that wraps into rows by width, and reports which
 * children fall inside a visible area of the parent. GetTable assigns each child a column and row.
 * It caches the result per proposed width until an add, a remove, a child resize or a
 * MaximumColumnCount change sets the invalidation flag. During PerformLayout, arrangeControls
 * turns that table into locations and SpringLayout constraints and records the cells that
 * TryGetCell later reads. After each layout, and when ParentVisibleArea changes while no layout is
 * pending, each child's IsVisible is recomputed and the changed ones are reported together in one
 * ControlVisibilityChanged event, while BeginUpdate and EndUpdate batch invalidation requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.ControlToolbar
{
    public class ControlPanel : Widget.Widget, IControlPanel
    {
        #region Fields

        private readonly SpringLayout _springLayout;

        private Size _controlSize;
        private int _minimumColumnCount;
        private int _maximumColumnCount;
        private Rectangle _parentVisibleArea;
        /// <summary>
        /// True while PerformLayout arranges children, so that visibility changes in that window
        /// raise no ControlVisibilityChanged event.
        /// </summary>
        private bool _suppressVisibilityChanged;

        /// <summary>
        /// Nesting depth of BeginUpdate calls; InvalidateLayout does nothing while it is above
        /// zero.
        /// </summary>
        private int _updateCount;
        private bool _isUpdating { get { return _updateCount > 0; } }

        /// <summary>
        /// Cell of each child as placed by the last arrangeControls run; it is cleared and refilled
        /// on every arrangement, so TryGetCell only sees cells from the latest layout.
        /// </summary>
        private readonly IDictionary<IGraphicControl, TableCell> _cells = new Dictionary<IGraphicControl, TableCell>();
        /// <summary>
        /// Cache of computed tables keyed by the proposed width in pixels, so repeated queries for
        /// the same width reuse one list instead of walking Controls again.
        /// </summary>
        private readonly ConcurrentDictionary<int, IList<(TableCell cell, IGraphicControl control)>> _controlsByRows =
            new ConcurrentDictionary<int, IList<(TableCell cell, IGraphicControl control)>>();

        /// <summary>
        /// Set by control add, remove and resize and by MaximumColumnCount; the next GetTable call
        /// discards every cached width.
        /// </summary>
        private bool _isTableLayoutInvalidate = false;

        #endregion

        #region .Ctor

        public ControlPanel(IRollupPanelRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(renderer, layerFactory)
        {
            // Kept in a field as well as in Layout so arrangeControls can discard and set
            // constraints on it and the remove handler can drop departed children from it.
            _springLayout = new SpringLayout();
            Layout = _springLayout;

            _parentVisibleArea = Rectangle.Empty;
            MinimumColumnCount = 1;
            MaximumColumnCount = int.MaxValue;
            ClippingState = true;
            IsMultipleColumnsSupported = true;

            Controls.ControlAdded += controls_ControlAdded;
            Controls.ControlRemoved += controls_ControlRemoved;
        }

        #endregion

        #region Properties

        public Size ControlSize
        {
            get
            {
                return _controlSize;
            }
            set
            {
                if (_controlSize != value)
                {
                    _controlSize = value;
                    // Every child is given the same size; a child whose size actually changes
                    // raises SizeChanged, which marks the cached tables stale before the relayout
                    // below.
                    foreach (var item in Controls)
                    {
                        item.Size = _controlSize;
                    }

                    InvalidateLayout();
                }
            }
        }

        public int MinimumColumnCount
        {
            get
            {
                return _minimumColumnCount;
            }

            set
            {
                // Accepted range is 1 to int.MaxValue inclusive.
                Guard.ArgumentInRangeInclusive(value, "MinimumColumnCount", 1, int.MaxValue);
                _minimumColumnCount = value;
                InvalidateLayout();
            }
        }

        public int MaximumColumnCount
        {
            get
            {
                return _maximumColumnCount;
            }

            set
            {
                Guard.ArgumentInRangeInclusive(value, "MaximumColumnCount", 1, int.MaxValue);
                _maximumColumnCount = value;
                // The column limit changes where rows wrap, so every cached table must be rebuilt,
                // not only laid out again.
                _isTableLayoutInvalidate = true;
                InvalidateLayout();
            }
        }

        public bool IsMultipleColumnsSupported { get; set; }

        public Rectangle ParentVisibleArea
        {
            get
            {
                return _parentVisibleArea;
            }
            set
            {
                if (_parentVisibleArea != value)
                {
                    _parentVisibleArea = value;
                    // While a layout is pending the visibility pass is left to PerformLayout,
                    // which ends with its own updateControlsVisibility against the new positions.
                    if (IsLayoutDirty) return;

                    updateControlsVisibility();
                }
            }
        }

        #endregion

        #region Methods

        public void BeginUpdate()
        {
            Interlocked.Increment(ref _updateCount);
        }

        public void EndUpdate()
        {
            // Only the call that brings the depth back to zero invalidates, so a batch of changes
            // produces one layout request.
            if (Interlocked.Decrement(ref _updateCount) == 0)
            {
                InvalidateLayout();
            }
        }

        public override void InvalidateLayout()
        {
            // Requests made during an update batch are dropped rather than queued; EndUpdate
            // issues one in their place.
            if (_isUpdating) return;

            base.InvalidateLayout();
        }

        #endregion

        #region Overrides

        protected override void PerformLayout()
        {
            try
            {
                // Set inside try/finally so an exception during arrangement cannot leave the event
                // suppressed.
                _suppressVisibilityChanged = true;
                arrangeControls();
                base.PerformLayout();
            }
            finally
            {
                _suppressVisibilityChanged = false;
            }
            // Runs after suppression is lifted, so visibility is computed from the final bounds.
            updateControlsVisibility();
        }

        #endregion

        #region Events

        public event DataEventHandler<IEnumerable<IGraphicControl>> ControlVisibilityChanged;

        #endregion

        #region Implementation

        private void updateControlsVisibility()
        {
            var changedControls = new List<IGraphicControl>();
            foreach (var control in Controls)
            {
                var hasChanged = updateControlVisibility(control);
                if (hasChanged)
                {
                    changedControls.Add(control);
                }
            }

            if (changedControls.Count > 0)
                onControlVisibilityChanged(changedControls);
        }

        private void arrangeControls()
        {
            // Constraints and recorded cells from the previous arrangement are dropped so moved or
            // removed children keep no stale links.
            _springLayout.DiscardConstraints();
            _cells.Clear();
            // Groups come out in order of first appearance, which is ascending row order because
            // GetTable only ever increments the row index.
            var table = GetTable(ClientSize).GroupBy(item => item.cell.Row);
            table.ForEach((row, rowIndex) =>
            {
                IGraphicControl prevControl = null;
                // Y is the group index times the ControlSize height; for example, the third group
                // with a 32-pixel height starts at 64. Each row is one ControlSize tall regardless
                // of the children's own heights.
                var startLocation = new Point(0, rowIndex * _controlSize.Height);
                row.ForEach(cell =>
                {
                    var control = cell.control;

                    _cells[control] = cell.cell;

                    // The first child of a row gets an absolute location at the left edge; each
                    // later child is chained by constraint to the right edge of its predecessor
                    // and held at the row's top offset from the panel.
                    if (prevControl == null)
                    {
                        cell.control.Location = startLocation;
                    }
                    else
                    {
                        _springLayout.SetConstraint(Edge.Left, control, 0, Edge.Right, prevControl);
                        _springLayout.SetConstraint(Edge.Top, control, startLocation.Y, Edge.Top, this);
                    }

                    prevControl = control;
                });
            });
        }

        public void GetTableDimensions (Size proposedSize, out int columnCount, out int rowCount)
        {
            var table = GetTable(proposedSize);
            // Column count is the largest column index in any row plus one, so rows of 3 and 2
            // children give 3 columns.
            columnCount = table.DefaultIfEmpty().Max(cell => cell.cell.Column) + 1;
            rowCount = table.DefaultIfEmpty().Max(cell => cell.cell.Row) + 1;
        }

        public IList<(TableCell cell, IGraphicControl control)> GetTable(Size proposedSize)
        {
            int proposedWidth = proposedSize.Width;

            // The flag clears the whole cache, not only the entry for this width, since every
            // cached table was built from the old children or sizes.
            if (_isTableLayoutInvalidate)
            {
                _isTableLayoutInvalidate = false;
                _controlsByRows.Clear();
            }
            else
            {
                if (_controlsByRows.TryGetValue(proposedWidth, out IList<(TableCell cell, IGraphicControl control)> tableCellsDef))
                {
                    return tableCellsDef;
                }
            }

            List<(TableCell cell, IGraphicControl control)> tableCells = new List<(TableCell cell, IGraphicControl control)>();
            if (IsMultipleColumnsSupported)
            {
                int rowWidth = 0;
                int rowIndex = 0;
                int columnIndex = 0;
                Controls.ForEach(control =>
                {
                    int controlWidth = control.Width;
                    // A child starts a new row when it would push the row past the proposed width
                    // or when the row already holds MaximumColumnCount children. For example, with
                    // a width of 100 and children 40 wide, columns 0 and 1 fill 80; the third
                    // would reach 120, so it goes to row 1, column 0.
                    if (rowWidth + controlWidth > proposedWidth || columnIndex == _maximumColumnCount)
                    {
                        rowWidth = 0;
                        columnIndex = 0;
                        rowIndex++;
                    }

                    rowWidth += controlWidth ;
                    tableCells.Add((new TableCell(columnIndex, rowIndex), control));
                    columnIndex++;
                });
            }
            else
            {
                // Without multiple-column support each child gets its own row in column 0,
                // whatever the width.
                tableCells.AddRange(Controls.Select((control, index) => (new TableCell(0, index), control)));
            }
            // The same list instance is cached and returned, so the caller shares it with later
            // cache hits for this width.
            _controlsByRows.TryAdd(proposedWidth, tableCells);
            return tableCells;
        }

        public bool TryGetCell(IGraphicControl control, out TableCell cell)
        {
            return _cells.TryGetValue(control, out cell);
        }

        private bool updateControlVisibility(IGraphicControl control)
        {
            bool newVisibility = false;
            if (Width > 0 && Height > 0)
            {
                // Visibility is a plain rectangle intersection, so ParentVisibleArea must be in
                // the same coordinate space as the children's Bounds; a panel with zero width or
                // height hides every child.
                newVisibility = control.Bounds.IntersectsWith(_parentVisibleArea);
            }

            bool hasChanged = newVisibility != control.IsVisible;
            control.IsVisible = newVisibility;
            return hasChanged;
        }

        void controls_ControlAdded(object sender, ControlEventArgs e)
        {
            var control = (e.Control as ILayoutableControl);
            // New children are forced to ControlSize before the SizeChanged subscription, so this
            // initial resize does not reach control_SizeChanged; the flag is set directly below
            // instead.
            control.Size= _controlSize;
            control.SizeChanged += control_SizeChanged;
            _isTableLayoutInvalidate = true;
            InvalidateLayout();
        }

        private void control_SizeChanged(object sender, EventArgs e)
        {
            // Only marks the cached tables stale; the rebuild waits for the next layout that some
            // other call requests.
            _isTableLayoutInvalidate = true;
        }

        private void controls_ControlRemoved(object sender, ControlEventArgs e)
        {
            var control = e.Control;
            (control as ILayoutableControl).SizeChanged -= control_SizeChanged;
            // Removes the child from the SpringLayout so no constraint keeps pointing at it.
            _springLayout.RemoveLayoutControl(control);
            _isTableLayoutInvalidate = true;
            InvalidateLayout();
        }

        private void onControlVisibilityChanged(IEnumerable<IGraphicControl> changedControls)
        {
            // Returns without raising the event while PerformLayout has suppression on.
            if (_suppressVisibilityChanged) return;

            CallHelper.Call(ControlVisibilityChanged, this, changedControls);
        }

        #endregion
    }
}
