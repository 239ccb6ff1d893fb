using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using ButtonState = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ButtonState;

namespace DRAREREX.Framework.UI.GraphicControls.MapToolbar
{
    /// <summary>
    /// Strategy for repositioning tab in <see cref="MapTabPanel"/>
    /// </summary>
    public class MapTabPanelRepositionStrategy : IMapTabPanelRepositionStrategy
    {
        #region Constants
        /// <summary>
        /// A cursor more than this many pixels above the panel's top edge cancels the drag.
        /// </summary>
        private const int TAB_PANEL_Y_DRAG_BORDER = 20;
        /// <summary>
        /// Minimum overshoot past either panel edge before auto-scrolling starts, so a tab resting
        /// against an edge does not scroll the strip.
        /// </summary>
        private const int MOUSE_OFFSET_FOR_START_SCROLLING = 10;
        #endregion Constants

        #region Events
        /// <summary>
        /// Occurs when <see cref="IsStarted"/> has changed.
        /// </summary>
        public event EventHandler IsStartChanged;
        #endregion Events

        #region Fields
        private readonly IMapTabPanel _tabPanel;
        private readonly IGlobalEvents _globalEvents;
        private readonly Size _dragSize;

        /// <summary>
        /// Holds widths of all tabs that has been added to <see cref="IMapTabPanel"/> when strategy was started after
        /// <see cref="StartRepositionFor"/> has been called.
        /// </summary>
        private IList<int> _tabsWidth;

        /// <summary>
        /// Holds <see cref="IMapTab"/> that has been dragged by mouse.
        /// When null, strategy is stopped.
        /// </summary>
        private IMapTab _draggableTab;

        private Point _startMouseDown;
        private int _xMouseOffset;
        private bool _isStarted;

        /// <summary>
        /// Determines if <see cref="IMapTabPanel"/> should be scrolled. 0 = no scrolling; 1 = scroll right;
        /// -1 scroll left.
        /// </summary>
        private int _scrollDirection;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets whether strategy is started.
        /// Read-only. Setter is used privately.
        /// </summary>
        public bool IsStarted
        {
            get { return _isStarted; }
            private set
            {
                if (_isStarted == value)
                {
                    return;
                }

                _isStarted = value;
                // Widths are snapshotted on every start and stop, so they reflect the tab order at
                // that moment; from then on moveTabWidth keeps this list in the same order as the
                // panel's tabs.
                _tabsWidth = new List<int>(_tabPanel.Tabs.Select(tab => tab.PreferredSize.Width));
                onStartChanged();
            }
        }

        /// <summary>
        /// Determines whether the tab's order was changed during dragging
        /// </summary>
        public bool TabsOrderChanged { get; private set; } 
        #endregion

