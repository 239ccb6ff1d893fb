/*
 * Hosts a single board control beneath a title strip that holds the board name, view-mode toggles,
 * zoom buttons, frame-step buttons with an event count, close and edit buttons and web
 * back/forward buttons. Boards are first added hidden through InitBoard; assigning Board then
 * swaps which board is shown, rewires its title and view-state events, and re-runs layout and
 * button visibility. Button visibility depends on shared state (_editMode, _allowHide,
 * _allowedStates and the current board's type), and the title-strip constraints read that
 * visibility. So visibility must be set before the constraints that depend on it are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

using UniversalButton = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;


namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class BoardContainer : SelectableWidget, IBoardContainer
	{
		public const string SWITCH_TO_TEXT_MODE_BUTTON_SKIN_ID = "{A93C9BA4-EE54-4E90-BE80-81B30408DD16}";
		public const string SWITCH_TO_TEXT_AND_IMAGE_MODE_BUTTON_SKIN_ID = "{317E3D57-AA0C-46D5-A9BA-5AC997B7B12E}";
		public const string SWITCH_TO_IMAGE_MODE_BUTTON_SKIN_ID = "{863EB150-10EF-4DC2-8922-4468AB9E4EDF}";
		public const string TOP_PANEL_ZOOM_IN_BUTTON_SKIN_ID = "{16ACDEDD-FAC6-4BC5-9277-B39B5E97062A}";
		public const string TOP_PANEL_ZOOM_OUT_BUTTON_SKIN_ID = "{322A2DC8-61D3-4870-A914-D554B4B571AA}";

		#region Private members

		/// <summary>
		/// Height in pixels of the title strip and of the name label inside it; the board's top
		/// edge is attached to the strip's bottom.
		/// </summary>
		private const int NAME_PANEL_HEIGHT = 30;
		#region Views

		private IBaseBoard _board;
        private readonly SpringLayout _layout;
        private readonly IGraphicControlsFactory _factory;

        private IWidget _boardTitlePanel;
        private ILabel _boardNameLabel;
	    private IToggleButton _switchToTextModeButton;
	    private IToggleButton _switchToImageAndTextModeButton;
        private IToggleButton _switchToImageModeButton;
        private ISimpleButton _closeButton;
        private UniversalButton _editButton;
	    private ISimpleButton _webBackward;
	    private ISimpleButton _webForward;
	    private Label _numberOfEvents;

		#endregion Views
        /// <summary>
        /// Thin strip laid along the seam between the title panel and the board; it is shown only
        /// when the board has a non-empty title.
        /// </summary>
        private readonly IImageBox _topSpanImage;
        private readonly String _nameLabelSkinId;
        private Boolean _allowHide;
        private Boolean _editMode;
        /// <summary>
        /// Set by SetAllowedViewStates; setButtonsVisibility reads it to decide whether the
        /// frame-step buttons and event count appear.
        /// </summary>
        private IEnumerable<BoardViewState> _allowedStates;

		#endregion Private members
		#region Class initialization

		/// <summary>Initializes a new instance of the <see cref="BoardContainer"/> class.</summary>
		/// <param name="nameLabelSkinId">ID of the skin that will be applied to the board name label.</param>		
		/// <param name="factory">Factory which is used to create GUI controls.</param>
        /// <param name="skinId">The skin unique identifier.</param>
        /// <param name="renderer">Control renderer which will be used to draw current instance.</param>
        public BoardContainer(String skinId, String nameLabelSkinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
		{
			_factory = Guard.ArgumentNotNull(factory, "factory");

			Layout = _layout = new SpringLayout();
			IsFocusable = true;
			AllowDrop = true;

			_nameLabelSkinId = nameLabelSkinId;
			_topSpanImage = factory.CreateImageBox("{25E23DE8-55EE-43C3-B52F-C7D1F8CF98D8}");
			// Only the 3 px height matters here; the width comes from the left and right
			// constraints set in setConstraints.
			_topSpanImage.Size = new Size(0,3);
			Controls.Add(_topSpanImage);

			createBoardNamePanelWithButtons();

            Layer = _factory.LayerFactory.GetVideoLayer();
            PossibleLayers = new List<IGraphicControlLayer> { _factory.LayerFactory.GetVideoLayer() };

			// Edit mode starts on, so a board assigned before SetEditModeAndAllowedHide is called
			// shows the close button.
			IsStateSwitchingSupported = false;
			_editMode = true;
		}

	    /// <summary>
	    /// Passes straight through to the event-count label, which is visible only together with
	    /// the frame-step buttons.
	    /// </summary>
	    public string NumberOfEvents
	    {
	        get { return _numberOfEvents.Text; }
            set { _numberOfEvents.Text = value; }
	    }

	    public ISimpleButton ToPreviousFrame { get; set; }

	    public ISimpleButton ToNextFrame { get; set; }

	    public ISimpleButton ZoomInButton { get; private set; }

        public ISimpleButton ZoomOutButton { get; private set; }

		#endregion Class initialization
        /// <summary>
        /// Handlers are attached directly to the close button's Click, so they run on each click of
        /// that button with whatever sender the button passes.
        /// </summary>
        public event EventHandler RemoveBoardRequested
		{
			add { _closeButton.Click += value; }
			remove { _closeButton.Click -= value; }
		}

		/// <summary>
		/// Handlers are attached directly to the edit button's Click; that button is visible only
		/// in edit mode for boards whose AllowClose is false.
		/// </summary>
		public event EventHandler EditBoardRequested
		{
			add { _editButton.Click += value; }
			remove { _editButton.Click -= value; }
		}

		public IBaseBoard Board
		{
			get { return _board; }
			set { setBoard(value); }
		}

	    /// <summary>
	    /// OfType drops null entries, so boardEditor may be null. Each board is added hidden on the
	    /// video-elements layer; assigning Board later makes the chosen one visible.
	    /// </summary>
	    public void InitBoard(IBaseBoard board, IBaseBoard boardEditor)
	    {
	        foreach (IBaseBoard item in new[] { board, boardEditor }.OfType<IBaseBoard>())
	        {
	            Controls.Add(item);
	            item.IsVisible = false;
                item.Layer = _factory.LayerFactory.GetVideoElementsLayer();
                item.PossibleLayers = new List<IGraphicControlLayer> { _factory.LayerFactory.GetVideoElementsLayer() };
	        }
	    }

	    public override void Dispose()
	    {
	        setBoard(null);
	        base.Dispose();
	    }

	    /// <summary>
	    /// Both flags feed setButtonsVisibility. Without a board they are only stored and take
	    /// effect when a board is assigned, because setBoard calls setButtonsVisibility itself.
	    /// </summary>
	    public void SetEditModeAndAllowedHide(Boolean edit, Boolean allow)
		{
			_editMode = edit;
			_allowHide = allow;
			if (_board != null)
			{
				setButtonsVisibility();
			}
		}

		/// <summary>
		/// setBoard calls this right after assigning _board, passing the board's own allowed
		/// states.
		/// </summary>
		public void SetAllowedViewStates(IEnumerable<BoardViewState> allowedStates)
		{
		    _allowedStates = allowedStates;

            // Off does not count as a mode, so the toggles appear only if two or more real modes
            // remain. Example: {Off, Image} gives 1, so all toggles are hidden. {Text, Image}
            // gives 2, so Text and Image show and TextAndImage stays hidden.
            var modeSwitchButtonsVisible = allowedStates.Except(new List<BoardViewState> { BoardViewState.Off }).Count() > 1;
			updateStateButtons();
			_switchToTextModeButton.IsVisible = modeSwitchButtonsVisible && allowedStates.Contains(BoardViewState.Text);
			_switchToImageAndTextModeButton.IsVisible = modeSwitchButtonsVisible && allowedStates.Contains(BoardViewState.TextAndImage);
			_switchToImageModeButton.IsVisible = modeSwitchButtonsVisible && allowedStates.Contains(BoardViewState.Image);

			// Toggle visibility is set first because setBoardTitlePanelConstraint reads it to
			// decide where the name label starts.
			setButtonsVisibility();
			setBoardTitlePanelConstraint();
		}

		#region Base class overrides

		/// <summary>
		/// Can only narrow the base decision: if the base already refused, the refusal stands.
		/// Otherwise the drop is accepted only for selectable controls, camera adapters or
		/// BoardType values.
		/// </summary>
		protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs e)
		{
			base.OnQueryDropAcceptance(e);
			if (!e.IsDropAcceptable)
			{
				return;
			}
			e.IsDropAcceptable = e.Data is ISelectableControl || e.Data is ICameraAdapter || e.Data is BoardType;
		}

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The board and title-panel constraints use the current Padding, so they are rebuilt
        /// before the base skin handling runs.
        /// </summary>
        protected override void OnSkinApplied()
		{
			setConstraints();
		    base.OnSkinApplied();
		}

		#endregion Base class overrides

		#region Private and protected functions

		private void createBoardNamePanelWithButtons()
		{
			_boardTitlePanel = _factory.CreateWidget(String.Empty);
		    _boardTitlePanel.Size = new Size(0, NAME_PANEL_HEIGHT);
			_boardTitlePanel.Layout = new SpringLayout();
		    Controls.Add(_boardTitlePanel);

			// создаем все элементы
			createBoardNameLabel();
			// The creation order here is the order the controls are added to the title panel.
			createSwitchModeButtons();
		    createZoomButtons();
		    createMoveToFrameButtons();
			createCloseButton();
			createEditButton();
			createWebButtons();

			// добавляем им constraints
			setBoardTitlePanelConstraint();
		}

        private void createCloseButton()
        {
            _closeButton = _factory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            _closeButton.IsVisible = false;
            _closeButton.IsCloseButton = true;
            _boardTitlePanel.Controls.Add(_closeButton);
        }

        private void createEditButton()
        {
            _editButton = new UniversalButton("Boards.editBTN", false, false, false, true);
            _editButton.IsVisible = false;
            _editButton.ToolTipInfo.Title = StringResources.BoardContainer_EditButton;
            _boardTitlePanel.Controls.Add(_editButton);
        }

        private void createWebButtons()
        {
            _webBackward = _factory.CreateSimpleButton("{04E14E09-9F6B-427B-8140-514A2F490916}");
            _webForward = _factory.CreateSimpleButton("{67EB458B-6B21-4427-BED9-F1119C6AFA61}");
            _webBackward.IsVisible = _webForward.IsVisible = false;
            _boardTitlePanel.Controls.Add(_webBackward);
            _boardTitlePanel.Controls.Add(_webForward);
            _webBackward.Click += webBackward_Click;
            _webForward.Click += webForward_Click;
        }

        private void webForward_Click(object sender, EventArgs e)
        {
            var webBoard = _board as IWebBoard;
            if (webBoard != null)
            {
                webBoard.NavigateForward();    
            }
        }

        private void webBackward_Click(object sender, EventArgs e)
        {
            var webBoard = _board as IWebBoard;
            if (webBoard != null)
            {
                webBoard.NavigateBack();

            }
        }

		private void createSwitchModeButtons()
		{
			_switchToTextModeButton = _factory.CreateSimpleToggleButton(SWITCH_TO_TEXT_MODE_BUTTON_SKIN_ID);
			_switchToTextModeButton.AutoSize = true;
			_switchToTextModeButton.Tag = BoardViewState.Text;
			_switchToTextModeButton.Click += switchViewModeClicked;
			_boardTitlePanel.Controls.Add(_switchToTextModeButton);

			_switchToImageAndTextModeButton = _factory.CreateSimpleToggleButton(SWITCH_TO_TEXT_AND_IMAGE_MODE_BUTTON_SKIN_ID);
			_switchToImageAndTextModeButton.AutoSize = true;
			_switchToImageAndTextModeButton.Tag = BoardViewState.TextAndImage;
			_switchToImageAndTextModeButton.Click += switchViewModeClicked;
			_boardTitlePanel.Controls.Add(_switchToImageAndTextModeButton);

			_switchToImageModeButton = _factory.CreateSimpleToggleButton(SWITCH_TO_IMAGE_MODE_BUTTON_SKIN_ID);
			_switchToImageModeButton.AutoSize = true;
			_switchToImageModeButton.Tag = BoardViewState.Image;
			_switchToImageModeButton.Click += switchViewModeClicked;
			// Image mode starts toggled on; updateStateButtons later syncs the toggles with the
			// assigned board's actual state.
			_switchToImageModeButton.IsToggleOn = true;
			_boardTitlePanel.Controls.Add(_switchToImageModeButton);
		}

        private void createZoomButtons()
        {
            ZoomInButton = _factory.CreateSimpleButton(TOP_PANEL_ZOOM_IN_BUTTON_SKIN_ID, "ZoomIn");
            ZoomInButton.ToolTipInfo.Title = StringResources.ZoomInButton_ToolTipTitle;
            ZoomInButton.AutoSize = true;
            // Both zoom buttons start hidden and are exposed through properties, so any code that
            // holds them can show and wire them.
            ZoomInButton.IsVisible = false;
            _boardTitlePanel.Controls.Add(ZoomInButton);

            ZoomOutButton = _factory.CreateSimpleButton(TOP_PANEL_ZOOM_OUT_BUTTON_SKIN_ID, "ZoomOut");
            ZoomOutButton.ToolTipInfo.Title = StringResources.ZoomOutButton_ToolTipTitle;
            ZoomOutButton.IsVisible = false;
            ZoomOutButton.AutoSize = true;
            _boardTitlePanel.Controls.Add(ZoomOutButton);
        }

        private void createMoveToFrameButtons()
	    {
	        ToPreviousFrame = _factory.CreateSimpleButton("{d121218b-3d40-47b7-a75f-a4056a569aea}");
	        ToPreviousFrame.ToolTipInfo.Title = StringResources.PlayControl_MoveToPreviousFrameButton_ToolTipTitle;
	        // The frame-step buttons start disabled and hidden; they become visible in
	        // setButtonsVisibility outside edit mode, and enabling them is left to holders of the
	        // public properties.
	        ToPreviousFrame.IsEnabled = false;
	        ToPreviousFrame.IsVisible = false;

            ToNextFrame = _factory.CreateSimpleButton("{a5d49172-66de-431f-81db-3ccbd34ca4fd}");
	        ToNextFrame.ToolTipInfo.Title = StringResources.PlayControl_MoveToNextFrameButton_ToolTipTitle;
	        ToNextFrame.IsEnabled = false;
	        ToNextFrame.IsVisible = false;

	        _boardTitlePanel.Controls.Add(ToPreviousFrame);
	        _boardTitlePanel.Controls.Add(ToNextFrame);

	        _numberOfEvents = new Label();
	        _numberOfEvents.SetStyle(new TextStyle(new FontParams(Styles.Fonts.THEME_SUB_HEADER, Color.LightGray), Alignment.CENTER));
	        _numberOfEvents.AutoSize = false;
	        _numberOfEvents.IsVisible = false;
	        // A fixed 60 px width keeps ToPreviousFrame, which is chained to the label's left
	        // edge, in the same place whatever count is shown.
	        _numberOfEvents.FixedSize = _numberOfEvents.MinimumSize = new Size(60, 0);

	        _boardTitlePanel.Controls.Add(_numberOfEvents);
	    }

	    private void createBoardNameLabel()
		{
			_boardNameLabel = _factory.CreateLabel(_nameLabelSkinId);
			_boardNameLabel.AutoSize = true;
			// Placeholder text until setBoardName replaces it with the board's title, or with an
			// empty string when the title is null.
			_boardNameLabel.Text = "<Some board name and description text>";
		    _boardNameLabel.Size = new Size(0, NAME_PANEL_HEIGHT);

			_boardTitlePanel.Controls.Add(_boardNameLabel);
		}

		private void setBoardTitlePanelConstraint()
		{
			var nameLayout = (SpringLayout)_boardTitlePanel.Layout;
			// The close button sits 10 px in from the panel's right edge, and the edit button sits
			// 5 px to the left of it.
			nameLayout.SetConstraint(Edge.Right, _closeButton, -10, Edge.Right, _boardTitlePanel);
			nameLayout.SetConstraint(Edge.VerticalCenter, _closeButton, 1, Edge.VerticalCenter, _boardTitlePanel);
			nameLayout.SetConstraint(Edge.Right, _editButton, -5, Edge.Left, _closeButton);
			nameLayout.SetConstraint(Edge.VerticalCenter, _editButton, 1, Edge.VerticalCenter, _boardTitlePanel);

			// The toggles run left to right as Image, TextAndImage, Text, starting 8 px from the
			// panel edge with 3 px between them.
			nameLayout.SetConstraint(Edge.Left, _switchToImageModeButton, 8, Edge.Left, _boardTitlePanel);
			nameLayout.SetConstraint(Edge.VerticalCenter, _switchToImageModeButton, 0, Edge.VerticalCenter, _boardTitlePanel);
			nameLayout.SetConstraint(Edge.Left, _switchToImageAndTextModeButton, 3, Edge.Right, _switchToImageModeButton);
			nameLayout.SetConstraint(Edge.VerticalCenter, _switchToImageAndTextModeButton, 0, Edge.VerticalCenter, _boardTitlePanel);
			nameLayout.SetConstraint(Edge.Left, _switchToTextModeButton, 3, Edge.Right, _switchToImageAndTextModeButton);
			nameLayout.SetConstraint(Edge.VerticalCenter, _switchToTextModeButton, 0, Edge.VerticalCenter, _boardTitlePanel);

			// With the toggles shown, the name starts 4 px right of the rightmost toggle;
			// otherwise it starts 11 px from the panel edge. Hidden toggles keep their
			// constraints, so these checks are the only thing that stops the label leaving a gap for
			// them.
			if (_switchToTextModeButton.IsVisible)
			{
				nameLayout.SetConstraint(Edge.Left, _boardNameLabel, 4, Edge.Right, _switchToTextModeButton);
			}
			else if (_switchToImageAndTextModeButton.IsVisible)
			{
				nameLayout.SetConstraint(Edge.Left, _boardNameLabel, 4, Edge.Right, _switchToImageAndTextModeButton);
			}
			else if (_switchToImageModeButton.IsVisible)
			{
				nameLayout.SetConstraint(Edge.Left, _boardNameLabel, 4, Edge.Right, _switchToImageModeButton);
			}
			else
			{
				nameLayout.SetConstraint(Edge.Left, _boardNameLabel, 11, Edge.Left, _boardTitlePanel);
			}
			nameLayout.SetConstraint(Edge.Right, _boardNameLabel, 0, Edge.Right, _boardTitlePanel);
			nameLayout.SetConstraint(Edge.VerticalCenter, _boardNameLabel, 0, Edge.VerticalCenter, _boardTitlePanel);

		    // Right-to-left chain: ToNextFrame ends 10 px left of the close button, the event
		    // count touches ToNextFrame, and ToPreviousFrame touches the count. This chain stays
		    // anchored to the close button even when that button is hidden.
		    nameLayout.SetConstraint(Edge.VerticalCenter, ToPreviousFrame, 0, Edge.VerticalCenter, _boardTitlePanel);
		    nameLayout.SetConstraint(Edge.Right, ToPreviousFrame, 0, Edge.Left, _numberOfEvents);
		    nameLayout.SetConstraint(Edge.VerticalCenter, _numberOfEvents, 2, Edge.VerticalCenter, _boardTitlePanel);
		    nameLayout.SetConstraint(Edge.Right, _numberOfEvents, 0, Edge.Left, ToNextFrame);
		    nameLayout.SetConstraint(Edge.VerticalCenter, ToNextFrame, 0, Edge.VerticalCenter, _boardTitlePanel);
		    nameLayout.SetConstraint(Edge.Right, ToNextFrame, -10, Edge.Left, _closeButton);

		    // The forward button is centered on the close button's position, 3 px above its
		    // center, and the back button is centered 20 px to its left. The web buttons show only
		    // when close and edit are hidden, so they take over that slot.
		    nameLayout.SetConstraint(Edge.HorizontalCenter, _webForward, 0, Edge.HorizontalCenter, _closeButton);
            nameLayout.SetConstraint(Edge.VerticalCenter, _webForward, -3, Edge.VerticalCenter, _closeButton);
            nameLayout.SetConstraint(Edge.HorizontalCenter, _webBackward, -20, Edge.HorizontalCenter, _webForward);
		    nameLayout.SetConstraint(Edge.VerticalCenter, _webBackward, 0, Edge.VerticalCenter, _webForward);

		    nameLayout.SetConstraint(Edge.VerticalCenter, ZoomOutButton, 0, Edge.VerticalCenter, _boardTitlePanel);

		    nameLayout.SetConstraint(Edge.Right, ZoomInButton, -3, Edge.Left, ZoomOutButton);
		    nameLayout.SetConstraint(Edge.VerticalCenter, ZoomInButton, 0, Edge.VerticalCenter, _boardTitlePanel);
            // ZoomOut's right edge depends on which right-side buttons are visible, so it is set
            // separately; setButtonsVisibility calls it again after changing visibility.
            UpdateZoomButtonConstraint();
		}

		private void switchViewModeClicked(Object sender, EventArgs e)
		{
			// Clicks are ignored until a board is assigned, because there is nothing to switch.
			if (_board == null || !(sender is ISimpleButton))
			{
				return;
			}

			// All three toggles are cleared before the clicked one is set, so at most one stays
			// on. The clicked button's Tag holds the BoardViewState it was given when it was
			// created.
			_switchToImageAndTextModeButton.IsToggleOn = false;
			_switchToImageModeButton.IsToggleOn = false;
			_switchToTextModeButton.IsToggleOn = false;

			var toggleButton = sender as IToggleButton;
			if (toggleButton != null)
			{
				toggleButton.IsToggleOn = true;
				BoardViewState newViewState = (BoardViewState)toggleButton.Tag;

				_board.SwitchState(newViewState);
			}
		}

		/// <summary>
		/// A null board is ignored, so the current board stays shown; Dispose passes null through
		/// this method.
		/// </summary>
		private void setBoard(IBaseBoard board)
		{
			if (board == null)
			{
				return;
			}
			// The previous board is hidden and unhooked, and the container constraints are
			// dropped, so events from the old board no longer update this title strip.
			if (_board != null)
			{
			    _board.IsVisible = false;
				_layout.DiscardConstraints();
				_board.BoardTitleChanged -= board_BoardTitleChanged;
				_board.ViewStateChanged -= board_ViewStateChanged;
			}
			_board = board;
            _board.IsVisible = true;
			_board.BoardTitleChanged += board_BoardTitleChanged;
			_board.ViewStateChanged += board_ViewStateChanged;
		    // Copies the board's threshold so the container reports the same minimal size for
		    // showing buttons.
		    MinimalSizeToShowButtons = _board.MinimalSizeToShowButtons;

			setConstraints();
			InvalidateLayout();
			setBoardName(board);
			// Runs after the constraints and name are set; this call also refreshes the toggle
			// states and rebuilds the title-panel constraints.
			SetAllowedViewStates(board.GetAllowedBoardViewStates());
			setButtonsVisibility();
			
			// The span image shares its top edge with the board's top, so it is raised above the
			// board to stay visible.
			Controls.BringToFront(_topSpanImage);
		}

		private void setButtonsVisibility()
		{
			// Example: edit=false and allow=false hide the close and edit buttons; if the board is
			// an IWebBoard, the web buttons then appear in their place. Frame-step buttons and the
			// count need edit mode off and Off among the allowed states.
			_closeButton.IsVisible = _editMode || _allowHide;
			_editButton.IsVisible = !_board.AllowClose && _editMode;
            ((GraphicControl)_numberOfEvents).IsVisible = ToNextFrame.IsVisible = ToPreviousFrame.IsVisible = !_editMode && _allowedStates.Contains(BoardViewState.Off);
			_webBackward.IsVisible = _webForward.IsVisible = (!_closeButton.IsVisible && !_editButton.IsVisible && _board is IWebBoard);
            UpdateZoomButtonConstraint();
			// The title panel is invalidated because visibility changes alter which anchors the
			// layout uses.
			_boardTitlePanel.InvalidateLayout();
		}

        private void UpdateZoomButtonConstraint()
        {
            var layout = (SpringLayout)_boardTitlePanel.Layout;
            // ZoomOut sits 3 px left of the close button if it is shown, otherwise 3 px left of
            // the web back button, otherwise 10 px in from the panel's right edge.
            if (_closeButton.IsVisible)
            {
                layout.SetConstraint(Edge.Right, ZoomOutButton, -3, Edge.Left, _closeButton);
            }
            else if (_webBackward.IsVisible && _board is IWebBoard)
            {
                layout.SetConstraint(Edge.Right, ZoomOutButton, -3, Edge.Left, _webBackward);
            }
            else
            {
                layout.SetConstraint(Edge.Right, ZoomOutButton, -10, Edge.Right, _boardTitlePanel);
            }
        }

		private void board_BoardTitleChanged(Object sender, EventArgs e)
	    {
	        if (_board != null)
	        {
	            setBoardName(_board);
	        }
	    }

		private void board_ViewStateChanged(Object sender, EventArgs e)
		{
			updateStateButtons();
		}

		/// <summary>
		/// The toggle whose Tag equals the board's current state is turned on and the others off;
		/// if the state matches none of the toggles, for example Off, all three end up off.
		/// </summary>
		private void updateStateButtons()
		{
			if (_board == null)
			{
				return;
			}
			BoardViewState state = _board.ViewState;
            IToggleButton[] list = { _switchToImageModeButton, _switchToImageAndTextModeButton, _switchToTextModeButton };
			foreach (IToggleButton button in list)
			{
				button.IsToggleOn = (BoardViewState)button.Tag == state;
			}
		}

	    private void setBoardName(IBaseBoard board)
	    {
            _boardNameLabel.Text = board.BoardTitle ?? String.Empty;
            // The span image is hidden whenever the label ends up empty, including when the
            // board's title is null.
            _topSpanImage.IsVisible = !String.IsNullOrEmpty(_boardNameLabel.Text);
	    }

		private void setConstraints()
		{
		    // Needs a board, because the board itself is one of the constrained controls; with no
		    // board, the existing constraints are kept.
		    if (_board != null)
		    {
		        _layout.DiscardConstraints();
		        // The title panel is pinned 4 px below the top padding and spans the padded width.
		        // The board fills from the panel's bottom to the bottom padding, with its left
		        // edge flush at 0 rather than at Padding.Left.
		        _layout.SetConstraint(Edge.Top, _boardTitlePanel, 4 + Padding.Top, Edge.Top, this);
		        _layout.SetConstraint(Edge.Left, _boardTitlePanel, Padding.Left, Edge.Left, this);
		        _layout.SetConstraint(Edge.Right, _boardTitlePanel, -Padding.Right, Edge.Right, this);
		        _layout.SetConstraint(Edge.Top, _board, 0, Edge.Bottom, _boardTitlePanel);
		        _layout.SetConstraint(Edge.Bottom, _board, -Padding.Bottom, Edge.Bottom, this);
		        _layout.SetConstraint(Edge.Left, _board, 0, Edge.Left, this);
		        _layout.SetConstraint(Edge.Right, _board, -Padding.Right, Edge.Right, this);
                // The span image runs from 2 px in on the left to 3 px inside the right padding,
                // and its top is aligned with the board's top edge.
                _layout.SetConstraint(Edge.Left, _topSpanImage, 2, Edge.Left, this);
                _layout.SetConstraint(Edge.Right, _topSpanImage, -3 - Padding.Right, Edge.Right, this);
                _layout.SetConstraint(Edge.Top, _topSpanImage, 0, Edge.Bottom, _boardTitlePanel);
		    }
		}

		#endregion Private and protected functions
	}
}
