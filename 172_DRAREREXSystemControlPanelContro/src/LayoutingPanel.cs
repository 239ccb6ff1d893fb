/*
 * A top-bar widget built on a spring layout. It holds the layout or board selector, the folder and
 * camera selectors, zoom toggles, the system clock, save/cancel buttons, a resolution panel,
 * live/archive mode buttons, a macro drop-down and an optional desktop layout toolbar that a
 * splitter can resize. The constructor creates the child controls in a set order, then lays them
 * out once. After that, setConstraints rebuilds every constraint from scratch whenever a
 * visibility, mode or availability flag changes. Changing the selected folder re-subscribes to
 * that folder's root macros, and each change to that list rebuilds the macro menu on the main
 * thread.
 */
using Norvivio.Bl.Logic;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.ControlPanel.Contracts.Controls.LayoutingPanel;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using IFolderSelectorView = DRAREREX.System.Video.Contracts.Controls.FolderSelector.IFolderSelectorView;
using ButtonState = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ButtonState;
using DRAREREX.System.Video.Factories.Contracts;
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;

namespace DRAREREX.System.ControlPanel.Controls.LayoutingPanel
{
    public partial class LayoutingPanel : 
        Widget,
        ILayoutingPanel
    {
        #region Constants

        /// <summary>
        /// Skin identifiers passed to the controls factory when the matching child controls are
        /// created.
        /// </summary>
        public const string LEFT_TREE_BUTTON_SKIN_ID = "{0AB1F6A6-DE6F-4AB3-8E7D-AF315B9B3DE0}";
        public const string RESIZESPLITTER_BUTTON_SKIN_ID = "{537F71D0-678A-4315-AC1F-440DC9D5259D}";
        public const string CAMERA_SELECTOR_VIEW = "{C8512BFB-7B3F-4766-BA3F-4C609C432DDC}";
        public const string SAVE_BUTTON_SKIN_ID = "{602FF7BB-79FD-42f3-A4D1-7D97FD99E9C5}";
        public const string CANCEL_BUTTON_SKIN_ID = "{BC94296A-9B62-41CE-9068-42D25FB600F0}";
        public const string ZOOM1_BUTTON_SKIN_ID = "{FB3008B7-1B6C-404F-AF65-B156AC3ADA0E}";
        public const string ZOOM2_BUTTON_SKIN_ID = "{6441A594-94BC-4FB1-B49B-990D0A68A662}";
        public const string ZOOM3_BUTTON_SKIN_ID = "{65998E47-9846-4BF3-842C-81D4D3172A62}";
        public const string ZOOM4_BUTTON_SKIN_ID = "{824CF13D-F6D4-4692-9790-BF704C7445E7}";
        public const string MACRO_RUN_BUTTON = "{484239CF-49F1-4B91-8CDE-7A46AB6BCB4F}";
        public const string MACRO_RUN_MENU = "{2253DBC5-FEEF-41AE-AA8F-6BF32626EFC3}";
        public const string LAYOUT_BUTTON_LIVE_SKIN_ID = "{9C4FA4FB-8DEB-4D7E-B2D1-BB5C268BB53A}";
        public const string LAYOUT_BUTTON_ARCH_SKIN_ID = "{350E025B-A80E-4114-9A78-D6797A5B015E}";
        public const string PANEL_SEPARATOR_SKIN_ID = "{95B89EC0-B140-456D-85B7-852134191CEC}";

        /// <summary>
        /// Fraction applied during a splitter drag: the toolbar may grow to at most half of its own
        /// width plus the layout selector's width.
        /// </summary>
        private const float MAX_WIDTH_DESKTOP_LAYOUT_IN_PERCENT = 0.5f;

        #endregion
        #region private fields

        private readonly ITopPanel _topPanel;
        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IVideoControlsFactory _videoControlsFactory;

        /// <summary>
        /// Holds either LayoutSelectorView or BoardSelectorView, depending on SetEditingMode.
        /// setConstraints lays out only this one.
        /// </summary>
        private IGraphicControl _currentSelectorView;
        /// <summary>
        /// Starts true, so zoom buttons are laid out from the first setConstraints call.
        /// </summary>
        private bool _isZoomAvailable = true;

        private IImageBox _loadingLogo;
        private ISimpleButton _modeArch;
        private ISimpleButton _modeLive;
        private ISimpleButton _saveButton;
        private ISimpleButton _cancelButton;
        private ISimpleButton _systemTimeText;
        private IGraphicControl _panelSeparator;

        private IToggleButton _leftTree;

        // Idle mouse position on downing consist root coordinates
        private Point _mousePosition;

        // Initial _desktopLayoutToolbar size on picking resizeSplitter
        private Size _desktopLayoutToolbarInitialSize;

        // Maximum width of _desktopLayoutToolbar
        private int _availableWidth;

        /// <summary>
        /// Resolves the root whose domain service supplies the macro list.
        /// </summary>
        private IBusinessLayerProvider _businessLayerProvider;
        /// <summary>
        /// Root whose macros are currently shown. It starts null, so the first folder selection
        /// always differs and triggers a subscription.
        /// </summary>
        private IRootContainer _root;
        /// <summary>
        /// Subscription to the current root's macro stream. It is disposed when the root changes
        /// and in Dispose.
        /// </summary>
        private IDisposable _macroSubscriptions;

        /// <summary>
        /// Starts false, so the desktop layout toolbar is created but not added to Controls until
        /// the property is set to true.
        /// </summary>
        private bool _isDesktopLayoutToolbarAvailable;

        #endregion

        #region public members

        public LayoutingPanel(
            IGraphicControlsFactory graphicControlsFactory,
            IVideoControlsFactory videoControlsFactory,
            IGraphicControlRenderer renderer,
            ITopPanel topPanel) : base(renderer, graphicControlsFactory.LayerFactory)
        {
            // Both factories are required: the video factory builds the camera and folder
            // selectors further down.
            _controlsFactory = Guard.ArgumentNotNull(graphicControlsFactory, nameof(graphicControlsFactory));
            _videoControlsFactory = Guard.ArgumentNotNull(videoControlsFactory, nameof(videoControlsFactory));

            // The business layer provider comes from the service locator rather than the
            // constructor arguments.
            _businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

            _topPanel = topPanel;

            // setConstraints casts Layout to SpringLayout, so this assignment must stay before the
            // first setConstraints call.
            Layout = new Framework.UI.Layouts.SpringLayout();

            // Order matters. The save/cancel buttons and the resolution panel must exist before
            // initializeLayoutSelectorButton, which hands them to the presenter. Every control
            // that setConstraints references must exist before it runs below.
            initDesktopLayoutToolbar();
            initializePanelSelectorView();
            initializeLayoutSelectorView();
            initializeZoomButtons();
            initializeSystemTime();
            initializeSaveCancelButtons();
            initializeResolutionButtons();
            initializeLayoutSelectorButton();
			initializeMacroRunButton();

            // The constructor starts in non-editing mode, so the layout selector is the active
            // view.
            _currentSelectorView = LayoutSelectorView;

            var isCameraSelectorViewVisible = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessObjectPanelAndCameraSearchPanel);
            // CameraSelectorView is always created - it must invisible if user has no view/edit access right for it.
            CameraSelectorView = _videoControlsFactory.CreateCameraSelectorView(CAMERA_SELECTOR_VIEW, disableByLicense: !isCameraSelectorViewVisible);

            initializeLoadingLogo();

            // The folder selector shares the camera-search access flag, so both are disabled
            // together when access is missing.
            FolderSelectorView = _videoControlsFactory.CreateFolderSelectorView(createVirtualGroupItem: true, disableByLicense: !isCameraSelectorViewVisible);
            Controls.Add(FolderSelectorView);

            // The object tree toggle exists only with camera-search access. setConstraints checks
            // _leftTree for null to decide whether to lay out the left-hand group.
            if (isCameraSelectorViewVisible)
            {
                _leftTree = graphicControlsFactory.CreateSimpleToggleButton(LEFT_TREE_BUTTON_SKIN_ID);
                _leftTree.CheckedChanged += leftTree_CheckedChanged;
                _leftTree.ToolTipInfo.Title = StringResources.ObjectsTree;
                Controls.Add(_leftTree);
            }

            // The splitter stays hidden until IsDesktopLayoutToolbarAvailable is set, because it
            // only makes sense next to the toolbar.
            ResizeSplitter = graphicControlsFactory.CreateSimpleButton(RESIZESPLITTER_BUTTON_SKIN_ID);
            ResizeSplitter.IsVisible = false;
            Controls.Add(ResizeSplitter);

            ResizeSplitter.MouseDown += resizeSplitter_MouseDown;
            ResizeSplitter.MouseMove += resizeSplitter_MouseMove;
            ResizeSplitter.MouseUp += resizeSplitter_MouseUp;

            FolderSelectorView.SelectedFolderChanged += folderSelectorView_SelectedFolderChanged;

            // First full layout pass, once every referenced control exists.
            setConstraints();

            // In an external setup the toolbar is hidden even if it is later made available and
            // added to Controls.
            if (ServiceLocator.GetInstance<IApplicationEnvironment>().IsExternalSetup)
            {
                DesktopLayoutToolbar.IsVisible = false;
            }
        }