        #region ctor
        /// <summary>
        /// Initializes new instance of <see cref="MapTabPanelRepositionStrategy"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">tabPanel is null.</exception>
        public MapTabPanelRepositionStrategy(IMapTabPanel tabPanel)
        {
            // Throws ArgumentNullException when tabPanel is null.
            _tabPanel = Guard.ArgumentNotNull(tabPanel, "tabPanel");
            // The system drag rectangle sets the movement threshold before a press becomes a drag.
            _dragSize = SystemInformation.DragSize;
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Starts map tab drag strategy.
        /// </summary>
        /// <param name="mouseDownPoint">Mouse point given in <see cref="IMapTabPanel"/>.</param>
        /// <exception cref="ArgumentNullException">draggableTab is null.</exception>
        public void StartRepositionFor(IMapTab draggableTab, Point mouseDownPoint)
        {
            // already dragging
            if (_draggableTab != null)
            {
                return;
            }

            TabsOrderChanged = false;
            _draggableTab = Guard.ArgumentNotNull(draggableTab, "draggableTab");

            // The press point is given relative to the tab; converting through root coordinates
            // expresses it in panel coordinates so it compares with later global mouse moves.
            var globalPoint = _draggableTab.ClientPointToRoot(mouseDownPoint);
            _startMouseDown = _tabPanel.RootPointToClient(globalPoint);

            // remember default x - later used to compute tab location
            _xMouseOffset = mouseDownPoint.X;

            // subscribe to mouse events
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
            // Both subscriptions are removed in Stop; calling Start again while a drag is active
            // returns early, so handlers are never attached twice.
            _tabPanel.ScrollCompleted += tabPanel_ScrollCompleted;
        }

        /// <summary>
        /// Stops map tab drag strategy.
        /// </summary>
        public void Stop()
        {
            // Stop may be called when no drag was started; removing a handler that was never added
            // has no effect.
            _tabPanel.ScrollCompleted -= tabPanel_ScrollCompleted;
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            _draggableTab = null;
            // Setting this to false after clearing the tab raises IsStartChanged only if the drag
            // had actually begun moving.
            IsStarted = false;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Mouse messages wont processed until mouse is moved, practically without user even notice it,
        /// after half width of a drag rectangle.
        /// </summary>
        private bool mouseDistanceMet(Point currentMouseLocation, Point mouseDownLocation)
        {
            // Only horizontal travel counts, and it is compared with half the drag width: with a
            // 4-pixel-wide drag size, a 2-pixel move starts the drag.
            return Math.Abs(currentMouseLocation.X - mouseDownLocation.X) * 2 >= _dragSize.Width;
        }

        /// <summary>
        /// Keeps the width list in the same order as MoveTab leaves the panel's tabs, so index i
        /// still gives the width of tab i.
        /// </summary>
        private void moveTabWidth(int oldIndex, int newIndex)
        {
            var widthForMovedTab = _tabsWidth[oldIndex];
            _tabsWidth.RemoveAt(oldIndex);
            _tabsWidth.Insert(newIndex, widthForMovedTab);
        }

        /// <summary>
        /// Returns index that is most overlapping with dragged tab based on given horizontal position.
        /// If newXPosition is less than 0 index "0" is returned. If newXPosition + width of the dragged tab 
        /// is bigger then the width of MapTabPanel last index is returned.
        /// </summary>
        /// <param name="offset">Ref parameter.
        /// Holds offset - the point including all the tab widths up to the returning index.
        /// </param>
        private int getOverlappedTabIndex(int newXPosition, ref int offset)
        {
            // Positions left of the panel map to the first tab and leave offset unchanged.
            if (newXPosition < 0)
            {
                return 0;
            }

            // Past the right edge the last visible index is returned and offset is not advanced,
            // so the caller's offset is still the first tab offset.
            if (newXPosition + _draggableTab.PreferredSize.Width > _tabPanel.Width)
            {
                return _tabPanel.GetVisibleIndexes().Last();
            }
            // If no width range contains the position, the last index is returned with offset at
            // the left edge of the last tab.
            int i;
            for (i = 0; i < _tabsWidth.Count; i++)
            {
                if (newXPosition >= offset && newXPosition < offset + _tabsWidth[i])
                {
                    break;
                }
                offset += _tabsWidth[i];
            }

            if (i == _tabsWidth.Count && i > 0)
            {
                i--;
                offset -= _tabsWidth[i];
            }

            return i;
        }

        private void updateEmptyTab(int newXPosition)
        {
            if (!IsStarted)
            {
                return;
            }

            // Receives the left edge of the overlapped tab after the call.
            var startOffset = _tabPanel.FirstTabOffset;
            var overlappedTabIndex = getOverlappedTabIndex(newXPosition, ref startOffset);
            var draggableTabIndex = _tabPanel.Tabs.IndexOf(_draggableTab);
            var newDraggableTabIndex = draggableTabIndex;

            // Moves into the overlapped slot only while the dragged tab's left edge is within the
            // first half of that tab, e.g. offset 100 and width 80 move it at x <= 140.
            if (draggableTabIndex != overlappedTabIndex && newXPosition <= startOffset + _tabsWidth[overlappedTabIndex] / 2)
            {
                newDraggableTabIndex = overlappedTabIndex;
            }
            else
            {
                // when I am over tab #overlappedTabIndex and I am passing tab by more than half space of the width
                // of the next (overlappedTabIndex + 1) tab I no longer wanted to replace with overlapped tab
                // so I do not want to be moved back to overlappedTabIndex. I want to be moved to overlappedTabIndex + 1.
                // re-execute formula
                startOffset += _tabsWidth[overlappedTabIndex++];

                // Beyond the last tab the dragged tab goes to the end.
                if (overlappedTabIndex >= _tabsWidth.Count)
                {
                    newDraggableTabIndex = _tabsWidth.Count - 1;   
                }
                else if (newXPosition + _tabsWidth[draggableTabIndex] > startOffset + _tabsWidth[overlappedTabIndex]/2)
                {
                    newDraggableTabIndex = overlappedTabIndex;
                }
            }

            if (newDraggableTabIndex == draggableTabIndex)
            {
                return;
            }

            // Panel order and cached widths are moved together so later overlap calculations
            // remain consistent.
            _tabPanel.MoveTab(newDraggableTabIndex, _draggableTab);
            moveTabWidth(draggableTabIndex, newDraggableTabIndex);
            TabsOrderChanged = true;
        }

        private void updateScrolling(int newXPosition)
        {
            var newRightPosition = newXPosition + _draggableTab.PreferredSize.Width;
            _draggableTab.Location = new Point(newXPosition, _draggableTab.Location.Y);
            // Scrolling starts only after the tab passes an edge by at least
            // MOUSE_OFFSET_FOR_START_SCROLLING, e.g. x of -10 or less on the left.
            if (((newXPosition <= 0 && Math.Abs(newXPosition) >= MOUSE_OFFSET_FOR_START_SCROLLING) ||
                 (newRightPosition >= _tabPanel.Width && Math.Abs(newRightPosition - _tabPanel.Width) >= MOUSE_OFFSET_FOR_START_SCROLLING)))
            {
                // start only when not already scrolling
                if (_scrollDirection == 0)
                {
                    // Dragging past the left edge gives direction 1 and past the right edge -1;
                    // the sign is passed straight to ScrollTabs.
                    _scrollDirection = newXPosition <= 0 ? 1 : -1;
                    // Later steps are driven by ScrollCompleted, which calls scrollTabs again
                    // while the direction is non-zero.
                    scrollTabs();
                }
            }
            else
            {
                // Moving back inside the margin clears the direction, which ends the
                // ScrollCompleted loop.
                _scrollDirection = 0;
            }
        }

        private void scrollTabs()
        {
            if (_scrollDirection == 0)
            {
                return;
            }

            // scroll must me synchronous because of rapid changing of indexes during scrolling
            if (!_tabPanel.ScrollTabs(_scrollDirection > 0 ? 1 : -1))
            {
                // A false result from ScrollTabs ends the repeated scrolling.
                _scrollDirection = 0;
            }
        }

        private void onStartChanged()
        {
            CallHelper.Call(IsStartChanged, this);
        }
        #endregion

        #region mouse events
        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            // Global mouse positions are in root coordinates; the result is panel-relative.
            var rootMouse = _tabPanel.RootPointToClient(e.Location);
            if (!IsStarted)
            {
                if (!mouseDistanceMet(rootMouse, _startMouseDown))
                {
                    return;
                }

                IsStarted = true;
                // Clears hover so the dragged tab is not drawn as hovered while it follows the
                // cursor.
                _draggableTab.State &= ~ButtonState.HoverBit;
            }

            // Only dragging above the panel cancels; moving below it does not.
            if (rootMouse.Y < -1*TAB_PANEL_Y_DRAG_BORDER)
            {
                _tabPanel.CancelDrag();
                return;
            }

            // Keeps the point that was grabbed under the cursor: the tab's left edge is the cursor
            // x minus the original press x inside the tab.
            var newRequestedXPosition = rootMouse.X - _xMouseOffset;
            _draggableTab.Location = new Point(newRequestedXPosition, _draggableTab.Location.Y);

            // With one tab there is nothing to reorder or scroll, but the tab still follows the
            // mouse.
            if (_tabPanel.Tabs.Count == 1)
            {
                return;
            }

            updateScrolling(newRequestedXPosition);
            updateEmptyTab(newRequestedXPosition);
        }
        #endregion

        #region TabPanel events
        private void tabPanel_ScrollCompleted(object sender, EventArgs e)
        {
            scrollTabs();
            // After a scroll step, reorder based on the tab's current position, since tabs moved
            // underneath it without a mouse move.
            updateEmptyTab(_draggableTab.Location.X);
        }
        #endregion
    }
}
