/*
 * A WinForms label that can draw its text in a 3D style, over a linear gradient background,
 * mirrored, rotated or shrunk to fit. When TextStyle is None and ShowGradient is false, painting
 * is left to the base Label. Otherwise OnPaint fills the gradient through a SelectionDrawer, then
 * draws the text with TextToBitmapConverterGDI. GetStringFormat and GetTextFormatFlags turn
 * TextAlign and WordWrap into both a GDI+ StringFormat and GDI TextFormatFlags, and every text
 * draw and measure is given both. Most appearance setters call Invalidate only when the value
 * changes, and the SelectionDrawer is rebuilt from Bounds whenever the size changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.WinFormControls.SelectionDrawer;
using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView;

namespace DRAREREX.Framework.UI.WinFormControls
{

    public class Label3D : Label, ILabel3D
    {
        #region Private Members

        /// <summary>
        /// Translating the origin and then rotating by -180 degrees turns the text upside down;
        /// MirrorText uses this.
        /// </summary>
        private const int MIRROR_ROTATE_ANGLE = -180;

        /// <summary>
        /// Style3D.None keeps ordinary Label painting unless ShowGradient is also set.
        /// </summary>
        private Style3D _textStyle;
        private bool _showGradient;
        /// <summary>
        /// Colors and orientation for the gradient fill. The constructor subscribes to its
        /// ValueChanged, so changes made on the object itself also cause a repaint.
        /// </summary>
        private readonly DrawerColors _gradientColors;
        /// <summary>
        /// Copied into every StringFormat built by GetStringFormat, except that the NoWrap bit is
        /// then forced on or off by WordWrap.
        /// </summary>
        private StringFormatFlags _formatFlag;
        private bool _wordWrap;

        #endregion

        #region "Standard construction"

        /// <summary>
        /// The container must not be null, because the label adds itself to it first. Setting
        /// TextStyle goes through the property, which invalidates only if the value differs from
        /// the field.
        /// </summary>
        public Label3D(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            TextStyle = Style3D.None;
            _showGradient = false;
            _wordWrap = false;
            _gradientColors = new DrawerColors();
            _gradientColors.ValueChanged += gradientColors_ValueChanged;
        }

        #endregion

        /// <summary>
        /// Controls both wrapping paths: StringFormatFlags.NoWrap in GetStringFormat, and WordBreak
        /// versus SingleLine in GetTextFormatFlags.
        /// </summary>
        [Category("Behavior"), DefaultValue(false)]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set
            {
                if (_wordWrap == value)
                    return;
                _wordWrap = value;
                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(Style3D.None)]
        public Style3D TextStyle
        {
            get { return _textStyle; }
            set
            {
                if (_textStyle == value)
                    return;
                _textStyle = value;
                Invalidate();
            }
        }

        [Category("Appearance"), DefaultValue(0)]
        public StringFormatFlags FormatFlag
        {
            get { return _formatFlag; }
            set
            {
                if (_formatFlag == value)
                    return;
                _formatFlag = value;
                Invalidate();
            }
        }


        [Category("Behavior"), DefaultValue(false)]
        public bool ShowGradient
        {
            get { return _showGradient; }
            set
            {
                if (_showGradient == value)
                    return;
                _showGradient = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Unlike the boolean and enum setters, the three gradient setters call Invalidate even
        /// when the value is unchanged.
        /// </summary>
        [Category("Appearance")]
        [Description("Starting point of the linear gradient")]
        public Color ColorFrom
        {
            get { return _gradientColors.GradientColorFrom; }
            set
            {
                _gradientColors.GradientColorFrom = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("Endpoint of the linear gradient")]
        public Color ColorTo
        {
            get { return _gradientColors.GradientColorTo; }
            set
            {
                _gradientColors.GradientColorTo = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("Gradient orientation")]
        public System.Drawing.Drawing2D.LinearGradientMode Gradient
        {
            get { return _gradientColors.Gradient; }
            set
            {
                _gradientColors.Gradient = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Hidden from the designer and not serialized. It is created in OnPaint if missing,
        /// replaced on every size change, and set to null when either dimension is zero.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseSelectionDrawer SelectionDrawer { get; set; }

        /// <summary>
        /// MirrorText, VerticalText and SingleLineText do not invalidate when set, so they take
        /// effect on the next paint. They are read only in draw3DText, which means they have no
        /// effect while TextStyle is None.
        /// </summary>
        public bool MirrorText { get; set; }

        public bool VerticalText { get; set; }

        public bool SingleLineText { get; set; }

        /// <summary>
        /// There are three paths. In plain mode the base Label paints, or DisabledPaint does when
        /// the control is disabled. With a gradient, the background is filled first. The text is
        /// then drawn flat in ForeColor when TextStyle is None, or through draw3DText otherwise.
        /// For example, with ShowGradient true and TextStyle None, the gradient is drawn and the
        /// text is drawn flat with no mirror or rotation.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {

            if (TextStyle == Style3D.None && !_showGradient)
            {
                if (!Enabled)
                {
                    DisabledPaint(e);
                }
                else
                {
                    base.OnPaint(e);
                }
                return;
            }

            if (_showGradient)
            {
                // This covers the case where OnSizeChanged left the drawer null or has not run
                // yet.
                if (SelectionDrawer == null)
                    SelectionDrawer = new FullSelectionDrawer(Bounds);
                SelectionDrawer.DrawSelection(e.Graphics, _gradientColors);
            }

            // The rectangle starts at the client origin and covers the full control, so Padding is
            // not subtracted here.
            var drawRect = new RectangleF(0, 0, Width, Height);
            var format = GetStringFormat();

            // A new StringFormat is built on every paint, and the finally block disposes it even
            // if drawing throws.
            try
            {
                if (TextStyle == Style3D.None)
                {
                    drawTextOnRect(e.Graphics, drawRect, format, ForeColor);
                }
                else
                {
                    draw3DText(e.Graphics, drawRect, format);
                }
            }
            finally
            {
                format?.Dispose();
            }
        }

        /// <summary>
        /// This virtual hook is reached only in plain mode while the control is disabled; by
        /// default it keeps the base Label's disabled look.
        /// </summary>
        protected virtual void DisabledPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // A zero width or height leaves no drawer; OnPaint recreates one from Bounds the next
            // time a gradient is painted.
            SelectionDrawer = Width > 0 && Height > 0 ? new FullSelectionDrawer(Bounds) : null;
        }

        /// <summary>
        /// Custom measuring applies only when there is text and a 3D style or gradient is active. A
        /// proposed dimension of zero or less becomes int.MaxValue, meaning unconstrained. For
        /// example, (200, 0) is measured within 200 by int.MaxValue, and (0, 0) is fully
        /// unconstrained.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (string.IsNullOrEmpty(Text) || (TextStyle == Style3D.None && !_showGradient))
            {
                return base.GetPreferredSize(proposedSize);
            }

            var size = new Size(proposedSize.Width > 0 ? proposedSize.Width : int.MaxValue,
                proposedSize.Height > 0 ? proposedSize.Height : int.MaxValue);
            return TextToBitmapConverterGDI.Measure(Text, Font, GetTextFormatFlags(), size);
        }

        /// <summary>
        /// TextFormatFlags.Default, Top and Left are all zero, so ORing Default adds nothing and
        /// leaves top or left alignment. For example, MiddleRight with WordWrap false gives
        /// NoPadding | SingleLine | VerticalCenter | Right.
        /// </summary>
        private TextFormatFlags GetTextFormatFlags()
        {
            TextFormatFlags format = TextFormatFlags.NoPadding;

            if (WordWrap)
            {
                format |= TextFormatFlags.WordBreak;
            }
            else
            {
                format |= TextFormatFlags.SingleLine;
            }

            switch (TextAlign)
            {
                case ContentAlignment.TopLeft:
                    return format | TextFormatFlags.Default | TextFormatFlags.Default;
                case ContentAlignment.TopCenter:
                    return format | TextFormatFlags.Default | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight:
                    return format | TextFormatFlags.Default | TextFormatFlags.Right;
                case ContentAlignment.MiddleLeft:
                    return format | TextFormatFlags.VerticalCenter | TextFormatFlags.Default;
                case ContentAlignment.MiddleCenter:
                    return format | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.MiddleRight:
                    return format | TextFormatFlags.VerticalCenter | TextFormatFlags.Right;
                case ContentAlignment.BottomLeft:
                    return format | TextFormatFlags.Bottom | TextFormatFlags.Default;
                case ContentAlignment.BottomCenter:
                    return format | TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                case ContentAlignment.BottomRight:
                    return format | TextFormatFlags.Bottom | TextFormatFlags.Right;
                default:
                    return format | TextFormatFlags.Default | TextFormatFlags.Default;
            }
        }

        /// <summary>
        /// Maps each ContentAlignment to Near, Center or Far for horizontal Alignment and vertical
        /// LineAlignment. A value outside the nine cases keeps the initial horizontal Center and
        /// the default LineAlignment. The caller owns and must dispose the result.
        /// </summary>
        protected StringFormat GetStringFormat()
        {
            var format = new StringFormat
            {
                Alignment = StringAlignment.Center
            };

            switch (TextAlign)
            {
                case ContentAlignment.BottomLeft:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleLeft:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomCenter:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleCenter:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopCenter:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomRight:
                    format.LineAlignment = StringAlignment.Far;
                    format.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleRight:
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.TopRight:
                    format.LineAlignment = StringAlignment.Near;
                    format.Alignment = StringAlignment.Far;
                    break;
            }

            // This assignment replaces any earlier flags. The next step overrides only the NoWrap
            // bit, so a NoWrap set in FormatFlag does not survive when WordWrap is true.
            format.FormatFlags = _formatFlag;
            if (!WordWrap)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }
            else
            {
                format.FormatFlags &= ~StringFormatFlags.NoWrap;
            }
            return format;
        }

        /// <summary>
        /// Shrinks the font in 0.5-point steps until the measured width fits the available length,
        /// stopping once the size is no longer above 4. The available length is Height minus
        /// vertical padding for vertical text, otherwise Width minus horizontal padding. For
        /// example, a 10-point font measuring 120 against 100 is tried at 9.5, then 9, and so on
        /// until it fits. Each step assigns the Font property, so the smaller font stays on the
        /// control after painting.
        /// </summary>
        private void adjustTextSizeToFit(Graphics graphics)
        {
            var fontSize = Font.Size;

            var measureSize = TextToBitmapConverterGDI.Measure(Text, Font, GetTextFormatFlags());

            var dimension = VerticalText ? (Height - Padding.Vertical) : (Width - Padding.Horizontal);
            while (measureSize.Width > dimension && fontSize > 4)
            {
                fontSize -= 0.5f;
                var newFont = new Font(Font.FontFamily, fontSize, Font.Style);
                measureSize = TextToBitmapConverterGDI.Measure(Text, newFont, GetTextFormatFlags());
                Font = newFont;
            }
        }

        /// <summary>
        /// The order of steps is: mirror transform, style offset, vertical rotation, fit, then
        /// draw. The transforms are applied to the paint Graphics and stay in effect for the rest
        /// of this paint call. Indented moves the text rectangle 1 pixel up and left, Convex moves
        /// it 1 pixel down and right, and any other style leaves it in place.
        /// </summary>
        private void draw3DText(Graphics graphics, RectangleF drawRect, StringFormat format)
        {
            if (MirrorText)
            {
                graphics.TranslateTransform(Width + Padding.Left, Height + Padding.Top);
                graphics.RotateTransform(MIRROR_ROTATE_ANGLE);
            }

            switch (TextStyle)
            {
                case Style3D.Indented:
                    drawRect.X -= 1;
                    drawRect.Y -= 1;
                    break;
                case Style3D.Convex:
                    drawRect.X += 1;
                    drawRect.Y += 1;
                    break;
            }
            if (VerticalText)
            {
                // Moving the origin to the bottom edge and rotating by 270 degrees makes the text
                // run bottom to top. The rectangle's sides are swapped so that layout runs along
                // the control's height.
                graphics.TranslateTransform(0, Height);
                graphics.RotateTransform(270);
                //swap height and width
                drawRect = new RectangleF(0, 0, drawRect.Height, drawRect.Width);
            }

            if (SingleLineText)
            {
                adjustTextSizeToFit(graphics);
            }
            drawTextOnRect(graphics, drawRect, format, ForeColor);
        }

        /// <summary>
        /// Subscribed in the constructor to the gradient colors' ValueChanged event.
        /// </summary>
        private void gradientColors_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Every text draw passes both the GDI+ StringFormat and the GDI TextFormatFlags, together
        /// with GDIPlusPreferred, to the converter.
        /// </summary>
        private void drawTextOnRect(Graphics graphics, RectangleF drawRect, StringFormat format, Color color)
        {
            TextToBitmapConverterGDI.DrawTextOnRect(Text, Rectangle.Empty, drawRect, format, GetTextFormatFlags(), Font, color, graphics,
                TextToBitmapConverterGDI.GDIPlusPreferred);
        }

        #region Component Designer generated code

        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion
    }
}
