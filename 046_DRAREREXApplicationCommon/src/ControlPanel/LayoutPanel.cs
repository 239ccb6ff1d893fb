/*
 * Builds and lays out a top control bar: an object-tree toggle, a folder selector, a layout
 * drop-down button with live, archive, search and bookmark-list buttons, an optional resizable
 * desktop layout toolbar, a layout or board selector view, save/cancel and resolution controls, a
 * macro drop-down and a system time box. The constructor creates each child through the graphic
 * controls factory in a fixed order and then calls setConstraints. setConstraints throws away and
 * rebuilds all SpringLayout constraints from the children's current visibility. Visibility-change
 * handlers, SetEditingMode, the toolbar availability setter and macro menu updates all run it
 * again. Selecting a folder switches the business-layer root, and the macro menu is rebuilt from a
 * subscription to that root's macros. The desktop layout toolbar width is changed by dragging a
 * splitter; it is read from configuration storage at construction and written back on Dispose.
 */
namespace DRAREREX.Application.Common.ControlPanel
{
    #region Using Directives

    using global::System;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Reactive.Linq;

    using DynamicData;

    using Norvivio.Bl.Logic;
    using Norvivio.Bl.Security;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Utility;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.TopPanel;
    using DRAREREX.Framework.UI.GraphicControls;
    using DRAREREX.Framework.UI.GraphicControls.Button;
    using DRAREREX.Framework.UI.GraphicControls.LayoutSelector;
    using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.ThemeManagement;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using DRAREREX.Framework.Utility.CustomUIA;
    using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
    using DRAREREX.System.Video.Factories.Contracts;

    #endregion

    /// <summary>
    /// Top-bar widget that also serves as tab content; its IContentPanel callbacks only show or
    /// hide the folder selector.
    /// </summary>
    public class LayoutPanel : Widget, IContentPanel
    {
        #region Constants

        /// <summary>
        /// Skin identifiers passed to the controls factory to choose each child's appearance. The
        /// panel separator identifier is used for two controls: the separator beside the system
        /// time and the one beside the folder selector.
        /// </summary>
        public const string LEFT_TREE_BUTTON_SKIN_ID = "{0AB1F6A6-DE6F-4AB3-8E7D-AF315B9B3DE0}";
        public const string RESIZE_SPLITTER_BUTTON_SKIN_ID = "{537F71D0-678A-4315-AC1F-440DC9D5259D}";
        public const string SAVE_BUTTON_SKIN_ID = "{602FF7BB-79FD-42f3-A4D1-7D97FD99E9C5}";
        public const string CANCEL_BUTTON_SKIN_ID = "{BC94296A-9B62-41CE-9068-42D25FB600F0}";
        public const string MACRO_RUN_BUTTON = "{484239CF-49F1-4B91-8CDE-7A46AB6BCB4F}";
        public const string MACRO_RUN_MENU = "{2253DBC5-FEEF-41AE-AA8F-6BF32626EFC3}";
        public const string LAYOUT_BUTTON_LIVE_ALL_SKIN_ID = "{9C4FA4FB-8DEB-4D7E-B2D1-BB5C268BB53A}";
        public const string LAYOUT_BUTTON_ARCHIVE_ALL_SKIN_ID = "{350E025B-A80E-4114-9A78-D6797A5B015E}";
        public const string LAYOUT_BUTTON_SEARCH_SKIN_ID = "{D76A3626-80FA-4E7A-9591-4D1422198AB2}";
        public const string LAYOUT_BUTTON_BOOKMARK_LIST_SKIN_ID = "{33B56543-0756-479D-9E0E-68AE4F9FB32C}";
        public const string PANEL_SEPARATOR_SKIN_ID = "{95B89EC0-B140-456D-85B7-852134191CEC}";
        public const string TOP_SYSTEM_INFO_TEXT_BUTTON_SKIN_ID = "{086EED52-9482-49ED-9B07-DA473DF7A9CF}";

        #endregion

        #region Private Fields

        /// <summary>
        /// Fraction of the combined desktop layout toolbar and layout selector view width that the
        /// toolbar may take during a splitter drag.
        /// </summary>
        private const float MAX_WIDTH_DESKTOP_LAYOUT_IN_PERCENT = 0.5f;

        private readonly IGraphicControlsFactory _controlsFactory;

        /// <summary>
        /// Whichever of LayoutSelectorView or BoardSelectorView sits in the middle of the bar;
        /// setConstraints anchors this one, and SetEditingMode swaps it.
        /// </summary>
        private IGraphicControl _currentSelectorView;

        private IImageBox _loadingLogo;
        private IDropDownButton _macroDropDownButton;
        private ISimpleButton _modeArch;
        private ITopPanelCounterIndicator _modeArchCounter;
        private ISimpleButton _modeLive;
        private ITopPanelCounterIndicator _modeLiveCounter;
        /// <summary>
        /// Null when the user has no search access in any domain, which is why the layout code
        /// checks it for null.
        /// </summary>
        private ISimpleButton _modeSearch;
        private ISimpleButton _modeBookmarkList;
        private ISimpleButton _saveButton;
        private ISimpleButton _cancelButton;

