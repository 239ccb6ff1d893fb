/*
 * Builds the side chrome of a TemplateForm and keeps its layout in step with it. This covers a
 * left toolbar with an object tree panel, a right toolbar with archive, event board and telemetry
 * panels, and a story board with its tab and export buttons. Extend runs once: it finds the video
 * monitor view, creates and adds the controls, builds the SideToolbarManager, sets the
 * spring-layout constraints and hooks the form's Load. Two ConstantSpring fields are handed to
 * other widgets through SetWidgetConstraints. Visibility and zoom handlers later change their
 * preferred values, which moves every widget tied to them. Non-main forms also get an object tree
 * tab button and folder and camera selector controllers.
 */
namespace DRAREREX.Application.Common
{
    #region using

    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.Zoom;
    using DRAREREX.Framework.UI.GraphicControls;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.UI.Layouts.Springs;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;
    using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;
    using DRAREREX.System.Video.Controllers;
    using DRAREREX.System.Video.Controllers.Archive.SearchFragments;
    using DRAREREX.System.Video.Controllers.CameraSelector;
    using DRAREREX.System.Video.Controllers.Monitor.BoardController;
    using DRAREREX.System.Video.Factories.BoardFactory;
    using DRAREREX.System.Video.Factories.Contracts;
    #endregion

    public partial class SideToolbarExtender : IFormExtender, IDisposable
    {
        /// <summary>
        /// Skin identifiers passed to the controls factory when the panels and toolbars are
        /// created; both side toolbars are built with SIDE_TOOLBAR_SKIN.
        /// </summary>
        public const string OBJECT_TREE_PANEL_SKIN = "{996DAB7D-F5E6-4C33-9A4C-7F82365324A8}";
        public const string TELEMETRY_PANEL_SKIN = "{13203996-698A-45e7-84EA-9DC7B3253B30}";
        public const string ARCHIVE_PANEL_SKIN = "{33E05DB2-E420-4084-9A20-E31E78851BC5}";
        public const string SIDE_TOOLBAR_SKIN = "{E8381C64-B5EE-426c-9741-4779B5DD6528}";

        /// <summary>
        /// Skin identifiers for the story tab buttons, the story export button and the object tree
        /// tab buttons.
        /// </summary>
        public const string TO_STORY_BUTTON_SKIN_ID = "{1AD2A9FF-847A-465C-8D4D-24EE02E401A7}";
        public const string TO_STORY_BUTTON_TOP_SKIN_ID = "{DBD8FDA3-91DA-4A24-8B6E-1BA12A1CAE9E}";
        public const string STORY_EXPORT_BUTTON_SKIN_ID = "{0AAFE9C8-27E6-49B3-8583-0C6079EEB618}";
        public const string TO_OBJECTTREE_BUTTON_SKIN_ID = "{CB23DE8B-7EF2-4CAE-9CD3-C9CB8A39222A}";
        public const string TO_OBJECTTREE_MAX_BUTTON_SKIN_ID = "{832D5B55-AA7D-4EAB-B73E-9ED55291BC70}";
        public const string TO_OBJECTTREE_MIN_BUTTON_SKIN_ID = "{C35F78B3-2D8B-4513-8666-59B1755295F1}";
        public const string TO_ADDITONAL_OBJECTTREE_BUTTON_SKIN_ID = "{0F0E0E55-EE5A-430A-A0BF-7A243DC74953}";

        /// <summary>
        /// Pixel gap the shared springs keep between widgets and the toolbars while a tab button is
        /// shown; it is applied negated on the right side, pulling widgets leftwards from the right
        /// toolbar's left edge.
        /// </summary>
        private const int SPRING_BUTTON_DEFAULT = 18;

        /// <summary>
        /// Created in initializeFormControls; _toObjectTreeButton is only created for non-main
        /// forms and stays null on the main form.
        /// </summary>
        private ISimpleButton _toStoryButton;
        private ISimpleButton _toStoryButtonTop;
        private ISimpleButton _toObjectTreeButton;
        private IRightSideButtonsPanel _buttonsPanel;