        /// <summary>
        /// Re-targets the macro menu to the root of the newly selected folder's domain. A folder
        /// with no domain, or no selected folder, maps to the main root.
        /// </summary>
        private void folderSelectorView_SelectedFolderChanged(object sender, EventArgs e)
        {
            // Refresh DropDownMenu
            var selectedCameraDomain = FolderSelectorView.SelectedFolder?.Domain;

            var root = selectedCameraDomain == null
                ? _businessLayerProvider.RootCollection.MainRoot
                : _businessLayerProvider.RootCollection.GetRoot(selectedCameraDomain);

            // if we have the same root, then don't do anything.
            if (_root == root)
                return;

            // Dropping the old subscription first stops the previous root's macro updates from
            // overwriting the new menu.
            _macroSubscriptions?.Dispose();
            _root = root;
            // Clearing the menu and re-laying out hides the macro button, because its menu now has
            // no items, until the new list arrives.
            MacroDropDownButton.DropDownMenu.Clear();
            setConstraints();
            
            // Each change yields the full filtered list, ordered, and marshalled to the main
            // thread. A brand-new context menu is built from it and replaces the old one.
            _macroSubscriptions = _root.DomainService.Macros
                .Connect(macro => macro.Filter(true, true, true))
                .QueryWhenChanged(query => query.Items.Order())
                .ObserveOnMain()
                .Subscribe(macros =>
                {
                    // Refresh DropDownMenu
                    if (MacroDropDownButton.DropDownMenu != null)
                    {
                        // The tooltip handler is moved off the outgoing menu so only the current
                        // menu updates the button's tooltip.
                        MacroDropDownButton.DropDownMenu.VisibleChanged -= dropDownMenu_VisibleChanged;
                    }

                    var menu = _controlsFactory.CreateContextMenu(MACRO_RUN_MENU);
                    menu.VisibleChanged += dropDownMenu_VisibleChanged;

                    // Each macro builds its own menu item through the shared controls factory.
                    macros.ForEach(m => menu.Add(m.CreateMenuItem(_controlsFactory)));

                    MacroDropDownButton.DropDownMenu = menu;

                    // Re-layout shows the macro button when the new menu has at least one item and
                    // hides it when the list is empty.
                    setConstraints();
                });
        }