        private ISimpleButton _systemTimeText;
        private IGraphicControl _panelSeparator;

        /// <summary>
        /// Placed at the folder selector's left edge; visible only while the folder selector has a
        /// nonzero width.
        /// </summary>
        private readonly IGraphicControl _folderPanelSeparator;
        private readonly IToggleButton _leftTree;

        /// <summary>
        /// Drag state captured on splitter mouse-down: the pointer position in root coordinates,
        /// the toolbar size at that moment and the width limit for this drag.
        /// </summary>
        private Point _mousePosition;
        private Size _desktopLayoutToolbarInitialSize;
        private int _availableWidth;

        private readonly IBusinessLayerProvider _businessLayerProvider;
        /// <summary>
        /// Business-layer root for the selected folder's domain, or the main root; it decides which
        /// macros fill the macro menu.
        /// </summary>
        private IRootContainer _root;
        /// <summary>
        /// Subscription to the current root's macro changes; replaced on each root switch and
        /// disposed with the panel.
        /// </summary>
        private IDisposable _macroSubscriptions;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Order matters here. The save/cancel buttons and the resolution panel must exist before
        /// initializeLayoutSelectorButton passes them to the presenter. LayoutSelectorView must
        /// exist before it becomes _currentSelectorView. setConstraints runs last because it refers
        /// to every child. The desktop layout toolbar is created but is added to Controls only when
        /// IsDesktopLayoutToolbarAvailable turns true.
        /// </summary>
        public LayoutPanel(IGraphicControlsFactory graphicControlsFactory, IVideoControlsFactory videoControlsFactory, IGraphicControlRenderer renderer)
            : base(renderer, graphicControlsFactory.LayerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(graphicControlsFactory, "graphicControlsFactory");
            // Resolved from the service locator rather than injected; used to find the root for a
            // selected folder's domain.
            _businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();

            // Every child position comes from constraints on this SpringLayout, which
            // setConstraints sets.
            Layout = new SpringLayout();

            initDesktopLayoutToolbar();

            initializePanelSelectorView();
            initializeLayoutSelectorView();

            initializeSystemTime();
            initializeSaveCancelButtons();

            initializeResolutionButtons();

            initializeLayoutSelectorButton();

            initializeMacroRunButton();

            // The layout selector is shown by default; SetEditingMode switches to the board
            // selector.
            _currentSelectorView = LayoutSelectorView;

            initializeLoadingLogo();

            FolderSelectorView = videoControlsFactory.CreateFolderSelectorView(true);

            // Starts hidden; folderSelectorView_SizeChanged shows it once the folder selector has
            // a width.
            _folderPanelSeparator = _controlsFactory.CreateGraphicControl(PANEL_SEPARATOR_SKIN_ID);
            _folderPanelSeparator.AutoSize = true;
            _folderPanelSeparator.IsVisible = false;

            Controls.Add(_folderPanelSeparator);
            Controls.Add(FolderSelectorView);

            _leftTree = graphicControlsFactory.CreateSimpleToggleButton(LEFT_TREE_BUTTON_SKIN_ID);
            _leftTree.CheckedChanged += leftTree_CheckedChanged;
            _leftTree.ToolTipInfo.Title = StringResources.ObjectsTree;
            Controls.Add(_leftTree);

            // Hidden until IsDesktopLayoutToolbarAvailable becomes true, because it only resizes
            // that toolbar.
            _resizeSplitter = graphicControlsFactory.CreateSimpleButton(RESIZE_SPLITTER_BUTTON_SKIN_ID);
            _resizeSplitter.IsVisible = false;
            Controls.Add(_resizeSplitter);

            // Mouse-down records the starting point, mouse-move resizes while the button is
            // pressed, and mouse-up applies the final position.
            _resizeSplitter.MouseDown += resizeSplitter_MouseDown;
            _resizeSplitter.MouseMove += resizeSplitter_MouseMove;
            _resizeSplitter.MouseUp += resizeSplitter_MouseUp;

            FolderSelectorView.SelectedFolderChanged += folderSelectorView_SelectedFolderChanged;
            FolderSelectorView.SizeChanged += folderSelectorView_SizeChanged;

            setConstraints();

            // In an external setup the toolbar is hidden, even if it is later made available.
            if (DependencyInjector.ServiceLocator.GetInstance<IApplicationEnvironment>().IsExternalSetup)
            {
                DesktopLayoutToolbar.IsVisible = false;
            }
        }

        #endregion

        #region Event handlers

        private void folderSelectorView_SizeChanged(object sender, EventArgs e)
        {
            // A zero width means the folder selector is collapsed, so its separator is hidden as
            // well.
            _folderPanelSeparator.IsVisible = FolderSelectorView.Size.Width > 0;
        }

