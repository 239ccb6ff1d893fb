/*
 * Hosts a horizontal row of tabs positioned by a SpringLayout: one opened tab shows its panel in
 * the width left over, and the other tabs are collapsed to their buttons. A button click or
 * OpenTab calls startTabOpening, which fixes each tab's current width, anchors the opening tab
 * between its neighbours and turns on the widget animation. Each later ProcessPrepareScene call
 * runs updateTabs, which shrinks the old tab's width spring one step at a time until
 * setFinalValuesOfOpening makes the opening tab the opened one. Hiding, showing, resizing and
 * skinning first finish any opening still in progress, then recompute the panel width that every
 * tab's panel is held to.
 */
namespace DRAREREX.Framework.UI.GraphicControls.TabbedToolbar
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Drawing;

    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.UI.Layouts.Springs;
    using DRAREREX.Framework.Utility.CustomUIA;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;

    using Guard = DRAREREX.Framework.BaseUtils.Guard;

    public class TabbedToolbar : Widget, ITabbedToolbar
    {
        #region Fields
        private const int DEFAULT_ANIMATION_SLOWDOWN_THRESHOLD = 100;
        /// <summary>
        /// Width a collapsed tab is given, and the width the closing tab shrinks to before an
        /// opening is finished.
        /// </summary>
        private const int DEFAULT_BUTTON_WIDTH = 29;

        private readonly IGraphicControlsFactory _factory;

        private readonly SpringLayout _layout;
        private readonly IList<ITab> _tabs;

        private int _buttonWidth;
        private ITab _openedTab;
        private ITab _openingTab;
        /// <summary>
        /// Width spring of the tab being collapsed during an opening; null means no opening is
        /// running, and updateTabs then does nothing.
        /// </summary>
        private ConstantSpring _openedTabWidth;
        /// <summary>
        /// Set to the parent's width when an opening starts and back to 0 when it ends; nothing
        /// else in this class reads it.
        /// </summary>
        public readonly ConstantSpring OpenedTabLeftConstraint = new ConstantSpring(0);

        private int _tabPanelWidth;
        /// <summary>
        /// Overrides IsSmoothMotionAllowed for the opening in progress; null means follow the
        /// property, and false makes the next updateTabs finish the opening at once.
        /// </summary>
        private bool? _smoothValueForActivatedAnimation;
        private int _animationSlowdownDenominator = 10;
        private int _animationSlowdownThreshold = DEFAULT_ANIMATION_SLOWDOWN_THRESHOLD;
        private float _animationStepDenominator = 2f;
        #endregion

        #region Constructor
        public TabbedToolbar(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer, bool isSmoothMotionAllowed)
            : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
            _tabs = new List<ITab>();
            _openedTab = null;
            _openingTab = null;

            _layout = new SpringLayout();
            Layout = _layout;

            _buttonWidth = DEFAULT_BUTTON_WIDTH;
            IsSmoothMotionAllowed = isSmoothMotionAllowed;
            _smoothValueForActivatedAnimation = null;
        }
        #endregion

        #region Properties
        public int SelectedTabIndex 
        {
            get; 
            private set; 
        }

        public bool IsSmoothMotionAllowed 
        {
            get; 
            set; 
        }

        public int TabButtonWidth
        {
            get
            {
                return _buttonWidth;
            }
            // Only stored: tabs already laid out are not resized until the next opening finishes
            // or a skin is applied.
            set
            {
                _buttonWidth = value;
            }
        }

        public float AnimationStepDenominator
        {
            get { return _animationStepDenominator; }
            set { _animationStepDenominator = value; }
        }

        public int AnimationSlowdownDenominator
        {
            get { return _animationSlowdownDenominator; }
            set { _animationSlowdownDenominator = value; }
        }

        public int AnimationSlowdownThreshold
        {
            get { return _animationSlowdownThreshold; }
            set { _animationSlowdownThreshold = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Tab ids are indexes into the tab list; an id outside 0..Count-1 is logged and yields
        /// null, which every caller here checks for.
        /// </summary>
        public ITab GetTab(int tabId)
        {
            if ( tabId >= _tabs.Count || tabId < 0 )
            {
                Log.Error(string.Format("Tab with id - {0} is not found.", tabId));
                return null;
            }
            return _tabs[tabId];
        }
        #endregion

        #region Events
        public event EventHandler<TabSelectedEventArgs> TabSelected;
        #endregion

        #region Methods
        public int AddTab(string skinId, string panelSkinId, string tooltip)
        {
            // createNewTab has already appended the tab, so _tabs.Count - 1 below is its index.
            ITab newTab = createNewTab(skinId, panelSkinId);
            newTab.SetTabTooltip(tooltip, "");
            
            // Read before Controls.Add, so this is the previous last control, or null when the
            // toolbar is empty.
            IGraphicControl lastTab = Controls.GetLastControl();
            if ( lastTab == null )
            {
                _layout.SetConstraint(Edge.West, newTab, 0, Edge.West, this);
                _layout.SetConstraint(Edge.East, newTab, 0, Edge.East, this);
            }
            else
            {
                // Chains the previous last control's east edge to the new tab's west edge; only
                // the newest tab is pinned to the toolbar's east edge.
                _layout.SetConstraint(Edge.East, lastTab, 0, Edge.West, newTab);
                _layout.SetConstraint(Edge.East, newTab, 0, Edge.East, this);
            }
            _layout.SetConstraint(Edge.North, newTab, 0, Edge.North, this);
            _layout.SetConstraint(Edge.South, newTab, 0, Edge.South, this);

            Controls.Add(newTab);
            newTab.TabId = _tabs.Count - 1;
            return _tabs.Count - 1;
        }

        public ISlidePanel GetTabPanel(int tabId)
        {
            return GetTab(tabId)?.Panel;
        }

        public void OpenTab(int tabId)
        {
            ITab tabToOpen = GetTab(tabId);
            // Zero actual width means the tab is hidden or not yet laid out, so nothing is opened.
            if ( tabToOpen == null || tabToOpen == _openedTab || tabToOpen == _openingTab || tabToOpen.Width == 0 )
                return;

            // Brings the layout up to date first, so the widths that startTabOpening fixes in
            // place are current.
            ValidateLayout();
            startTabOpening(tabToOpen);
        }

        public void ChangeAnimationStateOfTab(int tabId, bool isActivate)
        {
            ITab tab = GetTab(tabId);
            if (tab == null)
                return;
            tab.Button.IsAnimationActive = isActivate;
        }

        public void SetTabVisibility(int tabId, bool isVisible)
        {
            // A pending opening is completed first so hideTab and showTab work on a settled opened
            // tab.
            checkAndFinishOpeningOfTab();
            ITab tab = GetTab(tabId);
            if ( tab == null )
                return;
            if ( isVisible )
                showTab(tab);
            else
                hideTab(tab);
            updateTabPanelWidth();
        }

        protected override void ProcessPrepareScene()
        {
            // Advances the opening animation by one step before the scene is prepared.
            updateTabs();
            base.ProcessPrepareScene();
        }

        protected override void OnClientSizeChanged()
        {
            updateTabPanelWidth();
            base.OnClientSizeChanged();
        }

        protected override void OnSkinApplied()
        {
            updateCollapsedTabs();
            updateTabPanelWidth();
            base.OnSkinApplied();
        }

        private void checkAndFinishOpeningOfTab()
        {
            if ( _openingTab != null )
            {
                // Forcing non-smooth makes updateTabs call setFinalValuesOfOpening instead of
                // taking another shrink step.
                _smoothValueForActivatedAnimation = false;
                updateTabs();
            }
        }

        private void hideTab(ITab tabToHide)
        {
            // A width spring of 0 is how this class marks a tab as hidden, so a hidden tab is left
            // alone.
            if ( _layout.GetConstraints(tabToHide).Width.GetValue() == 0 )
                return;
            _layout.GetConstraints(tabToHide).Width = new ConstantSpring(0);
            if (SelectedTabIndex == _tabs.IndexOf(tabToHide))
            {
                tabToHide.IsActive = false;
                // When the selected tab is hidden, the nearest visible tab takes over without
                // animation and its content panel is told it was opened.
                ITab nextActiveTab = getNextVisibleTab(tabToHide);
                if (nextActiveTab != null)
                {
                    selectTab(nextActiveTab);
                    setLayoutConstraintsAccordingToOpeningTab(nextActiveTab, true);
                    _openedTab = nextActiveTab;
                    _openedTab.Panel.ContentPanel?.TabOpened();
                }
            }
        }

        private void showTab(ITab tabToShow) 
        {
            if ( tabToShow.IsActive || _layout.GetConstraints(tabToShow).Width.GetValue() > 0 )
                return;
            // A shown tab gets the width of its button's background image, not TabButtonWidth.
            int buttonWidth = ResourceManager.GetResourceSize(tabToShow.Button.BackgroundImage).Width;
            _layout.GetConstraints(tabToShow).Width = new ConstantSpring(buttonWidth);
            tabToShow.Size = new Size(buttonWidth, tabToShow.Height);
            // If no tab is active, the shown tab becomes both selected and opened.
            if ( !isActiveTabExist() ) 
            {
                selectTab(tabToShow);
                setLayoutConstraintsAccordingToOpeningTab(tabToShow, true);
                _openedTab = tabToShow;
            }
        }

        /// <summary>
        /// Searches left from the tab toward index 0 first, then right; e.g. with tabs 0..4, tab 1
        /// hidden and tab 2 current, it checks 1, then returns 0. Null means no other tab is
        /// visible.
        /// </summary>
        private ITab getNextVisibleTab(ITab currentTab)
        {
            ITab tabToSelect = null;
            for ( int i = _tabs.IndexOf(currentTab) - 1; i > -1 ; i-- )
            {
                if (_layout.GetConstraints(_tabs[i]).Width.GetValue() > 0)
                {
                    tabToSelect = _tabs[i];
                    break;
                }
            }
            if (tabToSelect == null)
            {
                for (int i = _tabs.IndexOf(currentTab) + 1; i < _tabs.Count; i++)
                {
                    if (_layout.GetConstraints(_tabs[i]).Width.GetValue() > 0)
                    {
                        tabToSelect = _tabs[i];
                        break;
                    }
                }
            }
            return tabToSelect;
        }

        private bool isActiveTabExist()
        {
            return _tabs.Any(tab => tab.IsActive);
        }

        private ITab createNewTab(string skinId, string panelSkinId)
        {
            ITab newTab = _factory.CreateTab(skinId, panelSkinId);
            newTab.ButtonClick += tab_ButtonClick;
            _tabs.Add(newTab);
            // The first tab added is selected and opened straight away, so later openings always
            // have an opened tab to collapse.
            if ( _tabs.Count == 1 )
            {
                selectTab(newTab);
                _openedTab = newTab;
            }
            updateTabPanelWidth();
            // Before the toolbar has a client width, updateTabPanelWidth returns early and the
            // last stored panel width is used.
            newTab.SetPanelWidthConstraint(_tabPanelWidth);

            return newTab;
        }

        /// <summary>
        /// Switches tabs immediately, without animation and without the TabClosing/TabOpening calls
        /// on the content panels.
        /// </summary>
        public void SelectTab(int tabId)
        {
            ITab tabToSelect = GetTab(tabId);
            if ( tabToSelect == null || tabToSelect == _openedTab || tabToSelect == _openingTab ) 
                return;
            _openedTab.IsActive = false;
            selectTab(tabToSelect);
            _openedTab = tabToSelect;
            updateTabPanelWidth();
        }

        private void selectTab(ITab tab)
        {
            int oldTabIndex = SelectedTabIndex;
            SelectedTabIndex = _tabs.IndexOf(tab);
            tab.IsActive = true;
            // TabSelected reports the previous and new indexes; for the very first tab both are 0,
            // since SelectedTabIndex starts at 0.
            onTabSelected(oldTabIndex, SelectedTabIndex);
        }

        private void tab_ButtonClick(object sender, EventArgs e)
        {
            // Clicks are ignored while an opening is running, and only tabs held by this toolbar
            // respond.
            if ( _openingTab != null )
                return;
            
            ITab tab = sender as ITab;
            if (tab != null && tab != _openedTab && _tabs.Contains(tab)) 
            {
                startTabOpening(tab);
            }
        }

        private void startTabOpening(ITab tabToOpen)
        {
            // A hidden target is selected and made the opened tab at once, and the layout is
            // rebuilt from scratch with no animation.
            if ( _layout.GetConstraints(tabToOpen).Width.GetValue() == 0 )
            {
                _openedTab.IsActive = false;
                selectTab(tabToOpen);
                _openedTab = tabToOpen;
                setLayoutConstraintsAccordingToOpeningTab(tabToOpen, false);
                return;
            }
           if (_openedTab.Panel.ContentPanel != null)
                _openedTab.Panel.ContentPanel.TabClosing();

            OpenedTabLeftConstraint.SetPreferredValue(Parent.Width);

            selectTab(tabToOpen);
            // Every tab's current width is fixed before _openedTabWidth is read below, so the
            // closing tab's width spring is a ConstantSpring that updateTabs can shrink.
            setLayoutConstraintsAccordingToOpeningTab(tabToOpen);
            _openingTab = tabToOpen;

            if (_openingTab.Panel.ContentPanel != null)
                _openingTab.Panel.ContentPanel.TabOpening();

            _openedTabWidth = (ConstantSpring) _layout.GetConstraints(_openedTab).Width;
            // The smooth setting is captured at the start, so later changes to
            // IsSmoothMotionAllowed do not affect this opening.
            _smoothValueForActivatedAnimation = IsSmoothMotionAllowed;
            IsAnimationActive = true;
        }

        /// <summary>
        /// When noResetSprings is false, all constraints are discarded and only the vertical ones
        /// are put back, so tabs keep no fixed width.
        /// </summary>
        private void setLayoutConstraintsAccordingToOpeningTab(ITab openingTab, bool noResetSprings = true)
        {
            if (!noResetSprings)
            {
                _layout.DiscardConstraints();
                foreach (var tab in _tabs)
                {
                    _layout.SetConstraint(Edge.North, tab, 0, Edge.North, this);
                    _layout.SetConstraint(Edge.South, tab, 0, Edge.South, this);
                }
            }

            var tabIndex = _tabs.IndexOf(openingTab);
            //set all tabs to the right of opening tab
            int i;
            // Tabs right of the opening tab are chained east to the next tab's west edge. With 4
            // tabs opening index 1: tab 2 goes to tab 3, then tab 3 goes to the toolbar's east
            // edge.
            for (i = tabIndex + 1; i < _tabs.Count - 1; i++)
            {
                if (noResetSprings)
                    dropSpringsWithoutWidth(_tabs[i]);
                _layout.SetConstraint(Edge.East, _tabs[i], 0, Edge.West, _tabs[i + 1]);
            }

            // False when the opening tab is itself the last tab, since the loop then starts at
            // Count and ends there; its east edge is set below.
            if (i == _tabs.Count - 1)
            {
                if (noResetSprings)
                    dropSpringsWithoutWidth(_tabs[i]);
                _layout.SetConstraint(Edge.East, _tabs[i], 0, Edge.East, this);
            }

            //set all tabs to the left of opening tabs
            for (i = tabIndex - 1; i > 0; i--)
            {
                if (noResetSprings)
                    dropSpringsWithoutWidth(_tabs[i]);
                _layout.SetConstraint(Edge.West, _tabs[i], 0, Edge.East, _tabs[i - 1]);
            }
            if (i == 0)
            {
                if (noResetSprings)
                    dropSpringsWithoutWidth(_tabs[i]);
                _layout.SetConstraint(Edge.West, _tabs[i], 0, Edge.West, this);
            }

            //set opening tab
            if (noResetSprings)
                dropSpringsWithoutWidth(openingTab);

            IGraphicControl parentTab;
            Edge parentTabEdge;
            if (tabIndex == 0)
            {
                parentTab = this;
                parentTabEdge = Edge.West;
            }
            else
            {
                parentTab = _tabs[tabIndex - 1];
                parentTabEdge = Edge.East;
            }

            IGraphicControl childTab;
            Edge childTabEdge;
            if (tabIndex == _tabs.Count - 1)
            {
                childTab = this;
                childTabEdge = Edge.East;
            }
            else
            {
                childTab = _tabs[tabIndex + 1];
                childTabEdge = Edge.West;
            }
            // The opening tab sits between its neighbours' edges (or the toolbar's), so it gets
            // the room the collapsing tab gives up.
            _layout.SetConstraint(Edge.West, openingTab, 0, parentTabEdge, parentTab);
            _layout.SetConstraint(Edge.East, openingTab, 0, childTabEdge, childTab);
        }

        /// <summary>
        /// Clears the tab's position springs but puts back its current width as a constant, so it
        /// keeps its size while anchors are rebuilt.
        /// </summary>
        private void dropSpringsWithoutWidth(ITab tab)
        {
            int width = _layout.GetConstraints(tab).Width.GetValue();
            dropSprings(tab).Width = new ConstantSpring(width);
        }

        private SpringConstraints dropSprings(ITab tab)
        {
            SpringConstraints constraints = _layout.GetConstraints(tab);
            constraints.East = null;
            constraints.Width = null;
            constraints.X = null;
            return constraints;
        }

        private void updateTabs()
        {
            if ( _openedTabWidth == null )
                return;
            // One shrink step per call when smooth; otherwise the opening is finished in a single
            // call.
            if ( _smoothValueForActivatedAnimation ?? IsSmoothMotionAllowed )
                resizeOpenedTab();
            else
                setFinalValuesOfOpening();
            InvalidateLayout();
        }

        private void setFinalValuesOfOpening()
        {
            // Order matters: TabClosed goes to the old tab before _openedTab is replaced, then
            // TabOpened goes to the new one, and all opening state is cleared.
            _openedTabWidth.SetPreferredValue(_buttonWidth);
            OpenedTabLeftConstraint.SetPreferredValue(0);
            IsAnimationActive = false;
            _openedTab.IsActive = false;
            _openedTab.Panel.ContentPanel?.TabClosed();
            _openedTab = _openingTab;
            _openedTab.Panel.ContentPanel?.TabOpened();
            _openingTab = null;
            _openedTabWidth = null;
            _smoothValueForActivatedAnimation = null;
        }

        private void resizeOpenedTab() 
        {
            // Halves the width by default, and takes a tenth once under the threshold. With 400 px
            // and a 29 px button: 400→200→100→50→45→41→37→34→31, then 31-3=28 ≤ 29 finishes.
            int widthDelta = (int)(_openedTab.Width / _animationStepDenominator);
            if (_openedTab.Width < _animationSlowdownThreshold)
                widthDelta = _openedTab.Width / _animationSlowdownDenominator;
            // Finishes instead of going below the button width, which also ends the loop once the
            // integer step rounds to 0.
            if (_openedTab.Width - widthDelta <= _buttonWidth)
            {
                setFinalValuesOfOpening();
                return;
            }
                _openedTabWidth.SetPreferredValue(_openedTab.Width - widthDelta);
        }

        private void updateTabPanelWidth()
        {
            if ( _tabs.Count <= 0 || ClientSize.Width <= 0 )
                return;
            // A pending opening is finished first, so the opened tab left out of the sum below is
            // final.
            checkAndFinishOpeningOfTab();

            int totalButtonsWidth = 0;
            foreach ( ITab tab in _tabs )
            {
                if ( tab != _openedTab )
                    totalButtonsWidth += _layout.GetConstraints(tab).Width.GetPreferredValue();
            }
            // Width left for panels: client width minus the preferred widths of all non-opened
            // tabs. E.g. 300 px with two other tabs at 29 px gives 242.
            _tabPanelWidth = ClientSize.Width - totalButtonsWidth;
            foreach ( ITab tab in _tabs )
            {
                tab.SetPanelWidthConstraint(_tabPanelWidth);
            }
        }

        private void updateCollapsedTabs()
        {
            foreach ( ITab tab in _tabs )
            {
                if (tab != _openedTab)
                {
                   // Only non-opened tabs are reset to button width and full height; the opened
                   // tab keeps its size.
                   tab.Size = new Size(_buttonWidth, Height);  
                }
            }

        }

        private void onTabSelected(int oldTabIndex, int newTabIndex)
        {
            TabSelected?.Invoke(this, new TabSelectedEventArgs(oldTabIndex, newTabIndex));
        }
        #endregion

        #region CustomUIA

        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;
                // Exposes the selected index to the custom UI automation help text along with the
                // base values.
                helpText.AddValue("SelectedTabIndex", SelectedTabIndex, false);
                return helpText;
            }
        }
        #endregion
    }
}