        /// <summary>
        /// у данной панели могут быть кнопки только для тех случаев, когда она наложена на черную область главного тула
        /// в остальных случаях этим должен заниматься тул в котором она отображается
        /// </summary>
        private void initializeResolutionButtons()
        {
            // The resolution panel starts here, but setConstraints alone decides its visibility.
            // It shows only when cancel is visible and the board selector is active.
            ResolutionSelectionPanel = _controlsFactory.CreateResolutionSelectionPanel();
            Controls.Add(ResolutionSelectionPanel);
        }

        private void initializeZoomButtons()
        {
            // The first zoom stage starts toggled on as the default.
            Zoom1Button = _controlsFactory.CreateSimpleToggleButton(ZOOM1_BUTTON_SKIN_ID);
            Zoom1Button.ToolTipInfo.Title = StringResources.TopToolbar_Zoom1Stage_ToolTipTitle;
            Zoom1Button.IsToggleOn = true;
            Controls.Add(Zoom1Button);

            Zoom2Button = _controlsFactory.CreateSimpleToggleButton(ZOOM2_BUTTON_SKIN_ID);
            Zoom2Button.ToolTipInfo.Title = StringResources.TopToolbar_Zoom2Stage_ToolTipTitle;
            Controls.Add(Zoom2Button);

            Zoom3Button = _controlsFactory.CreateSimpleToggleButton(ZOOM3_BUTTON_SKIN_ID);
            Zoom3Button.ToolTipInfo.Title = StringResources.TopToolbar_Zoom3Stage_ToolTipTitle;
            Controls.Add(Zoom3Button);

            Zoom4Button = _controlsFactory.CreateSimpleToggleButton(ZOOM4_BUTTON_SKIN_ID);
            Zoom4Button.ToolTipInfo.Title = StringResources.TopToolbar_Zoom4Stage_ToolTipTitle;
            // The fourth stage starts disabled. setConstraints shows it and shifts the third stage
            // only while IsEnabled is true, and the handler is attached after this line, so
            // construction triggers no extra layout.
            Zoom4Button.IsEnabled = false;
            //при активации панелей нужно перепустить констрейнты
            Zoom4Button.EnabledChanged += (o, e) => setConstraints();

            Controls.Add(Zoom4Button);
        }

        private void initializeSystemTime()
        {
            // The system time box anchors the right-hand chain: the separator, the zoom buttons,
            // save/cancel and the macro button are all placed relative to it.
            _systemTimeText = _controlsFactory.CreateSystemTimeBox("{086EED52-9482-49ED-9B07-DA473DF7A9CF}");
            this.Controls.Add(_systemTimeText);

            _panelSeparator = _controlsFactory.CreateGraphicControl(PANEL_SEPARATOR_SKIN_ID);
            // AutoSize lets the separator take its size from its skin. Only its right edge is
            // constrained.
            _panelSeparator.AutoSize = true;
            this.Controls.Add(_panelSeparator);
        }

