/*
 * Builds the side chrome of a template form: left and right side toolbars, a story board with its
 * toggle buttons and a popup of extra actions, a right-side buttons panel and, on non-main forms,
 * an object tree toggle button with its controllers. ExtendForm runs the steps in a fixed order:
 * find the video monitor view, create and wire the controls, add them to the form, create the side
 * toolbar manager, set the spring-layout constraints, then subscribe to the form's Load. Two
 * constant springs, shared with SetWidgetConstraints, hold the widgets' side edges away from the
 * toolbars. Visibility handlers change those springs so widgets make room for the side buttons.
 * Mouse handlers on the object tree panel's own button resize that panel by dragging, and Dispose
 * unhooks Load and releases what was created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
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
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.BoardFactory;
using DRAREREX.System.Video.Factories.Contracts;

using Norvivio.Bl.Security;

namespace DRAREREX.Application.Common.FormExtenders
{
    /// <summary>
    /// Controls and controllers are created in ExtendForm, so members that depend on them
    /// (SetArchiveController, Dispose) assume ExtendForm has already run.
    /// </summary>
    public class SideToolbarExtender : BaseFormExtender, IAlertPanelSideToolbars
    {
        public const string OBJECT_TREE_PANEL_SKIN = "{996DAB7D-F5E6-4C33-9A4C-7F82365324A8}";
        public const string TELEMETRY_PANEL_SKIN = "{13203996-698A-45e7-84EA-9DC7B3253B30}";
        public const string ARCHIVE_PANEL_SKIN = "{33E05DB2-E420-4084-9A20-E31E78851BC5}";
        public const string SIDE_TOOLBAR_SKIN = "{E8381C64-B5EE-426c-9741-4779B5DD6528}";
        public const string TO_STORY_BUTTON_SKIN_ID = "{1AD2A9FF-847A-465C-8D4D-24EE02E401A7}";
        public const string TO_STORY_BUTTON_TOP_SKIN_ID = "{DBD8FDA3-91DA-4A24-8B6E-1BA12A1CAE9E}";
        public const string STORY_MORE_ACTION_BUTTON_SKIN_ID = "{0AAFE9C8-27E6-49B3-8583-0C6079EEB618}";
        public const string STORY_MORE_ACTION_CONTAINER_SKIN_ID = "{9F55DBC1-9DB9-4945-81E0-E04D9FD7688B}";
        public const string TO_ADDITIONAL_OBJECT_TREE_BUTTON_SKIN_ID = "{0F0E0E55-EE5A-430A-A0BF-7A243DC74953}";
        
        /// <summary>
        /// Pixel gap reserved beside the side buttons; the right spring uses it negated, so a
        /// widget's right edge ends 18 pixels left of the right toolbar, and the left spring uses
        /// it as is.
        /// </summary>
        private const int SPRING_BUTTON_DEFAULT = 18;

        public ISideToolbar RightSideToolbar { get; private set; }
        public ISideToolbar LeftSideToolbar { get; private set; }
        public IGraphicControlsFactory ControlsFactory { get; }
        public IVideoControlsFactory VideoFactory { get; }
        public IArchivePanel ArchivePanel { get; private set; }
        public IStoryBoard StoryBoard { get; private set; }
        public ISimpleButton StoryMoreActionButton { get; private set; }
        public ISimpleButton StoryBoardExportButton { get; private set; }
        public ISimpleButton StoryBoardCreateBookmarkButton { get; private set; }
        public EventBoardController EventBoardController { get; private set; }
        public ITelemetryPanel TelemetryPanel { get; private set; }
        public IObjectTreeSidePanel ObjectTreeSidePanel { get; private set; }
        public IFolderSelectorView FolderSelectorView { get; private set; }
        public ISideToolbarManager SideToolbarManager { get; private set; }

        private ISimpleButton _toStoryButton;
        private ISimpleButton _toStoryButtonTop;
        private ISimpleButton _toObjectTreeButton;
        private IRightSideButtonsPanel _buttonsPanel;
        private readonly IBusinessLayerProvider _businessProvider;
        private FolderSelectorController _folderSelectorController;
        private ObjectTreePanelController _objectTreeController;
        private IVideoMonitorView _videoMonitorView;
        private IVerticalPopupContainer _storyBoardMoreActionPopup;
        private readonly IEnumerable<IFormExtender> _dependentExtenders;


        /// <summary>
        /// The right spring starts by reserving the gap and the left one does not; the visibility
        /// handlers below later switch each between the gap and 0.
        /// </summary>
        private readonly ConstantSpring _rightButtonSpring = new ConstantSpring(-SPRING_BUTTON_DEFAULT);
        private readonly ConstantSpring _leftButtonSpring = new ConstantSpring(0);
        /// <summary>
        /// Drag state for resizing the object tree panel: set on mouse down in root-pane
        /// coordinates and read on every mouse move.
        /// </summary>
        private Point _positionMouseDown;
        private Size _sizeStart;

        /// <summary>
        /// dependentExtenders may be null; setFormControlsConstraint then skips the step that lets
        /// them constrain the toolbars.
        /// </summary>
        public SideToolbarExtender(IGraphicControlsFactory controlsFactory, IVideoControlsFactory videoControlsFactory, IBusinessLayerProvider businessProvider, IEnumerable<IFormExtender> dependentExtenders)
        {
            _businessProvider = businessProvider.ArgumentNotNull("businessProvider");
            ControlsFactory = controlsFactory.ArgumentNotNull("controlsFactory");
            VideoFactory = videoControlsFactory.ArgumentNotNull("videoControlsFactory");
            _dependentExtenders = dependentExtenders;
        }

        /// <summary>
        /// Order matters: the monitor view must be found first because the event board builder and
        /// the object tree controller take it, and constraints are set only after all controls
        /// exist.
        /// </summary>
        protected override void ExtendForm(TemplateForm form)
        {
            _videoMonitorView = getVideoMonitorView(form);

            initializeFormControls(form);

            form.AddControls(LeftSideToolbar, RightSideToolbar, StoryBoard);
            form.AddControls(_toStoryButtonTop, _toStoryButton, StoryMoreActionButton);
            form.AddControls(_buttonsPanel);
            // This button is created only for non-main forms, so it is null on the main form.
            if (_toObjectTreeButton != null)
            {
                form.AddControls(_toObjectTreeButton);
            }

            // The manager gets the object tree button as is, which is null on the main form.
            SideToolbarManager = new SideToolbarManager(LeftSideToolbar, RightSideToolbar, _toObjectTreeButton, _buttonsPanel, EventBoardController, form.IsMain);

            setFormControlsConstraint(form);

            // Starting the object tree controller waits for Load; Dispose removes this handler
            // again.
            form.Load += form_Load;
        }

        /// <summary>
        /// Forwards straight to the event board controller, which exists only after ExtendForm.
        /// </summary>
        public void SetArchiveController(IArchiveController archiveController)
        {
            EventBoardController.SetArchiveController(archiveController);
        }

        private void form_Load(object sender, EventArgs e)
        {
            // Only non-main forms have an object tree controller.
            if (_objectTreeController != null)
            {
                _objectTreeController.Start();
            }
        }

        private IVideoMonitorView getVideoMonitorView(TemplateForm form)
        {
            // Because of the as-cast, the result is null when the search yields nothing or
            // something that is not a monitor view.
            return form.RootPane.Controls.FindControl(ctrl => ctrl is IVideoMonitorView) as IVideoMonitorView;
        }

        /// <summary>
        /// Pins the widget between the toolbars with the shared springs: left edge at the left
        /// toolbar's right edge plus the left spring, right edge at the right toolbar's left edge
        /// plus the right spring (-18 or 0). Since every widget holds the same spring objects,
        /// changing a spring's preferred value moves them all.
        /// </summary>
        public override void SetWidgetConstraints(SpringLayout layout, IWidget widget)
        {
            layout.SetConstraint(Edge.Left, widget, _leftButtonSpring, Edge.Right, LeftSideToolbar);
            layout.SetConstraint(Edge.Right, widget, _rightButtonSpring, Edge.Left, RightSideToolbar);
            // For the monitor view, its channel container is also stretched edge to edge across
            // the view, but only when the view's layout is a SpringLayout; the constraint targets
            // the stored _videoMonitorView field, not the widget argument.
            if (widget is IVideoMonitorView)
            {
                var layoutableContainer = _videoMonitorView.Layout as SpringLayout;
                if (layoutableContainer != null)
                {
                    layoutableContainer.SetConstraint(Edge.Left, _videoMonitorView.ChannelContainer, 0, Edge.Left, _videoMonitorView);
                    layoutableContainer.SetConstraint(Edge.Right, _videoMonitorView.ChannelContainer, 0, Edge.Right, _videoMonitorView);
                }
            }
        }

        /// <summary>
        /// On main forms there is no object tree controller, so the controller passed in is
        /// ignored.
        /// </summary>
        public void SetSearchFragmentsController(SearchFragmentsController controller)
        {
            if (_objectTreeController == null)
            {
                return;
            }

            _objectTreeController.SearchFragmentsController = controller;
        }

        /// <summary>
        /// Computes the width left once the wider of the timeline and the telemetry panel is taken
        /// out, clamped at 0. For example, width 800, timeline 300 and telemetry 250 give 800 - 300
        /// = 500. Nothing is computed until both panels exist.
        /// </summary>
        public override void UpdateVideoMonitorMinSize(Size size)
        {
            if (ArchivePanel == null || TelemetryPanel == null)
            {
                return;
            }
            
            // The timeline counts only while the layout manager has a current layout; otherwise
            // its width is taken as 0.
            var timelineWidth = _businessProvider.LayoutManager.CurrentLayout != null ? ArchivePanel.Timeline.GetWidth() : 0;
            var widthInternal = size.Width - Math.Max(timelineWidth, TelemetryPanel.Width);
            size.Width = Math.Max(0, widthInternal);
        }

        /// <summary>
        /// Undoes ExtendForm: unhooks Load, stops the object tree controller if there is one, then
        /// disposes the event board, the manager, the two popup buttons and the popup. The buttons
        /// are disposed here because they are never added to the form directly.
        /// </summary>
        public override void Dispose()
        {
            Form.Load -= form_Load;
            if (_objectTreeController != null)
            {
                _objectTreeController.Stop();
            }
            EventBoardController.Dispose();
            SideToolbarManager.Dispose();
            if (StoryBoardCreateBookmarkButton != null) { StoryBoardCreateBookmarkButton.Dispose(); }
            if (StoryBoardExportButton != null) { StoryBoardExportButton.Dispose(); }
            if (_storyBoardMoreActionPopup != null) { _storyBoardMoreActionPopup.Dispose(); }
            base.Dispose();
        }

        private void initializeFormControls(TemplateForm form)
        {
            // The builder's result is cast with as, and the lines after it use it without a null
            // check. The board is limited to live video mode, starts 200 pixels wide and gets an
            // empty title.
            EventBoardController = new EventBoardBuilder(_videoMonitorView, VideoFactory).Create() as EventBoardController;
            EventBoardController.BoardContainer.SetAllowedViewStates(new List<BoardViewState> { BoardViewState.LiveVideoMode });
            EventBoardController.BoardContainer.Size = new Size(200, 0);
            EventBoardController.BoardContainer.Board.BoardTitle = "";

            // Both toolbars use the same skin and sit on the background layer, so the buttons
            // placed on the top layer draw over them.
            RightSideToolbar = ControlsFactory.CreateSideToolbar(SIDE_TOOLBAR_SKIN);
            RightSideToolbar.Layer = ControlsFactory.LayerFactory.GetBackgroundLayer();

            ArchivePanel = ControlsFactory.CreateArchivePanel(ARCHIVE_PANEL_SKIN);
            // A skin change on either panel is passed on through OnSkinApplied.
            ArchivePanel.SkinApplied += panels_SkinApplied;

            TelemetryPanel = ControlsFactory.CreateTelemetryPanel(TELEMETRY_PANEL_SKIN);
            TelemetryPanel.SkinApplied += panels_SkinApplied;

            LeftSideToolbar = ControlsFactory.CreateSideToolbar(SIDE_TOOLBAR_SKIN);
            LeftSideToolbar.Layer = ControlsFactory.LayerFactory.GetBackgroundLayer();
            FolderSelectorView = VideoFactory.CreateFolderSelectorView(form.IsMain);

            // Main forms give the panel no folder selector view; other forms pass theirs, which
            // the folder selector controller created below also uses. The panel starts 251 pixels
            // wide.
            ObjectTreeSidePanel = ControlsFactory.CreateObjectTreePanel(OBJECT_TREE_PANEL_SKIN, _businessProvider.LayoutManager, _businessProvider, form.IsMain ? null : FolderSelectorView);
            ObjectTreeSidePanel.Size = new Size(251, 0);

            StoryBoard = ControlsFactory.CreateStoryBoard();
            // The story board starts hidden; thumbnail changes drive the visibility of its buttons
            // through updateStoryButtonVisibility.
            StoryBoard.IsVisible = false;
            StoryBoard.IsAnyThumbnailChanged += storyBoard_IsAnyThumbnail;

            // The buttons panel sits on the video elements layer, and its visibility changes drive
            // the right spring.
            _buttonsPanel = ControlsFactory.CreateRightSideControlPanel(string.Empty);
            _buttonsPanel.Layer = ControlsFactory.LayerFactory.GetVideoElementsLayer();
            _buttonsPanel.VisibleChanged += buttonsPanel_VisibleChanged;

            // Vertical tab that opens and closes the story board. It stays hidden until thumbnails
            // exist, and its visibility changes recompute the right spring.
            _toStoryButton = ControlsFactory.CreateCompositeBackgroundButton(TO_STORY_BUTTON_SKIN_ID);
            _toStoryButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            _toStoryButton.TextRotateType = RotateType.Rotate90;
            _toStoryButton.Text = StringResources.SearchExtendedPanel_TabTitle;
            _toStoryButton.Click += toStoryButton_Click;
            _toStoryButton.IsVisible = false;
            _toStoryButton.VisibleChanged += toStoryButton_VisibleChanged;

            // Top cap and more-action button start hidden and disabled; they become visible
            // together with the tab in updateStoryButtonVisibility.
            _toStoryButtonTop = ControlsFactory.CreateSimpleButton(TO_STORY_BUTTON_TOP_SKIN_ID);
            _toStoryButtonTop.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            _toStoryButtonTop.ClippingState = true;
            _toStoryButtonTop.IsVisible = false;
            _toStoryButtonTop.IsEnabled = false;

            StoryMoreActionButton = ControlsFactory.CreateSimpleButton(STORY_MORE_ACTION_BUTTON_SKIN_ID);
            StoryMoreActionButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            StoryMoreActionButton.ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_MoreAction_ToolTipTitle;
            StoryMoreActionButton.Click += storyMoreActionButton_Click;
            StoryMoreActionButton.ClippingState = true;
            StoryMoreActionButton.IsVisible = false;
            StoryMoreActionButton.IsEnabled = false;

            // Popup for the extra story board actions; it is filled anew each time it opens.
            _storyBoardMoreActionPopup = ControlsFactory.CreateVerticalPopupContainer(STORY_MORE_ACTION_CONTAINER_SKIN_ID);
            _storyBoardMoreActionPopup.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            _storyBoardMoreActionPopup.WidthConstraint = true;

            // The export and bookmark buttons are never added to the form. They appear only inside
            // the popup, and their click handlers here only collapse it.
            StoryBoardExportButton = ControlsFactory.CreateCompositeBackgroundButton("{BDE78C69-F344-4C51-8917-B9F73CC8D859}");
            StoryBoardExportButton.Click += storyBoardExportButton_Click;
            StoryBoardExportButton.Text = StringResources.BookmarkView_ExportAction_Text;

            StoryBoardCreateBookmarkButton = ControlsFactory.CreateCompositeBackgroundButton("{8D1E0DD8-F2C6-4F63-B71B-135B9712E3BA}");
            StoryBoardCreateBookmarkButton.Click += storyBoardCreateBookmarkButton_Click;
            StoryBoardCreateBookmarkButton.Text = StringResources.TimelinePanel_BookmarkButton_Text;

            // Dragging the object tree panel's own button resizes the panel; see the three
            // handlers below.
            ObjectTreeSidePanel.ToObjectTreeButton.MouseDown += toObjectTreeButton_MouseDown;
            ObjectTreeSidePanel.ToObjectTreeButton.MouseMove += toObjectTreeButton_MouseMove;
            ObjectTreeSidePanel.ToObjectTreeButton.MouseUp += toObjectTreeButton_MouseUp;

            // Only non-main forms get the extra object tree tab and the folder selector and object
            // tree controllers; form_Load starts that controller and Dispose stops it.
            if (!form.IsMain)
            {
                _toObjectTreeButton = ControlsFactory.CreateCompositeBackgroundButton(TO_ADDITIONAL_OBJECT_TREE_BUTTON_SKIN_ID);
                _toObjectTreeButton.Layer = ControlsFactory.LayerFactory.GetTopLayer();
                _toObjectTreeButton.TextRotateType = RotateType.Rotate90;
                _toObjectTreeButton.Text = StringResources.ObjectsTree;
                _toObjectTreeButton.IsVisible = false;
                _toObjectTreeButton.VisibleChanged += toObjectTreeButton_VisibleChanged;
                _toObjectTreeButton.ClippingState = true;

                _folderSelectorController = new FolderSelectorController(FolderSelectorView, _businessProvider);
                _objectTreeController = new ObjectTreePanelController(_businessProvider, _videoMonitorView);
                _objectTreeController.AddDependedObjectTreePanel(ObjectTreeSidePanel, _folderSelectorController);

            }
        }

        void storyBoardCreateBookmarkButton_Click(object sender, EventArgs e)
        {
            _storyBoardMoreActionPopup.Collapse();
        }

        void storyBoardExportButton_Click(object sender, EventArgs e)
        {
            _storyBoardMoreActionPopup.Collapse();
        }

        /// <summary>
        /// Toggles the popup. When it is hidden, its content is rebuilt from the current
        /// permissions: export needs bookmark export access in any domain, and create needs
        /// add-bookmark access. The popup then opens against the more-action button, even when
        /// neither button qualifies. When it is shown, it collapses. Any other state does nothing.
        /// </summary>
        void storyMoreActionButton_Click(object sender, EventArgs e)
        {
            if (_storyBoardMoreActionPopup.PopupState == PopupPanelState.Hidden)
            {
                var moreActionbuttons = new List<IGraphicControl>();
                if (SecurityPermissionChecker.CheckFeatureAccessForAnyDomain(EFeatureAccess.FtExportBookmark))
                {
                    moreActionbuttons.Add(StoryBoardExportButton);
                }
                if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.BaAddBookmark))
                {
                    moreActionbuttons.Add(StoryBoardCreateBookmarkButton);
                }
                _storyBoardMoreActionPopup.RemoveAllControls();
                _storyBoardMoreActionPopup.AddControls(moreActionbuttons);

                _storyBoardMoreActionPopup.Expand(Form.RootPane, StoryMoreActionButton);
            }
            else if (_storyBoardMoreActionPopup.PopupState == PopupPanelState.Showed)
            {
                _storyBoardMoreActionPopup.Collapse();
            }
        }

        void toObjectTreeButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            // Only a left-button drag resizes.
            if (e.Button != global::System.Windows.Forms.MouseButtons.Left) { return; }
            // New width is the start width plus the horizontal distance moved in root coordinates.
            // Example: start 251, pressed at X=260, now at X=200 gives 251 - 60 = 191.
            var targetSize = _sizeStart + new Size(ObjectTreeSidePanel.ToObjectTreeButton.ClientPointToRoot(e.Location).X - _positionMouseDown.X, 0);
            // Widths above 50 are clamped to the range from 150 to half the root width (191 stays
            // 191; 91 becomes 150; 700 on a 1000-wide root becomes 500). Widths of 50 or less
            // collapse the panel to 0. If half the root is under 150, the result is still 150.
            ObjectTreeSidePanel.Size = targetSize.Width > 50 
                ? new Size(Math.Max(150, Math.Min(Form.RootPane.Width / 2, targetSize.Width)), targetSize.Height)
                : new Size(0, targetSize.Height);
        }

        void toObjectTreeButton_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            // A drag that ended with the panel collapsed hides the whole left toolbar.
            if (ObjectTreeSidePanel.Size.Width == 0) { LeftSideToolbar.Hide(); }
        }

        void toObjectTreeButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Stored in root coordinates so the delta stays right even though the button moves as
            // the panel resizes.
            _positionMouseDown = ObjectTreeSidePanel.ToObjectTreeButton.ClientPointToRoot( e.Location);
            _sizeStart = ObjectTreeSidePanel.Size;
        }

        void toStoryButton_VisibleChanged(object sender, EventArgs e)
        {
            updateRightButtonSpring();
        }

        /// <summary>
        /// Sets no gap when the panel is hidden or shows no buttons, and the full gap otherwise,
        /// including when the sender is not a buttons panel. Unlike updateRightButtonSpring, it
        /// does not look at the story tab or the zoom step, so whichever handler runs last sets the
        /// spring.
        /// </summary>
        void buttonsPanel_VisibleChanged(object sender, EventArgs e)
        {
            var control = sender as IRightSideButtonsPanel;
            if (control != null)
            {
                if (!control.IsVisible || !control.IsButtonsVisible())
                {
                    _rightButtonSpring.SetPreferredValue(0);
                    return;
                }
            }
            _rightButtonSpring.SetPreferredValue(-SPRING_BUTTON_DEFAULT);
        }

        void toObjectTreeButton_VisibleChanged(object sender, EventArgs e)
        {
            var control = sender as ISimpleButton;
            if (control == null) { return; }

            // Reserves the gap on the left only while the object tree tab is visible.
            _leftButtonSpring.SetPreferredValue(control.IsVisible ? SPRING_BUTTON_DEFAULT : 0);
        }

        private void updateRightButtonSpring()
        {
            // The right gap is reserved only while the monitor is unzoomed and either the buttons
            // panel shows buttons or the story tab is visible; otherwise widgets reach the
            // toolbar.
            _rightButtonSpring.SetPreferredValue(
                ((_buttonsPanel.IsButtonsVisible()) || _toStoryButton.IsVisible) && _videoMonitorView.MonitorZoomController.Step == ZoomStep.Unzoomed ?
                -SPRING_BUTTON_DEFAULT : 0);
        }

        #region _--- StoryBoard ---
        void storyBoard_IsAnyThumbnail(object sender, EventArgs e)
        {
            updateStoryButtonVisibility();
        }

        void updateStoryButtonVisibility()
        {
            // The three story buttons share one state: shown while the board has thumbnails or is
            // open, so closing an empty board hides them all.
            _toStoryButton.IsVisible = _toStoryButtonTop.IsVisible = StoryMoreActionButton.IsVisible = StoryBoard.IsAnyThumbnail || StoryBoard.IsVisible;
        }

        void toStoryButton_Click(object sender, EventArgs e)
        {
            // Drops the tab's current constraints, then sets its top and bottom again: 3 and 114
            // pixels below the right toolbar's top, a height of 111.
            Form.RootLayout.RemoveLayoutControl(_toStoryButton);
            Form.RootLayout.SetConstraint(Edge.Top, _toStoryButton, 3, Edge.Top, RightSideToolbar);
            Form.RootLayout.SetConstraint(Edge.Bottom, _toStoryButton, 114, Edge.Top, RightSideToolbar);

            // Opening: the tab moves to the left toolbar's edge, and because the board's left edge
            // hangs off the tab's right, the board, 136 pixels high, fills the space up to the
            // right toolbar. Closing puts the tab back against the right toolbar and sets the
            // board's height to 0.
            if (StoryBoard.IsVisible == false)
            {
                Form.RootLayout.SetConstraint(Edge.Left, _toStoryButton, 0, Edge.Right, LeftSideToolbar);
                StoryBoard.Size = new global::System.Drawing.Size(StoryBoard.Size.Width, 136);
            }
            else
            {
                Form.RootLayout.SetConstraint(Edge.Right, _toStoryButton, 0, Edge.Left, RightSideToolbar);
                StoryBoard.Size = new global::System.Drawing.Size(StoryBoard.Size.Width, 0);
            }
            // Visibility flips only after the sizes are set, and the button states are then
            // recomputed from the new value.
            StoryBoard.IsVisible = !StoryBoard.IsVisible;
            updateStoryButtonVisibility();
        }
        #endregion

        private void panels_SkinApplied(object sender, EventArgs e)
        {
            OnSkinApplied();
        }

        /// <summary>
        /// Both toolbars span the full height of the root pane, one at each side.
        /// </summary>
        private void setFormControlsConstraint(TemplateForm form)
        {
            form.RootLayout.SetConstraint(Edge.Top, LeftSideToolbar, 0, Edge.Top, form.RootPane);
            form.RootLayout.SetConstraint(Edge.Bottom, LeftSideToolbar, 0, Edge.Bottom, form.RootPane);
            form.RootLayout.SetConstraint(Edge.Left, LeftSideToolbar, 0, Edge.Left, form.RootPane);

            if (_toObjectTreeButton != null)
            {
                // The object tree tab hangs beside the left toolbar, with its bottom 20 pixels
                // above the monitor view's vertical center.
                form.RootLayout.SetConstraint(Edge.Left, _toObjectTreeButton, 0, Edge.Right, LeftSideToolbar);
                form.RootLayout.SetConstraint(Edge.Bottom, _toObjectTreeButton, -20, Edge.VerticalCenter, _videoMonitorView);
            }

            form.RootLayout.SetConstraint(Edge.Top, RightSideToolbar, 0, Edge.Top, form.RootPane);
            form.RootLayout.SetConstraint(Edge.Bottom, RightSideToolbar, 0, Edge.Bottom, form.RootPane);
            form.RootLayout.SetConstraint(Edge.Right, RightSideToolbar, 0, Edge.Right, form.RootPane);

            // The story board runs from the story tab's right edge to the right toolbar, level
            // with the toolbar's top.
            form.RootLayout.SetConstraint(Edge.Top, StoryBoard, 0, Edge.Top, RightSideToolbar);
            form.RootLayout.SetConstraint(Edge.Left, StoryBoard, 0, Edge.Right, _toStoryButton);
            form.RootLayout.SetConstraint(Edge.Right, StoryBoard, 0, Edge.Left, RightSideToolbar);

            // The buttons panel lies against the right toolbar and is centered vertically on the
            // monitor view.
            form.RootLayout.SetConstraint(Edge.Right, _buttonsPanel, 0, Edge.Left, RightSideToolbar);
            form.RootLayout.SetConstraint(Edge.Bottom, _buttonsPanel, 0, Edge.Bottom, RightSideToolbar);
            form.RootLayout.SetConstraint(Edge.Top, _buttonsPanel, 0, Edge.Top, RightSideToolbar);
            form.RootLayout.SetConstraint(Edge.VerticalCenter, _buttonsPanel, 0, Edge.VerticalCenter, _videoMonitorView);

            // These tab constraints match the ones toStoryButton_Click sets again when the board
            // is closed.
            form.RootLayout.SetConstraint(Edge.Top, _toStoryButton, 3, Edge.Top, RightSideToolbar);
            form.RootLayout.SetConstraint(Edge.Bottom, _toStoryButton, 114, Edge.Top, RightSideToolbar);
            form.RootLayout.SetConstraint(Edge.Right, _toStoryButton, 0, Edge.Left, RightSideToolbar);

            // The top cap sits 3 pixels above the tab, at the toolbar's top, and the more-action
            // button sits directly below the tab.
            form.RootLayout.SetConstraint(Edge.Left, _toStoryButtonTop, 0, Edge.Left, _toStoryButton);
            form.RootLayout.SetConstraint(Edge.Top, _toStoryButtonTop, -3, Edge.Top, _toStoryButton);

            form.RootLayout.SetConstraint(Edge.Left, StoryMoreActionButton, 0, Edge.Left, _toStoryButton);
            form.RootLayout.SetConstraint(Edge.Top, StoryMoreActionButton, 0, Edge.Bottom, _toStoryButton);

            // The side panels are placed into their toolbars only after the layout is set up.
            LeftSideToolbar.AddPanel(SidePanelsType.ObjectTreePanel, ObjectTreeSidePanel);
            RightSideToolbar.AddPanel(SidePanelsType.ArchivePanel, ArchivePanel);
            RightSideToolbar.AddPanel(SidePanelsType.BoardPanel, EventBoardController.BoardContainer);
            RightSideToolbar.AddPanel(SidePanelsType.TelemetryPanel, TelemetryPanel);

            if (_dependentExtenders == null)
            {
                return;
            }

            // Each dependent extender then places both toolbars through its own
            // SetWidgetConstraints, after this extender's constraints.
            foreach (var panel in _dependentExtenders)
            {
                panel.SetWidgetConstraints(form.RootLayout, LeftSideToolbar);
                panel.SetWidgetConstraints(form.RootLayout, RightSideToolbar);
            }
        }
    }
}