        /// <summary>
        /// Switches the macro source when the selected folder belongs to a different root. No
        /// folder, or a folder without a domain, maps to the main root. If the root is the same as
        /// before, the method returns early and the existing subscription and menu stay as they
        /// are.
        /// </summary>
        private void folderSelectorView_SelectedFolderChanged(object sender, EventArgs e)
        {
            var domain = FolderSelectorView.SelectedFolder?.Domain;
            var newRoot = domain == null ? _businessLayerProvider.RootCollection.MainRoot : _businessLayerProvider.RootCollection.GetRoot(domain);
            if (_root == newRoot)
            {
                return;
            }

            // The old subscription is dropped before the root changes, so late updates from the
            // previous domain cannot rebuild the menu.
            _macroSubscriptions?.Dispose();
            _root = newRoot;
            // Clearing the menu and laying out again hides the macro button until the new list
            // arrives, because setConstraints shows the button only when the menu has items.
            _macroDropDownButton.DropDownMenu.Clear();
            setConstraints();
            // Each change to the root's filtered macro set yields the full sorted list, delivered
            // through ObserveOnMain to updateMenu, so the menu is rebuilt whole rather than
            // patched.
            _macroSubscriptions = _root.DomainService.Macros
                .Connect(macro => macro.Filter(true, true, true))
                .QueryWhenChanged(query => query.Items.Order())
                .ObserveOnMain()
                .Subscribe(updateMenu);

            // Builds a fresh context menu instead of editing the current one. The VisibleChanged
            // handler moves from the old menu to the new one, so the old menu no longer changes
            // the tooltip. setConstraints then shows or hides the button depending on whether any
            // items were added.
            void updateMenu(global::System.Collections.Generic.IEnumerable<MacroConfig> macros)
            {
                if (_macroDropDownButton.DropDownMenu != null)
                {
                    _macroDropDownButton.DropDownMenu.VisibleChanged -= dropDownMenu_VisibleChanged;
                }

                var menu = _controlsFactory.CreateContextMenu(MACRO_RUN_MENU);
                menu.VisibleChanged += dropDownMenu_VisibleChanged;

                macros.ForEach(m => menu.Add(m.CreateMenuItem(_controlsFactory)));

                _macroDropDownButton.DropDownMenu = menu;
                setConstraints();
            }
        }

        private void initializeResolutionButtons()
        {
            ResolutionSelectionPanel = _controlsFactory.CreateResolutionSelectionPanel();
            Controls.Add(ResolutionSelectionPanel);
        }

        /// <summary>
        /// The separator sits 10 pixels left of the time box and, while cancel is visible, is the
        /// right-hand anchor for the cancel button.
        /// </summary>
        private void initializeSystemTime()
        {
            _systemTimeText = _controlsFactory.CreateSystemTimeBox(TOP_SYSTEM_INFO_TEXT_BUTTON_SKIN_ID);
            Controls.Add(_systemTimeText);

            _panelSeparator = _controlsFactory.CreateGraphicControl(PANEL_SEPARATOR_SKIN_ID);
            _panelSeparator.AutoSize = true;
            Controls.Add(_panelSeparator);
        }