        private IBusinessLayerProvider _businessProvider;
        private TemplateForm _form;
        private FolderSelectorController _folderSelectorController;
        private CameraSelectorController _cameraSelectorController;
        private IVideoMonitorView _videoMonitorView;
        /// <summary>
        /// May be null; setFormControlsConstraint checks it before asking each extender to
        /// constrain the toolbars.
        /// </summary>
        private readonly IEnumerable<IFormExtender> _dependentExtenders;

        /// <summary>
        /// Root-coordinate position of the last mouse down on the tree panel's tab button;
        /// MouseMove measures the drag against it.
        /// </summary>
        private Point _positionMouseDown;

        /// <summary>
        /// Tree panel size captured at mouse down, the base that the drag delta is added to.
        /// </summary>
        private Size _sizeStart;

        public ISideToolbar RightSideToolbar { get; private set; }
        public ISideToolbar LeftSideToolbar { get; private set; }

        public IGraphicControlsFactory ControlsFactory { get; private set; }
        public IVideoControlsFactory VideoFactory { get; private set; }

        public IArchivePanel ArchivePanel { get; private set; }
        public IStoryBoard StoryBoard { get; private set; }
        public ISimpleButton StoryExportButton { get; private set; }

        public EventBoardController EventBoardController { get; private set; }

        public ITelemetryPanel TelemetryPanel { get; private set; }

        public IObjectTreePanel ObjectTreePanel { get; private set; }
        public IFolderSelectorView FolderSelectorView { get; private set; }

        public ISideToolbarManager SideToolbarManager { get; private set; }

        /// <summary>
        /// Raised whenever the archive or the telemetry panel reports that its skin was applied.
        /// </summary>
        public event EventHandler SkinApplied;

        /// <summary>
        /// Only stores dependencies; three of them are checked with ArgumentNotNull, while
        /// dependentExtenders may be null. No controls exist until Extend runs.
        /// </summary>
        public SideToolbarExtender(IGraphicControlsFactory controlsFactory, IVideoControlsFactory videoControlsFactory,
            IBusinessLayerProvider businessProvider, IEnumerable<IFormExtender> dependentExtenders)
        {
            _businessProvider = businessProvider.ArgumentNotNull("businessProvider");
            ControlsFactory = controlsFactory.ArgumentNotNull("controlsFactory");
            VideoFactory = videoControlsFactory.ArgumentNotNull("videoControlsFactory");
            _dependentExtenders = dependentExtenders;
        }

        #region Additional panel
        /// <summary>
        /// The right spring starts at the full gap and the left at zero, matching the object tree
        /// tab button being hidden at creation.
        /// </summary>
        private ConstantSpring _rightButtonSpring = new ConstantSpring(-SPRING_BUTTON_DEFAULT);
        private ConstantSpring _leftButtonSpring = new ConstantSpring(0);
        #endregion

        /// <summary>
        /// Wires this extender into a form, once only. The video monitor view has to be found
        /// before initializeFormControls, because the event board builder and the camera selector
        /// controller take it. The controls must exist before they are added, and constraints are
        /// set last, once every control is in place.
        /// </summary>
        public TemplateForm Extend(TemplateForm form)
        {
            if (_form != null)
            {
                // A second call is logged through Guard and the given form is returned untouched,
                // so the first form's wiring stays as it was.
                Guard.LogAndFail("[SideToolbarExtender] Attempt to call the Extend method for the second time.");
                return form;
            }
            _form = form.ArgumentNotNull("form");
            // Searches the root pane's controls for the first IVideoMonitorView; the result is
            // null if there is none.
            _videoMonitorView = getVideoMonitorView();

            initializeFormControls();

            _form.AddControls(LeftSideToolbar, RightSideToolbar, StoryBoard);
            _form.AddControls(_toStoryButtonTop, _toStoryButton, StoryExportButton);
            _form.AddControls(_buttonsPanel);
            if (_toObjectTreeButton != null)
            {
                _form.AddControls(_toObjectTreeButton);
            }

            // The manager receives _toObjectTreeButton, which is null on the main form, along with
            // the form's IsMain flag.
            SideToolbarManager = new SideToolbarManager(LeftSideToolbar, RightSideToolbar, _toObjectTreeButton, _buttonsPanel, EventBoardController, _form.IsMain);

            setFormControlsConstraint();
            _form.Load += form_Load;
            return _form;
        }

