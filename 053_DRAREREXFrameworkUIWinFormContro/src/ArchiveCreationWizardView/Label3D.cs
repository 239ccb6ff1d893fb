/*
 * Draws a label's text in one of three ways. When neither a 3D style nor a gradient is on, plain
 * Label painting is used. Otherwise an optional gradient background is painted by a
 * BaseSelectionDrawer from the colors in _gradientColors, and the text is then drawn either once
 * with a cached ForeColor brush or twice with a one-pixel offset for a raised or sunken look.
 * Alignment for the custom paths is rebuilt from TextAlign on each paint, and the drawer is
 * replaced whenever the size changes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;
using DRAREREX.Framework.UI.Contracts.ProgressInformation.Selection_Draw;
using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.SelectionDrawer;
using System.Drawing.Drawing2D;

namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView
{
    public class Label3D : Label
    {
        #region Public section

        /// <summary>
        /// Adding the label to the container ties its disposal to the owner's. Both the 3D style
        /// and the gradient start off, so the label paints like a normal Label until one is set.
        /// </summary>
        public Label3D(IContainer container)
        {
            container.Add(this);
            InitializeComponent();

            this.TextStyle = Style3D.None;
            _showGradient = false;

            _gradientColors = new DrawerColors();
            // The subscription repaints the label whenever the gradient colors report a change.
            _gradientColors.ValueChanged += gradientColors_ValueChanged;
        }

        #region gradient

        [Category("Appearance")]
        [DefaultValue(Style3D.None)]
        public Style3D TextStyle
        {
            get { return _textStyle; }
            set
            {
                // Returning on an unchanged value avoids a needless repaint; FormatFlag and
                // ShowGradient follow the same rule.
                if(_textStyle == value)
                {
                    return;
                }
                _textStyle = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(0)]
        public StringFormatFlags FormatFlag
        {
            get { return _formatFlag; }
            set
            {
                if(_formatFlag == value)
                {
                    return;
                }
                _formatFlag = value;
                Invalidate();
            }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowGradient
        {
            get { return _showGradient; }
            set
            {
                if (_showGradient == value)
                {
                    return;
                }
                _showGradient = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("Starting point of the linear gradient")]
        public Color ColorFrom
        {
            get { return _gradientColors.GradientColorFrom; }
            set
            {
                // The color and orientation setters repaint unconditionally, even when the value
                // is the same.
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
        public LinearGradientMode Gradient
        {
            get { return _gradientColors.Gradient; }
            set
            {
                _gradientColors.Gradient = value;
                Invalidate();
            }
        }

        #endregion

        #endregion

        #region Painting overriding

        /// <summary>
        /// Hidden from the designer and not serialized because the drawer is built from runtime
        /// Bounds. OnSizeChanged replaces it, and OnPaint creates one if it is null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseSelectionDrawer SelectionDrawer { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // When neither effect is set, painting is handed entirely to the base Label and
            // nothing below runs.
            if(TextStyle == Style3D.None && !_showGradient)
            {
                base.OnPaint(e);
                return;
            }
            if(_showGradient)
            {
                // Covers a zero-size control, for which OnSizeChanged leaves the drawer null.
                if(SelectionDrawer == null)
                {
                    SelectionDrawer = new FullSelectionDrawer(Bounds);
                }
                SelectionDrawer.DrawSelection(e.Graphics, _gradientColors);
            }

            // Text is laid out over the whole client area, starting at (0, 0).
            RectangleF drawRect = new RectangleF(0, 0, Width, Height);
            StringFormat stringFormat = getStringFormat();
            if(TextStyle == Style3D.None)
            {
                // With a gradient but no 3D style, the text is drawn once in the cached ForeColor
                // brush on top of the gradient.
                e.Graphics.DrawString(Text, Font, foreColorBrush, drawRect, stringFormat);
            }
            else
            {
                draw3Dtext(e.Graphics, drawRect, stringFormat);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Each resize creates a fresh drawer from the new Bounds; a zero width or height
            // leaves it null, to be rebuilt at the next paint.
            SelectionDrawer = Width > 0 && Height > 0 ? new FullSelectionDrawer(Bounds) : null;
        }
        #endregion

        /// <summary>
        /// The brush is created from ForeColor on first use and then reused, so it keeps the color
        /// ForeColor had at that moment.
        /// </summary>
        private Brush foreColorBrush
        {
            get
            {
                if(_foreColorBrush == null)
                {
                    _foreColorBrush = new SolidBrush(ForeColor);
                }
                return _foreColorBrush;
            }
        }

        private StringFormat getStringFormat()
        {
            // Starts horizontally centered, with the StringFormat default of top line alignment;
            // that is the result if TextAlign matches none of the cases.
            StringFormat stringAlignment = new StringFormat
                                               {
                                                   Alignment = StringAlignment.Center
                                               };
            // Columns map Left, Center and Right to Near, Center and Far, and rows map Top, Middle
            // and Bottom the same way. For example, BottomRight gives Far for both LineAlignment
            // and Alignment.
            switch (TextAlign)
            {
                case ContentAlignment.BottomLeft:
                    stringAlignment.LineAlignment = StringAlignment.Far;
                    stringAlignment.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleLeft:
                    stringAlignment.LineAlignment = StringAlignment.Center;
                    stringAlignment.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    stringAlignment.LineAlignment = StringAlignment.Near;
                    stringAlignment.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomCenter:
                    stringAlignment.LineAlignment = StringAlignment.Far;
                    stringAlignment.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleCenter:
                    stringAlignment.LineAlignment = StringAlignment.Center;
                    stringAlignment.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopCenter:
                    stringAlignment.LineAlignment = StringAlignment.Near;
                    stringAlignment.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomRight:
                    stringAlignment.LineAlignment = StringAlignment.Far;
                    stringAlignment.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleRight:
                    stringAlignment.LineAlignment = StringAlignment.Center;
                    stringAlignment.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.TopRight:
                    stringAlignment.LineAlignment = StringAlignment.Near;
                    stringAlignment.Alignment = StringAlignment.Far;
                    break;
            }
            // The flags are assigned, not added, so FormatFlag becomes the complete set of flags
            // used.
            stringAlignment.FormatFlags = _formatFlag;
            return stringAlignment;
        }

        #region Private Secton
        
        /// <summary>
        /// Draws the text twice: first in the background color at the original position, then
        /// offset by one pixel in ForeColor, so the first copy shows as a one-pixel edge.
        /// </summary>
        private void draw3Dtext(
            Graphics graphics, 
            RectangleF drawRect, 
            StringFormat format)
        {
            // A transparent BackColor would make the first copy invisible, so SystemColors.Control
            // is used in its place.
            using(SolidBrush backGroundBrush = 
                new SolidBrush(BackColor == Color.Transparent ? SystemColors.Control : BackColor))
            {
                graphics.DrawString(
                    Text,
                    Font,
                    backGroundBrush,
                    drawRect,
                    format);

                Style3D style3D = TextStyle;
                // Indented moves the second copy up and left, leaving the edge below and to the
                // right; Convex moves it down and right, leaving the edge above and to the left.
                // Any other style keeps the rectangle, so the second copy covers the first
                // exactly.
                switch(style3D)
                {
                    case Style3D.Indented:
                        drawRect.X--; drawRect.Y--;
                        break;
                    case Style3D.Convex:
                        drawRect.X++; drawRect.Y++;
                        break;
                }
                // The same brush is reused with its color switched to ForeColor for the top copy.
                backGroundBrush.Color = ForeColor;

                graphics.DrawString(
                    Text,
                    Font,
                    backGroundBrush,
                    drawRect,
                    format);
            }
        }

        private void gradientColors_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // The cached brush exists only if text has been drawn through the gradient-only
                // path, hence the null check.
                if(_foreColorBrush != null)
                {
                    _foreColorBrush.Dispose();
                }
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        private Style3D _textStyle;
        private bool _showGradient;
        private readonly DrawerColors _gradientColors;
        private SolidBrush _foreColorBrush;
        private StringFormatFlags _formatFlag;

        private IContainer components;

        #endregion
    }
}