        private void initializeSaveCancelButtons()
        {
            _saveButton = _controlsFactory.CreateCompositeBackgroundButton(SAVE_BUTTON_SKIN_ID);
            _saveButton.Text = StringResources.Global_Save;
            // Both buttons start hidden. Only the cancel button's visibility is watched, because
            // setConstraints chooses the save/cancel branch solely from _cancelButton.IsVisible.
            _saveButton.IsVisible = false;
            this.Controls.Add(_saveButton);

            _cancelButton = _controlsFactory.CreateCompositeBackgroundButton(CANCEL_BUTTON_SKIN_ID);
            _cancelButton.Text = StringResources.Global_Cancel;
            _cancelButton.IsVisible = false;
            _cancelButton.VisibleChanged += (o, e) => setConstraints();
            this.Controls.Add(_cancelButton);
        }

        public ISimpleButton CancelButton
        {
            get
            {
                return _cancelButton;
            }
        }

        /// <summary>
        /// Stops the macro subscription, saves the toolbar width so initDesktopLayoutToolbar
        /// restores it next time, then disposes the presenter and the base widget.
        /// </summary>
        public override void Dispose()
        {
            _macroSubscriptions?.Dispose();
            _macroSubscriptions = null;

            var configurationStorage = ServiceLocator.GetInstance<ConfigurationStorage>();
            if (configurationStorage != null)
            {
                configurationStorage.LayoutToolbarSplitterPosition = DesktopLayoutToolbar.Width;
                configurationStorage.Save();
            }
            
            LayoutSelectorPresenter.Dispose();
            base.Dispose();
        }

        #region ITabContainer

        public void TabOpening()
        {
        }