        /// <summary>
        /// Both buttons start hidden. Only the cancel button's visibility triggers a new layout,
        /// and setConstraints uses a visible cancel button as the signal to place save, cancel and
        /// the resolution panel and to hide the macro button.
        /// </summary>
        private void initializeSaveCancelButtons()
        {
            _saveButton = _controlsFactory.CreateCompositeBackgroundButton(SAVE_BUTTON_SKIN_ID);
            _saveButton.Text = StringResources.Global_Save;
            _saveButton.IsVisible = false;
            Controls.Add(_saveButton);

            _cancelButton = _controlsFactory.CreateCompositeBackgroundButton(CANCEL_BUTTON_SKIN_ID);
            _cancelButton.Text = StringResources.Global_Cancel;
            _cancelButton.IsVisible = false;

            _cancelButton.VisibleChanged += (o, e) => setConstraints();
            Controls.Add(_cancelButton);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The macro subscription is released first, so no menu rebuild runs during teardown. The
        /// current toolbar width is stored as the splitter position, which initDesktopLayoutToolbar
        /// reads back when a panel is built. Saving is skipped when the locator returns no storage.
        /// </summary>
        public override void Dispose()
        {
            _macroSubscriptions?.Dispose();
            _macroSubscriptions = null;
            
            var storage = DependencyInjector.ServiceLocator.GetInstance<DRAREREX.Framework.UI.Utility.IConfigurationStorage>();
            if (storage != null)
            {
                storage.LayoutToolbarSplitterPosition = DesktopLayoutToolbar.Width;
                storage.Save();
            }

            LayoutSelectorPresenter.Dispose();
            LayoutSelectorView?.Dispose();

            base.Dispose();
        }

        #endregion

        #region Implementation of IContentPanel

        public void TabOpening()
        {
        }

        /// <summary>
        /// The folder selector is shown only while the tab is open; TabClosing hides it again.
        /// </summary>
        public void TabOpened()
        {
            FolderSelectorView.IsVisible = true;
        }

        public void TabClosing()
        {
            FolderSelectorView.IsVisible = false;
        }

        public void TabClosed()
        {
        }

        #endregion

        #region Properties

        public IResolutionSelectionPanel ResolutionSelectionPanel { get; private set; }

        public ILayoutSelectorButtonPresenter LayoutSelectorPresenter { get; private set; }

        private bool _isDesktopLayoutToolbarAvailable;

        /// <summary>
        /// Adds or removes the desktop layout toolbar from the children and shows or hides the
        /// splitter with it. Setting the same value again does nothing, so the toolbar is never
        /// added twice. Either way, setConstraints re-anchors the selector view, which sits right
        /// of the splitter only while the toolbar is available.
        /// </summary>
        public bool IsDesktopLayoutToolbarAvailable
        {
            get
            {
                return _isDesktopLayoutToolbarAvailable;
            }
            set
            {
                if (_isDesktopLayoutToolbarAvailable == value)
                {
                    return;
                }

                _isDesktopLayoutToolbarAvailable = value;
                if (_isDesktopLayoutToolbarAvailable)
                {
                    Controls.Add(DesktopLayoutToolbar);
                    _resizeSplitter.IsVisible = true;
                }
                else
                {
                    Controls.Remove(DesktopLayoutToolbar);
                    _resizeSplitter.IsVisible = false;
                }
                setConstraints();
            }
        }

        public IBoardSelectorView BoardSelectorView { get; private set; }

        public ILayoutSelectorView LayoutSelectorView { get; private set; }

        public IFolderSelectorView FolderSelectorView { get; }

        /// <summary>
        /// Stores the side panel so the tree toggle can drive it, and keeps the toggle in step with
        /// the panel. The CheckedChanged handler is detached while IsToggleOn is set; otherwise
        /// reflecting the panel's state would run leftTree_CheckedChanged and hide or show the
        /// panel again. leftTree_CheckedChanged reads the field set here, so it relies on this call
        /// having been made.
        /// </summary>
        public void AddDependedObjectTreePanel(IObjectTreeSidePanel objectTreeSidePanel)
        {
            _objectTreeSidePanel = objectTreeSidePanel;
            _objectTreeSidePanel.VisibleChanged += (o, e) =>
            {
                _leftTree.CheckedChanged -= leftTree_CheckedChanged;
                _leftTree.IsToggleOn = _objectTreeSidePanel.IsVisible;
                _leftTree.CheckedChanged += leftTree_CheckedChanged;
            };
        }

        /// <summary>
        /// Acts through the panel's parent side toolbar. If the tree panel is visible, the whole
        /// side toolbar is hidden; otherwise the toolbar is told to show the
        /// ObjectsCommonSettingsOptions panel. Nothing happens when the parent is not an
        /// ISideToolbar.
        /// </summary>
        private void leftTree_CheckedChanged(object o, EventArgs e)
        {
            var ps = _objectTreeSidePanel.Parent as ISideToolbar;
            if (ps == null)
            {
                return;
            }

            if (_objectTreeSidePanel.IsVisible)
            {
                ps.Hide();
            }
            else
            {
                ps.ShowPanel(SidePanelsType.ObjectsCommonSettingsOptions);
            }
        }

        public IDesktopLayoutToolbar DesktopLayoutToolbar { get; private set; }

        /// <summary>
        /// Visibility is changed before setConstraints because the layout reads it. The resolution
        /// panel is shown only while BoardSelectorView is visible, so entering editing mode with
        /// cancel visible places that panel.
        /// </summary>
        public void SetEditingMode(bool isLayoutEditing)
        {
            if (isLayoutEditing)
            {
                _currentSelectorView = BoardSelectorView;
                LayoutSelectorView.IsVisible = false;
            }
            else
            {
                _currentSelectorView = LayoutSelectorView;
                BoardSelectorView.IsVisible = false;
            }

            _currentSelectorView.IsVisible = true;
            setConstraints();
        }

        /// <summary>
        /// The loading logo is anchored at the drop-down button's left edge. While loading, it
        /// takes the place of the folder selector and drop-down button, which are hidden.
        /// </summary>
        public void SetLoadingEnable(bool isEnable)
        {
            _loadingLogo.IsAnimationActive = isEnable;
            _loadingLogo.IsVisible = isEnable;
            FolderSelectorView.IsVisible = !isEnable;
            LayoutSelectorPresenter.DropDownMenuButton.IsVisible = !isEnable;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the whole layout on every call from the children's current visibility, then
        /// invalidates the layout. Left to right the chain runs: tree toggle, folder separator and
        /// folder selector, layout drop-down button, then the live, archive, search and
        /// bookmark-list buttons, then the optional desktop layout toolbar and splitter, then the
        /// current selector view. On the right, the system time is fixed 10 pixels from the edge
        /// and the other controls chain leftwards from it.
        /// </summary>
        private void setConstraints()
        {
            var spring = (SpringLayout)Layout;
            spring.DiscardConstraints();
            spring.RemoveLayoutControl(_currentSelectorView);

            // The left anchor is chosen in this order: the bookmark list if visible; else the
            // drop-down button when live is hidden; else search when it was created; else archive.
            // For example, with bookmarks hidden, live shown and search access granted, the
            // toolbar (or the selector view) starts 7 pixels right of the search button.
            if (IsDesktopLayoutToolbarAvailable)
            {
                if (_modeBookmarkList.IsVisible)
                {
                    spring.SetConstraint(Edge.Left, DesktopLayoutToolbar, 7, Edge.Right, _modeBookmarkList);
                }
                else if (!_modeLive.IsVisible)
                {
                    spring.SetConstraint(Edge.Left, DesktopLayoutToolbar, 0, Edge.Right, LayoutSelectorPresenter.DropDownMenuButton);
                }
                else if (_modeSearch != null)
                {
                    spring.SetConstraint(Edge.Left, DesktopLayoutToolbar, 7, Edge.Right, _modeSearch);
                }
                else
                {
                    spring.SetConstraint(Edge.Left, DesktopLayoutToolbar, 7, Edge.Right, _modeArch);
                }

                spring.SetConstraint(Edge.Top, DesktopLayoutToolbar, 0, Edge.Top, this);
                spring.SetConstraint(Edge.Bottom, DesktopLayoutToolbar, 0, Edge.Bottom, this);

                // The splitter follows the toolbar's right edge, so it moves as the toolbar is
                // resized and the selector view follows it.
                spring.SetConstraint(Edge.Left, _resizeSplitter, 0, Edge.Right, DesktopLayoutToolbar);
                spring.SetConstraint(Edge.Top, _resizeSplitter, 0, Edge.Top, this);

                spring.SetConstraint(Edge.Left, _currentSelectorView, 0, Edge.Right, _resizeSplitter);
            }
            else
            {
                if (_modeBookmarkList.IsVisible)
                {
                    spring.SetConstraint(Edge.Left, _currentSelectorView, 7, Edge.Right, _modeBookmarkList);
                }
                else if (!_modeLive.IsVisible)
                {
                    spring.SetConstraint(Edge.Left, _currentSelectorView, 0, Edge.Right, LayoutSelectorPresenter.DropDownMenuButton);
                }
                else if (_modeSearch != null)
                {
                    spring.SetConstraint(Edge.Left, _currentSelectorView, 7, Edge.Right, _modeSearch);
                }
                else
                {
                    spring.SetConstraint(Edge.Left, _currentSelectorView, 7, Edge.Right, _modeArch);
                }
            }

            // The counters place themselves relative to their live and archive buttons.
            _modeLiveCounter.SetConstraint(spring);
            _modeArchCounter.SetConstraint(spring);

            // The system time box is the fixed right-hand anchor: 10 pixels in from the right edge
            // and vertically centred, with the separator 10 pixels to its left.
            spring.SetConstraint(Edge.VerticalCenter, _systemTimeText, 0, Edge.VerticalCenter, this);
            spring.SetConstraint(Edge.Right, _systemTimeText, -10, Edge.Right, this);

            spring.SetConstraint(Edge.Right, _panelSeparator, -10, Edge.Left, _systemTimeText);

            // Three cases decide what sits between the selector view and the time box. A visible
            // cancel button places cancel, save and, when the board selector is shown, the
            // resolution panel, and hides the macro button. Otherwise a non-empty macro menu shows
            // the macro button. Otherwise the selector view stretches to 10 pixels left of the
            // time box.
            if (_cancelButton.IsVisible)
            {
                spring.SetConstraint(Edge.Right, _cancelButton, 0, Edge.Left, _panelSeparator);
                spring.SetConstraint(Edge.VerticalCenter, _cancelButton, 0, Edge.VerticalCenter, this);

                // Save's right edge is 4 pixels right of cancel's left edge, so the two buttons
                // overlap by 4 pixels.
                spring.SetConstraint(Edge.Right, _saveButton, 4, Edge.Left, _cancelButton);
                spring.SetConstraint(Edge.VerticalCenter, _saveButton, 0, Edge.VerticalCenter, this);

                // The resolution panel's visibility is derived here from the board selector's, so
                // it appears only during board selection with cancel visible.
                ResolutionSelectionPanel.IsVisible = BoardSelectorView.IsVisible;
                if (ResolutionSelectionPanel.IsVisible)
                {
                    spring.SetConstraint(Edge.Right, _currentSelectorView, 0, Edge.Left, ResolutionSelectionPanel);

                    spring.SetConstraint(Edge.Right, ResolutionSelectionPanel, -10, Edge.Left, _saveButton);
                    spring.SetConstraint(Edge.Top, ResolutionSelectionPanel, 0, Edge.Top, this);
                    spring.SetConstraint(Edge.Bottom, ResolutionSelectionPanel, 0, Edge.Bottom, this);
                }
                else
                {
                    spring.SetConstraint(Edge.Right, _currentSelectorView, 0, Edge.Left, _saveButton);
                }

                _macroDropDownButton.IsVisible = false;
            }
            else if (_macroDropDownButton.DropDownMenu.Items.Any())
            {
                _macroDropDownButton.IsVisible = true;
                spring.SetConstraint(Edge.Right, _macroDropDownButton, -10, Edge.Left, _systemTimeText);
                spring.SetConstraint(Edge.Bottom, _macroDropDownButton, 0, Edge.Bottom, this);

                spring.SetConstraint(Edge.Right, _currentSelectorView, 0, Edge.Left, _macroDropDownButton);
            }
            else
            {
                _macroDropDownButton.IsVisible = false;

                spring.SetConstraint(Edge.Right, _currentSelectorView, -10, Edge.Left, _systemTimeText);
            }

            // Whatever the right anchor is, the selector view spans the full height of the bar.
            spring.SetConstraint(Edge.Top, _currentSelectorView, 0, Edge.Top, this);
            spring.SetConstraint(Edge.Bottom, _currentSelectorView, 0, Edge.Bottom, this);

            spring.SetConstraint(Edge.Left, _loadingLogo, 0, Edge.Left, LayoutSelectorPresenter.DropDownMenuButton);
            spring.SetConstraint(Edge.VerticalCenter, _loadingLogo, 0, Edge.VerticalCenter, this);

            // Live sits directly after the drop-down button and is aligned to archive's top;
            // archive overlaps live by one pixel.
            if (_modeLive.IsVisible)
            {
                spring.SetConstraint(Edge.Left, _modeLive, 0, Edge.Right, LayoutSelectorPresenter.DropDownMenuButton);
                spring.SetConstraint(Edge.Top, _modeLive, 0, Edge.Top, _modeArch);
            }

            if (_modeArch.IsVisible)
            {
                spring.SetConstraint(Edge.Left, _modeArch, -1, Edge.Right, _modeLive);
                spring.SetConstraint(Edge.VerticalCenter, _modeArch, 0, Edge.VerticalCenter, this);
            }

            // previousButton is the last control so far in the mode chain: archive if visible,
            // otherwise live, or the drop-down button when live is hidden too. Search and the
            // bookmark list each attach 7 pixels after it.
            ISimpleButton previousButton;
            if (_modeArch.IsVisible)
            {
                previousButton = _modeArch;
            }
            else
            {
                previousButton = !_modeLive.IsVisible ? LayoutSelectorPresenter.DropDownMenuButton : _modeLive;
            }

            if (_modeSearch != null && _modeSearch.IsVisible)
            {
                spring.SetConstraint(Edge.Left, _modeSearch, 7, Edge.Right, previousButton);
                spring.SetConstraint(Edge.VerticalCenter, _modeSearch, 0, Edge.VerticalCenter, this);
                previousButton = _modeSearch;
            }

            if (_modeBookmarkList != null)
            {
                spring.SetConstraint(Edge.Left, _modeBookmarkList, 7, Edge.Right, previousButton);
                spring.SetConstraint(Edge.VerticalCenter, _modeBookmarkList, 0, Edge.VerticalCenter, this);
            }

            // Runs only once the constructor has assigned _leftTree.
            if (_leftTree != null)
            {
                spring.SetConstraint(Edge.Left, LayoutSelectorPresenter.DropDownMenuButton, 0, Edge.Right, FolderSelectorView);
                spring.SetConstraint(Edge.Top, LayoutSelectorPresenter.DropDownMenuButton, 0, Edge.Top, this);

                spring.SetConstraint(Edge.Left, _folderPanelSeparator, 0, Edge.Right, _leftTree);
                spring.SetConstraint(Edge.Top, _folderPanelSeparator, 0, Edge.Top, this);
                spring.SetConstraint(Edge.Bottom, _folderPanelSeparator, 0, Edge.Bottom, this);

                // Offsetting by minus the separator's width puts the folder selector's left edge
                // at the same x as the separator's left edge.
                spring.SetConstraint(Edge.Left, FolderSelectorView, -_folderPanelSeparator.Size.Width, Edge.Right, _folderPanelSeparator);
                spring.SetConstraint(Edge.Top, FolderSelectorView, 0, Edge.Top, this);
                spring.SetConstraint(Edge.Bottom, FolderSelectorView, 0, Edge.Bottom, this);

                spring.SetConstraint(Edge.Left, _leftTree, 0, Edge.Left, this);
                spring.SetConstraint(Edge.Top, _leftTree, 0, Edge.Top, this);
            }

            InvalidateLayout();
        }

        private ISimpleButton _resizeSplitter;
        private IObjectTreeSidePanel _objectTreeSidePanel;

        /// <summary>
        /// Starts hidden with an empty menu. updateMenu later replaces the menu, and setConstraints
        /// shows the button only when the menu has items and cancel is hidden.
        /// </summary>
        private void initializeMacroRunButton()
        {
            _macroDropDownButton = _controlsFactory.CreateDropDownButton(MACRO_RUN_BUTTON);
            _macroDropDownButton.MenuDropDirection = MenuDropDirection.Left;
            _macroDropDownButton.DropDownMenu = _controlsFactory.CreateContextMenu(MACRO_RUN_MENU);
            _macroDropDownButton.IsVisible = false;
            _macroDropDownButton.ToolTipInfo.Title = StringResources.LayoutSelectorView_DropDownMacroMenuButton_ToolTipTitle;
            Controls.Add(_macroDropDownButton);
        }

        /// <summary>
        /// Switches the tooltip between the close text while the menu is open and the normal macro
        /// title while it is closed.
        /// </summary>
        private void dropDownMenu_VisibleChanged(object o, EventArgs e)
        {
            _macroDropDownButton.ToolTipInfo.Title = _macroDropDownButton.DropDownMenu.IsVisible
                ? StringResources.LayoutSelectorView_DropDownMenuButtonClose_ToolTipTitle
                : StringResources.LayoutSelectorView_DropDownMacroMenuButton_ToolTipTitle;
        }

        /// <summary>
        /// Creates the mode buttons and the layout selector presenter that drives them. Visibility
        /// changes of live, search and the bookmark list run setConstraints again; archive has no
        /// such handler. The presenter receives the save, cancel and resolution controls, so those
        /// must already exist. Search is created only with search access in at least one domain, so
        /// the presenter may receive null for it.
        /// </summary>
        private void initializeLayoutSelectorButton()
        {
            _modeLive = _controlsFactory.CreateCompositeBackgroundButton(LAYOUT_BUTTON_LIVE_ALL_SKIN_ID);
            _modeLive.ToolTipInfo.Title = StringResources.All_Cameras_To_Live;
            _modeLive.Text = StringResources.VideoChannelSubstrate_LiveTab_Text;
            _modeLive.VisibleChanged += (o, e) => setConstraints();
            Controls.Add(_modeLive);

            _modeArch = _controlsFactory.CreateCompositeBackgroundButton(LAYOUT_BUTTON_ARCHIVE_ALL_SKIN_ID);
            _modeArch.ToolTipInfo.Title = StringResources.All_Cameras_To_Archive;
            _modeArch.Text = StringResources.MenuItem_SelectChannelMode_Archive;
            Controls.Add(_modeArch);

            // Each counter is added to Controls as a separate child and named after its field.
            _modeLiveCounter = createCounter(_modeLive, "_modeLiveCounter");

            _modeArchCounter = createCounter(_modeArch, "_modeArchCounter");

            if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.Search))
            {
                _modeSearch = _controlsFactory.CreateSimpleButton(LAYOUT_BUTTON_SEARCH_SKIN_ID);
                _modeSearch.ToolTipInfo.Title = StringResources.Global_ArchiveSearch_Title;
                _modeSearch.ToolTipInfo.Text = StringResources.Global_ArchiveSearch_Text;
                _modeSearch.VisibleChanged += (o, e) => setConstraints();
                Controls.Add(_modeSearch);
            }

            _modeBookmarkList = _controlsFactory.CreateSimpleButton(LAYOUT_BUTTON_BOOKMARK_LIST_SKIN_ID);
            _modeBookmarkList.ToolTipInfo.Title = StringResources.Global_BookmarkList_Title;
            _modeBookmarkList.ToolTipInfo.Text = StringResources.Global_BookmarkList_Text;
            _modeBookmarkList.VisibleChanged += (o, e) => setConstraints();
            Controls.Add(_modeBookmarkList);

            LayoutSelectorPresenter = new LayoutSelectorButtonPresenter(
                _controlsFactory,
                _saveButton,
                _cancelButton,
                _modeLive,
                _modeLiveCounter,
                _modeArch,
                _modeArchCounter,
                _modeSearch,
                _modeBookmarkList,
                ResolutionSelectionPanel,
                SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.LoginAsSecurityControl));