        /// <summary>
        /// Forwards to the event board controller, which only exists after Extend has run.
        /// </summary>
        public void SetArchiveController(IArchiveController archiveController)
        {
            EventBoardController.SetArchiveController(archiveController);
        }

        /// <summary>
        /// Only non-main forms have a camera selector controller, so on the main form loading does
        /// nothing here.
        /// </summary>
        private void form_Load(object sender, EventArgs e)
        {
            if (_cameraSelectorController != null)
            {
                _cameraSelectorController.Start();
            }
        }

        private IVideoMonitorView getVideoMonitorView()
        {
            return _form.RootPane.Controls.FindControl(ctrl => ctrl is IVideoMonitorView) as IVideoMonitorView;
        }

        /// <summary>
        /// Called for widgets placed between the toolbars. It ties the widget's left edge to the
        /// left toolbar's right edge and its right edge to the right toolbar's left edge. Both ties
        /// use the shared spring instances, so a later SetPreferredValue moves every widget
        /// constrained this way. For the video monitor view, it also pins its channel container to
        /// the monitor's own left and right edges in the monitor's SpringLayout.
        /// </summary>
        public void SetWidgetConstraints(SpringLayout layout, IWidget widget)
        {
            layout.SetConstraint(Edge.Left, widget, _leftButtonSpring, Edge.Right, LeftSideToolbar);
            layout.SetConstraint(Edge.Right, widget, _rightButtonSpring, Edge.Left, RightSideToolbar);

            if (widget is IVideoMonitorView)
            {
                ((_videoMonitorView.Layout) as SpringLayout).SetConstraint(Edge.Left, _videoMonitorView.ChannelContainer, 0, Edge.Left, _videoMonitorView);
                ((_videoMonitorView.Layout) as SpringLayout).SetConstraint(Edge.Right, _videoMonitorView.ChannelContainer, 0, Edge.Right, _videoMonitorView);
            }
        }

        /// <summary>
        /// Only forms with a camera selector controller, the auxiliary monitors, take the
        /// controller; on other forms the call is ignored.
        /// </summary>
        public void SetSearchFragmentsController(SearchFragmentsController controller)
        {
            // for auxiliary monitors
            if (_cameraSelectorController == null) { return; }
            _cameraSelectorController.SearchFragmentsController = controller;
        }

        /// <summary>
        /// Subtracts the wider of the archive timeline width and the telemetry panel width from the
        /// given width. Example: width 1000, a current layout with 4 cells whose timeline width is
        /// 300, and a telemetry width of 250 give 1000 - 300 = 700. A negative result clamps to 0.
        /// With no current layout the archive width counts as 0. Before Extend the panels are null
        /// and the size returns unchanged.
        /// </summary>
        public Size UpdateVideoMonitorMinSize(Size size)
        {
            if (ArchivePanel != null && TelemetryPanel != null)
            {
                int archiveWidth = _businessProvider.LayoutManager.CurrentLayout != null ? ArchivePanel.Timeline.GetWidthFor(_businessProvider.LayoutManager.CurrentLayout.Cells.Count) : 0;
                int tickerWidth = size.Width - Math.Max(archiveWidth, TelemetryPanel.Width);
                size.Width = Math.Max(0, tickerWidth);
            }
            return size;
        }

        /// <summary>
        /// Expects Extend to have run, since _form, EventBoardController and SideToolbarManager are
        /// assigned there. It detaches the Load handler, stops camera selection if present, then
        /// disposes the board controller and the manager.
        /// </summary>
        public void Dispose()
        {
            _form.Load -= form_Load;
            if (_cameraSelectorController != null)
            {
                _cameraSelectorController.Stop();
            }
            EventBoardController.Dispose();
            SideToolbarManager.Dispose();
        }