        public void TabOpened()
        {
            // The folder selector is shown only while the tab is open and hidden as soon as
            // closing begins.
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

        #region ILayoutingPanel

        /// <summary>
        /// Stores the tree panel that the left tree toggle shows or hides through its parent side
        /// toolbar. The panel's visibility changes are routed to objectTreePanel_VisibleChanged.
        /// </summary>
        public void AddDependedObjectTreePanel(IObjectTreePanel objectTreePanel)
        {
            _objectTreePanel = objectTreePanel;
            (_objectTreePanel as IGraphicControl).VisibleChanged += objectTreePanel_VisibleChanged;
        }

        public ILayoutSelectorButtonPresenter LayoutSelectorPresenter { get; private set; }
        public bool IsDesktopLayoutToolbarAvailable
        {
            get
            {
                return _isDesktopLayoutToolbarAvailable;
            }
            set
            {
                // Setting the same value is a no-op, which avoids adding the toolbar to Controls
                // twice.
                if (_isDesktopLayoutToolbarAvailable == value)
                {
                    return;
                }

                _isDesktopLayoutToolbarAvailable = value;

                if (_isDesktopLayoutToolbarAvailable)
                {
                    // The toolbar joins and leaves the control tree together with its splitter.
                    // The re-layout below then inserts or drops the toolbar between the mode
                    // buttons and the selector.
                    this.Controls.Add(DesktopLayoutToolbar);
                    this.ResizeSplitter.IsVisible = true;
                }
                else
                {
                    this.Controls.Remove(DesktopLayoutToolbar);
                    this.ResizeSplitter.IsVisible = false;
                }

                setConstraints();
            }
        }

        public IBoardSelectorView BoardSelectorView { get; private set; }
        public ILayoutSelectorView LayoutSelectorView { get; private set; }
        public ICameraSelectorView CameraSelectorView { get; private set; }

        public IFolderSelectorView FolderSelectorView { get; private set; }

        public IToggleButton Zoom1Button { get; private set; }

        public IToggleButton Zoom2Button { get; private set; }

        public IToggleButton Zoom3Button { get; private set; }

        public IToggleButton Zoom4Button { get; private set; }

        public bool IsZoomAvailable
        {
            get { return _isZoomAvailable; }
            set
            {
                // Unchanged values return early. Otherwise the right-hand chain is rebuilt with or
                // without the zoom buttons.
                if (_isZoomAvailable == value)
                {
                    return;
                }

                _isZoomAvailable = value;
                setConstraints();
            }
        }

        public IDropDownButton MacroDropDownButton { get; private set; }

        public IResolutionSelectionPanel ResolutionSelectionPanel { get; private set; }

        #endregion

        #region ContentPanel

        private IObjectTreePanel _objectTreePanel;
        private void leftTree_CheckedChanged(object o, EventArgs e)
        {
            // Toggles by the panel's actual visibility rather than the button's checked state, so
            // the action always matches what is on screen. AddDependedObjectTreePanel must have
            // been called and the panel's parent must be an ISideToolbar.
            if (_objectTreePanel.IsVisible)
            {
                (_objectTreePanel.Parent as ISideToolbar).Hide();
            }
            else
            {
                (_objectTreePanel.Parent as ISideToolbar).ShowPanel(SidePanelsType.ObjectTreePanel);
            }
          
        }

        #endregion

        public IDesktopLayoutToolbar DesktopLayoutToolbar { get; private set; }
        public ISimpleButton ResizeSplitter { get; private set; }

        /// <summary>
        /// Editing mode swaps in the board selector and non-editing mode the layout selector. The
        /// outgoing view is hidden, the incoming one shown, and the layout rebuilt for it. In
        /// setConstraints, a visible board selector also decides whether the resolution panel
        /// appears.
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

        public void SetLoadingEnable(bool isEnable)
        {
            // While loading, the animated logo takes the place of the folder selector, the camera
            // selector and the layout drop-down button. Turning loading off reverses each of
            // these.
            _loadingLogo.IsAnimationActive = isEnable;
            _loadingLogo.IsVisible = isEnable;

            FolderSelectorView.IsVisible = !isEnable;
            CameraSelectorView.IsVisible = !isEnable;
            LayoutSelectorPresenter.DropDownMenuButton.IsVisible = !isEnable;
        }

        /// <summary>
        /// Utilized for updating constraints
        /// </summary>
        private void setConstraints()
        {
            // Every call discards all constraints and re-adds them for the current visibility
            // state, so callers never need to undo a previous layout.
            var layout = (Framework.UI.Layouts.SpringLayout)Layout;
            layout.DiscardConstraints();
            layout.RemoveLayoutControl(_currentSelectorView);

            // Left side, with the toolbar available: the mode buttons or the drop-down button are
            // followed by the toolbar, then the splitter, then the selector. The gap grows by 7
            // when the live/archive pair is shown.
            if (IsDesktopLayoutToolbarAvailable)
            {
                if (!_modeLive.IsVisible)
                {
                    layout.SetConstraint(Edge.Left, DesktopLayoutToolbar, 0, Edge.Right, LayoutSelectorPresenter.DropDownMenuButton);
                }
                else
                {
                    layout.SetConstraint(Edge.Left, DesktopLayoutToolbar, 7, Edge.Right, _modeArch);
                }

                layout.SetConstraint(Edge.Top, DesktopLayoutToolbar, 0, Edge.Top, this);
                layout.SetConstraint(Edge.Bottom, DesktopLayoutToolbar, 0, Edge.Bottom, this);

                layout.SetConstraint(Edge.Left, ResizeSplitter, 0, Edge.Right, DesktopLayoutToolbar);
                layout.SetConstraint(Edge.Top, ResizeSplitter, 0, Edge.Top, this);

                layout.SetConstraint(Edge.Left, _currentSelectorView, 0, Edge.Right, ResizeSplitter);
            }
            else
            {
                // Left side without the toolbar: the selector attaches directly after the archive
                // button when the live/archive pair is visible, and after the layout drop-down
                // button otherwise.
                if (!_modeLive.IsVisible)
                {
                    layout.SetConstraint(Edge.Left, _currentSelectorView, 0, Edge.Right, LayoutSelectorPresenter.DropDownMenuButton);
                }
                else
                {
                    layout.SetConstraint(Edge.Left, _currentSelectorView, 7, Edge.Right, _modeArch);
                }
            }

            // Right side starts from the system time, 10 px from the right edge, with the
            // separator 10 px to its left.
            layout.SetConstraint(Edge.VerticalCenter, _systemTimeText, 0, Edge.VerticalCenter, this);
            layout.SetConstraint(Edge.Right, _systemTimeText, -10, Edge.Right, this);
            layout.SetConstraint(Edge.Right, _panelSeparator, -10, Edge.Left, _systemTimeText);

            // Editing branch, keyed on cancel visibility: cancel sits left of the separator, save
            // sits left of cancel, and the optional resolution panel sits left of save. The zoom
            // buttons and the macro button are hidden.
            if (_cancelButton.IsVisible)
            {
                layout.SetConstraint(Edge.Right, _cancelButton, 0, Edge.Left, _panelSeparator);
                layout.SetConstraint(Edge.VerticalCenter, _cancelButton, 0, Edge.VerticalCenter, this);

                layout.SetConstraint(Edge.Right, _saveButton, 4, Edge.Left, _cancelButton);
                layout.SetConstraint(Edge.VerticalCenter, _saveButton, 0, Edge.VerticalCenter, this);

                // The resolution panel appears only in editing mode, when the board selector is
                // the active view.
                ResolutionSelectionPanel.IsVisible = BoardSelectorView.IsVisible;
                if (ResolutionSelectionPanel.IsVisible)
                {
                    layout.SetConstraint(Edge.Right, _currentSelectorView, 0, Edge.Left, ResolutionSelectionPanel);

                    layout.SetConstraint(Edge.Right, ResolutionSelectionPanel, -10, Edge.Left, _saveButton);
                    layout.SetConstraint(Edge.Top, ResolutionSelectionPanel, 0, Edge.Top, this);
                    layout.SetConstraint(Edge.Bottom, ResolutionSelectionPanel, 0, Edge.Bottom, this);
                }
                else
                {
                    layout.SetConstraint(Edge.Right, _currentSelectorView, 0, Edge.Left, _saveButton);
                }

                MacroDropDownButton.IsVisible = Zoom4Button.IsVisible =
                    Zoom3Button.IsVisible = Zoom2Button.IsVisible = Zoom1Button.IsVisible = false;
            }
            else
            {
                // Normal branch. Zoom buttons, when available, run right-to-left from the
                // separator. The macro button attaches left of the leftmost zoom button, or left
                // of the system time when zoom is off. For example, with zoom available, Zoom4
                // disabled and no macros, the selector's right edge is Zoom1.Left - 10, and Zoom3
                // sits 10 px left of the separator.
                IGraphicControl topButtonsCollectionLayout = Zoom1Button;

                if (_isZoomAvailable)
                {
                    //Zoom Stage| ...
                    Zoom1Button.IsVisible =
                    Zoom2Button.IsVisible =
                    Zoom3Button.IsVisible = _panelSeparator.IsVisible = true;

                    ResolutionSelectionPanel.IsVisible = false;

                    // Zoom4 takes Zoom3's slot next to the separator only when enabled. Zoom4's
                    // EnabledChanged handler re-runs this method.
                    if (Zoom4Button.IsEnabled)
                    {
                        Zoom4Button.IsVisible = true;
                        layout.SetConstraint(Edge.Right, Zoom4Button, -10, Edge.Left, _panelSeparator);
                        layout.SetConstraint(Edge.Bottom, Zoom4Button, -2, Edge.Bottom, this);

                        layout.SetConstraint(Edge.Right, Zoom3Button, 0, Edge.Left, Zoom4Button);
                        layout.SetConstraint(Edge.Bottom, Zoom3Button, -2, Edge.Bottom, this);
                    }
                    else
                    {
                        Zoom4Button.IsVisible = false;
                        layout.SetConstraint(Edge.Right, Zoom3Button, -10, Edge.Left, _panelSeparator);
                        layout.SetConstraint(Edge.Bottom, Zoom3Button, -2, Edge.Bottom, this);
                    }

                    layout.SetConstraint(Edge.Right, Zoom2Button, 0, Edge.Left, Zoom3Button);
                    layout.SetConstraint(Edge.Bottom, Zoom2Button, -2, Edge.Bottom, this);

                    layout.SetConstraint(Edge.Right, Zoom1Button, 0, Edge.Left, Zoom2Button);
                    layout.SetConstraint(Edge.Bottom, Zoom1Button, -2, Edge.Bottom, this);
                }
                else
                {
                    //systemTime| ... -> larger systemTime then zoomStage (if zoom stage is hidden)
                    topButtonsCollectionLayout = _systemTimeText;

                    Zoom1Button.IsVisible =
                    Zoom2Button.IsVisible =
                    Zoom3Button.IsVisible =
                    Zoom4Button.IsVisible = _panelSeparator.IsVisible = false;
                }

                // Assumes DropDownMenu is non-null. initializeMacroRunButton assigns an empty
                // menu, and each macro update replaces it with a filled one.
                if (MacroDropDownButton.DropDownMenu.Items.Any())
                {
                    MacroDropDownButton.IsVisible = true;
                    layout.SetConstraint(Edge.Right, MacroDropDownButton, -10, Edge.Left, topButtonsCollectionLayout);
                    layout.SetConstraint(Edge.Bottom, MacroDropDownButton, 0, Edge.Bottom, this);

                    layout.SetConstraint(Edge.Right, _currentSelectorView, 0, Edge.Left, MacroDropDownButton);
                }
                else
                {
                    MacroDropDownButton.IsVisible = false;
                    layout.SetConstraint(Edge.Right, _currentSelectorView, -10, Edge.Left, topButtonsCollectionLayout);
                }
            }

            // The active selector always stretches to the full height of the panel.
            layout.SetConstraint(Edge.Top, _currentSelectorView, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Bottom, _currentSelectorView, 0, Edge.Bottom, this);

            // panel selector and load logo
            layout.SetConstraint(Edge.Left, _loadingLogo, 0, Edge.Left, LayoutSelectorPresenter.DropDownMenuButton);
            // The loading logo overlays the layout drop-down button's left edge, which is hidden
            // while loading.
            layout.SetConstraint(Edge.VerticalCenter, _loadingLogo, 0, Edge.VerticalCenter, this);

            layout.SetConstraint(Edge.Left, _modeLive, 0, Edge.Right, LayoutSelectorPresenter.DropDownMenuButton);
            layout.SetConstraint(Edge.Top, _modeLive, 0, Edge.Top, _modeArch);

            // Archive overlaps live by 1 px, and live takes its top edge from archive, so the pair
            // reads as one vertically centred segment.
            layout.SetConstraint(Edge.Left, _modeArch, -1, Edge.Right, _modeLive);
            layout.SetConstraint(Edge.VerticalCenter, _modeArch, 0, Edge.VerticalCenter, this);

            // The left-hand group is laid out only when the tree toggle exists. It runs toggle →
            // folder selector → layout drop-down button, with the toggle pinned to the left edge 1
            // px below the top.
            if (_leftTree != null)
            {
                layout.SetConstraint(Edge.Left, LayoutSelectorPresenter.DropDownMenuButton, 0, Edge.Right, FolderSelectorView);
                layout.SetConstraint(Edge.Top, LayoutSelectorPresenter.DropDownMenuButton, 0, Edge.Top, this);

                layout.SetConstraint(Edge.Left, FolderSelectorView, 0, Edge.Right, _leftTree);
                layout.SetConstraint(Edge.Top, FolderSelectorView, 0, Edge.Top, this);
                layout.SetConstraint(Edge.Bottom, FolderSelectorView, 0, Edge.Bottom, this);

                layout.SetConstraint(Edge.Left, _leftTree, 0, Edge.Left, this);
                layout.SetConstraint(Edge.Top, _leftTree, 1, Edge.Top, this);
            }

            // Applies the new constraints.
            InvalidateLayout();
        }

        private void initializeMacroRunButton()
        {
            MacroDropDownButton = _controlsFactory.CreateDropDownButton(MACRO_RUN_BUTTON);
            // Drops toward the lower left, because the button sits near the right edge of the bar.
            MacroDropDownButton.MenuDropDirection = MenuDropDirection.DownLeftCorner;
            // Starts with an empty menu so setConstraints can query its items before any macro
            // list arrives.
            MacroDropDownButton.DropDownMenu = _controlsFactory.CreateContextMenu(MACRO_RUN_MENU);

            // Hidden until setConstraints finds at least one menu item.
            MacroDropDownButton.IsVisible = false;
            MacroDropDownButton.ToolTipInfo.Title = StringResources.LayoutSelectorView_DropDownMacroMenuButton_ToolTipTitle;
			Controls.Add(MacroDropDownButton);
        }

        private void dropDownMenu_VisibleChanged(object o, EventArgs e)
        {
            // While the menu is open, the tooltip shows the close text. When it closes, the
            // tooltip returns to the macro-menu title.
            MacroDropDownButton.ToolTipInfo.Title = MacroDropDownButton.DropDownMenu.IsVisible ?
                StringResources.LayoutSelectorView_DropDownMenuButtonClose_ToolTipTitle
                : StringResources.LayoutSelectorView_DropDownMacroMenuButton_ToolTipTitle;
        }

        private void initializeLayoutSelectorButton()
        {
            _modeLive = _controlsFactory.CreateSimpleButton(LAYOUT_BUTTON_LIVE_SKIN_ID);
            _modeLive.ToolTipInfo.Title = StringResources.All_Cameras_To_Live;
            _modeLive.Text = StringResources.VideoChannelSubstrate_LiveTab_Text;
            // Visibility of the live button decides how the selector or toolbar attaches on the
            // left, so each change forces a full re-layout.
            _modeLive.VisibleChanged += (o, e) =>
            {
                setConstraints();
            };

            Controls.Add(_modeLive);

            _modeArch = _controlsFactory.CreateSimpleButton(LAYOUT_BUTTON_ARCH_SKIN_ID);
            _modeArch.ToolTipInfo.Title = StringResources.All_Cameras_To_Archive;
            _modeArch.Text = StringResources.MenuItem_SelectChannelMode_Archive;

            Controls.Add(_modeArch);

            // Access to the security-control feature sets the presenter's all-cameras-to-live
            // option.
            bool isAllCamerasToLive = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.LoginAsSecurityControl);
            // The presenter receives the save, cancel and mode buttons and the resolution panel,
            // so all of them must already be initialized.
            LayoutSelectorPresenter
                = new LayoutSelectorButtonPresenter(
                   _controlsFactory, _saveButton, _cancelButton, _modeLive, _modeArch, ResolutionSelectionPanel, isAllCamerasToLive);

            var dropDownMenuButton = LayoutSelectorPresenter.DropDownMenuButton;
            dropDownMenuButton.SkinApplied += layoutSelectorButton_SkinApplied;
            // Size and visibility changes only invalidate the layout, because the constraints
            // involving this button stay valid and just need re-measuring.
            dropDownMenuButton.SizeChanged += layoutSelectorButton_SizeOrVisibilityChanged;
            dropDownMenuButton.VisibleChanged += layoutSelectorButton_SizeOrVisibilityChanged;
            Controls.Add(LayoutSelectorPresenter.DropDownMenuButton);
        }

