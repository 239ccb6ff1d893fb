/*
 * Draws a horizontal bar that shows three nested quantities over a free-space background and lets
 * the user pick a 0–100 Value with a slider image, the mouse or the keyboard. OnPaint lays out the
 * used-space strip as UsedSpacePercent of the inner width. It then lays out the archive strip as
 * Value percent of the width that remains, with a format-progress overlay that is
 * FormatProgressPercent of the archive strip, and places the slider over the width to the right of
 * the used strip. OnPaint also stores _sliderRect and _indentWidth, which the mouse handlers read
 * to hit-test and to map X positions back to a value, so pointer input follows the layout of the
 * last paint. Value changes from keys, mouse and the Value property all end in OnValueChanged and
 * a repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.Utility;
using MathHelper = DRAREREX.Framework.Utility.MathHelper;

namespace DRAREREX.Framework.UI.WinFormControls.ColorSpaceBar
{
    /// <summary>
    /// ColorSpaceBar represents an advanced track bar.
    /// </summary>
    [Description("ColorSpaceBar represents an advanced track bar.")]
    public class ColorSpaceBar : Control
    {
        #region Declarations

        /// <summary>
        /// Window message codes compared against msg.Msg in ProcessCmdKey so that only key-down
        /// messages move the slider.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;

        /// <summary>
        /// Step sizes for PageUp/PageDown and the arrow keys, and the bounds that the Value
        /// property, keyboard and mouse input keep the value within.
        /// </summary>
        private const int LARGE_CHANGE = 10;
        private const int SMALL_CHANGE = 1;
        private const int MAXIMUM_VALUE = 100;
        private const int MINIMUM_VALUE = 0;

        /// <summary>
        /// Color of InnerSpace part
        /// </summary>
        private Color _freeSpaceColor;
        private Image _archiveSpaceImage;
        private Color _borderColor;
        private Image _formatProgressImage;
        private byte _formatProgressPercent;
        /// <summary>
        /// Slider bounds from the last paint. They stay empty until then, so a click before any
        /// paint never counts as a hit and jumps the slider instead.
        /// </summary>
        private RectangleF _sliderRect = RectangleF.Empty;
        /// <summary>
        /// Pixel width of the used-space strip from the last paint; the slider track starts this
        /// far to the right of the client area's left edge.
        /// </summary>
        private int _indentWidth;
        private Image _sliderImage;
        private Size _sliderSize;
        private Image _usedSpaceImage;
        /// <summary>
        /// Distance from the slider's left edge to the point where the drag began, so dragging
        /// keeps the grab point under the cursor.
        /// </summary>
        private float _mouseStartPos = -1;
        private byte _usedSpacePercent;
        private int _value;
        /// <summary>
        /// True while a drag that started on the slider is in progress; set in startSliderDrag and
        /// cleared on any mouse-up.
        /// </summary>
        private bool _leftButtonDown = false;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a new value is set to the control.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ColorSpaceBar` class
        ///  using the default settings for its properties.
        /// </summary>
        public ColorSpaceBar()
        {
            // ResizeRedraw repaints after every resize because all of the layout scales with
            // width; double buffering avoids flicker from the layered fills.
            SetStyle(ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            Font = FontFactory.MakeNormalFont(8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            ForeColor = Color.FromArgb(123, 125, 123);
            BackColor = Color.Transparent;

            _sliderSize = new Size(9, 21);
            _indentWidth = 0;

            _borderColor = SystemColors.ActiveBorder;
            // Height is tied to the slider height; with the default 9x21 slider this makes the
            // control 21 pixels tall.
            Height = FitSize.Height;
        }

        #endregion

        #region Properties

        [Category("Layout")]
        [Description("Gets or sets the height and width of the control.")]
        public new Size Size
        {
            get { return base.Size; }
            // The requested height is ignored: the width is applied and the height is forced to
            // the slider height. Because this hides Control.Size rather than overriding it, code
            // that sets Size through a Control reference bypasses it.
            set
            {
                Width = value.Width;
                Height = FitSize.Height;
            }
        }

        [Description("Gets or sets used space in percents.")]
        [Category("SpacePartition")]
        public byte UsedSpacePercent
        {
            get { return _usedSpacePercent; }
            set
            {
                if (_usedSpacePercent != value)
                {
                    _usedSpacePercent = value;
                    Invalidate();
                }
            }
        }

        [Description("Gets or sets used space in percents.")]
        [Category("SpacePartition")]
        public byte FormatProgressPercent
        {
            get { return _formatProgressPercent; }
            set
            {
                if (_formatProgressPercent != value)
                {
                    _formatProgressPercent = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Gets or sets used space image.")]
        public Image UsedSpaceImage
        {
            get { return _usedSpaceImage; }
            set
            {
                if (object.ReferenceEquals(_usedSpaceImage, value) == false)
                {
                    _usedSpaceImage = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Gets or sets format progress image.")]
        public Image FormatProgressImage
        {
            get { return _formatProgressImage; }
            set
            {
                if (object.ReferenceEquals(_formatProgressImage, value) == false)
                {
                    _formatProgressImage = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Gets or sets archive space image.")]
        public Image ArchiveSpaceImage
        {
            get { return _archiveSpaceImage; }
            set
            {
                if (object.ReferenceEquals(_archiveSpaceImage, value) == false)
                {
                    _archiveSpaceImage = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Gets or sets free space color.")]
        public Color FreeSpaceColor
        {
            get { return _freeSpaceColor; }
            set
            {
                if (_freeSpaceColor != value)
                {
                    _freeSpaceColor = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Gets or sets the slider's size.")]
        public Size SliderSize
        {
            get { return _sliderSize; }
            set
            {
                if (_sliderSize != value)
                {
                    _sliderSize = value;

                    // Turn it to be square
                    if (_sliderSize.Width > _sliderSize.Height)
                        _sliderSize.Height = _sliderSize.Width;

                    // Assigning Size runs the hiding Size setter, which keeps the width and
                    // resizes the control's height to match the new slider height.
                    Size = FitSize;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Gets or set slider's image.")]
        public Image SliderImage
        {
            get { return _sliderImage; }
            set
            {
                if (object.ReferenceEquals(_sliderImage, value) == false)
                {
                    _sliderImage = value;
                    Invalidate();
                }
            }
        }

        [Description("The current value for the ColorSpaceBar, in the range specified by the Minimum and Maximum properties.")]
        [Category("Behavior")]
        public int Value
        {
            set
            {
                // The value is passed through MathHelper.FitToInterval with the 0 and 100 bounds
                // before the comparison, and the event fires only when the stored value actually
                // differs.
                value = MathHelper.FitToInterval(value, MINIMUM_VALUE, MAXIMUM_VALUE);
                if (_value != value)
                {
                    _value = value;
                    OnValueChanged();
                    Invalidate();
                }
            }
            get { return _value; }
        }

        [Category("Appearance")]
        [Description("Gets or sets the border color of the control.")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                if (value != _borderColor)
                {
                    _borderColor = value;
                    Invalidate();
                }
            }
        }

        [Description("Gets the Size of area need for drawing.")]
        [Browsable(false)]
        private Size FitSize
        {
            // Width follows the client area and height follows the slider, so the slider is the
            // tallest thing drawn.
            get { return new Size(ClientRectangle.Width, _sliderSize.Height); }
        }

        #endregion Properties

        #region Value methods
        
        /// <summary>
        /// Adds a step and caps the result at 100. It raises ValueChanged and repaints on every
        /// call, including when the value was already 100, so pressing Right at the maximum still
        /// fires the event.
        /// </summary>
        private void increment(int value)
        {
            if (_value < MAXIMUM_VALUE)
            {
                _value += value;

                if (_value > MAXIMUM_VALUE)
                    _value = MAXIMUM_VALUE;
            }
            else
            {
                _value = MAXIMUM_VALUE;
            }

            OnValueChanged();
            Invalidate();
        }

        /// <summary>
        /// Mirror of increment with a floor of 0. For example, 5 minus the PageDown step of 10
        /// gives -5, which is reset to 0.
        /// </summary>
        private void decrement(int value)
        {
            if (_value > 0)
            {
                _value -= value;

                if (_value < 0)
                    _value = 0;
            }
            else
            {
                _value = 0;
            }

            OnValueChanged();
            Invalidate();
        }

        #endregion

        #region Control's logic

        protected override void OnCreateControl()
        {
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Taking focus on a click lets later arrow and page keys reach ProcessCmdKey.
            Focus();
            Invalidate();
            base.OnClick(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Starts as true, so the keys handled here are reported as consumed and are not passed
            // on; only unlisted keys in a key-down message go to the base handler.
            bool isProcessed = true;

            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Left:
                    case Keys.Down:
                        decrement(SMALL_CHANGE);
                        break;
                    case Keys.Up:
                    case Keys.Right:
                        increment(SMALL_CHANGE);
                        break;
                    case Keys.PageUp:
                        increment(LARGE_CHANGE);
                        break;
                    case Keys.PageDown:
                        decrement(LARGE_CHANGE);
                        break;
                    // Home sets the maximum and End sets the minimum, both through the Value
                    // property and its bounds check.
                    case Keys.Home:
                        Value = MAXIMUM_VALUE;
                        break;
                    case Keys.End:
                        Value = MINIMUM_VALUE;
                        break;
                    default:
                        isProcessed = base.ProcessCmdKey(ref msg, keyData);
                        break;
                }
            }
            return isProcessed;
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            // Horizontal inset of half the slider width, rounded up, which is 5 for a 9-pixel
            // slider. The strips are inset vertically by INNER_SPACE_INDENT.
            int factor = (int)Math.Ceiling((_sliderSize.Width / 2f));
            Rectangle clientRect = Rectangle.Inflate(ClientRectangle, -factor, -INNER_SPACE_INDENT);
           
            using (SolidBrush brushBorder = new SolidBrush(FreeSpaceColor))
            {
                // The background and outer border use a rectangle grown back by INNER_SPACE_INDENT
                // on every side, so the strips sit 2 pixels inside the border.
                Rectangle clientRectBorder = System.Drawing.Rectangle.Inflate(clientRect, INNER_SPACE_INDENT, INNER_SPACE_INDENT);
                e.Graphics.FillRectangle(brushBorder, clientRectBorder);

                this.drawBorder(e.Graphics, clientRectBorder);

                Rectangle usedSpaceArea = this.getUsedSpaceArea(clientRect);
                this.drawUsedSpace(e.Graphics, usedSpaceArea);

                int usedSpaceWidth = usedSpaceArea.Width;
                // The archive strip is measured from the width left after the used strip. Example:
                // Width 200, UsedSpacePercent 25 and Value 50 give an inner width of 190 and a
                // used strip of 47. The archive strip is (int)(143 × 0.5) = 71, then widened to 72
                // and started at x 51 to share the used strip's border column.
                Rectangle archiveSpaceArea = this.getArchiveSpaceArea(clientRect, usedSpaceWidth);
                this.drawArchiveSpace(e.Graphics, archiveSpaceArea);

                // The slider track starts at the used strip's width. Continuing the example, the
                // track is 153 pixels wide, so the slider's left edge is at (153 − 9) × 50 / 100 +
                // 47 = 119.
                _indentWidth = usedSpaceWidth;
                // Centres the slider vertically; with the default FitSize height this offset is 0.
                float yPos = (ClientRectangle.Height - _sliderSize.Height) / 2f;
                RectangleF innerSpaceRect = new RectangleF(ClientRectangle.X + _indentWidth, ClientRectangle.Y, ClientRectangle.Width - _indentWidth, ClientRectangle.Height);

                float xPos = ((innerSpaceRect.Width - _sliderSize.Width) * _value / 100f) + innerSpaceRect.Left;
                _sliderRect = new RectangleF(xPos, yPos, _sliderSize.Width, _sliderSize.Height);
                // A disabled control still draws its strips but hides the slider, and _sliderRect
                // is updated either way.
                if (Enabled)
                    drawSlider(e.Graphics, _sliderRect);
            }
        }

        private void drawUsedSpace(Graphics graphics, Rectangle usedSpaceArea)
        {
            // Nothing is drawn when UsedSpacePercent yields zero width or no image is set; the
            // archive strip is laid out the same way in both cases.
            if (usedSpaceArea.IsEmpty || this.UsedSpaceImage == null)
                return;

            // The image is tiled into the area shrunk by one pixel at the top and bottom, and the
            // border is drawn last so the image does not cover it.
            this.drawImageTiled(graphics, this.UsedSpaceImage, Rectangle.Inflate(usedSpaceArea, 0, -1));
            this.drawBorder(graphics, usedSpaceArea);
        }

        private void drawArchiveSpace(Graphics graphics, Rectangle archiveSpaceArea)
        {
            if (archiveSpaceArea.IsEmpty || this.ArchiveSpaceImage == null)
                return;

            this.drawImageTiled(graphics, this.ArchiveSpaceImage, Rectangle.Inflate(archiveSpaceArea, 0, -1));
            // The order matters: the archive image goes first, then the progress overlay on its
            // left part, then the border on top of both.
            this.drawFormatProgress(graphics, archiveSpaceArea);
            this.drawBorder(graphics, archiveSpaceArea);
        }

        private void drawFormatProgress(Graphics graphics, Rectangle archiveSpaceArea)
        {
            Rectangle formatProgressArea = this.getFormatProgressArea(archiveSpaceArea);
            if (!formatProgressArea.IsEmpty && this.FormatProgressImage != null)
            {
                this.drawImageTiled(graphics, this.FormatProgressImage, Rectangle.Inflate(formatProgressArea, 0, -1));
            }
        }

        private int getUsedSpaceWidth(int width)
        {
            return this.convertPercentToAbsolute(width, this.UsedSpacePercent);
        }

        private Rectangle getUsedSpaceArea(Rectangle clientRect)
        {
            // A zero width gives Rectangle.Empty, which drawUsedSpace treats as nothing to draw.
            int usedWidth = this.getUsedSpaceWidth(clientRect.Width);
            if (usedWidth != 0)
                return new Rectangle(clientRect.X, clientRect.Y, usedWidth, clientRect.Height);
            return Rectangle.Empty;
        }

        private int getFormatProgressWidth(int archiveSpaceWidth)
        {
            return this.convertPercentToAbsolute(archiveSpaceWidth, this.FormatProgressPercent);
        }

        private Rectangle getFormatProgressArea(Rectangle archiveSpaceArea)
        {
            // Progress is a share of the archive strip's width, anchored at its left edge; 40
            // percent of a 72-pixel strip is 28 pixels.
            int progress = this.getFormatProgressWidth(archiveSpaceArea.Width);
            return progress > 0 ? new Rectangle(archiveSpaceArea.X, archiveSpaceArea.Y, progress, archiveSpaceArea.Height) : Rectangle.Empty;
        }

        private Rectangle getArchiveSpaceArea(Rectangle clientRect, int usedSpaceWidth)
        {

            int archiveSpaceWidth = this.getArchiveSpaceWidth(clientRect.Width - usedSpaceWidth);
            // There is no archive strip when Value is 0 or when the remaining width rounds down to
            // nothing.
            if (archiveSpaceWidth <= 0)
                return Rectangle.Empty;
            int x = clientRect.X;
            // When a used strip exists, the archive strip starts one pixel earlier and grows by
            // one, overlapping the used strip's right border so the two borders merge into one
            // line.
            if (usedSpaceWidth > 0)
            {
                x += usedSpaceWidth - 1;
                archiveSpaceWidth++;
            }
            return archiveSpaceWidth > 0 ? new Rectangle(x, clientRect.Y, archiveSpaceWidth, clientRect.Height) : Rectangle.Empty;
        }

        private int getArchiveSpaceWidth(int width)
        {
            return this.convertPercentToAbsolute(width, this.Value);
        }

        private int convertPercentToAbsolute(int width, int value)
        {
            // Non-positive percents give 0; otherwise the result is truncated, so 25 percent of
            // 190 is 47.5, which gives 47. Percents above 100 are not capped here.
            return value <= 0 ? 0 : (int)(width * (value / 100.0));
        }

        private void drawImageTiled(Graphics graphics, Image image, Rectangle rectangle)
        {
            // Tile wrap repeats the image until it fills the rectangle.
            using (TextureBrush brush = new TextureBrush(image, System.Drawing.Drawing2D.WrapMode.Tile))
            {
                graphics.FillRectangle(brush, rectangle);
            }
        }

        private void drawSlider(Graphics g, RectangleF sliderRect)
        {
            // With no slider image the slider is invisible, but _sliderRect is still set and
            // dragging still works.
            if (this.SliderImage == null)
                return;

            g.DrawImage(this.SliderImage, sliderRect);
        }

        private void drawBorder(Graphics graphics, Rectangle rect)
        {
            // Draws a one-pixel solid border in BorderColor.
            ControlPaint.DrawBorder(graphics, rect, _borderColor, ButtonBorderStyle.Solid);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button acts. Pressing on the slider starts a drag, and pressing
            // elsewhere jumps the slider so its centre lands under the pointer.
            if (e.Button != MouseButtons.Left)
                return;

            var p = new PointF(e.X, e.Y);
            if (_sliderRect.Contains(p))
            {
                startSliderDrag(p);
            }
            else
            {
                moveSlider(p);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends the drag on any button release and releases the mouse capture taken in
            // startSliderDrag.
            _leftButtonDown = false;
            Capture = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!_leftButtonDown)
                return;

            var p = new PointF(e.X, e.Y);
            // перетаскиваем маркер мышью
            int value;

            // The two edge tests pin the value to 100 or 0 when the slider's right edge reaches
            // the control width or its left edge reaches the track start; between them the formula
            // always yields 0 to 100. Example: Width 200, track start 47, slider 9, grab offset 4
            // and the pointer at 120 give (120 − 4 − 47) × 100 / 144 + 0.5 = 48.4, truncated to
            // 48.
            if (p.X + _sliderSize.Width - _mouseStartPos >= Width)
            {
                value = MAXIMUM_VALUE;
            }
            else if (p.X - _mouseStartPos <= _indentWidth)
            {
                value = MINIMUM_VALUE;
            }
            else
            {
                value = (int)((p.X - _mouseStartPos - _indentWidth) * 100f / (Width - _indentWidth - _sliderSize.Width) + 0.5);
            }
            scroll(value);
        }

        private void startSliderDrag(PointF currentPoint)
        {
            // Ignores a second press while a drag is already active.
            if (_leftButtonDown)
                return;

            _leftButtonDown = true;
            // Capturing the mouse keeps move and up events arriving while the pointer is outside
            // the control.
            this.Capture = true;
            _mouseStartPos = currentPoint.X - _sliderRect.X;
        }

        private void moveSlider(PointF currentPoint)
        {
            int value;
            // Uses the same mapping as a drag, but with the grab point fixed at the slider's
            // centre, so a click at x selects the slider position whose centre sits at x.
            float halfSliderWidth = _sliderSize.Width / 2f;

            if (currentPoint.X + halfSliderWidth >= Width)
            {
                value = MAXIMUM_VALUE;
            }
            else if (currentPoint.X - halfSliderWidth <= _indentWidth)
            {
                value = MINIMUM_VALUE;
            }
            else
            {
                value = (int)((currentPoint.X - halfSliderWidth - _indentWidth) * 100f / (Width - _indentWidth - _sliderSize.Width) + 0.5);
            }
            scroll(value);
        }

        /// <summary>
        /// Stores the value without a bounds check and relies on callers to pass 0 to 100. Unlike
        /// Value, it repaints first and raises ValueChanged only when the value changed.
        /// </summary>
        private void scroll(int offset)
        {
            var oldV = _value;
            _value = offset;

            Invalidate();
            if (oldV != _value)
                OnValueChanged();
        }

        private void OnValueChanged()
        {
            // ValueChanged is raised through CallHelper.Call with this control as the sender.
            CallHelper.Call(ValueChanged, this);
        }

        /// <summary>
        /// Vertical inset of the strips inside the border, and also the margin added back for the
        /// background and border rectangle.
        /// </summary>
        private const int INNER_SPACE_INDENT = 2;
        #endregion
    }
}