        private void initializeFormControls()
        {
            // The event board is limited to live video mode, given a starting width of 200 and an
            // empty title before it is hosted as a right toolbar panel.
            EventBoardController = new EventBoardBuilder(_videoMonitorView, VideoFactory).Create() as EventBoardController;
            EventBoardController.BoardContainer.SetAllowedViewStates(new List<BoardViewState> { BoardViewState.LiveVideoMode });
            EventBoardController.BoardContainer.Size = new Size(200, 0);
            EventBoardController.BoardContainer.Board.BoardTitle = "";

            // Toolbars go on the background layer and the tab and export buttons on the top layer,
            // so the buttons draw over the toolbars and panels.
            RightSideToolbar = ControlsFactory.CreateSideToolbar(SIDE_TOOLBAR_SKIN);
            RightSideToolbar.Layer = ControlsFactory.LayerFactory.GetBackgroundLayer();
            ArchivePanel = ControlsFactory.CreateArchivePanel(ARCHIVE_PANEL_SKIN);
            ArchivePanel.SkinApplied += panels_SkinApplied;
            TelemetryPanel = ControlsFactory.CreateTelemetryPanel(TELEMETRY_PANEL_SKIN);
            TelemetryPanel.SkinApplied += panels_SkinApplied;

            LeftSideToolbar = ControlsFactory.CreateSideToolbar(SIDE_TOOLBAR_SKIN);
            LeftSideToolbar.Layer = ControlsFactory.LayerFactory.GetBackgroundLayer();
            LeftSideToolbar.PanelShow += leftSideToolbar_PanelShow;

            // The second argument is the negated result of the feature access check for the object
            // and camera search panels. The tree panel receives the folder selector view only on
            // non-main forms; the main form passes null.
            FolderSelectorView = VideoFactory.CreateFolderSelectorView(_form.IsMain, !SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessObjectPanelAndCameraSearchPanel));
            ObjectTreePanel = ControlsFactory.CreateOlderObjectTreePanel(OBJECT_TREE_PANEL_SKIN,
                _businessProvider.LayoutManager, _businessProvider, (IGraphicControl)(_form.IsMain ? null : FolderSelectorView));
            // Starting width of the tree panel; drag resizing later keeps it at 0 or between 150
            // and half the root pane width.
            ObjectTreePanel.Size = new Size(251, 0);

            // The story board starts hidden; thumbnail changes drive the visibility of its three
            // buttons.
            StoryBoard = ControlsFactory.CreateStoryBoard();
            StoryBoard.IsVisible = false;
            StoryBoard.IsAnyThumbnailChanged += storyBoard_IsAnyThumbnail;

            _buttonsPanel = ControlsFactory.CreateRightSideControlPanel(string.Empty);
            _buttonsPanel.Layer = ControlsFactory.LayerFactory.GetVideoElementsLayer();
            _buttonsPanel.VisibleChanged += buttonsPanel_VisibleChanged;
            
            // Vertical-text tab that opens and closes the story board; it stays hidden until
            // thumbnails exist, and its visibility changes recompute the right spring.
            _toStoryButton = ControlsFactory.CreateCompositeBackgroundButton(TO_STORY_BUTTON_SKIN_ID);
            _toStoryButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            _toStoryButton.TextRotateType = RotateType.Rotate90;
            _toStoryButton.Text = StringResources.SearchExtendedPanel_TabTitle;
            _toStoryButton.Click += toStoryButton_Click;
            _toStoryButton.IsVisible = false;
            _toStoryButton.VisibleChanged += toStoryButton_VisibleChanged;

            _toStoryButtonTop = ControlsFactory.CreateSimpleButton(TO_STORY_BUTTON_TOP_SKIN_ID);
            _toStoryButtonTop.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            _toStoryButtonTop.ClippingState = true;
            _toStoryButtonTop.IsVisible = false;
            _toStoryButtonTop.IsEnabled = false;

            StoryExportButton = ControlsFactory.CreateSimpleButton(STORY_EXPORT_BUTTON_SKIN_ID);
            StoryExportButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            StoryExportButton.ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_ExportButton_ToolTipTitle;
            StoryExportButton.ClippingState = true;
            StoryExportButton.IsVisible = false;
            StoryExportButton.IsEnabled = false;

            // Dragging the tree panel's own tab button resizes the panel: mouse down records the
            // start, mouse move resizes, mouse up hides a collapsed panel.
            ObjectTreePanel.ToObjectTreeButton.MouseDown += toObjectTreeButton_MouseDown;
            ObjectTreePanel.ToObjectTreeButton.MouseMove += toObjectTreeButton_MouseMove;
            ObjectTreePanel.ToObjectTreeButton.MouseUp += toObjectTreeButton_MouseUp;
            ObjectTreePanel.CameraDragStarted += objectTreePanel_CameraDragStarted;