        private void initDesktopLayoutToolbar()
        {
            this.DesktopLayoutToolbar = _controlsFactory.CreateDesktopLayoutToolbar();

            // Width comes from the stored splitter position that Dispose saved. Height is 0
            // because setConstraints stretches the toolbar to the panel's top and bottom once it
            // is available.
            DesktopLayoutToolbar.Size = new Size(ServiceLocator.GetInstance<ConfigurationStorage>().LayoutToolbarSplitterPosition, 0);
        }

        private void initializePanelSelectorView()
        {
            // The board selector is cast to IGraphicControl to join Controls. It stays hidden
            // until SetEditingMode(true).
            BoardSelectorView = _controlsFactory.CreatePanelSelectorView(string.Empty);
            this.Controls.Add((IGraphicControl)BoardSelectorView);
            BoardSelectorView.IsVisible = false;
        }

        private void initializeLoadingLogo()
        {
            _loadingLogo = _controlsFactory.CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}");
            // Disabled and hidden at start. SetLoadingEnable turns it on and off.
            _loadingLogo.IsEnabled = false;
            _loadingLogo.IsVisible = false;
            _loadingLogo.SizeChanged += loadingLogo_SizeChanged;
            this.Controls.Add(_loadingLogo);
        }

        // так-как в слоя кто-то не однократно стали бросать это событие на скин, пришлось 
        // вводить доп. обработку события, которая запускает анимацию только при видимом логотипе.
        private void loadingLogo_SizeChanged(object sender, EventArgs e)
        {
            // Ties the animation to visibility, so a size change also stops animation on a hidden
            // logo.
            _loadingLogo.IsAnimationActive = _loadingLogo.IsVisible;
        }

        private void initializeLayoutSelectorView()
        {
            LayoutSelectorView = _controlsFactory.CreateLayoutSelectorView(string.Empty);
            this.Controls.Add(LayoutSelectorView);
        }

        private void layoutSelectorButton_SkinApplied(object sender, EventArgs e)
        {
            var dropDownButton = LayoutSelectorPresenter.DropDownMenuButton;

            // Resizes the drop-down button to its normal background image. Without such an image
            // the current size stays.
            if (dropDownButton.SimpleButtonStyle.NormalBackgroundImage != null)
            {
                dropDownButton.Size = base.ResourceManager.GetResourceSize(dropDownButton.SimpleButtonStyle.NormalBackgroundImage);
            }
        }

        private void layoutSelectorButton_SizeOrVisibilityChanged(object sender, EventArgs e)
        {
            InvalidateLayout();
        }

        // Sets new _desktopLayoutToolbar size according to cursor position
        #region resizeSplitter region

        private void resizeSplitter_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Drag start, recorded in root coordinates so the reference point stays fixed while
            // the splitter moves with the toolbar. The width cap is derived here: a 200 px toolbar
            // plus a 600 px layout selector gives (200 + 600) * 0.5 = 400 px.
            _mousePosition = ResizeSplitter.ClientPointToRoot(e.Location);

            _desktopLayoutToolbarInitialSize = DesktopLayoutToolbar.Size;
            _availableWidth = (int)((_desktopLayoutToolbarInitialSize.Width + LayoutSelectorView.Width) * MAX_WIDTH_DESKTOP_LAYOUT_IN_PERCENT);
        }

        private void resizeSplitter_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            // Only drags with the splitter pressed resize. Hover movement is ignored.
            if ((ResizeSplitter.State & ButtonState.Pressed) == ButtonState.Pressed)
            {
                setNewDesktopLayoutToolbarSize(e.Location);
            }
        }

        private void resizeSplitter_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            // Applies the release position once more, so the last movement before release also
            // counts.
            setNewDesktopLayoutToolbarSize(e.Location);
        }

        // Sets _desktopLayoutToolbar size if it is possible
        private void setNewDesktopLayoutToolbarSize(Point mouseLocation)
        {
            // Computes width from the total offset since mouse-down, not from per-move steps, so
            // no rounding drift builds up. For example, down at X=300 and now at X=350 gives 200 +
            // 50 = 250, which is accepted if 0 < 250 ≤ 400. Moving to X=550 gives 450, which is
            // rejected, and the toolbar keeps its last accepted width.
            var resizePointChange = ResizeSplitter.ClientPointToRoot(mouseLocation).X - _mousePosition.X;

            var newWidth = _desktopLayoutToolbarInitialSize.Width + resizePointChange;
            var isSizeCorrect = newWidth > 0
                && newWidth <= _availableWidth;

            if (isSizeCorrect)
            {
                DesktopLayoutToolbar.Size = new Size(newWidth, _desktopLayoutToolbarInitialSize.Height);
            }
        }
        #endregion

        #endregion
    }
}
