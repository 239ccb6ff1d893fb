using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    /// <summary>
    /// Represents a modal dialog which is a child control of the root pane.
    /// The appearance of the dialog is determined by the <see cref="Widget.Widget.Skin"/> property.
    /// </summary>
    public abstract class Dialog : Widget.Widget, IDialog
    {
        #region Constants
        /// <summary>
        /// The id of the default caption bar skin.
        /// </summary>
        public const string DEFAULT_CAPTIONBAR_SKIN_ID = "{2D60F0CD-9C51-4ca0-AA31-CA0B14148AFF}";

        /// <summary>
        /// The id of the default caption bar label skin.
        /// </summary>
        public const string DEFAULT_CAPTIONBAR_LABEL_SKIN_ID = "{5EEE1FE9-4290-48c4-A984-F554DDCB30F3}";

        /// <summary>
        /// The id of the default captionbar close button skin.
        /// </summary>
        public const string DEFAULT_CAPTIONBAR_CLOSE_BUTTON_SKIN_ID = "{869F1EC2-8AD3-4347-AD70-32B9A5C91EEA}";

        /// <summary>
        /// The id of the default group skin.
        /// </summary>
        public const string DEFAULT_GROUP_SKIN_ID = "{1A87DE17-374F-4a26-9B09-CE360E9F5049}";

        /// <summary>
        /// The id of the default cancel button skin.
        /// </summary>
        public const string DEFAULT_CANCEL_BUTTON_SKIN_ID = "{629DADEF-FF2F-4db9-BE6C-01DCC01CEFE1}";

        /// <summary>
        /// Caption bar height in pixels
        /// </summary>
        public const int DEFAULT_CAPTIONBAR_HEIGHT = 32;

        /// <summary>
        /// Caption bar default padding.
        /// </summary>
        public static readonly Padding DefaultCaptionBarPadding = new Padding(11, 3, 3, 5);

        /// <summary>
        /// The consontant represents the margins which are placed between child controls of the dialog.
        /// </summary>
        public const int FIELDS_MARGIN = 12;
        #endregion Constants
        #region Properties
        private DialogResult _dialogResult;
        private Padding _captionBarPadding = DefaultCaptionBarPadding;
        private int _captionBarHeight = DEFAULT_CAPTIONBAR_HEIGHT;

        /// <summary>
        /// Gets or sets the caption bar padding.
        /// </summary>
        public Padding CaptionBarPadding
        {
            get
            {
                return _captionBarPadding;
            }
            set
            {
                _captionBarPadding = value;
            }
        }

        /// <summary>
        /// Gets or sets the caption bar height.
        /// </summary>
        public int CaptionBarHeight
        {
            get
            {
                return _captionBarHeight;
            }
            set
            {
                _captionBarHeight = value;
            }
        }

        /// <summary>
        /// Gets and sets the result value returned by the dialog to indicate
        /// the action that the user has been taken before the dialog was closed.
        /// </summary>
        public DialogResult DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }

        /// <summary>
        /// Gets and sets the text associated with this dialog.
        /// </summary>
        public string Caption
        {
            get
            {
                return _captionLabel.Text;
            }
            set
            {
                // Reads and writes the caption label directly, so Caption is usable only after the
                // constructor has created the controls.
                _captionLabel.Text = value;
            }
        }

        #region Controls
        private IWidget _captionBar;
        private ILabel _captionLabel;
        private ISimpleButton _captionCloseButton;        

        /// <summary>
        /// Get the apply button.
        /// </summary>
        protected ICompositeBackgroundButton ApplyButton { get; private set; }

        /// <summary>
        /// Get the cancel button.
        /// </summary>
        protected ICompositeBackgroundButton CancelButton { get; private set; }

        /// <summary>
        /// Get the layout manager of the content panel.
        /// </summary>
        protected SpringLayout ContentPanelLayout { get; private set; }
        private readonly SpringLayout _springLayout;

        /// <summary>
        /// Get the content panel.
        /// </summary>
        protected IWidget ContentPanel { get; private set; }

        #endregion Controls

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The constructor of the dialog.
        /// </summary>
        /// <param name="factory">The factory used to create child controls of the dialog.</param>
        /// <param name="renderer">The renderer of the dialog.</param>
        public Dialog(IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : this(string.Empty, "{26C0C772-74E9-4C00-8225-E633316D1892}", factory, renderer)
        {
        }

        /// <summary>
        /// The constructor of the dialog.
        /// </summary>
        /// <param name="skinId">Dialog skin id.</param>
        /// <param name="applyButtonSkinId">Apply button skin id.</param>
        /// <param name="factory">The factory used to create child controls of the dialog.</param>
        /// <param name="renderer">The renderer of the dialog.</param>
        public Dialog(string skinId, string applyButtonSkinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, factory.LayerFactory)
        {
            // The factory must be set before initializeControls, because every child control is
            // created through ControlsFactory. Guard throws on a null factory. The base
            // constructor already reads factory.LayerFactory, though, so a null factory fails
            // there first.
            ControlsFactory = Guard.ArgumentNotNull(factory, "factory");
            _springLayout = new SpringLayout();
            Layout = _springLayout;

            // Stored before initializeControls, because addApplayButton and addCancelButton read
            // it.
            _applyButtonSkinId = applyButtonSkinId;
            initializeControls();
            // Set after the children are created. Each child also requests the top layer for
            // itself.
            Layer = factory.LayerFactory.GetTopLayer();

            IsFocusable = true;
        }

        #endregion Constructor

        #region Methods

        #region Public Methods
        /// <summary>
        /// Shows the dialog as a modal.
        /// </summary>
        /// <param name="owner">The owner of the dialog.</param>
        public virtual void Show(IMouseSupport owner)
        {
            Guard.ArgumentNotNull(owner, "owner");

            var root = owner.SearchRootPane();
            if (root != null)
            {
                // The dialog is handed to the root pane first. showOrHideWebBoards then finds the
                // monitor through GetRootPane, which relies on this dialog already being attached.
                root.ShowDialog(this);
                // Subscribed only when a root pane was found. Close unsubscribes under the same
                // condition, so the handler does not keep the dialog alive after it closes.
                root.ClientSizeChanged += root_ClientSizeChanged;
                // Web content on the video monitor is hidden while the dialog is open. Close shows
                // it again.
                showOrHideWebBoards(false);
            }
        }

        /// <summary>
        /// Assumes the root pane always contains an IVideoMonitorView. First throws when none is
        /// present, and the cast result is used without a null check. Only board containers whose
        /// board is an IWebBoard are changed.
        /// </summary>
        private void showOrHideWebBoards(bool show)
        {
            (GetRootPane().Controls.First(o => o is IVideoMonitorView) as IVideoMonitorView).ChannelContainer.SelectableControls.Where(o => o is IBoardContainer && (o as IBoardContainer).Board is IWebBoard).ForEach(o => ((o as IBoardContainer).Board as IWebBoard).AllowContentVisible(show));
        }

        /// <summary>
        /// Close the dialog.
        /// </summary>
        public virtual void Close()
        {
            var root = GetRootPane();
            if (root != null)
            {
                // Web boards are made visible again before the dialog leaves the root pane,
                // because the monitor is found through GetRootPane.
                showOrHideWebBoards(true);
                // Closing without Apply or Cancel, for example through the caption close button,
                // reports Cancel. A result already set is kept.
                if (_dialogResult == DialogResult.None)
                    _dialogResult = DialogResult.Cancel;

                root.ClientSizeChanged -= root_ClientSizeChanged;
                root.CloseDialog(this);
            }

            // Raised even when no root pane was found, so Closed listeners are always notified.
            OnClosed(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the dialog is closed.
        /// </summary>
        public event EventHandler Closed;
        #endregion
        #region Protected Methods

        /// <summary>
        /// The method is called when the apply button is clicked.
        /// Default implementation set <see cref="DialogResult.OK"/> and close the dialog.
        /// </summary>
        protected virtual void ApplyButtonClicked()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// This method is called when the dialog closed and raises the <see cref="Closed"/> event.
        /// </summary>
        protected virtual void OnClosed(EventArgs args)
        {
            if (Closed != null)
                Closed(this, args);
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Raises the <see cref="SkinApplied"/> event.
        /// </summary>
        protected override void OnSkinApplied()
        {
            // Reapplies the caption bar height and padding after each skin change, keeping the
            // current width. A skin applied later would otherwise override these values.
            _captionBar.Size = new Size(_captionBar.Width, _captionBarHeight);
            _captionBar.Padding = _captionBarPadding;

            base.OnSkinApplied();
        }

        /// <summary>
        /// The method is called when the client size of the root pane size changed.
        /// </summary>
        protected virtual void OnRootPaneSizeChanged()
        {
            // An empty client size happens while the root pane is minimized. Clamping against it
            // would push the dialog to negative coordinates, so the position is left as it is.
            if (GetRootPane().ClientSize == Size.Empty)
                return;

            // Re-clamps after the root pane resizes, so a shrinking window cannot leave the dialog
            // partly off screen.
            Location = correctLocation(Location);
        }

        /// <summary>
        /// Fires the <see cref="IMouseEvents.MouseDown" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Marks mouse events as trapped after the base handling, so clicks, moves and presses
            // inside the modal dialog do not also reach the controls behind it.
            e.Trapped = true;
        }

        /// <summary>
        /// Fires the <see cref="IMouseEvents.MouseUp" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);
            e.Trapped = true;
        }

        /// <summary>
        /// Fires the <see cref="IMouseEvents.MouseMove" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            base.OnMouseMove(e);
            e.Trapped = true;
        }

        /// <summary>
        /// Fires the <see cref="IMouseEvents.MouseClick" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            base.OnMouseClick(e);
            e.Trapped = true;
        }
        #endregion Override Methods

        #endregion Methods

        /// <summary>
        /// Handles a key down message and gives class inheritors the chance to override this method
        /// as long as you follow the base call.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if the methods handles the key; false otherwise.</returns>
        public override bool ProcessKeyDown(KeyEventArgs e)
        {
            // Every key is marked handled before the base call, so key presses are not passed on
            // to the window behind the modal dialog.
            e.Handled = true;
            return base.ProcessKeyDown(e);
        }

        /// <summary>
        /// Shows a dialog displaying a specific error message.
        /// </summary>
        /// <param name="message">The specific error message.</param>
        protected void ShowErrorMessageBox(string message)
        {
            ExtendedMessageBox.ShowError(GetRootPane().PeerContainer.FindForm(), message);
        }

        #region Initializing Methods

        /// <summary>
        /// Adds all the child controls of the dialog to its layout and arranges them.
        /// </summary>
        private void addContentPanel()
        {
            ContentPanel = ControlsFactory.CreateWidget(string.Empty);
            ContentPanelLayout = new SpringLayout();
            ContentPanel.Layout = ContentPanelLayout;
            Controls.Add(ContentPanel);
            ContentPanel.Layer = ControlsFactory.LayerFactory.GetTopLayer();

            // The content panel fills the dialog below the caption bar. The apply and cancel
            // buttons live inside it, and their positions are left to ContentPanelLayout.
            _springLayout.SetConstraint(Edge.Top, ContentPanel, 0, Edge.Bottom, _captionBar);
            _springLayout.SetConstraint(Edge.Left, ContentPanel, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Right, ContentPanel, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Bottom, ContentPanel, 0, Edge.Bottom, this);
        }

        /// <summary>
        /// Creates all the child controls of the dialog.
        /// </summary>
        private void initializeControls()
        {
            // The order matters. The caption bar must exist before addContentPanel constrains the
            // panel's top edge to it. ContentPanel must exist before the buttons are added to it.
            addCaption();

            addContentPanel();

            //------ apply button
            addApplayButton();

            //------ cancel button
            addCancelButton();

            arrangeControls();
        }

        /// <summary>
        /// Creates the caption controls and attaches it to the dialog.
        /// </summary>
        private void addCaption()
        {
            _captionBar = ControlsFactory.CreateWidget(DEFAULT_CAPTIONBAR_SKIN_ID);
            _captionBar.Layout = new SpringLayout();
            _captionBar.MouseDown += captionBar_MouseDown;
            _captionBar.MouseMove += captionBar_MouseMove;
            _captionBar.MouseUp += captionBar_MouseUp;

            _captionLabel = ControlsFactory.CreateLabel(DEFAULT_CAPTIONBAR_LABEL_SKIN_ID, true);
            // The caption label is disabled. It takes no input itself, and dragging is handled by
            // the caption bar it sits on.
            _captionLabel.IsEnabled = false;

            _captionCloseButton = ControlsFactory.CreateSimpleButton(DEFAULT_CAPTIONBAR_CLOSE_BUTTON_SKIN_ID);
            _captionCloseButton.Click += captionCloseButton_Click;
            _captionCloseButton.SkinApplied += captionCloseButton_SkinApplied;

            _captionBar.Controls.Add(_captionLabel);
            _captionBar.Controls.Add(_captionCloseButton);
            _captionBar.Layer = ControlsFactory.LayerFactory.GetTopLayer();

            Controls.Add(_captionBar);
        }

        private void captionBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag and releases the capture taken in captionBar_MouseDown, for any
            // button.
            _isDialogDraging = false;
            _captionBar.Capture = false;
        }

        private void captionBar_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves only while the left button is down and a drag began on the caption bar, so a
            // hover or a right-button press never moves the dialog.
            if (e.Button == MouseButtons.Left && _isDialogDraging)
            {
                var loc = e.Location;
                loc.Offset(_mouseOffset.X, _mouseOffset.Y);
                // Mouse coordinates are relative to the caption bar, so the shifted point is
                // converted to root coordinates before clamping and assigning Location.
                Location = correctLocation(this.ClientPointToRoot(loc));
            }
        }

        /// <summary>
        /// Clamps a dialog position so the whole dialog stays inside the parent's bounds. Left and
        /// top are clamped first, then right and bottom, so a dialog larger than its parent ends
        /// with its left or top edge at a negative coordinate rather than zero. Example: parent
        /// right 800, Width 300, requested X 650 gives 650 + 300 &gt; 800, so X becomes 500.
        /// </summary>
        private Point correctLocation(Point location)
        {
            int x = location.X;
            if (x < 0)
            {
                x = 0;
            }
            // Compares against Parent.Bounds.Right, while the lower limit is 0, so the clamp
            // assumes the parent's own left and top are at zero.
            if (x + Width > Parent.Bounds.Right)
            {
                x = Parent.Bounds.Right - Width;
            }

            int y = location.Y;
            if (y < 0)
            {
                y = 0;
            }
            if (y + Height > Parent.Bounds.Bottom)
            {
                y = Parent.Bounds.Bottom - Height;
            }

            return new Point(x, y);
        }

        private void root_ClientSizeChanged(object sender, EventArgs e)
        {
            OnRootPaneSizeChanged();
        }

        private void captionBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Stores the negated press point inside the caption bar. Adding it to later mouse
                // positions keeps the same spot of the bar under the cursor. Example: press at
                // (40, 10) gives offset (-40, -10), and a move to (60, 15) yields (20, 5) before
                // conversion to root coordinates.
                _mouseOffset = new Point(-e.X, -e.Y);
                // Captures the mouse so move and up events keep reaching the caption bar when the
                // cursor leaves it during a fast drag.
                _captionBar.Capture = true;
                _isDialogDraging = true;
            }
        }

        /// <summary>
        /// The member is required to provide apply button skin id.
        /// </summary>
        private readonly string _applyButtonSkinId;

        /// <summary>
        /// Adds a new apply button to the dialog.
        /// </summary>
        private void addApplayButton()
        {
            ApplyButton = ControlsFactory.CreateCompositeBackgroundButton(_applyButtonSkinId);
            ApplyButton.AutoSize = true;
            ApplyButton.Click += applyButton_Click;
            ApplyButton.Text = StringResources.Global_Apply;
            ContentPanel.Controls.Add(ApplyButton); 
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            ApplyButtonClicked();
        }

        /// <summary>
        /// Adds a new cancel button to the dialog.
        /// </summary>
        private void addCancelButton()
        {
            // Uses the same skin id as the apply button, so both buttons look alike.
            CancelButton = ControlsFactory.CreateCompositeBackgroundButton(_applyButtonSkinId);
            CancelButton.AutoSize = true;
            CancelButton.Click += cancelButton_Click;
            CancelButton.Text = StringResources.Global_Cancel;
            ContentPanel.Controls.Add(CancelButton);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void arrangeControls()
        {
            var topLayout = (SpringLayout)_captionBar.Layout;

            //Caption label arrangement
            topLayout.SetConstraint(Edge.Left, _captionLabel, 0, Edge.Left, _captionBar);
            // The label's right edge is tied to the caption bar's right edge with an offset of 3.
            // The close button is placed over the same right edge.
            topLayout.SetConstraint(Edge.Right, _captionLabel, 3, Edge.Right, _captionBar);
            topLayout.SetConstraint(Edge.Top, _captionLabel, 0, Edge.Top, _captionBar);
            topLayout.SetConstraint(Edge.Bottom, _captionLabel, 0, Edge.Bottom, _captionBar);

            //Caption close button arrangement
            topLayout.SetConstraint(Edge.Right, _captionCloseButton, 0, Edge.Right, _captionBar);
            topLayout.SetConstraint(Edge.Top, _captionCloseButton, 0, Edge.Top, _captionBar);

            //Caption container arrangement
            _springLayout.SetConstraint(Edge.Top, _captionBar, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Left, _captionBar, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Right, _captionBar, 0, Edge.Right, this); 
        }

        private void captionCloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void captionCloseButton_SkinApplied(object sender, EventArgs e)
        {
            // Sizes the close button to its normal background image, so the button matches
            // whatever image the applied skin provides.
            _captionCloseButton.Size = ResourceManager.GetResourceSize(_captionCloseButton.SimpleButtonStyle.NormalBackgroundImage);
        }

        
        private Point _mouseOffset;
        private bool _isDialogDraging;
        protected readonly IUIControlsFactory ControlsFactory;
        #endregion Initializing Methods
    }
}