            // Non-main forms get their own object tree tab button, whose visibility drives the
            // left spring, plus folder and camera selector controllers linked to the tree panel.
            if (!_form.IsMain)
            {
                _toObjectTreeButton = ControlsFactory.CreateCompositeBackgroundButton(TO_ADDITONAL_OBJECTTREE_BUTTON_SKIN_ID);
                _toObjectTreeButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
                _toObjectTreeButton.TextRotateType = RotateType.Rotate90;
                _toObjectTreeButton.Text = StringResources.ObjectsTree;
                _toObjectTreeButton.IsVisible = false;
                _toObjectTreeButton.VisibleChanged += toObjectTreeButton_VisibleChanged;
                _toObjectTreeButton.ClippingState = true;
                _folderSelectorController = new FolderSelectorController(FolderSelectorView, _businessProvider);
                _cameraSelectorController = new CameraSelectorController(_businessProvider, _videoMonitorView, null);
                _cameraSelectorController.AddDependedObjectTreePanel(ObjectTreePanel, _folderSelectorController);
            }
        }

        /// <summary>
        /// Unsubscribing before subscribing leaves exactly one CameraDragStarted handler however
        /// often the panel is shown, so HideLeft runs once per drag.
        /// </summary>
        private void leftSideToolbar_PanelShow(object o, DataEventArgs<SidePanelsType> e)
        {
            ObjectTreePanel.CameraDragStarted -= objectTreePanel_CameraDragStarted;
            ObjectTreePanel.CameraDragStarted += objectTreePanel_CameraDragStarted;
        }

        /// <summary>
        /// Unless the tree panel's pin toggle is on, starting a camera drag from the tree hides the
        /// left toolbar.
        /// </summary>
        private void objectTreePanel_CameraDragStarted(object o, EventArgs e)
        {
            if (!ObjectTreePanel.PinUnpinObjectTreeButton.IsToggleOn)
            {
                SideToolbarManager.HideLeft();
            }
        }

        /// <summary>
        /// Only left-button drags resize. Example: mouse down at X=100 with width 251. Moving to
        /// X=40 gives 191, kept as is. Moving to X=300 with a root width of 800 gives 451, capped
        /// to 400. Moving to X=-120 gives 31, at most 50, so the width becomes 0. Widths from 51 to
        /// 149 snap up to 150.
        /// </summary>
        private void toObjectTreeButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            if (e.Button != global::System.Windows.Forms.MouseButtons.Left) { return; }
            var sizeDiff = ObjectTreePanel.ToObjectTreeButton.ClientPointToRoot(e.Location).X - _positionMouseDown.X;

            var _sizeAfter = _sizeStart + new Size(sizeDiff, 0);

