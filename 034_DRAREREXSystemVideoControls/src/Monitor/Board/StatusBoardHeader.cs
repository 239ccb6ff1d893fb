namespace DRAREREX.System.Video.Controls.Monitor.Board {
    /// <summary>
    /// A caption of a status board having a 'Back' button.
    /// </summary>
    public class StatusBoardHeader : DRAREREX.Framework.UI.GraphicControls.Widget.Widget, DRAREREX.System.Video.Contracts.Controls.Monitor.Board.IStatusBoardHeader, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseSupport, DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseEvents, global::System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        /// <summary>
        /// The skin identifier of the header label.
        /// </summary>
        public const string HEADER_LABEL_SKIN = "{A6GD541B-5ERG-A6RR-Q684G-534EG35DFB1523FB}";

        /// <summary>
        /// The skin identifier of the 'Back' button.
        /// </summary>
        public const string HEADER_BACK_BUTTON_SKIN = "{AK24D23NG-5235-51DR-1853-NVBPD25442CSE20}";

        private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.Label.ILabel _text;
        private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton _backButton;
        private readonly DRAREREX.Framework.UI.Layouts.SpringLayout _layout;
        private DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo.StatusSeverity _currentState;

        /// <summary>
        /// Gets or sets the 'StatusBoardHeader' style.
        /// </summary>
        /// <value>
        /// The 'StatusBoardHeader' style.
        /// </value>
        public DRAREREX.System.Video.Contracts.Controls.Monitor.Board.IStatusBoardHeaderStyle Style { get; set; }

        /// <summary>
        /// Gets or sets a string, an appearing on the caption.
        /// </summary>
        /// <value>
        /// A string, an appearing on the caption.
        /// </value>
        public string Text {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        /// <summary>
        /// Gets or sets the 'StatusBoardHeader' current state.
        /// </summary>
        /// <value>
        /// The 'StatusBoardHeader' current state.
        /// </value>
        public DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo.StatusSeverity CurrentState {
            get { return _currentState; }
            set {
                // The value is stored before recolouring because updateTextColor reads the field,
                // not the argument.
                _currentState = value;
                updateTextColor();
            }
        }

        /// <summary>
        /// Occurs when the 'Back' button on a header is clicked.
        /// </summary>
        public event global::System.EventHandler BackButtonClicked;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusBoardHeader"/> class.
        /// </summary>
        /// <param name='skinId'>
        /// The skin identifier of the header.
        /// </param>
        /// <param name='renderer'>
        /// The renderer of the control.
        /// </param>
        /// <param name='controlsFactory'>
        /// The factory of graphic controls.
        /// </param>
        public StatusBoardHeader(string skinId, DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControlRenderer renderer, DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory controlsFactory) : base(skinId, renderer, controlsFactory.LayerFactory) {
            _text = controlsFactory.CreateLabel(HEADER_LABEL_SKIN);
            _text.SkinApplied += text_SkinApplied;
            base.Controls.Add(_text);
            _backButton = controlsFactory.CreateSimpleButton(HEADER_BACK_BUTTON_SKIN);
            _backButton.MouseClick += backButton_MouseClicked;
            base.Controls.Add(_backButton);
            // A click anywhere on the header also raises BackButtonClicked, so the whole caption
            // acts as a back target.
            base.MouseClick += backButton_MouseClicked;
            _layout = new DRAREREX.Framework.UI.Layouts.SpringLayout();
            base.Layout = _layout;
            setConstraints();
        }

        private void setConstraints() {
            _layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, _backButton, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, this);
            // The back button sits 5 units in from the left edge and is centred vertically.
            _layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Left, _backButton, 5, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Left, this);
            _layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Top, _text, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Top, this);
            _layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Bottom, _text, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Bottom, this);
            // The label spans the full height and is centred on the whole header, independent of
            // the button's position.
            _layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.HorizontalCenter, _text, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.HorizontalCenter, this);
        }

        private void backButton_MouseClicked(object sender, global::System.Windows.Forms.MouseEventArgs e) {
            onBackButtonClicked();
        }

        private void onBackButtonClicked() {
            DRAREREX.Framework.Utility.CallHelper.Call(BackButtonClicked, this);
        }

        private void text_SkinApplied(object sender, global::System.EventArgs e) {
            // The label gets its own LabelStyle built from the applied one, so colour changes here
            // are made on that instance rather than on the skin's style object.
            _text.Style = new DRAREREX.Framework.UI.GraphicControls.Label.LabelStyle(_text.Style);
        }

        private void updateTextColor() {
            // Until both a header style and a label style exist, recolouring is skipped. The state
            // is still stored, but setting Style later does not repaint; the colour is applied
            // only on the next CurrentState assignment.
            if (_text.Style == null || Style == null) {
                return;
            }
            // Severities other than Error, Warning and Normal leave the current text colour
            // unchanged.
            switch (_currentState) {
                case DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo.StatusSeverity.Error:
                    _text.Style.FontParams.Color = Style.RedStatusColor;
                    break;
                case DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo.StatusSeverity.Warning:
                    _text.Style.FontParams.Color = Style.YellowStatusColor;
                    break;
                case DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo.StatusSeverity.Normal:
                    _text.Style.FontParams.Color = Style.GreenStatusColor;
                    break;
            }
        }
    }
}
