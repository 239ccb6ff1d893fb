/*
 * Builds a scrollable list control from four child widgets: an up button at the top, a down button
 * at the bottom, a scroll bar down the left side between them, and a body filling the rest, with
 * rows, columns, selection and most events passed through to the body. The scroll position is the
 * body's TopOffset, which is zero at the top and grows more negative as content moves up. The
 * buttons and mouse wheel start an animation toward a clamped target offset that
 * ProcessPrepareScene advances frame by frame, while the scroll bar sets the offset directly.
 * After each change setScrollingButtonEnable recomputes button enablement and re-syncs the scroll
 * bar.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ScrollBar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.ListView
{
    public class ListView : Widget.Widget, IListView
    {
        #region Constants

        /// <summary>
        /// Skin identifiers handed to the factory when creating the two scrolling buttons.
        /// </summary>
        public const string SCROLLING_UP_BUTTON_SKIN_ID = "{FE8B1E4D-606E-4910-9A09-A67EB9CFAC90}";
        public const string SCROLLING_DOWN_BUTTON_SKIN_ID = "{DABD0402-DD1D-4bc0-9DF5-9FA93356EEB3}";

        /// <summary>
        /// Duration of one scrolling step, so an animation covering one ScrollingStep of distance
        /// takes this many milliseconds.
        /// </summary>
        private const float SCROLLING_ONE_STEP_IN_MILLISECONDS = 40;

        #endregion

        #region Fields

        private readonly IImageButton _scrollingButtonUp;
        private readonly IScrollBar _scrollBar;
        private readonly IImageButton _scrollingButtonDown;
        private readonly IListViewBody _body;
        private readonly SpringLayout _springLayout;
        /// <summary>
        /// Drives animated scrolling: it holds the start, current and finish TopOffset values
        /// between frames.
        /// </summary>
        private readonly ValueChangeAnimationInt _valueChangeAnimation;

        #endregion

        #region Properties

        /// <summary>
        /// Lowest allowed TopOffset, which is the body height minus the total row height, since the
        /// body sits between the bottom of the up button and the top of the down button. Example:
        /// down button at Y 230 and up button 30 high give a 200 pixel body, and 500 pixels of rows
        /// give -300. It relies on the layout having already positioned the down button.
        /// </summary>
        private int topOffsetMinValue
        {
            get
            {
                return _scrollingButtonDown.Location.Y - (_body.TotalRowsHeight + _scrollingButtonUp.Height);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The factory is used only here, to create the buttons and scroll bar, so it is not
        /// stored.
        /// </summary>
        public ListView(string skinId, Contracts.GraphicControls.IGraphicControlRenderer renderer, IGraphicControlsFactory factory, IListViewBody listViewBody) : base(skinId, renderer, factory.LayerFactory)
        {
            Guard.ArgumentNotNull(factory, "factory");

            _body = Guard.ArgumentNotNull(listViewBody, "listViewBody");
            Style = new ListViewStyle();
            Layout = _springLayout = new SpringLayout();

            _scrollingButtonUp = factory.CreateImageButton(SCROLLING_UP_BUTTON_SKIN_ID);
            Controls.Add(_scrollingButtonUp);
            _scrollingButtonUp.MouseDown += scrollingButtonUp_MouseDown;
            _scrollingButtonUp.MouseUp += scrollingButtonUp_MouseUp;
            // Width is left at 0 because the layout stretches the button between the control's
            // left and right edges.
            _scrollingButtonUp.Size = new Size(0, Style.ScrollingUpButtonHeight);
            _scrollingButtonUp.IsVisible = true;
            // Both buttons start disabled, and setScrollingButtonEnable at the end of the
            // constructor sets their real state.
            _scrollingButtonUp.IsEnabled = false;

            _scrollingButtonDown = factory.CreateImageButton(SCROLLING_DOWN_BUTTON_SKIN_ID);
            Controls.Add(_scrollingButtonDown);
            _scrollingButtonDown.MouseDown += scrollingButtonDown_MouseDown;
            _scrollingButtonDown.MouseUp += scrollingButtonDown_MouseUp;
            _scrollingButtonDown.Size = new Size(0, Style.ScrollingDownButtonHeight);
            _scrollingButtonDown.IsVisible = true;
            _scrollingButtonDown.IsEnabled = false;

            _body.SizeChanged += body_SizeChanged;
            _body.MouseWheel += body_MouseWheel;
            Controls.Add(_body);

            _scrollBar = factory.CreateScrollBar(string.Empty);
            _scrollBar.PositionChanged += scrollBarPositionChanged;
            _scrollBar.IsEnabled = false;
            Controls.Add(_scrollBar); 

            // Must run after all four children exist, because the constraints refer to each of
            // them.
            setConstraint();
            setScrollingButtonEnable();
            _valueChangeAnimation = new ValueChangeAnimationInt();
        }
        #endregion
        #region Events

        /// <summary>
        /// Raised only by RemoveRow(int), before the body removes the row, so handlers can still
        /// read it at that index.
        /// </summary>
        public event DataEventHandler<int> RowRemoving;

        /// <summary>
        /// These events are forwarded to the body, so subscriptions are stored on the body and not
        /// on this control.
        /// </summary>
        public event DataEventHandler<int> HoveredIndexChanged
        {
            add { _body.HoveredIndexChanged += value; }
            remove { _body.HoveredIndexChanged -= value; }
        }

        public event DataEventHandler<int> RowClicked
        {
            add { _body.RowClicked += value; }
            remove { _body.RowClicked -= value; }
        }

        public event DataEventHandler<IListViewRow> ToolTipTextRequested
        {
            add { _body.ToolTipTextRequested += value; }
            remove { _body.ToolTipTextRequested -= value; }
        }

        public event DataEventHandler<int> SelectedIndexChanged
        {
            add { _body.SelectedIndexChanged += value; }
            remove { _body.SelectedIndexChanged -= value; }
        }

        #endregion

        #region Public properties

        public int RowHeight
        {
            get
            {
                return _body.RowHeight;
            }
        }

        public IEnumerable<Bitmap> ImageList
        {
            get { return _body.ImageList; }
            set { _body.ImageList = value; }
        }

        public ReadOnlyCollection<IListViewRow> Rows
        {
            // Each call wraps the body's current row list in a new read-only view, so callers
            // cannot add or remove rows through it.
            get { return new ReadOnlyCollection<IListViewRow>(_body.Rows); }
        }

        public IList<IListViewColumn> Columns
        {
            get { return _body.Columns; }
        }

        public ListViewStyle Style { get; set; }

        public int SelectedItemIndex
        {
            get { return _body.SelectedItemIndex; }
            set { _body.SelectedItemIndex = value; }
        }

        public int TopVisibleRowIndex
        {
            get { return _body.TopVisibleRowIndex; }
        }

        public int BottomVisibleRowIndex
        {
            get { return _body.BottomVisibleRowIndex; }
        }

        public bool IsToolTipButtonEnabled
        {
            get
            {
                return _body.IsToolTipButtonEnabled;
            }
            set
            {
                _body.IsToolTipButtonEnabled = value;
            }
        }

        #endregion Public properties

        #region Overrides

        /// <summary>
        /// The flexible column width depends on the control width, so it is recomputed before the
        /// base handling runs.
        /// </summary>
        protected override void OnClientSizeChanged()
        {
            updateFlexibleColumnWidth();
            base.OnClientSizeChanged();
        }

        /// <summary>
        /// Runs once per frame: it applies the animation's next value to the body, clears
        /// IsAnimationActive once the animation reports finished, and then refreshes buttons and
        /// scroll bar so they follow the moving offset.
        /// </summary>
        protected override void ProcessPrepareScene()
        {
            if (_valueChangeAnimation.ProcessNextStep())
            {
                _body.TopOffset = _valueChangeAnimation.CurrentValue;
            }
            if (_valueChangeAnimation.IsFinished)
            {
                IsAnimationActive = false;
            }

            setScrollingButtonEnable();

            base.ProcessPrepareScene();
        }

        /// <summary>
        /// Copies the skin-driven style values onto the buttons, the body and the scroll bar;
        /// button widths are kept and only their heights change.
        /// </summary>
        protected override void OnSkinApplied()
        {
            _scrollingButtonDown.Size = new Size(_scrollingButtonDown.Size.Width, Style.ScrollingDownButtonHeight);
            _scrollingButtonUp.Size = new Size(_scrollingButtonUp.Size.Width, Style.ScrollingUpButtonHeight);

            _body.RowHeight = Style.RowHeight;
            _body.RowBackgroundHoverImage = Style.RowBackgroundHoverImage;
            _body.RowBackgroundNormalImage = Style.RowBackgroundNormalImage;
            _body.RowBackgroundSelectedImage = Style.RowBackgroundSelectedImage;
            _body.RowFont = Style.RowFont;
            _body.RowTextFormatFlags = Style.RowTextFormatFlags;
            _body.RowTextColor = Style.RowTextColor;

            updateScrollBarVisibility();
            _scrollBar.Size = new Size(Style.ScrollBarWidth, Height);
            _scrollBar.LargeChange = Style.ScrollBarLargeChange;
            _scrollBar.SliderMinimumHeight = Style.MinimalHeightOfScrollSlider;

            base.OnSkinApplied();
        }

        #endregion

        #region Public functions

        /// <summary>
        /// The new row's index is the count before insertion, so a list with 3 rows returns 3.
        /// </summary>
        public int AddRow(IListViewRow row)
        {
            int indexToInsert = Rows.Count;
            InsertRow(indexToInsert, row);
            return indexToInsert;
        }

        public void InsertRow(int indexToInsert, IListViewRow row)
        {
            Guard.ArgumentNotNull(row, "row");
            // The upper bound is Count itself, so inserting at Count appends.
            Guard.ArgumentInRangeInclusive(indexToInsert, "indexToInsert", 0, Rows.Count);

            _body.InsertRow(indexToInsert, row);
            setScrollingButtonEnable();
        }

        /// <summary>
        /// Out-of-range indexes, including -1, return false without raising RowRemoving.
        /// </summary>
        public bool RemoveRow(int index)
        {
            if (index < 0 || index >= Rows.Count)
            {
                return false;
            }

            onRowRemoving(index);
            _body.RemoveRow(index);
            setScrollingButtonEnable();

            return true;
        }

        public bool RemoveRow(IListViewRow rowToRemove)
        {
            // A row that is not in the list gives IndexOf -1, so this returns false.
            return RemoveRow(Rows.IndexOf(rowToRemove));
        }

        /// <summary>
        /// Only one flexible-width column is accepted: adding a second one throws
        /// NotSupportedException, while fixed-width columns can always be added. Returns the new
        /// column's index.
        /// </summary>
        public int AddColumn(IListViewColumn column)
        {
            Guard.ArgumentNotNull(column, "column");
            bool columnExist = Columns.Any(viewColumn => viewColumn.IsFlexibleWidth);
            if ((column.IsFlexibleWidth) && (columnExist))
            {
                throw new NotSupportedException("Column already exist.");
            }
            Columns.Add(column);
            updateFlexibleColumnWidth();
            setScrollingButtonEnable();

            return Columns.Count - 1;
        }

        public void RemoveColumn(int index)
        {
            // Valid indexes run from 0 to Count - 1.
            Guard.ArgumentInRangeInclusive(index, "index", 0, Columns.Count - 1);
            Columns.RemoveAt(index);
            updateFlexibleColumnWidth();
            setScrollingButtonEnable();
        }

        public void Clear()
        {
            _body.Clear();
            setScrollingButtonEnable();
        }

        /// <summary>
        /// The body moves its own offset, so the buttons and scroll bar are refreshed afterwards to
        /// match.
        /// </summary>
        public void ScrollItemToVisibleArea(int index)
        {
            _body.ScrollItemToVisibleArea(index);
            setScrollingButtonEnable();
        }

        #endregion Public functions

        #region Private functions

        /// <summary>
        /// The scroll bar position is the negated offset, so position 120 gives TopOffset -120.
        /// </summary>
        private void scrollBarPositionChanged(object sender, EventArgs e)
        {
            _body.TopOffset = -_scrollBar.Position;
            setScrollingButtonEnable();
        }

        /// <summary>
        /// Disables the scroll bar when the control or body has no height or there are no rows;
        /// otherwise it enables it only if the rows are taller than the body. The range covers the
        /// full row height and the visible window starts at the negated offset: TopOffset -120 with
        /// a 200 pixel body gives 120 to 320.
        /// </summary>
        private void setScrollBarParameters()
        {
            if ((Height <= 0) || (_body.Height <= 0) || (Rows.Count == 0))
            {
                _scrollBar.IsEnabled = false;
                return;
            }

            _scrollBar.IsEnabled = (_body.TotalRowsHeight - _body.Height) > 0;
            updateScrollBarVisibility();
            _scrollBar.MinimumScrollRange = 0;
            _scrollBar.MaximumScrollRange = _body.TotalRowsHeight;

            int currentScrollPosition = -_body.TopOffset;
            _scrollBar.SetVisibleRangeHeight(currentScrollPosition, currentScrollPosition + _body.Height);
        }

        /// <summary>
        /// When hiding is allowed, a disabled scroll bar is hidden and shrunk to zero width, and
        /// because the body's left edge follows the scroll bar's right edge, the body widens to
        /// fill the space.
        /// </summary>
        private void updateScrollBarVisibility()
        {
            if (Style.AllowScrollBarHide)
            {
                _scrollBar.IsVisible = _scrollBar.IsEnabled;
                _scrollBar.Size = _scrollBar.IsVisible ? new Size(Style.ScrollBarWidth, Height) : new Size(0, Height);
            }
        }

        /// <summary>
        /// Gives the flexible column whatever width is left after the fixed columns: a 400 pixel
        /// control with fixed columns of 100 and 80 gives 220. If several flexible columns were
        /// present, only the last one found is resized.
        /// </summary>
        private void updateFlexibleColumnWidth()
        {
            IListViewColumn flexibleColumn = null;
            int fixedColumnsWidth = 0;
            foreach (IListViewColumn column in Columns)
            {
                if (column.IsFlexibleWidth)
                {
                    flexibleColumn = column;
                }
                else
                {
                    fixedColumnsWidth += column.Width;
                }
            }
            if (flexibleColumn != null)
            {
                flexibleColumn.Width = Size.Width - fixedColumnsWidth;
            }
        }

        /// <summary>
        /// Up is enabled whenever content is scrolled above the top; down is enabled while rows
        /// still extend below the body's bottom edge. Example: offset -50, rows 500, body 200 gives
        /// 450 &gt; 200, so down stays enabled.
        /// </summary>
        private void setScrollingButtonEnable()
        {
            _scrollingButtonUp.IsEnabled = _body.TopOffset < 0;
            _scrollingButtonDown.IsEnabled = _body.TopOffset + _body.TotalRowsHeight > _body.Height;
            setScrollBarParameters();
        }

        /// <summary>
        /// The scroll bar has no right constraint, so its width comes from its Size, which
        /// updateScrollBarVisibility and OnSkinApplied set.
        /// </summary>
        private void setConstraint()
        {
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Top, _scrollingButtonUp, 0, Contracts.LayoutManager.Edge.Top, this);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Right, _scrollingButtonUp, 0, Contracts.LayoutManager.Edge.Right, this);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _scrollingButtonUp, 0, Contracts.LayoutManager.Edge.Left, this);

            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, _scrollingButtonDown, 0, Contracts.LayoutManager.Edge.Bottom, this);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Right, _scrollingButtonDown, 0, Contracts.LayoutManager.Edge.Right, this);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _scrollingButtonDown, 0, Contracts.LayoutManager.Edge.Left, this);

            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Top, _scrollBar, 0, Contracts.LayoutManager.Edge.Bottom, _scrollingButtonUp);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, _scrollBar, 0, Contracts.LayoutManager.Edge.Top, _scrollingButtonDown);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _scrollBar, 0, Contracts.LayoutManager.Edge.Left, this);

            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Top, _body, 0, Contracts.LayoutManager.Edge.Bottom, _scrollingButtonUp);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, _body, 0, Contracts.LayoutManager.Edge.Top, _scrollingButtonDown);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Right, _body, 0, Contracts.LayoutManager.Edge.Right, this);
            _springLayout.SetConstraint(Contracts.LayoutManager.Edge.Left, _body, 0, Contracts.LayoutManager.Edge.Right, _scrollBar);
        }

        /// <summary>
        /// If an animation is already running in the same direction, the new shift is added to its
        /// target rather than to the current offset, so quick wheel ticks accumulate. The target is
        /// clamped, and the animation always starts from the body's current offset, with a duration
        /// proportional to the distance.
        /// </summary>
        private void initializeScrollAnimation(int shift, int scrollStep)
        {
            int currentPosition = _body.TopOffset;

            if (!_valueChangeAnimation.IsFinished &&
                Math.Sign(_valueChangeAnimation.FinishValue - _valueChangeAnimation.CurrentValue) == Math.Sign(shift))
            {
                currentPosition = _valueChangeAnimation.FinishValue;
            }

            int finishPosition = adjustScrollLimit(currentPosition + shift);

            _valueChangeAnimation.Start(_body.TopOffset, finishPosition, calculateAnimationTime(_body.TopOffset, finishPosition, scrollStep));
            IsAnimationActive = !_valueChangeAnimation.IsFinished;
        }

        /// <summary>
        /// Restarts the animation at the current offset with zero duration and then stops it,
        /// leaving the body where the press ended.
        /// </summary>
        private void stopAnimation()
        {
            _valueChangeAnimation.Start(_body.TopOffset, _body.TopOffset, 0);
            _valueChangeAnimation.Stop();
        }

        private float calculateAnimationTime(int start, int finish, int scrollingStep)
        {
            // Example: a distance of 120 with a step of 30 gives 120 * 40 / 30 = 160 ms, so
            // scrolling speed stays the same whatever the distance.
            return Math.Abs(finish - start) * SCROLLING_ONE_STEP_IN_MILLISECONDS / scrollingStep;
        }

        /// <summary>
        /// Keeps the target between topOffsetMinValue and 0; anything above 0 becomes 0.
        /// </summary>
        private int adjustScrollLimit(int scrollLimit)
        {
            if ((scrollLimit) > 0)
            {
                return 0;
            }
            // When all rows fit, topOffsetMinValue is positive, so any value below it is clamped
            // to 0 rather than to that positive minimum.
            if (scrollLimit < topOffsetMinValue)
            {
                return Math.Min(topOffsetMinValue, 0);
            }
            return scrollLimit;
        }

        /// <summary>
        /// Capture is set on press and cleared on release of the same button.
        /// </summary>
        private void setScrollingButtonCapture(IWidget scrollButton, bool capture)
        {
            scrollButton.Capture = capture;
        }

		private void scrollingButtonUp_MouseDown(object sender, MouseEventArgs e)
		{
            // A shift of minus the current offset targets offset 0, the top of the list.
            initializeScrollAnimation(-_body.TopOffset, Style.ScrollingStep);
            setScrollingButtonCapture(_scrollingButtonUp, true);
		}

		private void scrollingButtonUp_MouseUp(object sender, MouseEventArgs e)
		{
            // Scrolling lasts only while the button is held, so releasing it stops the animation
            // wherever it has reached.
            stopAnimation();
            setScrollingButtonCapture(_scrollingButtonUp, false);
		}

		private void scrollingButtonDown_MouseDown(object sender, MouseEventArgs e)
		{
            // The shift targets topOffsetMinValue, the point where the last row meets the bottom
            // of the body.
            initializeScrollAnimation(topOffsetMinValue - _body.TopOffset, Style.ScrollingStep);
            setScrollingButtonCapture(_scrollingButtonDown, true);
		}

		private void scrollingButtonDown_MouseUp(object sender, MouseEventArgs e)
		{
            stopAnimation();
            setScrollingButtonCapture(_scrollingButtonDown, false);
		}

		/// <summary>
		/// A size change alters the valid offset range, so a running animation is stopped before
		/// the limits are recomputed.
		/// </summary>
		private void body_SizeChanged(object sender, EventArgs e)
		{
            stopAnimation();
            setScrollingButtonEnable();
		}

		private void body_MouseWheel(object sender, MouseEventArgs e)
		{
            // Only the sign of the wheel delta is used: each notch moves one
            // MouseWheelScrollingStep, and positive deltas raise the offset toward the top.
            // Passing the same step as the divisor makes each notch take one 40 ms step.
            initializeScrollAnimation((Math.Sign(e.Delta) * Style.MouseWheelScrollingStep), Style.MouseWheelScrollingStep);
		}

        private void onRowRemoving(int rowIndex)
        {
            CallHelper.Call(RowRemoving, this, rowIndex);
        }

        #endregion Private functions
    }
}
