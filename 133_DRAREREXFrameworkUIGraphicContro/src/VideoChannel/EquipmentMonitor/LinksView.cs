/*
 * Draws a link marker over a video frame. The marker is one of eight directional arrow buttons, or
 * no arrow when only the title is shown. In editing mode it adds delete, rotate and scale buttons
 * and an editable title text box with font and text-scale buttons. Sizes and offsets are kept in
 * LinkInfo as fractions of the frame, so UpdateFrameSize must supply a nonzero frame before
 * UpdateButtonsSize lays anything out. The title label and its two buttons sit on the parent
 * widget through Attach and Detach, while the other buttons are this widget's own children. Drags
 * record start values on MouseDown, then, while the control holds capture, rewrite LinkInfo and
 * re-layout on MouseMove.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public class LinksView: Widget.Widget, ILinksView
    {
        #region Public constants

        /// <summary>
        /// The eight direction skins pick the arrow image; the last four skin the editing buttons,
        /// and SCALE_BUTTON_SKIN_ID is shared by the arrow scale button and the text scale button.
        /// </summary>
        public const string LINK_VIEW_UP_SKIN_ID = @"{129918DA-AC1E-452D-B06F-8BC388ADEFA1}";
        public const string LINK_VIEW_DOWN_SKIN_ID = @"{EE94377C-6C46-47D1-B455-CE0D173B48F6}";
        public const string LINK_VIEW_LEFT_SKIN_ID = @"{E92C4220-E071-49CD-AD3F-F7DE8A7DD4C3}";
        public const string LINK_VIEW_RIGHT_SKIN_ID = @"{0A5CF396-059A-4A22-9326-A58087806543}";
        public const string LINK_VIEW_LEFT_UP_SKIN_ID = @"{F722FBAD-BF8B-46DB-A9FC-A4EDFA812322}";
        public const string LINK_VIEW_LEFT_DOWN_SKIN_ID = @"{24C69DD2-195B-453A-A737-FF85F84A603D}";
        public const string LINK_VIEW_RIGHT_DOWN_SKIN_ID = @"{2B76ED38-FFBA-4D73-A40F-6451D0A6285E}";
        public const string LINK_VIEW_RIGHT_UP_SKIN_ID = @"{FED64921-FB99-4652-8640-BEBCC878A5D2}";
        public const string DELETE_BUTTON_SKIN_ID = @"{215FAB2E-A6D5-49C0-A44F-B2CE66461DD8}";
        public const string ROTATE_BUTTON_SKIN_ID = @"{18607A98-5BC2-477C-9D7C-05ECB09728E5}";
        public const string SCALE_BUTTON_SKIN_ID = @"{15589CDB-F64E-4F91-AC69-13C34F0454A6}";
        public const string TEXT_BUTTON_SKIN_ID = @"{D2F4AF96-E41C-4968-97F0-16A57FCC5D36}";

        #endregion

        #region Public delegates and events

        /// <summary>
        /// Raised by an arrow click, or by a press on the read-only title when no arrow is shown
        /// (Direction below 0).
        /// </summary>
        public event EventHandler LinkClick;

        /// <summary>
        /// Raised by the delete button; this class removes nothing itself.
        /// </summary>
        public event EventHandler DeleteClick;

        #endregion

        /// <summary>
        /// Frame size in pixels that LinkInfo's fractional values are scaled against; while its
        /// height is 0, UpdateButtonsSize does nothing.
        /// </summary>
        protected Size FrameSize = Size.Empty;

        #region Private fields

        private readonly ISimpleButton _deleteButton;
        private readonly ISimpleButton _rotateButton;
        private readonly ISimpleButton _scaleButton;
        private readonly ISimpleButton _fontTextButton;
        private readonly ISimpleButton _scaleTextButton;
        private readonly bool _isEditingMode;
        /// <summary>
        /// Drag start state; _pointDown is shared by the label, text-scale and scale drags, so each
        /// MouseMove relies on its own control's MouseDown having run last.
        /// </summary>
        private PointF _locationDown;
        private float _scaleDown;
        private int _widthDown;
        private Point _pointDown;
        private Size _sizeDown;

        #endregion

        #region Properties

        public LinkInfo LinkInfo { get; }

        /// <summary>
        /// Eight arrows indexed by LinkInfo.Direction, clockwise from up: 0 up, 1 right-up, 2
        /// right, through 7 left-up; only the one matching Direction is made visible.
        /// </summary>
        public ISimpleButton[] Buttons { get; }
        
        /// <summary>
        /// Setting it also re-runs the editing-mode layout through the virtual
        /// OnLinkInfoLocationChanged.
        /// </summary>
        public PointF RelativeLocation
        {
            get => LinkInfo.Location;
            set
            {
                LinkInfo.Location = value;
                OnLinkInfoLocationChanged();
            }
        }

        protected UniversalControls.TextBox Label { get; }

        protected bool IsEditingMode => _isEditingMode;

        /// <summary>
        /// Subclasses may override these to show or hide editing buttons independently of the mode;
        /// each defaults to the editing flag.
        /// </summary>
        protected virtual bool DeleteAndRotateButtonsEnabled => IsEditingMode;
        protected virtual bool ScaleButtonEnabled => IsEditingMode;
        protected virtual bool LabelButtonsEnabled => IsEditingMode;

        /// <summary>
        /// The label is centred vertically on the arrow only when the current arrow has a non-empty
        /// size.
        /// </summary>
        protected virtual bool CorrectYLabelPositioning => !CurrentButton().Size.IsEmpty;

        #endregion

        #region Constructor

        /// <summary>
        /// The label and the two text buttons are not added to Controls here; Attach places them on
        /// the parent, and the text buttons use the video-elements layer.
        /// </summary>
        public LinksView(LinkInfo info, bool editingMode,
                         IGraphicControlRenderer renderer, IGraphicControlLayerFactory layer, IGraphicControlsFactory factory, string skinId = "") 
        : base(skinId, renderer, layer)
        {
            _isEditingMode = editingMode;
            LinkInfo = info;

            _deleteButton = factory.CreateSimpleButton(DELETE_BUTTON_SKIN_ID);
            _deleteButton.Click += deleteButton_Click;

            _rotateButton = factory.CreateSimpleButton(ROTATE_BUTTON_SKIN_ID);
            _rotateButton.Click += rotateButton_Click;

            _fontTextButton = factory.CreateSimpleButton(TEXT_BUTTON_SKIN_ID);
            _fontTextButton.Layer = layer.GetVideoElementsLayer();
            _fontTextButton.Click += fontTextButton_Click;

            _scaleButton = factory.CreateSimpleButton(SCALE_BUTTON_SKIN_ID);
            _scaleButton.MouseDown += scaleButton_MouseDown;
            _scaleButton.MouseMove += scaleButton_MouseMove;

            _scaleTextButton = factory.CreateSimpleButton(SCALE_BUTTON_SKIN_ID);
            _scaleTextButton.MouseDown += scaleTextButton_MouseDown;
            _scaleTextButton.MouseMove += scaleTextButton_MouseMove;
            _scaleTextButton.Layer = layer.GetVideoElementsLayer();

            // Only these three editing buttons become children of this widget; their visibility is
            // set later by updateEditingMode.
            Controls.Add(_scaleButton);
            Controls.Add(_deleteButton);
            Controls.Add(_rotateButton);

            Label = new UniversalControls.TextBox(false, true);
            Label.MultiLine = true;
            // In editing mode the label gets a partly transparent background (alpha 96); otherwise
            // its background image is cleared, so only the text is drawn.
            if(_isEditingMode)
                Label.BackgroundAlpha = 96;
            else
                Label.BackgroundImage = null;
            Label.Padding = new Padding(0);
            Label.AutoSize = true;
            Label.Text = LinkInfo.Title;
            Label.ReadOnly = !_isEditingMode;
            Label.LocationChanged += label_LocationChanged;
            Label.MaximumSizeChanged += label_SizeChanged;
            Label.TextChanged += label_TextChanged;
            Label.MouseEnter += label_MouseEnter;
            Label.MouseDown += label_MouseDown;
            Label.MouseMove += label_MouseMove;
            Label.CanKeepFocus = _isEditingMode;

            Buttons = new ISimpleButton[8];
            Buttons[0] = factory.CreateSimpleButton(LINK_VIEW_UP_SKIN_ID);
            Buttons[1] = factory.CreateSimpleButton(LINK_VIEW_RIGHT_UP_SKIN_ID);
            Buttons[2] = factory.CreateSimpleButton(LINK_VIEW_RIGHT_SKIN_ID);
            Buttons[3] = factory.CreateSimpleButton(LINK_VIEW_RIGHT_DOWN_SKIN_ID);
            Buttons[4] = factory.CreateSimpleButton(LINK_VIEW_DOWN_SKIN_ID);
            Buttons[5] = factory.CreateSimpleButton(LINK_VIEW_LEFT_DOWN_SKIN_ID);
            Buttons[6] = factory.CreateSimpleButton(LINK_VIEW_LEFT_SKIN_ID);
            Buttons[7] = factory.CreateSimpleButton(LINK_VIEW_LEFT_UP_SKIN_ID);

            // Arrows start hidden and are disabled in editing mode, where clicking them would
            // otherwise raise LinkClick.
            Buttons.ForEach(button =>
                            {
                                button.IsEnabled = !IsEditingMode;
                                button.IsVisible = false;
                                button.Click += button_Click;
                                Controls.Add(button);
                            });

            // Direction -1 marks a title-only link with no arrow; values 0 to 7 show that arrow,
            // and anything above 7 would index past the array.
            if(LinkInfo.Direction >= 0)
                Buttons[LinkInfo.Direction].IsVisible = true;

            // Sets editing-button visibility, then calls UpdateButtonsSize, which returns early
            // until UpdateFrameSize supplies a frame height.
            updateEditingMode();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Must be called with the video frame size before the widget gets any size; every later
        /// layout scales against it.
        /// </summary>
        public void UpdateFrameSize(Size size)
        {
            FrameSize = size;
            UpdateButtonsSize();
        }

        /// <summary>
        /// The Contains(Label) check makes a repeated call do nothing; the two text buttons are
        /// assumed to be present whenever the label is.
        /// </summary>
        public void Detach(IWidget parent)
        {
            if(parent.Controls.Contains(Label))
            {
                parent.Controls.Remove(Label);
                parent.Controls.Remove(_scaleTextButton);
                parent.Controls.Remove(_fontTextButton);
            }
        }

        public void Attach(IWidget parent)
        {
            if(!parent.Controls.Contains(Label))
            {
                parent.Controls.Add(Label);
                parent.Controls.Add(_scaleTextButton);
                parent.Controls.Add(_fontTextButton);
            }
        }

        /// <summary>
        /// The label and its two buttons are disposed here explicitly because they live in the
        /// parent's Controls, not this widget's.
        /// </summary>
        public override void Dispose()
        {
            Buttons.ForEach(b => b.Click -= button_Click);
            _rotateButton.Click -= rotateButton_Click;
            _fontTextButton.Click -= fontTextButton_Click;

            _scaleButton.MouseDown -= scaleButton_MouseDown;
            _scaleButton.MouseMove -= scaleButton_MouseMove;

            _scaleTextButton.MouseDown -= scaleTextButton_MouseDown;
            _scaleTextButton.MouseMove -= scaleTextButton_MouseMove;

            Label.LocationChanged -= label_LocationChanged;
            Label.MaximumSizeChanged -= label_SizeChanged;
            Label.TextChanged -= label_TextChanged;

            Label.MouseEnter -= label_MouseEnter;
            Label.MouseDown -= label_MouseDown;
            Label.MouseMove -= label_MouseMove;

            _fontTextButton.Dispose();
            _scaleTextButton.Dispose();
            Label.Dispose();

            base.Dispose();
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Scale 0 keeps the image's natural size. Otherwise the height is frame height × Scale,
        /// capped at frame height − 10, and the width follows the image's aspect ratio, capped at
        /// frame width − 10, each at least 20. For a 40×20 image, a 640×480 frame and Scale 0.1:
        /// delta 2, fh = min(470, 48) = 48, width min(630, 96) = 96, giving 96×48.
        /// </summary>
        protected Size CalculateSize(Size button, Size frame)
        {
            if(LinkInfo.Scale == 0)
            {
                return button;
            }

            float delta = (float)button.Width / button.Height;
            int fh = Math.Min(frame.Height - 10, (int)(frame.Height * LinkInfo.Scale));
            return new Size(Math.Max(Math.Min(frame.Width - 10, (int)(fh * delta)), 20), Math.Max(fh, 20));
        }

        #endregion

        #region Event handlers and working routines

        protected virtual void OnLinkInfoLocationChanged() { updateEditingMode(); }

        /// <summary>
        /// Lays the widget out as a grid. The arrow sits top-left, delete to its right, rotate
        /// below it and scale at its bottom-right corner. The widget's Size grows by each visible
        /// editing button.
        /// </summary>
        protected virtual void UpdateButtonsSize()
        {
            if(FrameSize.Height == 0)
                return;

            Buttons.ForEach(o => o.Size = o.MaximumSize = CalculateSize(buttonSize(o), FrameSize));

            // TitleFontSize is a fraction of frame height; for example 0.05 × 480 gives a 24-unit
            // font.
            int fontSize = (int)Math.Round(FrameSize.Height * LinkInfo.TitleFontSize);
            Label.SetFontParams(new FontParams(LinkInfo.TitleFontName, fontSize, LinkInfo.TitleFontStyle, LinkInfo.TitleFontColor), TextFormatFlags.Default);

            var current = CurrentButton();
            var summarySize = current.Size;

            // Delete and rotate contribute their image size, while the scale button contributes
            // its current Size.
            if(_deleteButton.IsVisible)
                summarySize += new Size(buttonSize(_deleteButton).Width, 0);
            if(_rotateButton.IsVisible)
                summarySize += new Size(0, buttonSize(_rotateButton).Height);
            if(_scaleButton.IsVisible)
                summarySize += _scaleButton.Size;

            Size = summarySize;

            _deleteButton.Location = new Point(current.Width, 0);
            _rotateButton.Location = new Point(0, current.Height);
            _scaleButton.Location = (Point)current.Size;

            calcLabelLocation();
        }

        /// <summary>
        /// With no arrow (Direction below 0), Buttons[0] stands in for layout even though it is
        /// hidden.
        /// </summary>
        protected virtual IGraphicControl CurrentButton()
        {
            return LinkInfo.Direction < 0 ? Buttons[0] : (IGraphicControl)Buttons[LinkInfo.Direction];
        }

        /// <summary>
        /// The arrow's image size, used by the scale drag for its aspect ratio; it differs from
        /// CurrentButton().Size once Scale is applied.
        /// </summary>
        protected virtual Size CurrentButtonOriginalSize() { return buttonSize(CurrentButton() as ISimpleButton); }

        protected virtual void OnLabelMouseDown(ChainedMouseEventArgs e)
        {
            _pointDown = Label.ClientPointToParent(e.Location);
            _locationDown = LinkInfo.TitleLocation;
        }

        /// <summary>
        /// The pixel offset from the press point is converted to frame fractions and added to
        /// TitleLocation as it was at MouseDown, so moves do not accumulate. A 64 px move on a
        /// 640-wide frame adds 0.1 to X.
        /// </summary>
        protected virtual void OnLabelMouseMove(ChainedMouseEventArgs e)
        {
            Point point = Label.ClientPointToParent(e.Location);
            LinkInfo.TitleLocation = _locationDown + new SizeF((point.X - _pointDown.X) / (float)FrameSize.Width,
                                                               (point.Y - _pointDown.Y) / (float)FrameSize.Height);
            calcLabelLocation();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The label lives on the parent, so it has to be re-placed whenever this widget moves.
        /// </summary>
        protected override void OnLocationChanged()
        {
            base.OnLocationChanged();
            calcLabelLocation();
        }


        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            if(IsVisible)
                updateEditingMode();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// A read-only title with no arrow acts as the link itself, so it shows a hand cursor.
        /// </summary>
        private void label_MouseEnter(object o, EventArgs e)
        {
            if(Label.ReadOnly && LinkInfo.Direction < 0)
                ((IMouseSupport)this).SetCursor(Cursors.Hand);
        }

        /// <summary>
        /// The same read-only, arrow-less case raises LinkClick on press; in every other case the
        /// press starts a title drag.
        /// </summary>
        private void label_MouseDown(object o, ChainedMouseEventArgs e)
        {
            if(Label.ReadOnly && LinkInfo.Direction < 0)
                CallHelper.Call(this, LinkClick);
            else
                OnLabelMouseDown(e);
        }

        private void label_MouseMove(object o, ChainedMouseEventArgs e)
        {
            // Moves count only while the label holds mouse capture, that is, between press and
            // release.
            if(!Label.Capture)
                return;

            OnLabelMouseMove(e);
        }

        private void scaleTextButton_MouseDown(object o, ChainedMouseEventArgs e)
        {
            _pointDown = _scaleTextButton.ClientPointToParent(e.Location);
            _scaleDown = LinkInfo.TitleFontSize;
            _widthDown = Label.Size.Width;
        }

        private void scaleTextButton_MouseMove(object o, ChainedMouseEventArgs e)
        {
            if(!_scaleTextButton.Capture)
                return;

            Point point = _scaleTextButton.ClientPointToParent(e.Location);
            // The font fraction scales with the label's width change: new = old × (widthDown + dx)
            // / widthDown, floored at 0.01. With a 100 px label, font 0.05 and a 50 px drag right,
            // the result is 0.075.
            LinkInfo.TitleFontSize = Math.Max(0.01f, _scaleDown * ((float)_widthDown + (float)point.X - _pointDown.X) / _widthDown);
            UpdateButtonsSize();
        }

        private void scaleButton_MouseDown(object o, ChainedMouseEventArgs e)
        {
            _pointDown = _scaleButton.ClientPointToParent(e.Location);
            _sizeDown = CurrentButton().Size;
           
        }

        private void scaleButton_MouseMove(object o, ChainedMouseEventArgs e)
        {
            if(!_scaleButton.Capture)
                return;

            Size original = CurrentButtonOriginalSize();
            float aspect = (float)original.Width / original.Height;
            
            Point point = _scaleButton.ClientPointToParent(e.Location);
            // New arrow size = size at press plus the drag offset.
            Size size = new Size(_sizeDown.Width - _pointDown.X + point.X, _sizeDown.Height - _pointDown.Y + point.Y);
            
            // The larger dimension drives Scale: a wider size implies height = width / aspect.
            // Dividing by frame height matches CalculateSize, which multiplies it back. With
            // aspect 2, size 120×50 and frame height 480: 120 / 2 / 480 = 0.125, giving 60 high
            // and 120 wide.
            LinkInfo.Scale = size.Width > size.Height ? size.Width / aspect / FrameSize.Height : size.Height / (float)FrameSize.Height;
            UpdateButtonsSize();
        }

        private void fontTextButton_Click(object o, EventArgs e)
        {
            var dlg = new FontDialog
                      {
                          Color = LinkInfo.TitleFontColor,
                          ShowColor = true,
                      };

            // Cancelling leaves LinkInfo unchanged.
            if(dlg.ShowDialog() != DialogResult.OK)
                return;

            LinkInfo.TitleFontName = dlg.Font.Name;
            LinkInfo.TitleFontColor = dlg.Color;
            LinkInfo.TitleFontStyle = dlg.Font.Style;
            // The point size is stored as a fraction of frame height, the same convention
            // UpdateButtonsSize multiplies back.
            LinkInfo.TitleFontSize = dlg.Font.SizeInPoints / FrameSize.Height;
            UpdateButtonsSize();
        }

        private void rotateButton_Click(object o, EventArgs e)
        {
            CurrentButton().IsVisible = false;
            // Cycles through 0 to 7. After 7 the value is 8, which equals Buttons.Length. It
            // becomes -1 (title only) when there is a title, or 0 when there is none, so an
            // untitled link keeps an arrow. From -1 the next value is 0.
            LinkInfo.Direction = (LinkInfo.Direction + 1) % (Buttons.Length + 1);
            if(LinkInfo.Direction == Buttons.Length)
                LinkInfo.Direction = LinkInfo.Title != string.Empty ? -1 : 0;
            if(LinkInfo.Direction >= 0)
                Buttons[LinkInfo.Direction].IsVisible = true;
            UpdateButtonsSize();
            calcLabelLocation();
        }

        private void deleteButton_Click(object o, EventArgs e) { CallHelper.Call(this, DeleteClick); }

        private void button_Click(object o, EventArgs e) { CallHelper.Call(this, LinkClick); }

        private void label_SizeChanged(object o, EventArgs e)
        {
            calcLabelLocation();
            updateTextButtons();
        }

        private void label_LocationChanged(object o, EventArgs e) { updateTextButtons(); }

        /// <summary>
        /// The title is written back to LinkInfo only in editing mode.
        /// </summary>
        private void label_TextChanged(object o, EventArgs e)
        {
            if(_isEditingMode)
                LinkInfo.Title = Label.Text;

            // If the title empties while no arrow is shown, Buttons[0] is shown so the marker
            // stays visible, though Direction remains -1.
            if(LinkInfo.Direction < 0 && LinkInfo.Title == string.Empty)
                CurrentButton().IsVisible = true;
        }

        /// <summary>
        /// The font button goes under the label's bottom-left and the text-scale button at its
        /// bottom-right, using MaximumSize as the label's extent.
        /// </summary>
        private void updateTextButtons()
        {
            _fontTextButton.Location = Label.Location + new Size(0, Label.MaximumSize.Height);
            _scaleTextButton.Location = Label.Location + Label.MaximumSize;
        }

        private void updateEditingMode()
        {
            _deleteButton.IsVisible = DeleteAndRotateButtonsEnabled;
            _rotateButton.IsVisible = DeleteAndRotateButtonsEnabled;
            _scaleButton.IsVisible = ScaleButtonEnabled;
            _fontTextButton.IsVisible = LabelButtonsEnabled;
            _scaleTextButton.IsVisible = LabelButtonsEnabled;
            UpdateButtonsSize();
        }

        /// <summary>
        /// Starts from this widget's location in parent coordinates and moves right past the scale
        /// button's right edge, or past the arrow plus a 10 px gap. When Y correction applies, it
        /// centres on the arrow: an arrow 40 high and a label 60 high give +20, then −10, so +10.
        /// TitleLocation then adds the user's offset in frame pixels.
        /// </summary>
        private void calcLabelLocation()
        {
            var button = CurrentButton();
            var point = new Point(Location.X, Location.Y);

            if(_scaleButton.IsVisible)
                point.X += (_scaleButton.Location.X + _scaleButton.Width);
            else if(button.IsVisible)
                point.X += button.Width + 10;

            if(CorrectYLabelPositioning)
            {
                point.Y += button.Height / 2;

                var heightDiff = Label.Height - button.Height;
                if(heightDiff > 0)
                {
                    point.Y -= Math.Abs(heightDiff / 2);
                }
            }

            Label.Location = new Point(point.X + (int)(LinkInfo.TitleLocation.X != 0 ? LinkInfo.TitleLocation.X * FrameSize.Width : 0),
                                       point.Y + (int)(LinkInfo.TitleLocation.Y != 0 ? LinkInfo.TitleLocation.Y * FrameSize.Height : 0));
        }

        /// <summary>
        /// Natural size of the button's normal background image, or Size.Empty when the style has
        /// none or the resource is not found.
        /// </summary>
        private Size buttonSize(ISimpleButton o)
        {
            var file = o.SimpleButtonStyle.NormalBackgroundImage ?? string.Empty;
            return ResourceManager.GetResource(file)?.Size ?? Size.Empty;
        }

        #endregion
    }
}