            // Size and visibility changes of the drop-down button only invalidate the layout,
            // because the constraints anchoring it stay the same.
            var button = LayoutSelectorPresenter.DropDownMenuButton;
            button.SkinApplied += layoutSelectorButton_SkinApplied;
            button.SizeChanged += layoutSelectorButton_SizeOrVisibilityChanged;
            button.VisibleChanged += layoutSelectorButton_SizeOrVisibilityChanged;

            Controls.Add(LayoutSelectorPresenter.DropDownMenuButton);
        }

        private ITopPanelCounterIndicator createCounter(ISimpleButton parent, string name)
        {
            var result = _controlsFactory.CreateCounterIndicator(parent);
            result.Name = name;

            Controls.Add(result);
            return result;
        }

        private void initDesktopLayoutToolbar()
        {
            DesktopLayoutToolbar = _controlsFactory.CreateDesktopLayoutToolbar();
            // The width comes from the stored splitter position saved by Dispose. A height of 0 is
            // fine because setConstraints pins the toolbar to the bar's top and bottom.
            DesktopLayoutToolbar.Size = new Size(DependencyInjector.ServiceLocator.GetInstance<DRAREREX.Framework.UI.Utility.IConfigurationStorage>().LayoutToolbarSplitterPosition, 0);
        }