            if (_sizeAfter.Width > 50)
            {
                var width = LeftSideToolbar.CurrentPanelWidth;
                ObjectTreePanel.Size = new Size(Math.Max(150, Math.Min(_form.RootPane.Width / 2, _sizeAfter.Width)), _sizeAfter.Height);
            }
            else
            {
                ObjectTreePanel.Size = new Size(0, _sizeAfter.Height);
            }
        }

        /// <summary>
        /// A drag that collapsed the tree panel to zero width finishes by hiding the whole left
        /// toolbar.
        /// </summary>
        private void toObjectTreeButton_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            if (ObjectTreePanel.Size.Width == 0)
            {
                LeftSideToolbar.Hide();
            }
        }

        /// <summary>
        /// Both values are captured in root coordinates and together form the baseline for the drag
        /// delta.
        /// </summary>
        private void toObjectTreeButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            _positionMouseDown = ObjectTreePanel.ToObjectTreeButton.ClientPointToRoot(e.Location);
            _sizeStart = ObjectTreePanel.Size;
        }

        private void toStoryButton_VisibleChanged(object sender, EventArgs e)
        {
            updateRightButtonSpring();
        }

        /// <summary>
        /// Hiding the right buttons panel removes the right gap. Showing it, or a sender that is
        /// not a buttons panel, restores the full gap.
        /// </summary>
        private void buttonsPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (sender is IRightSideButtonsPanel && !(sender as IRightSideButtonsPanel).IsVisible)
            {
                _rightButtonSpring.SetPreferredValue(0);
            }
            else
            {
                _rightButtonSpring.SetPreferredValue(-SPRING_BUTTON_DEFAULT);
            }
        }

        /// <summary>
        /// Showing the object tree tab button opens an 18 px gap on the left; hiding it closes the
        /// gap.
        /// </summary>
        private void toObjectTreeButton_VisibleChanged(object sender, EventArgs e)
        {
            var buttonAdditional = sender as ISimpleButton;
            if (buttonAdditional == null) { return; }
            _leftButtonSpring.SetPreferredValue(buttonAdditional.IsVisible ? SPRING_BUTTON_DEFAULT : 0);
        }

        private void updateRightButtonSpring()
        {
            // The right spring pulls widgets SPRING_BUTTON_DEFAULT px left of the right toolbar to
            // make room for the tab buttons. The room is kept only while a button is shown and the
            // monitor is unzoomed. Otherwise widgets reach the toolbar edge.
            _rightButtonSpring.SetPreferredValue((_buttonsPanel.IsButtonsVisible() || _toStoryButton.IsVisible) && _videoMonitorView.MonitorZoomController.Step == ZoomStep.Unzoomed ? -SPRING_BUTTON_DEFAULT : 0);
        }

        private void storyBoard_IsAnyThumbnail(object sender, EventArgs e)
        {
            updateStoryButtonVisibility();
        }

        /// <summary>
        /// All three story buttons share one flag: shown while the board has any thumbnail or is
        /// itself open.
        /// </summary>
        private void updateStoryButtonVisibility()
        {
            _toStoryButton.IsVisible = _toStoryButtonTop.IsVisible = StoryExportButton.IsVisible =
                StoryBoard.IsAnyThumbnail || StoryBoard.IsVisible;
        }

        /// <summary>
        /// Toggles the story board. The tab's old constraints are removed and it is re-pinned
        /// between 3 and 114 px below the right toolbar's top. When opening, the tab moves next to
        /// the left toolbar and the board, whose left edge follows the tab, gets height 136. When
        /// closing, the tab returns to the right toolbar and the height goes to 0. The flag flips
        /// before visibility is refreshed, so the buttons stay shown while the board is open.
        /// </summary>
        private void toStoryButton_Click(object sender, EventArgs e)
        {
            _form.RootLayout.RemoveLayoutControl(_toStoryButton);
            _form.RootLayout.SetConstraint(Edge.Top, _toStoryButton, 3, Edge.Top, RightSideToolbar);
            _form.RootLayout.SetConstraint(Edge.Bottom, _toStoryButton, 114, Edge.Top, RightSideToolbar);
            if (!StoryBoard.IsVisible)
            {
                _form.RootLayout.SetConstraint(Edge.Left, _toStoryButton, 0, Edge.Right, LeftSideToolbar);
                StoryBoard.Size = new Size(StoryBoard.Size.Width, 136);
            }
            else
            {
                _form.RootLayout.SetConstraint(Edge.Right, _toStoryButton, 0, Edge.Left, RightSideToolbar);
                StoryBoard.Size = new Size(StoryBoard.Size.Width, 0);
            }
            StoryBoard.IsVisible = !StoryBoard.IsVisible;
            updateStoryButtonVisibility();
        }

        private void panels_SkinApplied(object sender, EventArgs e)
        {
            onSkinApplied();
        }

        private void onSkinApplied()
        {
            // Re-raises the panels' notification as this extender's SkinApplied through the Call
            // helper.
            SkinApplied.Call(this);
        }


        /// <summary>
        /// Both toolbars span the root pane's full height on their sides. The story board fills the
        /// space between the story tab and the right toolbar. The buttons panel sits against the
        /// right toolbar and is centred on the monitor. The story tab starts 3 to 114 px below the
        /// right toolbar's top, the top button 3 px above it and the export button just below it.
        /// </summary>
        private void setFormControlsConstraint()
        {
            _form.RootLayout.SetConstraint(Edge.Top, LeftSideToolbar, 0, Edge.Top, _form.RootPane);
            _form.RootLayout.SetConstraint(Edge.Bottom, LeftSideToolbar, 0, Edge.Bottom, _form.RootPane);
            _form.RootLayout.SetConstraint(Edge.Left, LeftSideToolbar, 0, Edge.Left, _form.RootPane);

            if (_toObjectTreeButton != null)
            {
                _form.RootLayout.SetConstraint(Edge.Left, _toObjectTreeButton, 0, Edge.Right, LeftSideToolbar);
                // The object tree tab's bottom sits 20 px above the monitor's vertical centre,
                // just right of the left toolbar.
                _form.RootLayout.SetConstraint(Edge.Bottom, _toObjectTreeButton, -20, Edge.VerticalCenter, _videoMonitorView);
            }
            _form.RootLayout.SetConstraint(Edge.Top, RightSideToolbar, 0, Edge.Top, _form.RootPane);
            _form.RootLayout.SetConstraint(Edge.Bottom, RightSideToolbar, 0, Edge.Bottom, _form.RootPane);
            _form.RootLayout.SetConstraint(Edge.Right, RightSideToolbar, 0, Edge.Right, _form.RootPane);

            _form.RootLayout.SetConstraint(Edge.Top, StoryBoard, 0, Edge.Top, RightSideToolbar);
            _form.RootLayout.SetConstraint(Edge.Left, StoryBoard, 0, Edge.Right, _toStoryButton);
            _form.RootLayout.SetConstraint(Edge.Right, StoryBoard, 0, Edge.Left, RightSideToolbar);

            _form.RootLayout.SetConstraint(Edge.Right, _buttonsPanel, 0, Edge.Left, RightSideToolbar);
            _form.RootLayout.SetConstraint(Edge.Bottom, _buttonsPanel, 0, Edge.Bottom, RightSideToolbar);
            _form.RootLayout.SetConstraint(Edge.Top, _buttonsPanel, 0, Edge.Top, RightSideToolbar);
            _form.RootLayout.SetConstraint(Edge.VerticalCenter, _buttonsPanel, 0, Edge.VerticalCenter, _videoMonitorView);
                        
            // Same placement that toStoryButton_Click restores when it re-pins the tab.
            _form.RootLayout.SetConstraint(Edge.Top, _toStoryButton, 3, Edge.Top, RightSideToolbar);
            _form.RootLayout.SetConstraint(Edge.Bottom, _toStoryButton, 114, Edge.Top, RightSideToolbar);
            _form.RootLayout.SetConstraint(Edge.Right, _toStoryButton, 0, Edge.Left, RightSideToolbar);

            _form.RootLayout.SetConstraint(Edge.Left, _toStoryButtonTop, 0, Edge.Left, _toStoryButton);
            _form.RootLayout.SetConstraint(Edge.Top, _toStoryButtonTop, -3, Edge.Top, _toStoryButton);

            _form.RootLayout.SetConstraint(Edge.Left, StoryExportButton, 0, Edge.Left, _toStoryButton);
            _form.RootLayout.SetConstraint(Edge.Top, StoryExportButton, 0, Edge.Bottom, _toStoryButton);

            // Panels are registered under SidePanelsType keys, which the toolbars use to show each
            // panel.
            LeftSideToolbar.AddPanel(SidePanelsType.ObjectTreePanel, ObjectTreePanel);
            RightSideToolbar.AddPanel(SidePanelsType.Archive, ArchivePanel);
            RightSideToolbar.AddPanel(SidePanelsType.BoardPanel, EventBoardController.BoardContainer);
            RightSideToolbar.AddPanel(SidePanelsType.Telemetry, TelemetryPanel);
            // Once the toolbars carry their panels, each dependent extender places the toolbars in
            // the root layout with its own SetWidgetConstraints.
            if (_dependentExtenders != null)
            {
                foreach (var f in _dependentExtenders)
                {
                    f.SetWidgetConstraints(_form.RootLayout, LeftSideToolbar);
                    f.SetWidgetConstraints(_form.RootLayout, RightSideToolbar);
                }
            }
        }
    }
}
