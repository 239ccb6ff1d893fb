/*
 * Hosts a list of selectable items in a scroll panel that shows one row while collapsed and, when
 * expanded, is lifted onto an owner widget above other content. Expand moves the scroll panel out
 * of this widget's spring layout into the owner on the top layer and hooks global mouse-down and
 * key-down events. A click outside, Escape, selecting an item, hiding the widget or shrinking the
 * content collapses it again and re-embeds the scroll panel. Items can be reordered by dragging,
 * tracked through global mouse move and up events with an insert mark placed on the root pane.
 * After each scroll panel layout pass, column and row separator rectangles are recomputed and then
 * drawn once the scroll panel has been drawn.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;


namespace DRAREREX.Framework.UI.GraphicControls.RollupPanel
{
    public class RollupPanel : Widget.Widget, IRollupPanel
    {
        public const string DROPDOWN_BUTTON_SKIN_ID = "{CFE95448-FA0D-4CCF-9782-5E53AF51498B}";
        public const string INSERT_MARK_SKIN_ID = "{9353C426-D774-4A7B-AB17-68DDCF41EE0D}";

        /// <summary>
        /// Pixels left free between the bottom of the expanded list and the bottom of the root
        /// pane.
        /// </summary>
        private const int EXPANDED_BOTTOM_PADDING = 15;

        private readonly IToggleButton _dropDownButton;
        private readonly IScrollPanel _scrollPanel;
        private readonly SpringLayout _springLayout;
        /// <summary>
        /// Changing it through the State property always runs onStateChanged, even when the value
        /// does not change.
        /// </summary>
        private RollupPanelState _state;
        private readonly IGlobalEvents _globalEvents;
        private readonly IGraphicControlLayerFactory _layerFactory;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly IRollupPanelRenderer _renderer;
        /// <summary>
        /// Item most recently seen selected; the collapsed panel scrolls to keep it in view.
        /// </summary>
        private ISelectableItem _selectedItem;
        private IList<Rectangle> _cellsWithColumnSeparator;
        private IList<Rectangle> _cellsWithRowSeparator;
        /// <summary>
        /// Item being dragged; null whenever no drag is in progress, which is what the global mouse
        /// handlers test.
        /// </summary>
        private IGraphicControl _draggableThumbnail;
        private int _draggableThumbnailIndex;
        private IGraphicControl _insertMark;
        /// <summary>
        /// Gap position where the dragged item would be dropped, from 0 (before the first item) to
        /// Count (after the last); -1 means no valid target.
        /// </summary>
        private int _insertIndex;
        private readonly IResourceManager _resourceManager;
        /// <summary>
        /// Widget the scroll panel is moved into while expanded; kept so attachAndCollapse can take
        /// the panel back from it.
        /// </summary>
        private IWidget _owner;
        /// <summary>
        /// Cached by tryGetRootPane; the insert mark lives here.
        /// </summary>
        private IWidget _rootPane;
        /// <summary>
        /// Cached result of isDropDownButtonVisible that setScrollPanelConstraints uses to choose
        /// the right-edge anchor.
        /// </summary>
        private bool _isDropDownButtonVisible;
        private bool _isControlSeparatorDisplayed = true;



        public bool CanChangeOrder { get; set; } = true;



        /// <summary>
        /// Steps run in order: layout, global events, drop-down button, then the scroll panel,
        /// whose constraints need the button to exist. The final State assignment runs
        /// onStateChanged once, so visibility and background start out matching the collapsed
        /// state.
        /// </summary>
        public RollupPanel(string skinId, string scrollPanelSkinId, IUIControlsFactory controlsFactory,
            IRollupPanelRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _renderer = renderer;
            _layerFactory = controlsFactory.LayerFactory;
            _controlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));
            Layout = _springLayout = new SpringLayout();

            _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
            // Mouse up and move stay subscribed for the widget's whole lifetime to track drags;
            // mouse down and key down are only hooked while expanded.
            _globalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
            _resourceManager = DependencyInjector.ServiceLocator.GetInstance<IResourceManager>();
            _dropDownButton = controlsFactory.CreateSimpleToggleButton(DROPDOWN_BUTTON_SKIN_ID);
            _dropDownButton.AutoSize = true;
            // Starts hidden; updateDropDownButtonVisibility shows it once there is more than one
            // row or scrolling is enabled.
            _dropDownButton.IsVisible = false;
            _dropDownButton.Click += dropDownButton_Click;
            Controls.Add(_dropDownButton);

            _scrollPanel = controlsFactory.CreateScrollPanelWithBar(scrollPanelSkinId);
            _scrollPanel.CanShowScrollBar = false;
            _scrollPanel.ScrollEnableChanged += scrollPanel_ScrollEnableChanged;
            _scrollPanel.SkinApplied += scrollPanel_SkinApplied;
            _scrollPanel.LayoutValidated += scrollPanel_LayoutValidated;
            _scrollPanel.Drawn += scrollPanel_Drawn;
            _scrollPanel.Name = "RollupScrollPanel";
            Controls.Add(_scrollPanel);
            setScrollPanelConstraints();
            // Adding the scroll panel after the button would otherwise leave it drawn over the
            // button.
            Controls.BringToFront(_dropDownButton);

            State = RollupPanelState.Collapsed;
        }



        #region Destroy

        public override void Dispose()
        {
            base.Dispose();

            // Also detaches the expanded-only handlers, since the widget may be disposed while
            // still expanded.
            _globalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            unsubscribeFromGlobalEvents();
        }

        #endregion

        #region VisibilityChanged

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            //если панель была открыта, а потом её сделали скрытой, закрываем
            if (!IsVisible && State == RollupPanelState.Expanded)
            {
                Collapse();
            }
        }

        #endregion

        #region Expand/Collapse

        #region Вертикальный сепаратор

        public bool IsControlSeparatorDisplayed
        {
            get => _isControlSeparatorDisplayed;
            set
            {
                if (_isControlSeparatorDisplayed != value)
                {
                    _isControlSeparatorDisplayed = value;

                    // Repaints so scrollPanel_Drawn picks up the new setting.
                    _scrollPanel.Invalidate();
                }
            }
        }

        #endregion



        public event DataEventHandler<bool> PanelExpandedChanged;
        public event EventHandler<HandledButtonToggleEventArgs> DropDownClick;
        public event DataEventHandler<IGraphicControl> ItemOrderChanged;
        public event EventHandler DropDownButtonWidthChanged;
        public string ColumnSeparatorImage { get; set; }
        public string RowSeparatorImage { get; set; }

        public CompositeBackgroundImage ExpandedBackgroundImage { get; set; }

        public Padding DropDownButtonMargin { get; set; }

        protected RollupPanelState State
        {
            get => _state;
            set
            {
                _state = value;
                onStateChanged();
            }
        }

        public int Count => _scrollPanel.Count;

        /// <summary>
        /// Horizontal space taken by the button including its left and right margins, or 0 while it
        /// is hidden; e.g. width 20 with margins 3 and 3 gives 26.
        /// </summary>
        public int DropDownButtonWidth
        {
            get
            {
                if (!_dropDownButton.IsVisible)
                {
                    return 0;
                }

                return _dropDownButton.Width + DropDownButtonMargin.Horizontal;
            }
        }

        public Padding ScrollPanelPadding => _scrollPanel.Padding;



        public int IndexOf(ISelectableItem control)
        {
            return _scrollPanel.IndexOf(control);
        }

        public void Insert(int index, ISelectableItem control)
        {
            // Puts the item on the scroll panel's current layer so it draws together with the
            // other items.
            control.Layer = _scrollPanel.Layer;
            _scrollPanel.Insert(index, control);
            subscribeToItem(control);
        }

        public void AddRange(IList<ISelectableItem> controls)
        {
            _scrollPanel.AddRange(controls);
            foreach (var control in controls)
            {
                subscribeToItem(control);
            }
        }

        public void RemoveAll()
        {
            scrollUnsubscribeAll();
            _scrollPanel.RemoveAll();
        }

        public void RemoveAndDisposeAll()
        {
            scrollUnsubscribeAll();
            _scrollPanel.RemoveAndDisposeAll();
        }

        /// <summary>
        /// While expanded, the height is recalculated after the removal; if the content no longer
        /// needs more than the collapsed height (this widget's Height), the list collapses instead
        /// of shrinking.
        /// </summary>
        public void Remove(ISelectableItem control)
        {
            unsubscribeFromItem(control);
            _scrollPanel.Remove(control);
            if (State == RollupPanelState.Expanded)
            {
                var expectedHeight = calcExpandedHeight();
                if (expectedHeight != _scrollPanel.Height)
                {
                    if (expectedHeight > calcCollapsedHeight())
                    {
                        _scrollPanel.Size = new Size(_scrollPanel.Width, calcExpandedHeight());
                    }
                    else
                    {
                        Collapse();
                    }
                }
            }
        }

        public ISelectableItem GetControlAt(int index)
        {
            return (ISelectableItem)_scrollPanel.GetControlAt(index);
        }

        public IList<IGraphicControl> GetScrollableControls() => _scrollPanel.ScrollableControls;

        /// <summary>
        /// Pins the drop-down button to the top-right corner, inset by its margins, before the base
        /// applies the skin.
        /// </summary>
        protected override void OnSkinApplied()
        {
            _springLayout.SetConstraint(Edge.Right, _dropDownButton, -DropDownButtonMargin.Right, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Top, _dropDownButton, DropDownButtonMargin.Top, Edge.Top, this);
            base.OnSkinApplied();
        }

        /// <summary>
        /// Subscribers can set Handled to take over; otherwise the button's new toggle state
        /// decides whether to expand or collapse.
        /// </summary>
        private void dropDownButton_Click(object sender, EventArgs e)
        {
            var args = new HandledButtonToggleEventArgs(_dropDownButton.IsToggleOn);
            CallHelper.Call(this, DropDownClick, args);
            if (args.Handled)
            {
                return;
            }

            if (_dropDownButton.IsToggleOn)
            {
                Expand();
            }
            else
            {
                Collapse();
            }
        }

        private void subscribeToGlobalEvents()
        {
            _globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
            _globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;
        }

        private void unsubscribeFromGlobalEvents()
        {
            _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            _globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
        }

        /// <summary>
        /// Looks up the root pane once and reuses it; returns false when none can be found.
        /// </summary>
        private bool tryGetRootPane()
        {
            if (_rootPane == null)
            {
                _rootPane = GetRootPane();
            }

            return _rootPane != null;
        }

        /// <summary>
        /// Does nothing unless the scroll panel is actually taken back from the owner and is not
        /// already a child here. It then restores the spring constraints, button z-order, this
        /// widget's layer and a height equal to this widget's Height.
        /// </summary>
        private void attachAndCollapse()
        {
            if ((_owner == null) || !_owner.Controls.Remove(_scrollPanel)) return;

            if (Controls.Contains(_scrollPanel)) return;

            unsubscribeFromGlobalEvents();
            Controls.Add(_scrollPanel);
            setScrollPanelConstraints();
            Controls.BringToFront(_dropDownButton);
            _scrollPanel.Layer = Layer;
            _scrollPanel.Size = new Size(_scrollPanel.Width, Height);
        }

        /// <summary>
        /// Width is read before the panel leaves the spring layout, which had been sizing it. The
        /// location is converted into the owner's coordinates so the list appears where it was, and
        /// it moves to the top layer. Expand sets State only after this call, so
        /// scrollToSelectedItemIfCollapsed still sees the collapsed state here and scrolls. State
        /// becomes Expanded even when this returns early.
        /// </summary>
        private void detachAndExpand(IWidget owner)
        {
            _owner = owner ?? GetRootPane();
            var width = _scrollPanel.Width;
            if (_owner == null || !Controls.Remove(_scrollPanel))
                return;
            
            _springLayout.RemoveLayoutControl(_scrollPanel);
            _owner.Controls.Add(_scrollPanel);
            _owner.Controls.BringToFront(_scrollPanel);
            _scrollPanel.Location = ClientPointToAnsector(_scrollPanel.Location, _owner);
            _scrollPanel.Layer = _layerFactory.GetTopLayer();
            _scrollPanel.Size = new Size(width, calcExpandedHeight());
            scrollToSelectedItemIfCollapsed();
            subscribeToGlobalEvents();
        }

        public void Expand(IWidget owner = null)
        {
            detachAndExpand(owner);
            State = RollupPanelState.Expanded;
        }

        public void Collapse()
        {
            attachAndCollapse();
            State = RollupPanelState.Collapsed;
        }

        private void updateScrollPanelBackground()
        {
            _scrollPanel.CompositeBackgroundImage = isScrollPanelCollapsed ? null : ExpandedBackgroundImage;
        }

        /// <summary>
        /// Fits the whole table plus vertical padding, capped by the root pane height minus the
        /// bottom gap; e.g. root 600, table 300, padding 10 gives min(585, 310) = 310. Requires a
        /// root pane to be reachable.
        /// </summary>
        private int calcExpandedHeight()
        {
            return Math.Min(GetRootPane().Height - EXPANDED_BOTTOM_PADDING, _scrollPanel.GetTableSize().Height + _scrollPanel.Padding.Vertical);
        }


        private int calcCollapsedHeight()
        {
            return Height;
        }

        private bool isScrollPanelCollapsed => State == RollupPanelState.Collapsed;

        #endregion

        #region Desing/Size

        /// <summary>
        /// While expanded, the detached scroll panel is not driven by the spring layout, so it is
        /// placed by hand at this widget's origin in owner coordinates, with width reduced by the
        /// button. The layout is validated before the height is recalculated because the table size
        /// depends on the new width.
        /// </summary>
        protected override void OnSizeChanged()
        {
            if (!isScrollPanelCollapsed)
            {
                var scrollLocation = ClientPointToAnsector(Point.Empty, _owner);
                var scrollSize = new Size(Width - DropDownButtonWidth, _scrollPanel.Height);
                _scrollPanel.SetBounds(scrollLocation.X, scrollLocation.Y, scrollSize.Width, scrollSize.Height);
                _scrollPanel.ValidateLayout();

                _scrollPanel.Size = new Size(_scrollPanel.Width, calcExpandedHeight());

                _scrollPanel.ScrollToTop();
                updateDropDownButtonVisibility();
            }

            base.OnSizeChanged();
            scrollToSelectedItemIfCollapsed();
        }

        #endregion

        private void onItemOrderChanged()
        {
            ItemOrderChanged.Call(this, _draggableThumbnail);
        }
        
        private void scrollPanel_ScrollEnableChanged(object sender, EventArgs e)
        {
            updateDropDownButtonVisibility();
        }

        /// <summary>
        /// Old width is captured before the change so DropDownButtonWidthChanged fires only when
        /// the space the button takes changes. The toggle state is synced to the expanded state so
        /// the button reflects collapses caused elsewhere.
        /// </summary>
        private void updateDropDownButtonVisibility()
        {
            var oldWidth = DropDownButtonWidth;
            _isDropDownButtonVisible = isDropDownButtonVisible();
            _dropDownButton.IsVisible = _isDropDownButtonVisible;
            _dropDownButton.IsToggleOn = !isScrollPanelCollapsed;
            setScrollPanelConstraints();
            var newWidth = DropDownButtonWidth;
            if (oldWidth != newWidth)
            {
                CallHelper.Call(this, DropDownButtonWidthChanged);
            }
        }

        /// <summary>
        /// Rows are only counted when expanded; collapsed, rows stays 1, so only an enabled scroll
        /// can show the button. &amp;&amp; binds tighter than ||.
        /// </summary>
        private bool isDropDownButtonVisible()
        {
            var rows = 1;
            if (!isScrollPanelCollapsed)
            {
                _scrollPanel.GetTableDimensions(out var _, out rows);
            }

            return !isScrollPanelCollapsed && rows > 1 || _scrollPanel.IsScrollEnabled;
        }

        /// <summary>
        /// Old constraints are removed first so the right edge is bound to exactly one anchor: the
        /// button's left edge when the button is visible, otherwise this widget's right edge.
        /// </summary>
        private void setScrollPanelConstraints()
        {
            _springLayout.RemoveLayoutControl(_scrollPanel);
            if (_isDropDownButtonVisible)
            {
                _springLayout.SetConstraint(Edge.Right, _scrollPanel, 0, Edge.Left, _dropDownButton);
            }
            else
            {
                _springLayout.SetConstraint(Edge.Right, _scrollPanel, 0, Edge.Right, this);
            }

            _springLayout.SetConstraint(Edge.Left, _scrollPanel, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Top, _scrollPanel, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Bottom, _scrollPanel, 0, Edge.Bottom, this);
            InvalidateLayout();
        }

        #region global events

        /// <summary>
        /// The scroll panel's parent is the owner while expanded, so the root point is converted
        /// into the parent's coordinates to compare with Bounds. Clicks on the drop-down button are
        /// left to dropDownButton_Click.
        /// </summary>
        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            if (!_scrollPanel.Bounds.Contains(((IMouseSupport)_scrollPanel.Parent).RootPointToClient(e.Location)))
            {
                if (!_dropDownButton.Bounds.Contains(this.RootPointToClient(e.Location)))
                {
                    Collapse();
                }
            }
        }

        private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
        {
            if (e.Key.KeyCode == Keys.Escape)
            {
                Collapse();
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Background and scroll bar follow the state first, then button visibility, which reads
        /// State, and finally subscribers are told.
        /// </summary>
        private void onStateChanged()
        {
            updateScrollPanelBackground();
            var isPanelExpanded = State == RollupPanelState.Expanded;
            _scrollPanel.CanShowScrollBar = isPanelExpanded;
            updateDropDownButtonVisibility();
            onPanelIsExpandedChanged(isPanelExpanded);
        }

        private void onPanelIsExpandedChanged(bool isExpanded)
        {
            PanelExpandedChanged.Call(this, isExpanded);
        }

        private void scrollPanel_SkinApplied(object sender, EventArgs e)
        {
            // The widget can never be smaller than one item cell plus the scroll panel's padding.
            MinimumSize = _scrollPanel.ControlSize + _scrollPanel.Padding.Size;

            updateScrollPanelBackground();
        }

        private void subscribeToItem(ISelectableItem control)
        {
            // Null items are skipped without error.
            if (control == null) return;

            control.StateChanged += control_StateChanged;
            control.MouseDown += control_MouseDown;
            // Widens the scroll panel's cell to the widest item seen; the height is left
            // unchanged.
            control.SizeChanged += (o, e) =>
            {
                _scrollPanel.ControlSize = new Size(Math.Max(_scrollPanel.ControlSize.Width, control.Width),
                    _scrollPanel.ControlSize.Height);
            };

            // An item inserted already selected becomes the tracked selection at once.
            if (control.IsSelected)
            {
                selectItem(control);
            }
        }

        private void unsubscribeFromItem(ISelectableItem control)
        {
            if (control != null)
            {
                control.StateChanged -= control_StateChanged;
                control.MouseDown -= control_MouseDown;
            }
        }

        private void control_StateChanged(object sender, EventArgs e)
        {
            selectItem((ISelectableItem)sender);
        }

        /// <summary>
        /// Starts a drag: the insert index is reset to -1, so releasing without a valid move leaves
        /// the order unchanged. The starting index is stored for checkMoveDistance, and the insert
        /// mark is attached hidden.
        /// </summary>
        private void control_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            if (!CanChangeOrder)
            {
                return;
            }

            this.SetCursor(_resourceManager.Cursors.DragHand);
            _insertIndex = -1;
            _draggableThumbnail = sender as IGraphicControl;
            _draggableThumbnailIndex = _scrollPanel.IndexOf(_draggableThumbnail);

            attachInsertMark();
        }

        /// <summary>
        /// Ends a drag. The item moves only when the last mouse move left an index that passes the
        /// inclusive 0..Count range check. The insert mark is removed and the dragged item cleared
        /// in either case.
        /// </summary>
        private void globalEvents_GlobalMouseUp(object sender, GlobalMouseEventArgs e)
        {
            if (_draggableThumbnail == null || !CanChangeOrder) return;

            this.SetCursor(Cursors.Default);
            if (_insertIndex.ArgumentInRangeInclusive(0, _scrollPanel.Count))
            {
                _scrollPanel.Move(_insertIndex, _draggableThumbnail);
                onItemOrderChanged();
            }

            _rootPane.Controls.Remove(_insertMark);
            _draggableThumbnail = null;
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            // With no drag, only the hover cursor is updated: a hand when the control under the
            // mouse sits inside a container whose parent is the scroll panel, otherwise the
            // default.
            if (_draggableThumbnail == null)
            {
                if (CanChangeOrder)
                {
                    var item = e.ControlWithMouse as IGraphicControl;
                    var parent = item?.Parent;
                    if ((parent != null) && (parent.Parent != null))
                    {
                        var cursor = (parent.Parent != _scrollPanel) ? Cursors.Default : _resourceManager.Cursors.Hand;
                        this.SetCursor(cursor);
                    }
                }

                return;
            }

            // Reset on every move so that leaving the scroll panel, or hovering a no-op position,
            // cancels the drop target.
            _insertIndex = -1;

            if (_scrollPanel.ClientRectangle.Contains(_scrollPanel.RootPointToClient(e.Location)))
            {
                _insertIndex = getTargetIndex(e.Location);
                Log.Debug($"globalEvents_GlobalMouseMove - index<{_insertIndex}>");
                if (_insertIndex.ArgumentInRangeInclusive(0, _scrollPanel.Count) &&
                    checkMoveDistance(_draggableThumbnailIndex, _insertIndex))
                {
                    this.SetCursor(Cursors.Hand);
                    updateInsertMark();
                    setInsertMarkPosition(_insertIndex, e.Location);
                    return;
                }
            }

            this.SetCursor(_resourceManager.Cursors.DragHand);
            _insertMark.IsVisible = false;
        }

        /// <summary>
        /// Over an item, the gap before it is chosen, or the gap after it when the mouse is on its
        /// right half; e.g. item 3 of width 80 with the mouse at x 50 gives 4. Between items, it is
        /// the gap after the last item in the mouse's row, and 0 if no row matches.
        /// </summary>
        private int getTargetIndex(Point mouseLocation)
        {
            var control = _scrollPanel.GetControlBy(mouseLocation);
            if (control != null)
            {
                int index = _scrollPanel.IndexOf(control);
                if (control.RootPointToClient(mouseLocation).X > control.Width / 2)
                {
                    index++;
                }

                return index;
            }

            var mousePoint = _scrollPanel.RootPointToClient(mouseLocation);
            return getIndexLastThumbnailInRow(mousePoint) + 1;
        }

        /// <summary>
        /// Gap positions startIndex and startIndex + 1 both sit next to the dragged item and would
        /// not change the order. Starting at 2, targets 2 and 3 are rejected while 4 and 1 are
        /// accepted.
        /// </summary>
        private bool checkMoveDistance(int startIndex, int endIndex)
        {
            if (endIndex > startIndex)
            {
                return endIndex - startIndex > 1;
            }

            if (startIndex > endIndex)
            {
                return (startIndex - endIndex) > 0;
            }

            return false;
        }

        /// <summary>
        /// The mark is centred on the left edge of the item at the gap, or on the right edge of the
        /// last item when the gap is Count. The mouse row is its y divided by the cell height (e.g.
        /// 95 / 40 = row 2). If the item lies on a later row than the mouse, the gap is taken as
        /// the end of the previous row, and the mark moves to the right edge of the item before it.
        /// </summary>
        private void setInsertMarkPosition(int index, Point mouseLocation)
        {
            var control = _scrollPanel.GetControlAt(index == _scrollPanel.Count ? index - 1 : index);
            if (control != null)
            {
                var controlRootLocation = control.Parent.ClientPointToRoot(control.Location);
                int resultX = controlRootLocation.X - _insertMark.Width/2;
                if (index == _scrollPanel.Count)
                {
                    resultX += control.Width;
                }
                var controlMouseLocation = control.Parent.RootPointToClient(mouseLocation);
                int y = controlMouseLocation.Y/_scrollPanel.ControlSize.Height;
                TableCell cell = _scrollPanel.GetCell(control);
                if (cell.Row > y)
                {
                    control = _scrollPanel.GetControlAt(index-1);
                    controlRootLocation = _scrollPanel.ClientPointToRoot(control.Location);
                    resultX = controlRootLocation.X + control.Width - _insertMark.Width/2;
                }

                _insertMark.Location = new Point(resultX, controlRootLocation.Y);
            }
        }

        /// <summary>
        /// The mark is created once, sized when its skin is applied, and added hidden to the root
        /// pane so it can be drawn above the expanded list.
        /// </summary>
        private void attachInsertMark()
        {
            if (!tryGetRootPane())
            {
                return;
            }

            if (_insertMark == null)
            {
                _insertMark = _controlsFactory.CreateGraphicControl(INSERT_MARK_SKIN_ID);
                _insertMark.SkinApplied += insertMark_SkinApplied;
            }

            if (!_rootPane.Controls.Contains(_insertMark))
            {
                _insertMark.IsVisible = false;
                _rootPane.Controls.Add(_insertMark);
            }
        }

        private void updateInsertMark()
        {
            _insertMark.Parent.Controls.BringToFront(_insertMark);
            // Uses the scroll panel's layer, which is the top layer while expanded, so the mark is
            // not hidden beneath the list.
            _insertMark.Layer = _scrollPanel.Layer;
            _insertMark.IsVisible = true;
        }

        /// <summary>
        /// Runs once: the handler detaches itself. Height is the cell height less vertical padding
        /// and 1 pixel; e.g. 60 with padding 4 and 4 gives 51.
        /// </summary>
        private void insertMark_SkinApplied(object sender, EventArgs e)
        {
            _insertMark.SkinApplied -= insertMark_SkinApplied;
            var insertMarkSize = ResourceManager.GetResourceSize(_insertMark.BackgroundImage);
            _insertMark.Size = new Size(insertMarkSize.Width,
                _scrollPanel.ControlSize.Height - _scrollPanel.Padding.Vertical - 1);
        }

        /// <summary>
        /// Scans all items and keeps the last one whose vertical span contains the mouse y, so the
        /// result is the rightmost item in that row; -1 if none matches.
        /// </summary>
        private int getIndexLastThumbnailInRow(Point mousePoint)
        {
            int index = -1;
            for (int i = 0; i < _scrollPanel.Count; i++)
            {
                var control = _scrollPanel.GetControlAt(i);
                var controlParent = control.Parent;
                var controlLocationPoint = controlParent.ClientPointToParent(control.Location);
                if (controlLocationPoint.Y <= mousePoint.Y &&
                    controlLocationPoint.Y + control.Height >= mousePoint.Y)
                {
                    index = i;
                }
            }

            return index;
        }

        /// <summary>
        /// Re-reporting the tracked item only clears it once it is no longer selected. A different
        /// item counts only once it is selected. It is then tracked, the list collapses, and the
        /// collapsed view scrolls to it.
        /// </summary>
        private void selectItem(ISelectableItem item)
        {
            if (_selectedItem == item)
            {
                if (_selectedItem != null && !item.IsSelected)
                {
                    _selectedItem = null;
                }

                return;
            }

            if (!item.IsSelected)
            {
                return;
            }

            _selectedItem = item;
            if (!isScrollPanelCollapsed)
            {
                Collapse();
            }

            scrollToSelectedItemIfCollapsed();
        }

        private void scrollToSelectedItemIfCollapsed()
        {
            if (!isScrollPanelCollapsed || _selectedItem == null)
            {
                return;
            }

            _scrollPanel.ScrollToElement(_selectedItem);
        }
        
        /// <summary>
        /// The wheel jumps straight to the top (positive delta) or the bottom (zero or negative
        /// delta) rather than scrolling by steps.
        /// </summary>
        public override void ProcessMouseWheel(ChainedMouseEventArgs e)
        {
            base.ProcessMouseWheel(e);
            if (e.Delta > 0)
            {
                _scrollPanel.ScrollToTop();
            }
            else
            {
                _scrollPanel.ScrollToBottom();
            }
            
        }

        private void scrollPanel_LayoutValidated(object sender, EventArgs e)
        {
            updateCellsWithSeparator();
        }

        private void scrollPanel_Drawn(object sender, EventArgs e)
        {
            if (IsControlSeparatorDisplayed)
            {
                // Row separators are also drawn only when a column separator image is set.
                if (!string.IsNullOrEmpty(ColumnSeparatorImage))
                {
                    _renderer.DrawColumnSeparators(ColumnSeparatorImage, _cellsWithColumnSeparator);
                    _renderer.DrawRowSeparators(RowSeparatorImage, _scrollPanel.Bounds, _cellsWithRowSeparator);
                }
            }
        }

        /// <summary>
        /// Active cells are those of selected, hovered or pressed items plus the cell to the right
        /// of each, so no column separator is drawn next to an active item. Column separators go to
        /// the remaining items that are not in column 0. Row separators go to each item whose table
        /// row differs from the previous entry; rows 0,0,0,1,1,1,2 give indexes 3 and 6. Returns
        /// early when separators are off, leaving the lists as they were.
        /// </summary>
        private void updateCellsWithSeparator()
        {
            if (!IsControlSeparatorDisplayed)
            {
                return;
            }

            var items = _scrollPanel.ScrollableControls.Cast<ISelectableItem>().ToList();
            var cellsWithItems = items.Where(control => control.IsSelected || control.IsHovered || control.IsPressed);
            var activeCells = cellsWithItems.Select(_scrollPanel.GetCell).ToList();
            activeCells = activeCells.Union(activeCells.Select(cell => new TableCell(cell.Column + 1, cell.Row)))
                .ToList();

            var table = _scrollPanel.GetTable();
            _cellsWithColumnSeparator = items.Where(control =>
                    !activeCells.Contains(table.Single(item => item.Control == control).Cell) &&
                    table.Single(item => item.Control == control).Cell.Column > 0)
                .Select(getCellBound)
                .ToList();

            var rowSeparators = new List<int>();
            for (int i = 1; i < items.Count; i++)
            {
                if (table.ElementAt(i).Cell.Row != table.ElementAt(i - 1).Cell.Row)
                {
                    rowSeparators.Add(i);
                }
            }

            _cellsWithRowSeparator = items.Where((_, index) => rowSeparators.Contains(index)).Select(getCellBound)
                .ToList();
        }

        private Rectangle getCellBound(ISelectableItem item)
        {
            // The item's rectangle, with its location converted from its container's coordinates
            // into those of that container's parent.
            return new Rectangle(((IMouseSupport)item.Parent).ClientPointToParent(item.Location), item.Size);
        }
        
        /// <summary>
        /// Detaches item handlers before the items leave the scroll panel; items that are not
        /// ISelectableItem are skipped.
        /// </summary>
        private void scrollUnsubscribeAll()
        {
            _scrollPanel.ScrollableControls.ForEach(control =>
            {
                if (control is ISelectableItem item)
                {
                    unsubscribeFromItem(item);
                }
            });
        }

        #endregion
    }
}