        private void initializePanelSelectorView()
        {
            // Hidden at start; SetEditingMode shows it during layout editing.
            BoardSelectorView = _controlsFactory.CreatePanelSelectorView(string.Empty);
            Controls.Add(BoardSelectorView);
            BoardSelectorView.IsVisible = false;
        }

        private void initializeLoadingLogo()
        {
            _loadingLogo = _controlsFactory.CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}");
            _loadingLogo.IsEnabled = false;
            _loadingLogo.IsVisible = false;
            _loadingLogo.SizeChanged += loadingLogo_SizeChanged;
            Controls.Add(_loadingLogo);
        }

        private void loadingLogo_SizeChanged(object sender, EventArgs e)
        {
            // The animation runs only while the logo is visible; this is checked again whenever
            // the logo's size changes.
            _loadingLogo.IsAnimationActive = _loadingLogo.IsVisible;
        }

        private void initializeLayoutSelectorView()
        {
            LayoutSelectorView = _controlsFactory.CreateLayoutSelectorView(string.Empty);
            Controls.Add(LayoutSelectorView);
        }

        /// <summary>
        /// Sizes the drop-down button to its normal background image once a skin is applied;
        /// without such an image, the size is left unchanged.
        /// </summary>
        private void layoutSelectorButton_SkinApplied(object sender, EventArgs e)
        {
            var button = LayoutSelectorPresenter.DropDownMenuButton;

            if (button.SimpleButtonStyle.NormalBackgroundImage != null)
            {
                button.Size = ResourceManager.GetResourceSize(button.SimpleButtonStyle.NormalBackgroundImage);
            }
        }

        private void layoutSelectorButton_SizeOrVisibilityChanged(object sender, EventArgs e)
        {
            InvalidateLayout();
        }

        /// <summary>
        /// The width limit for this drag is half of the toolbar plus the layout selector view
        /// width, e.g. (200 + 600) * 0.5 = 400. Positions are kept in root coordinates because the
        /// splitter itself moves as the toolbar grows.
        /// </summary>
        void resizeSplitter_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            _mousePosition = _resizeSplitter.ClientPointToRoot(e.Location);
            _desktopLayoutToolbarInitialSize = DesktopLayoutToolbar.Size;
            _availableWidth = (int) ((_desktopLayoutToolbarInitialSize.Width + LayoutSelectorView.Width) * MAX_WIDTH_DESKTOP_LAYOUT_IN_PERCENT);
        }

        /// <summary>
        /// Drags only while the splitter reports the pressed state, so plain hovering does nothing.
        /// </summary>
        void resizeSplitter_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            if ((_resizeSplitter.State & ButtonState.Pressed) == ButtonState.Pressed)
            {
                setNewDesktopLayoutToolbarSize(e.Location);
            }
        }
        /// <summary>
        /// Applies the release position once more so the final width matches where the pointer
        /// stopped.
        /// </summary>
        void resizeSplitter_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            setNewDesktopLayoutToolbarSize(e.Location);
        }

        /// <summary>
        /// The new width is the width at mouse-down plus the horizontal pointer travel since then.
        /// Widths of zero or less, or above the limit, are ignored and the last accepted size
        /// stays. For example, with a start of 200 and a limit of 400, +150 gives 350 and is
        /// applied, while +250 gives 450 and is skipped. The height is kept from mouse-down.
        /// </summary>
        private void setNewDesktopLayoutToolbarSize(Point mouseLocation)
        {
            var pointInRoot = _resizeSplitter.ClientPointToRoot(mouseLocation);
            var horizontalDifference = pointInRoot.X - _mousePosition.X;

            var newWidth = _desktopLayoutToolbarInitialSize.Width + horizontalDifference;
            if (0 < newWidth && newWidth <= _availableWidth)
            {
                DesktopLayoutToolbar.Size = new Size(newWidth, _desktopLayoutToolbarInitialSize.Height);
            }
        }

        #endregion
    }
}
