/*
 * Shows a horizontally scrolling strip of map tabs laid out by a SpringLayout: the first tab is
 * pinned to the panel's left edge plus a scroll offset, and each later tab to the previous tab's
 * right edge plus its own gap spring. Wheel input and selection changes animate the scroll offset.
 * Edit-mode dragging takes the dragged tab out of the chain, keeps a gap open where it belongs,
 * animates that gap to a new index on MoveTab, and finally slides the tab into place. All three
 * animations are advanced once per frame from ProcessPrepareScene, and IsAnimationActive is
 * cleared only when the last running one ends. Clicks, deletions and finished reorders are raised
 * as events rather than applied here.
 */
namespace DRAREREX.Framework.UI.GraphicControls.MapToolbar
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Windows.Forms;

    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.UI.Layouts.Springs;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.UI.GraphicControls.Widget;

    public class MapTabPanel : Widget, IMapTabPanel
    {
        /// <summary>
        /// Durations handed to the three value animations: scrolling the strip, moving the drag gap
        /// to a new index, and sliding the dropped tab into its slot.
        /// </summary>
        private const int CHANGE_FIRST_VISIBLE_TAB_ANIMATION_TIME = 150;
        private const int REPOSITION_ANIMATION_TIME = 250;
        private const int FINISH_REPOSITION_ANIMATION_TIME = 50;

        /// <summary>
        /// Scroll offset of the whole strip, added to the first tab's left edge; values set through
        /// setFirstVisibleTabOffset are clamped to between min(Width - AllTabsPreferredWidth, 0)
        /// and 0.
        /// </summary>
        private readonly ConstantSpring _firstTabOffset;
        /// <summary>
        /// One gap spring per tab, kept index-aligned with Tabs by Add and Remove; all are 0 except
        /// while a drag keeps a gap open.
        /// </summary>
        private readonly IList<ConstantSpring> _tabSprings;
        private readonly IMapTabPanelRepositionStrategy _repositionStrategy;

        /// <summary>
        /// Pending scroll in whole tabs; the sign gives the direction, with positive revealing tabs
        /// on the left and negative revealing tabs on the right.
        /// </summary>
        private int _scrollCount;
        private Guid _selectedMapId;
        /// <summary>
        /// Position in Tabs of the tab being dragged; set to -1 once the finishing slide ends.
        /// </summary>
        private int _draggableTabIndex;
        /// <summary>
        /// Set when a selection change starts a scroll, so that ending a drag does not cancel that
        /// scroll; cleared only when the scroll animation finishes.
        /// </summary>
        private bool _selectedTabChanging;
        private bool _tabsOrderWasChanged;
        private bool _isMouseScrollEnabled;
        private ValueChangeAnimationInt _showSelectedTabAnimation;
        private ValueChangeAnimationInt _finishRepositionAnimation;
        private ValueChangeAnimationInt _repositionAnimation;
        /// <summary>
        /// Where the last press on a tab happened; Point.Empty means no press, so a press exactly
        /// at (0,0) cannot start a drag.
        /// </summary>
        private Point _mouseDown;

        public IList<IMapTab> Tabs { get; private set; }

        public int AllTabsPreferredWidth
        {
            // Sum of all tabs' preferred widths, ignoring gap springs; 0 when there are no tabs.
            get { return this.Tabs.Sum(tab => tab.PreferredSize.Width); }
        }

        public Guid SelectedMapId
        {
            get { return this._selectedMapId; }
            set
            {
                // A running scroll is stopped first, so the new target is measured from where the
                // strip currently stands.
                this.stopChangeFirstVisibleTabAnimation();
                this._selectedMapId = value;

                // Any tab still flagged as selected is cleared before the new one is looked up; an
                // id with no matching tab leaves no tab selected.
                IMapTab selectedTab = this.Tabs.FirstOrDefault(tab => tab.IsSelected);

                if (selectedTab != null)
                {
                    selectedTab.IsSelected = false;
                }

                selectedTab = this.Tabs.FirstOrDefault(tab => tab.MapId == this._selectedMapId);

                if (selectedTab != null)
                {
                    // Marks that this selection may start a scroll, so stopDragging leaves that
                    // scroll running.
                    this._selectedTabChanging = true;
                    selectedTab.IsSelected = true;
                    this.ensureSelectedTabVisible(selectedTab);
                }

                this.InvalidateLayout();
            }
        }

        public int FirstTabOffset
        {
            // Current scroll offset, 0 or negative when set through the clamping path; the first
            // tab's X is this value plus its spring.
            get { return this._firstTabOffset.GetPreferredValue(); }
        }

        public event DataEventHandler<Guid> MapSelectionRequested;
        public event DataEventHandler<Guid> MapDeletionRequested;
        public event EventHandler TabsOrderChanged;
        public event EventHandler ScrollCompleted;

        public MapTabPanel(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(renderer, layerFactory)
        {
            this._repositionStrategy = new MapTabPanelRepositionStrategy(this);
            this._repositionStrategy.IsStartChanged += this.repositionStrategy_IsStartChanged;

            this.Tabs = new List<IMapTab>();
            this._tabSprings = new List<ConstantSpring>();
            this._firstTabOffset = new ConstantSpring(0);
            this._selectedMapId = Guid.Empty;
        }

        /// <summary>
        /// The tab must belong to the panel; its spring is removed by its index before the tab
        /// leaves Tabs, because IndexOf gives -1 afterwards and RemoveAt(-1) throws.
        /// </summary>
        public void Remove(IMapTab mapTab)
        {
            this.unsubsribeFromTab(mapTab);
            this._tabSprings.RemoveAt(this.Tabs.IndexOf(mapTab));
            this.Tabs.Remove(mapTab);
            this.Controls.Remove(mapTab);
        }

        /// <summary>
        /// Each new tab gets a zero spring at the same index, then constraints are rebuilt and
        /// layout runs so it appears at once.
        /// </summary>
        public void Add(IMapTab mapTab)
        {
            this.subscribeToTab(mapTab);
            this.Tabs.Add(mapTab);
            this._tabSprings.Add(new ConstantSpring(0));
            this.Controls.Add(mapTab);
            this.SetLayoutConstraints();
            this.PerformLayout();
        }

        public void SetLayoutConstraints()
        {
            // Requires the widget's Layout to be a SpringLayout; the cast throws otherwise. Old
            // constraints are discarded because the chain is rebuilt from scratch.
            SpringLayout springLayout = (SpringLayout)this.Layout;
            springLayout.DiscardConstraints();

            if (this.Tabs.Count == 0)
            {
                // With no tabs the method returns early, so _isMouseScrollEnabled keeps its
                // previous value.
                return;
            }

            int allTabsWidth = 0;
            IMapTab prevTab = null;

            for (int i = 0; i < this.Tabs.Count; i++)
            {
                // The dragged tab's width is still counted, so mouse scrolling reflects the full
                // strip even mid-drag.
                allTabsWidth += this.Tabs[i].PreferredSize.Width;

                int springIndex = i;

                // While dragging or sliding the dropped tab, that tab is left unconstrained and
                // moved by hand. Each later tab uses the spring one index lower, so
                // spring[_draggableTabIndex] becomes the gap in front of the tab after it.
                // Example: dragging index 1 of 4, tab 2 uses spring 1 and tab 3 uses spring 2.
                if (this._repositionStrategy.IsStarted || this._finishRepositionAnimation != null)
                {
                    if (i == this._draggableTabIndex)
                    {
                        continue;
                    }

                    if (i > this._draggableTabIndex)
                    {
                        springIndex = i - 1;
                    }
                }

                this.setTabConstraints(springLayout, this.Tabs[i], prevTab, this._tabSprings[springIndex]);
                prevTab = this.Tabs[i];
            }

            // Wheel scrolling is enabled only when the tabs are wider than the panel.
            this._isMouseScrollEnabled = allTabsWidth > this.Width;
        }

        /// <summary>
        /// Lazy sequence: visibility is evaluated from current tab locations each time it is
        /// enumerated.
        /// </summary>
        public IEnumerable<int> GetVisibleIndexes()
        {
            for (int i = 0; i < this.Tabs.Count; i++)
            {
                if (this.isTabVisible(this.Tabs[i]))
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// Only raises MapSelectionRequested; the tab becomes selected when a handler sets
        /// SelectedMapId.
        /// </summary>
        public void TryToSelectMap(Guid mapId)
        {
            this.onMapSelectionRequested(mapId);
        }

        public bool ScrollTabs(int delta)
        {
            // While scrolling is possible, wheel steps in the same run add up, e.g. two notches
            // give _scrollCount 2; hitting either end resets the count to 0.
            bool result = this.isScrollAvailable(delta);

            this._scrollCount = result ? this._scrollCount + delta : 0;

            this.scrollTabs();

            return result;
        }

        public void MoveTab(int newIndex, IMapTab mapTab)
        {
            // The target index is clamped to 0..Count-1, so out-of-range drops land at the nearest
            // end.
            newIndex = MathHelper.FitToInterval(newIndex, 0, this.Tabs.Count - 1);

            this.Tabs.Remove(mapTab);
            this.Tabs.Insert(newIndex, mapTab);
            // Springs are not reordered with the tab; the reposition animation moves the gap from
            // its old spring to the one at the new index.
            this._draggableTabIndex = this.Tabs.IndexOf(mapTab);

            this.startRepositionAnimation();
        }

        public void CancelDrag()
        {
            if (this._repositionStrategy.IsStarted)
            {
                this.stopDragging(this.Tabs[this._draggableTabIndex]);
            }
        }

        public override void SetBounds(int x, int y, int width, int height)
        {
            base.SetBounds(x, y, width, height);
            // The existing offset is passed through the clamp again so a wider or narrower panel
            // does not leave empty space or an unreachable offset.
            this.setFirstVisibleTabOffset(this._firstTabOffset.GetPreferredValue());
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // A skin change can alter tab sizes, so the selected tab is scrolled back into view if
            // it no longer fits.
            var selectedTab = this.Tabs.FirstOrDefault(tab => tab.MapId == this._selectedMapId);

            if (selectedTab != null && !this.isTabVisible(selectedTab))
            {
                this.ensureSelectedTabVisible(selectedTab);
            }
        }

        protected override void ProcessPrepareScene()
        {
            base.ProcessPrepareScene();

            // The finishing slide runs first, then scrolling, then gap movement; each step
            // invalidates layout when it has an animation to process.
            this.performFinishRepositionAnimation();
            this.performChangeFirstVisibleTabAnimation();
            this.performRepositionAnimation();
        }

        private void subscribeToTab(IMapTab mapTab)
        {
            mapTab.MapDeletionRequested += this.mapTab_MapDeletionRequested;
            mapTab.MouseWheel += this.mapTab_MouseWheel;
            mapTab.MouseDown += this.mapTab_MouseDown;
            mapTab.MouseMove += this.mapTab_MouseMove;
            mapTab.MouseUp += this.mapTab_MouseUp;
            mapTab.Click += this.mapTab_Click;
        }

        private void unsubsribeFromTab(IMapTab mapTab)
        {
            mapTab.MapDeletionRequested -= this.mapTab_MapDeletionRequested;
            mapTab.MouseWheel -= this.mapTab_MouseWheel;
            mapTab.MouseDown -= this.mapTab_MouseDown;
            mapTab.MouseMove -= this.mapTab_MouseMove;
            mapTab.MouseUp -= this.mapTab_MouseUp;
            mapTab.Click -= this.mapTab_Click;
        }

        /// <summary>
        /// The first tab hangs off the panel's left edge by the scroll offset plus its gap, and
        /// each later tab off the previous tab's right edge by its gap.
        /// </summary>
        private void setTabConstraints(SpringLayout springLayout, IMapTab mapTab, IMapTab prevTab, Spring offset)
        {
            if (prevTab == null)
            {
                springLayout.SetConstraint(
                    Edge.Left,
                    mapTab,
                    new SumSpring(this._firstTabOffset, offset),
                    Edge.Left,
                    this);
            }
            else
            {
                springLayout.SetConstraint(
                    Edge.Left,
                    mapTab,
                    offset,
                    Edge.Right,
                    prevTab);
            }

            springLayout.SetConstraint(Edge.Top, mapTab, 0, Edge.Top, this);
            // Bottom is fixed at the panel's current Height below its top, so a height change is
            // picked up only when constraints are rebuilt.
            springLayout.SetConstraint(Edge.Bottom, mapTab, this.Height, Edge.Top, this);
        }

        private bool isTabVisible(IMapTab tab)
        {
            // A tab counts as visible only when its content area, without padding and with 1 px
            // tolerance, lies fully inside the panel. Example with zero padding and Width 250:
            // X=150 and width 100 gives 249 <= 250, so it is visible; X=-50 fails the left test.
            return tab.Location.X + tab.Padding.Left + 1 >= 0 &&
                tab.Location.X + tab.PreferredSize.Width - tab.Padding.Right - 1 <= this.Width;
        }

        private void startFinishRepositionAnimation()
        {
            this.stopFinishRepositionAnimation();
            this.IsAnimationActive = true;

            // Target X is the width of all tabs before the dragged one plus the scroll offset,
            // which is where the chain will place it once springs are zeroed.
            int finishValue = this.Tabs.Take(this._draggableTabIndex).Sum(tab => tab.PreferredSize.Width) +
                              this._firstTabOffset.GetPreferredValue();

            this._finishRepositionAnimation = ValueChangeAnimation<int>.Create<ValueChangeAnimationInt>(
                this.Tabs[this._draggableTabIndex].Location.X,
                finishValue,
                MapTabPanel.FINISH_REPOSITION_ANIMATION_TIME);
        }

        private void stopFinishRepositionAnimation()
        {
            if (this._finishRepositionAnimation != null)
            {
                this._finishRepositionAnimation.Stop(false);
                this._finishRepositionAnimation = null;
            }
        }

        private void performFinishRepositionAnimation()
        {
            if (this._finishRepositionAnimation == null)
            {
                return;
            }

            // While steps are reported, the unconstrained tab is moved directly. On finish the
            // drag index is reset and springs zeroed, so the next SetLayoutConstraints chains the
            // tab normally, and TabsOrderChanged is raised if the drag changed the order.
            if (this._finishRepositionAnimation.ProcessNextStep())
            {
                var draggableTab = this.Tabs[this._draggableTabIndex];
                draggableTab.Location = new Point(this._finishRepositionAnimation.CurrentValue, draggableTab.Location.Y);
            }
            else if (this._finishRepositionAnimation.IsFinished)
            {
                if (this._showSelectedTabAnimation == null && this._repositionAnimation == null)
                {
                    this.IsAnimationActive = false;
                }

                this.stopFinishRepositionAnimation();
                this._draggableTabIndex = -1;
                this.updateTabSprings();

                if (this._tabsOrderWasChanged)
                {
                    this.onTabsOrderChanged();
                }
            }

            this.InvalidateLayout();
        }

        private void startRepositionAnimation()
        {
            this.stopRepositionAnimation();
            this.IsAnimationActive = true;
            
            // Animates the new gap from 0 to the dragged tab's width; the old gap shrinks by the
            // same amount in performRepositionAnimation.
            this._repositionAnimation = ValueChangeAnimation<int>.Create<ValueChangeAnimationInt>(
                0,
                this.Tabs[this._draggableTabIndex].PreferredSize.Width,
                MapTabPanel.REPOSITION_ANIMATION_TIME);
        }

        private void stopRepositionAnimation()
        {
            if (this._repositionAnimation != null)
            {
                this._repositionAnimation.Stop(false);
                this._repositionAnimation = null;
            }
        }

        private void performRepositionAnimation()
        {
            if (this._repositionAnimation == null)
            {
                return;
            }

            if (this._repositionAnimation.ProcessNextStep())
            {
                // Every other open gap, which is the old position, shares whatever width the new
                // gap has not taken yet, so the total gap stays one tab wide. Example: remaining
                // 100 over 3 springs gives 33 each plus the remainder 1 to the first, i.e. 34, 33,
                // 33.
                var notMovingTabsSprings = this._tabSprings.Where(
                    spring => spring != this._tabSprings[this._draggableTabIndex] && spring.GetPreferredValue() != 0);
                // The Where query is re-run for the count and again for the loop, so both read the
                // springs as they are at that moment.
                int count = notMovingTabsSprings.Count();

                if (count > 0)
                {
                    int diff = this._repositionAnimation.FinishValue - this._repositionAnimation.CurrentValue;

                    int quotient = diff / count;
                    int extraSpace = diff % count;

                    foreach (var notMovingSpring in notMovingTabsSprings)
                    {
                        notMovingSpring.SetPreferredValue(extraSpace >= 0 ? quotient + extraSpace : quotient);
                        extraSpace = 0;
                    }
                }

                this._tabSprings[this._draggableTabIndex].SetPreferredValue(this._repositionAnimation.CurrentValue);
            }
            else if (this._repositionAnimation.IsFinished)
            {
                if (this._showSelectedTabAnimation == null && this._finishRepositionAnimation == null)
                {
                    this.IsAnimationActive = false;
                }

                // On finish the gap snaps to the full width at the new index and every other open
                // spring is set to 0.
                this.updateTabSprings(this._draggableTabIndex, this._repositionAnimation.FinishValue, 0);
                this.stopRepositionAnimation();
            }

            this.InvalidateLayout();
        }

        /// <summary>
        /// Starts from the current offset, so a scroll that is interrupted and restarted continues
        /// smoothly.
        /// </summary>
        private void startFirstVisibleTabAnimation(int targetFirstTabOffset)
        {
            this.stopChangeFirstVisibleTabAnimation();

            this._showSelectedTabAnimation = ValueChangeAnimation<int>.Create<ValueChangeAnimationInt>(
                this._firstTabOffset.GetPreferredValue(),
                targetFirstTabOffset,
                MapTabPanel.CHANGE_FIRST_VISIBLE_TAB_ANIMATION_TIME);
        }

        private void stopChangeFirstVisibleTabAnimation()
        {
            if (this._showSelectedTabAnimation == null)
            {
                return;
            }

            // Distance already scrolled before the interruption, used to work out how many whole
            // tabs of the pending _scrollCount are already done.
            int delta = Math.Abs(this._showSelectedTabAnimation.CurrentValue - this._showSelectedTabAnimation.BeginValue);

            this._showSelectedTabAnimation.Stop(false);
            this._showSelectedTabAnimation = null;

            if (this._scrollCount == 0)
            {
                return;
            }

            int applied = 0;
            int sum = 0;
            var visibleIndexes = this.GetVisibleIndexes();

            // Walks from the first visible tab rightward, counting tabs whose summed widths fit in
            // the scrolled distance. Example: 230 px with 100 px tabs gives 2, so a count of 3
            // becomes 1. Negative counts walk leftward from the last visible tab and move toward
            // 0.
            if (this._scrollCount > 0)
            {
                for (int i = visibleIndexes.First(); i < this.Tabs.Count; i++)
                {
                    sum += this.Tabs[i].PreferredSize.Width;

                    if (sum > delta)
                    {
                        break;
                    }

                    ++applied;
                }
            }
            else if (this._scrollCount < 0)
            {
                for (int i = visibleIndexes.Last(); i >= 0; i--)
                {
                    sum += this.Tabs[i].PreferredSize.Width;

                    if (sum > delta)
                    {
                        break;
                    }

                    --applied;
                }
            }

            this._scrollCount -= applied;
        }

        private void performChangeFirstVisibleTabAnimation()
        {
            if (this._showSelectedTabAnimation == null)
            {
                return;
            }

            if (this._showSelectedTabAnimation.ProcessNextStep())
            {
                this._firstTabOffset.SetPreferredValue(this._showSelectedTabAnimation.CurrentValue);
            }
            else if (this._showSelectedTabAnimation.IsFinished)
            {
                // The final value is written explicitly so the offset ends exactly on target. The
                // count is reset after the stop call, so its partial-tab adjustment is discarded.
                this._firstTabOffset.SetPreferredValue(this._showSelectedTabAnimation.FinishValue);

                if (this._finishRepositionAnimation == null && this._repositionAnimation == null)
                {
                    this.IsAnimationActive = false;
                }

                this._selectedTabChanging = false;

                this.stopChangeFirstVisibleTabAnimation();
                this._scrollCount = 0;

                this.onScrollCompleted();
            }

            this.InvalidateLayout();
        }

        private void ensureSelectedTabVisible(IMapTab selectedTab)
        {
            // A zero width means no layout yet, and a tab already fully visible needs no scroll.
            if (this.Width == 0 || this.isTabVisible(selectedTab))
            {
                return;
            }

            int index = this.Tabs.IndexOf(selectedTab);
            // Total width of the tabs left of the selected one, i.e. the scroll that would put it
            // at the left edge.
            int hiddenWidth = this.Tabs.Take(index).Sum(tab => tab.PreferredSize.Width);

            // If the tab sticks out on the right, it is aligned to the right edge instead.
            // Example: 100 px tabs, panel 250, index 4: 400 + 0 + 100 > 250, so the scroll becomes
            // 400 - 150 = 250 and the tab ends at X 150..250.
            if (hiddenWidth + this._firstTabOffset.GetPreferredValue() + selectedTab.PreferredSize.Width > this.Width)
            {
                hiddenWidth -= this.Width - selectedTab.PreferredSize.Width;
            }

            this.setFirstVisibleTabOffset(-hiddenWidth, true);
        }

        private bool isScrollAvailable(int delta)
        {
            int currentFirstTabOffset = this._firstTabOffset.GetPreferredValue();
            // Most negative offset at which the last tab's right edge meets the panel's right
            // edge.
            int minFirstTabOffset = this.Width - this.AllTabsPreferredWidth;

            // Negative delta needs room to move further left and positive delta needs the strip to
            // be scrolled at all; otherwise the pending count is dropped.
            if (delta < 0 && currentFirstTabOffset > minFirstTabOffset ||
                delta > 0 && currentFirstTabOffset < 0)
            {
                return true;
            }

            this._scrollCount = 0;
            return false;
        }

        private void setFirstVisibleTabOffset(int offset, bool withAnimation = false)
        {
            int minOffset = this.Width - this.AllTabsPreferredWidth;

            // Math.Min keeps the range valid when all tabs fit: min becomes 0 and the offset is
            // forced to 0. Example: Width 250 and tabs totalling 600 allow -350..0.
            offset = MathHelper.FitToInterval(offset, Math.Min(minOffset, 0), 0);

            if (withAnimation)
            {
                this.IsAnimationActive = true;
                this.startFirstVisibleTabAnimation(offset);
            }
            else
            {
                this._firstTabOffset.SetPreferredValue(offset);
            }
        }

        private void updateTabSprings()
        {
            // An out-of-range index, such as -1 after a drop, matches no spring, so every open
            // spring closes to 0.
            int draggableValue = 0;

            if (this._draggableTabIndex >= 0 && this._draggableTabIndex < this.Tabs.Count)
            {
                draggableValue = this.Tabs[this._draggableTabIndex].PreferredSize.Width;
            }

            this.updateTabSprings(this._draggableTabIndex, draggableValue, 0);
        }

        private void updateTabSprings(int draggableIndex, int draggableValue, int defaulValue)
        {
            for (int i = 0; i < this._tabSprings.Count; i++)
            {
                if (i == draggableIndex)
                {
                    this._tabSprings[i].SetPreferredValue(draggableValue);
                }
                else if (this._tabSprings[i].GetPreferredValue() != 0)
                {
                    this._tabSprings[i].SetPreferredValue(defaulValue);
                }
            }
        }

        private void scrollTabs()
        {
            // Stopping first reduces _scrollCount by the whole tabs already passed, so the new
            // target is not overshot.
            this.stopChangeFirstVisibleTabAnimation();

            if (this._scrollCount == 0)
            {
                return;
            }

            int count = this._scrollCount;
            int firstTabOffsetTicks = this._firstTabOffset.GetPreferredValue();

            bool isLeft = count < 0;
            int direction = isLeft ? -1 : 1;

            IEnumerable<int> visibleIndexes = this.GetVisibleIndexes();
            // Scrolling toward the right anchors on the last visible tab and toward the left on
            // the first; if the end tab is already visible there is nothing to reveal.
            int refIndex = isLeft ? visibleIndexes.Max() : visibleIndexes.Min();

            if (isLeft && refIndex == this.Tabs.Count - 1 || !isLeft && refIndex == 0)
            {
                return;
            }

            // The tab just beyond the reference is moved exactly into view. Example with zero
            // padding, Width 250, 100 px tabs, offset -50: scrolling one step right reveals the
            // tab at X 250, giving offset -50 - (100 - 0) = -150.
            var refTab = this.Tabs[refIndex - direction];
            firstTabOffsetTicks += direction *
                                   (isLeft ? refTab.PreferredSize.Width - (this.Width - refTab.Location.X) : Math.Abs(refTab.Location.X));

            count = Math.Abs(count);

            // Each further step adds one more tab width in the same direction, stopping at either
            // end of the list.
            for (int step = 2; step <= count; step++)
            {
                int i = refIndex - step * direction;

                if (i < 0 || i >= this.Tabs.Count)
                {
                    break;
                }

                firstTabOffsetTicks += direction * this.Tabs[i].PreferredSize.Width;
            }

            // The target is clamped and animated, so overshooting counts stop at the strip's ends.
            this.setFirstVisibleTabOffset(firstTabOffsetTicks, true);
            this.InvalidateLayout();
        }

        private void onMapDeletionRequested(Guid mapId)
        {
            CallHelper.Call(this.MapDeletionRequested, this, mapId);
        }

        private void onMapSelectionRequested(Guid mapId)
        {
            CallHelper.Call(this.MapSelectionRequested, this, mapId);
        }

        private void onTabsOrderChanged()
        {
            CallHelper.Call(this.TabsOrderChanged, this);
        }

        private void onScrollCompleted()
        {
            CallHelper.Call(this.ScrollCompleted, this);
        }

        private void stopDragging(IMapTab tab)
        {
            this.stopRepositionAnimation();

            if (!this._selectedTabChanging)
            {
                this.stopChangeFirstVisibleTabAnimation();
            }

            // Whether the order changed is captured before the strategy is stopped, and is read
            // when the finishing slide ends to decide on TabsOrderChanged.
            this._tabsOrderWasChanged = this._repositionStrategy.TabsOrderChanged;

            this.startFinishRepositionAnimation();
            this._repositionStrategy.Stop();
        }

        private void repositionStrategy_IsStartChanged(object sender, EventArgs e)
        {
            // Springs are refreshed from the current drag index on every change, opening a gap at
            // that index or closing the gaps.
            this.updateTabSprings();

            if (!this._repositionStrategy.IsStarted)
            {
                this.stopDragging(sender as IMapTab);
                this._mouseDown = new Point(0, 0);
            }
        }

        private void mapTab_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            if (this._isMouseScrollEnabled)
            {
                // Divides by the system wheel delta so one notch scrolls one tab, with the sign
                // giving the direction.
                this.ScrollTabs(e.Delta / SystemInformation.MouseWheelScrollDelta);
            }
        }

        private void mapTab_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            this._mouseDown = e.Location;
        }

        private void mapTab_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            var mapTab = sender as IMapTab;

            if (mapTab != null && mapTab.IsEditMode && !this._mouseDown.IsEmpty)
            {
                // A drag starts only in edit mode, after a recorded press and a move of more than
                // 2 px on either axis.
                if (Math.Abs(e.Location.X - this._mouseDown.X) > 2
                    || Math.Abs(e.Location.Y - this._mouseDown.Y) > 2)
                {
                    mapTab.DoDragDrop(mapTab.MapId);
                    this._repositionStrategy.StartRepositionFor(mapTab, e.Location);
                    this._draggableTabIndex = this.Tabs.IndexOf(mapTab);
                }
            }
        }

        private void mapTab_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            if (this._draggableTabIndex >= 0)
            {
                this.stopDragging(sender as IMapTab);
            }

            // The press is cleared on every release so a later move without a press cannot start a
            // drag.
            this._mouseDown = new Point(0, 0);
        }

        private void mapTab_MapDeletionRequested(object sender, EventArgs e)
        {
            var mapTab = sender as IMapTab;

            if (mapTab != null)
            {
                this.onMapDeletionRequested(mapTab.MapId);
            }
        }

        private void mapTab_Click(object sender, EventArgs e)
        {
            var mapTab = sender as IMapTab;

            if (mapTab != null)
            {
                // The running scroll stops before the selection request, so the selection's own
                // scroll starts from where the strip currently is.
                this.stopChangeFirstVisibleTabAnimation();
                this.onMapSelectionRequested(mapTab.MapId);
            }
        }
    }
}
