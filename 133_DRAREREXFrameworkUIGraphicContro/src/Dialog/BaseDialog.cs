/*
 * Provides a base modal dialog widget with a draggable caption bar (title label and close button)
 * and a content panel below it that holds Apply and Cancel buttons, all positioned with spring
 * layouts. The constructor builds the child controls through the virtual InitControls, and the
 * protected helpers then create labels, separators, buttons and info icons inside the content
 * panel and attach layout constraints to them. Show asks the owner's root pane to display the
 * dialog modally, listens for root resizes and hides web board content; Close undoes these steps,
 * turns a None result into Cancel and raises Closed. Every new position from dragging, SetLocation
 * or a root resize is clamped to the parent's bounds, and mouse and key events are marked as
 * consumed.
 */
using System;
using System.Drawing;
using System.Linq;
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
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public abstract class BaseDialog : Widget.Widget, IDialog
    {
        /// <summary>
        /// Opaque skin ids passed to the controls factory for the caption bar, its label and its
        /// close button.
        /// </summary>
        public const string DEFAULT_CAPTION_BAR_SKIN_ID = "{2D60F0CD-9C51-4ca0-AA31-CA0B14148AFF}";
        public const string DEFAULT_CAPTION_BAR_LABEL_SKIN_ID = "{5EEE1FE9-4290-48c4-A984-F554DDCB30F3}";
        public const string DEFAULT_CAPTION_BAR_CLOSE_BUTTON_SKIN_ID = "{869F1EC2-8AD3-4347-AD70-32B9A5C91EEA}";
        public const string DEFAULT_GROUP_SKIN_ID = "{1A87DE17-374F-4a26-9B09-CE360E9F5049}";

        /// <summary>
        /// Applied in OnSkinApplied, so the caption bar's height comes from CaptionBarHeight rather
        /// than from the skin.
        /// </summary>
        private const int DEFAULT_CAPTION_BAR_HEIGHT = 32;

        /// <summary>
        /// Spacing values for subclasses; VERTICAL_MARGIN is also the default gap that
        /// SetSeparatorConstraint uses.
        /// </summary>
        protected const int FIELDS_MARGIN = 12;
        protected const int HORIZONTAL_MARGIN = 5;
        protected const int VERTICAL_MARGIN = 5;

        /// <summary>
        /// Stays at its default value until a button or subclass sets it; Close replaces
        /// DialogResult.None with Cancel.
        /// </summary>
        private DialogResult _dialogResult;
        private IWidget _captionBar;
        private ILabel _captionLabel;
        private ISimpleButton _captionCloseButton;
        private readonly SpringLayout _springLayout;
        /// <summary>
        /// Holds the negated press point inside the caption bar, so adding it to later cursor
        /// points keeps the cursor's grab point on the dialog fixed while dragging.
        /// </summary>
        private Point _mouseOffset;
        private bool _isDialogDragStart;
        protected readonly IUIControlsFactory ControlsFactory;
        /// <summary>
        /// Skin id shared by the Apply and Cancel buttons and by the parameterless CreateButton.
        /// </summary>
        private readonly string _buttonSkinId;

        protected ICompositeBackgroundButton ApplyButton { get; private set; }
        protected ICompositeBackgroundButton CancelButton { get; private set; }
        protected SpringLayout ContentPanelLayout { get; private set; }
        protected IWidget ContentPanel { get; private set; }
        protected IWidget CaptionBar { get { return _captionBar; } }

        /// <summary>
        /// Uses a fixed default skin id for the Apply and Cancel buttons.
        /// </summary>
        protected BaseDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : this(skinId, "{26C0C772-74E9-4C00-8225-E633316D1892}", factory, renderer) { }

        /// <summary>
        /// Copied onto the caption bar only in OnSkinApplied, so a change takes effect the next
        /// time a skin is applied.
        /// </summary>
        Padding _captionBarPadding = _defaultCaptionBarPadding;
        int _captionBarHeight = DEFAULT_CAPTION_BAR_HEIGHT;

        /// <summary>
        /// Order matters here: ControlsFactory, the root SpringLayout and _buttonSkinId must all be
        /// set before InitControls, because it creates controls through the factory, adds
        /// constraints to _springLayout and builds buttons with that skin id. InitControls is
        /// virtual and called from this constructor, so an override runs before the derived
        /// constructor body.
        /// </summary>
        protected BaseDialog(string skinId, string buttonSkinId
            , IUIControlsFactory factory, IGraphicControlRenderer renderer)
			: base(skinId, renderer, factory.LayerFactory)
        {
            ControlsFactory = factory.ArgumentNotNull("factory");
            _springLayout = new SpringLayout();
            Layout = _springLayout;
            ToolTipInfo.ForceCatch = true;
            _buttonSkinId = buttonSkinId;
            InitControls();
            Layer = factory.LayerFactory.GetTopLayer();
            IsFocusable = true;
        }

        public Padding CaptionBarPadding
        {
            get { return _captionBarPadding; }
            set { _captionBarPadding = value; }
        }

        public int CaptionBarHeight
        {
            get { return _captionBarHeight; }
            set { _captionBarHeight = value; }
        }

        /// <summary>
        /// Must be set before CreateSeparator is called, since that method builds the separator's
        /// background image from it.
        /// </summary>
        public string SeparatorImage { get; set; }

        #region IDialog Members

        public DialogResult DialogResult
        {
            get { return _dialogResult; }
            protected set { _dialogResult = value; }
        }

        /// <summary>
        /// Forwards to the caption label's text.
        /// </summary>
        public string Caption
        {
            get { return _captionLabel.Text; }
            set { _captionLabel.Text = value; }
        }

        public event EventHandler Closed;

        /// <summary>
        /// If the owner has no root pane, nothing happens: the dialog is not shown and no resize
        /// handler is attached. Each call adds another ClientSizeChanged subscription, and Close
        /// removes only one.
        /// </summary>
        public virtual void Show(IMouseSupport owner)
        {
            owner.ArgumentNotNull("owner");
            var rootPane = owner.SearchRootPane();
            if (rootPane != null)
            {
                rootPane.ShowModalDialog(this);
                rootPane.ClientSizeChanged += root_ClientSizeChanged;
                ShowOrHideWebBoards(false);
            }
        }

        #endregion

        /// <summary>
        /// Treats location as an anchor point on the dialog. With TopRight, X=500 and Width=200,
        /// the left edge becomes 300. With MiddleCenter the dialog is centred on the point, and any
        /// other alignment uses the point as the top-left corner. The result is then clamped, so
        /// Width and Height must already be final.
        /// </summary>
        protected void SetLocation(ContentAlignment alignment, Point location)
        {
            switch (alignment)
            {
                case ContentAlignment.TopRight:
                    location = new Point(location.X - Width, location.Y);
                    break;
                case ContentAlignment.MiddleCenter:
                    location = new Point(location.X - Width / 2, location.Y - Height / 2);
                    break;
            }
            Location = correctLocation(location);
        }

        /// <summary>
        /// Re-runs layout after each move so that the children follow the new position.
        /// </summary>
        protected override void OnLocationChanged()
        {
            base.OnLocationChanged();
            InvalidateLayout();
        }

        /// <summary>
        /// Looks only at the root pane's direct children and uses the first video monitor view it
        /// finds. It then toggles content visibility for each web board inside that view's board
        /// containers. Show passes false and Close passes true.
        /// </summary>
        protected void ShowOrHideWebBoards(bool show)
        {
            var rootPane = (IWidget)GetRootPane();
            var monitorView = rootPane?.Controls
                .OfType<IVideoMonitorView>().FirstOrDefault();
            if (monitorView == null)
            {
                return;
            }
            monitorView.ChannelContainer.SelectableControls
                .OfType<IBoardContainer>().Select(bc => bc.Board)
                .OfType<IWebBoard>().ForEach(wb => wb.AllowContentVisible(show));
        }

        /// <summary>
        /// Without a root pane, the web boards are not restored, DialogResult keeps its current
        /// value and nothing is unsubscribed, but Closed is still raised.
        /// </summary>
        public virtual void Close()
        {
            var rootPane = GetRootPane();

            if (rootPane != null)
            {
                ShowOrHideWebBoards(true);

                // Closing through the caption close button, or by calling Close directly, leaves
                // the result as None, so it is reported as Cancel.
                if (_dialogResult == DialogResult.None)
                {
                    _dialogResult = DialogResult.Cancel;
                }

                rootPane.ClientSizeChanged -= root_ClientSizeChanged;

                rootPane.CloseDialog(this);
            }
            OnClosed(EventArgs.Empty);
        }

        /// <summary>
        /// Overridable hook for the Apply button; an override can validate first, and calling the
        /// base sets OK and closes the dialog.
        /// </summary>
        protected virtual void ApplyButtonClicked()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected virtual void OnClosed(EventArgs args)
        {
            Closed.Call(this, args);
        }

        /// <summary>
        /// Keeps the caption bar's current width but forces its height and padding from the
        /// configurable values before the base skin handling runs.
        /// </summary>
        protected override void OnSkinApplied()
        {
            _captionBar.Size = new Size(_captionBar.Width, _captionBarHeight);
            _captionBar.Padding = _captionBarPadding;
            base.OnSkinApplied();
        }

        /// <summary>
        /// A zero client size is ignored, so the dialog keeps its position rather than being
        /// re-clamped.
        /// </summary>
        protected virtual void OnRootPaneSizeChanged()
        {
            if (GetRootPane().ClientSize == Size.Empty)
            {
                return;
            }
            CorrectLocation();
        }

        /// <summary>
        /// The base handling runs first; after it, the event is marked trapped so it does not
        /// travel further along the chain. The other mouse overrides follow the same pattern.
        /// </summary>
        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);
            e.Trapped = true;
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);
            e.Trapped = true;
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            base.OnMouseMove(e);
            e.Trapped = true;
        }

        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            base.OnMouseClick(e);
            e.Trapped = true;
        }

        /// <summary>
        /// Marks every key as handled before base processing, whatever the base returns.
        /// </summary>
        public override bool ProcessKeyDown(KeyEventArgs e)
        {
            e.Handled = true;
            return base.ProcessKeyDown(e);
        }

        /// <summary>
        /// Read during addCaption, which runs from the constructor, so an override must not depend
        /// on fields that a derived constructor sets.
        /// </summary>
        protected virtual string CloseButtonSkinId 
            => DEFAULT_CAPTION_BAR_CLOSE_BUTTON_SKIN_ID;

        /// <summary>
        /// Stretches the content panel from the caption bar's bottom edge to the dialog's west,
        /// east and south edges, so _captionBar must already exist.
        /// </summary>
        private void addContentPanel()
        {
            ContentPanel = ControlsFactory.CreateWidget(String.Empty);
            ContentPanelLayout = new SpringLayout();
            ContentPanel.Layout = ContentPanelLayout;
            Controls.Add(ContentPanel);
            ContentPanel.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            ContentPanel.Padding = new Padding(10, 5, 10, 10);
            _springLayout.SetConstraint(Edge.North, ContentPanel, 0, Edge.South, _captionBar);
            _springLayout.SetConstraint(Edge.West, ContentPanel, 0, Edge.West, this);
            _springLayout.SetConstraint(Edge.East, ContentPanel, 0, Edge.East, this);
            _springLayout.SetConstraint(Edge.South, ContentPanel, 0, Edge.South, this);
        }

        /// <summary>
        /// Order matters: the caption bar must exist before the content panel, which is anchored to
        /// it, and the content panel must exist before the buttons, which are added to it. An
        /// override has to call this or create the same members itself.
        /// </summary>
        protected virtual void InitControls()
        {
            addCaption();
            addContentPanel();
            addApplyButton();
            addCancelButton();
            arrangeControls();
        }

        /// <summary>
        /// The caption bar gets its own SpringLayout, which arrangeControls later casts back to add
        /// the label and close button constraints.
        /// </summary>
        private void addCaption()
        {
            _captionBar = ControlsFactory.CreateWidget(DEFAULT_CAPTION_BAR_SKIN_ID);
            _captionBar.Layout = new SpringLayout();
            _captionBar.MouseDown += captionBar_MouseDown;
            _captionBar.MouseMove += captionBar_MouseMove;
            _captionBar.MouseUp += captionBar_MouseUp;

            _captionLabel = ControlsFactory.CreateLabel(DEFAULT_CAPTION_BAR_LABEL_SKIN_ID);
            _captionLabel.IsEnabled = false;

            _captionCloseButton = ControlsFactory.CreateSimpleButton(CloseButtonSkinId);
            _captionCloseButton.Click += captionCloseButton_Click;
            _captionCloseButton.ToolTipInfo.Title = StringResources.Global_Close;
            _captionCloseButton.SkinApplied += captionCloseButton_SkinApplied;

            _captionBar.Controls.Add(_captionLabel);
            _captionBar.Controls.Add(_captionCloseButton);
            _captionBar.Layer = ControlsFactory.LayerFactory.GetTopLayer();
            
            Controls.Add(_captionBar);
        }

        /// <summary>
        /// Unlike the label, separator and info icon helpers, the CreateButton overloads do not add
        /// the button to ContentPanel.
        /// </summary>
        protected ICompositeBackgroundButton CreateButton()
        {
            return CreateButton(_buttonSkinId);
        }

        protected ICompositeBackgroundButton CreateButton(string skinId)
        {
            var result = ControlsFactory.CreateCompositeBackgroundButton(skinId);
            result.AutoSize = true;
            return result;
        }

        protected Label CreateLabel(string text)
        {
            return createLabel(text, Fonts.LABEL_TEXT);
        }

        protected Label CreateLabelWithSubHeader(string text)
        {
            return createLabel(text, Fonts.SUB_HEADER_TEXT);
        }

        /// <summary>
        /// Adds the label to ContentPanel but sets no constraints; the caller positions it through
        /// ContentPanelLayout.
        /// </summary>
        private Label createLabel(string text, TextStyle style)
        {
            var label = new Label();
            label.Text = text;
            label.SetStyle(style);
            ContentPanel.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// The size starts as the image's SumSize; SetSeparatorConstraint then pins both side
        /// edges, so the separator spans the panel's width.
        /// </summary>
        protected UniversalWidget CreateSeparator()
        {
            var result = new UniversalWidget { AutoSize = true };
            result.BackgroundImage = new WidgetResourceImage(SeparatorImage, true, true);
            result.Size = result.BackgroundImage.SumSize;
            ContentPanel.Controls.Add(result);
            return result;
        }

        /// <summary>
        /// Uses the maximum show time and a 100 initial delay, so the tooltip appears quickly and
        /// does not time out early.
        /// </summary>
        protected ICompositeBackgroundButton CreateInfoIcon(string toolTipTitle, string toolTipText)
        {
            var result = ControlsFactory.CreateCompositeBackgroundButton(
                "{02E05AD6-1783-434E-A3D4-544EE31EE86A}");
            result.ToolTipInfo.ShowTime = Int32.MaxValue;
            result.ToolTipInfo.InitialDelay = 100;
            result.ToolTipInfo.Title = toolTipTitle;
            result.ToolTipInfo.Text = toolTipText;
            ContentPanel.Controls.Add(result);
            return result;
        }

        protected void SetSeparatorConstraint(UniversalWidget separator, ILayoutableControl northEdge
              , int verticalMargin = VERTICAL_MARGIN)
        {
            ContentPanelLayout.SetConstraint(Edge.North, separator, verticalMargin, Edge.South, northEdge);
            ContentPanelLayout.SetConstraint(Edge.West, separator, 0, Edge.West, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.East, separator, 0, Edge.East, ContentPanel);
        }

        /// <summary>
        /// Both buttons sit 10 below northEdge. Cancel is pinned to the panel's east edge, and
        /// Apply's east edge sits 5 to the left of Cancel's west edge.
        /// </summary>
        protected void SetButtonsConstraint(ILayoutableControl northEdge)
        {
            ContentPanelLayout.SetConstraint(Edge.North, CancelButton, 10, Edge.South, northEdge);
            ContentPanelLayout.SetConstraint(Edge.East, CancelButton, 0, Edge.East, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.North, ApplyButton, 10, Edge.South, northEdge);
            ContentPanelLayout.SetConstraint(Edge.East, ApplyButton, -5, Edge.West, CancelButton);
        }

        /// <summary>
        /// Makes both buttons as large as the bigger one in each dimension: Apply 80x24 and Cancel
        /// 95x26 both become 95x26. AutoSize is switched off first so the fixed size is not
        /// recalculated, so call this after the texts and skins are in place.
        /// </summary>
        protected void NormalizeButtonsSize()
        {
            var maxWidth = Math.Max(ApplyButton.Width, CancelButton.Width);
            var maxHeight = Math.Max(ApplyButton.Height, CancelButton.Height);
            var buttonSize = new Size(maxWidth, maxHeight);

            ApplyButton.AutoSize = CancelButton.AutoSize = false;
            ApplyButton.Size = CancelButton.Size = buttonSize;
        }

        private void addApplyButton()
        {
            ApplyButton = ControlsFactory.CreateCompositeBackgroundButton(_buttonSkinId);
            ApplyButton.AutoSize = true;
            ApplyButton.Click += applyButton_Click;
            ApplyButton.Text = StringResources.Global_Apply;
            ContentPanel.Controls.Add(ApplyButton);
        }

        private void addCancelButton()
        {
            CancelButton = ControlsFactory.CreateCompositeBackgroundButton(_buttonSkinId);
            CancelButton.AutoSize = true;
            CancelButton.Click += cancelButton_Click;
            CancelButton.Text = StringResources.Global_Cancel;
            ContentPanel.Controls.Add(CancelButton);
        }

        /// <summary>
        /// Ends the drag and releases the mouse capture taken in captionBar_MouseDown.
        /// </summary>
        private void captionBar_MouseUp(object sender, MouseEventArgs e)
        {
            _isDialogDragStart = false;
            _captionBar.Capture = false;
        }

        /// <summary>
        /// If the button was pressed at (40,10) and the cursor is now at (60,15) in caption bar
        /// coordinates, p becomes (20,5), which is the dialog's new origin in those coordinates.
        /// The caption bar is pinned at the dialog's top-left, so converting p with this dialog's
        /// ClientPointToRoot is valid. The point is clamped before the hook receives it.
        /// </summary>
        private void captionBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !_isDialogDragStart)
            {
                return;
            }

            Point p = e.Location;
            p.Offset(_mouseOffset.X, _mouseOffset.Y);
            OnCaptionMouseMove(correctLocation(this.ClientPointToRoot(p)));
        }

        /// <summary>
        /// Receives a position that is already clamped; overrides can adjust it or react to the
        /// drag.
        /// </summary>
        protected virtual void OnCaptionMouseMove(Point newLocation)
        {
            Location = newLocation;
            InvalidateLayout();
        }

        protected void CorrectLocation()
        {
            Location = correctLocation(Location);
            InvalidateLayout();
        }

        /// <summary>
        /// Subclasses can raise this to keep the dialog to the right of a reserved strip.
        /// </summary>
        protected virtual int GetLocationMinX() => 0;

        /// <summary>
        /// With minX=0, Width=300 and a parent Right and Width of 800, an X of 650 overflows
        /// (950&gt;800), so x becomes 500. If Width were 900, the dialog could not fit and x falls
        /// back to minX. Y is raised to at least 0 and then pulled up so the bottom edge fits; the
        /// bottom check runs last.
        /// </summary>
        private Point correctLocation(Point location)
        {
            int minX = GetLocationMinX();
            int x = Math.Max(location.X, minX);
            if (x + Width > Parent.Bounds.Right)
            {
                if (minX + Width <= Parent.Bounds.Width)
                {
                    x = Parent.Bounds.Right - Width;
                }
                else
                {
                    x = minX;
                }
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

        /// <summary>
        /// Raised by the root pane after Show subscribes; Close unsubscribes it.
        /// </summary>
        private void root_ClientSizeChanged(object sender, EventArgs e)
        {
            OnRootPaneSizeChanged();
        }

        /// <summary>
        /// Only the left button starts a drag. Capturing the mouse keeps move and up events coming
        /// to the caption bar even when the cursor leaves it.
        /// </summary>
        private void captionBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            _mouseOffset = new Point(-e.X, -e.Y);
            _captionBar.Capture = true;
            _isDialogDragStart = true;
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            ApplyButtonClicked();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            cancelDialog();
        }
        
        /// <summary>
        /// Sets Cancel explicitly instead of relying on Close's conversion of None.
        /// </summary>
        private void cancelDialog()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The label spans the caption bar with a 5 offset on its west and east edges and 2 from
        /// its top. The close button is pinned 5 in from the right at the top. The caption bar is
        /// tied to the dialog's north, west and east edges only; its height comes from the size set
        /// in OnSkinApplied.
        /// </summary>
        private void arrangeControls()
        {
            var layout = (SpringLayout) _captionBar.Layout;
            layout.SetConstraint(Edge.West, _captionLabel, 5, Edge.West, _captionBar);
            layout.SetConstraint(Edge.East, _captionLabel, 5, Edge.East, _captionBar);
            layout.SetConstraint(Edge.North, _captionLabel, 2, Edge.North, _captionBar);
            layout.SetConstraint(Edge.South, _captionLabel, 0, Edge.South, _captionBar);

            layout.SetConstraint(Edge.East, _captionCloseButton, -5, Edge.East, _captionBar);
            layout.SetConstraint(Edge.North, _captionCloseButton, 0, Edge.North, _captionBar);

            _springLayout.SetConstraint(Edge.North, _captionBar, 0, Edge.North, this);
            _springLayout.SetConstraint(Edge.West, _captionBar, 0, Edge.West, this);
            _springLayout.SetConstraint(Edge.East, _captionBar, 0, Edge.East, this);
        }

        private void captionCloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Sizes the close button to its normal background image whenever a skin is applied.
        /// </summary>
        private void captionCloseButton_SkinApplied(object sender, EventArgs e)
        {
            _captionCloseButton.Size =
                ResourceManager.GetResourceSize(_captionCloseButton.SimpleButtonStyle.NormalBackgroundImage);
        }

        /// <summary>
        /// Static fields are initialised before any instance exists, so the instance field
        /// initializer for _captionBarPadding can read this.
        /// </summary>
        static readonly Padding _defaultCaptionBarPadding = new Padding(11, 3, 3, 5);
    }
}
