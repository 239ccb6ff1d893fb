/*
 * Draws an optional image at the left edge, vertically centered, followed by single-line text in
 * the remaining width, and sizes itself to fit that content. The control caches two measurements:
 * the text size and the combined preferred size. Any change to Text, Font, Image or TextIndent
 * clears the affected cache and calls adjustSize. adjustSize reads PreferredSize, which rebuilds
 * the cache through GetPreferredSize, then repaints. A tooltip owned by the control always mirrors
 * the current Text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class LegendLabel : Control
    {
        /// <summary>
        /// Cached TextRenderer measurement of Text in Font; null means it must be measured again.
        /// Font and text changes clear it.
        /// </summary>
        private Size? _textPreferredSize;
        /// <summary>
        /// Cached total size of image, indent and text; null forces GetPreferredSize to recompute
        /// it. It is cleared whenever the text cache, Image or TextIndent changes.
        /// </summary>
        private Size? _preferredSize;
        private Image _image;
        /// <summary>
        /// Gap in pixels between the image and the text; it is applied only when Image is set.
        /// </summary>
        private int _textIndent = 2;

        /// <summary>
        /// Owned by this control and disposed in Dispose; it shows the full Text, which can be cut
        /// off with an ellipsis when painted.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip();

        public LegendLabel()
        {
            // Painting is done entirely in OnPaint and double-buffered. Transparent back color
            // support is required because the constructor sets BackColor to Transparent, which
            // WinForms rejects without this style.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.OptimizedDoubleBuffer, true);

            // Not selectable, so the label never takes focus by click or tab.
            SetStyle(ControlStyles.FixedHeight | ControlStyles.Selectable, false);

            // Repaints the whole control on resize, because both the image's vertical centering
            // and the text ellipsis depend on the current size.
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;

            // Registers the tooltip with the Text present at construction; OnTextChanged
            // re-registers it on every later change.
            _toolTip.SetToolTip(this, Text);
        }

        public int TextIndent
        {
            get { return _textIndent; }
            set
            {
                // Skipping equal values avoids re-measuring and resizing when the value is
                // unchanged.
                if (_textIndent != value)
                {
                    _textIndent = value;
                    // The cache must be cleared before adjustSize runs; otherwise PreferredSize
                    // would return the stale cached size and the control would not resize.
                    invalidatePreferredSize();
                    adjustSize();
                }
            }
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                // Reference comparison; assigning the same Image instance does nothing.
                if (_image != value)
                {
                    _image = value;
                    invalidatePreferredSize();
                    adjustSize();
                }
            }
        }

        /// <summary>
        /// Releases the tooltip when disposing, then lets the base control release its resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// proposedSize is ignored and the cached size is returned. Example: a 16x16 image with
        /// indent 2 and text measured at 60x13 gives a width of 16+2+60 = 78 and a height of
        /// max(16,13) = 16. Without an image, the result is just the text size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (_preferredSize == null)
            {
                var textSize = measureTextPreferredSize();
                var imageSize = Image != null
                                     ? new Size(Image.Width + TextIndent, Image.Height)
                                     : Size.Empty;

                _preferredSize = new Size(imageSize.Width + textSize.Width,
                                         Math.Max(imageSize.Height, textSize.Height));
            }
            return _preferredSize.Value;
        }

        #region event handlers

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // A new font changes the text measurement, so both caches are dropped before resizing.
            invalidateTextPreferredSize();
            adjustSize();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Keeps the tooltip equal to the new Text before the size is recomputed.
            _toolTip.SetToolTip(this, Text);
            invalidateTextPreferredSize();
            adjustSize();
        }

        /// <summary>
        /// Layout must match GetPreferredSize. The image sits at x = 0 with y = (height - image
        /// height) / 2, for example (20-16)/2 = 2. The text starts at image width + TextIndent and
        /// is drawn in the disabled color while Enabled is false.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var x = 0;
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, ClientRectangle.Left,
                                    (ClientSize.Height - Image.Height) / 2,
                                    Image.Width, Image.Height);
                x = Image.Width + TextIndent;
            }
            if (!String.IsNullOrEmpty(Text))
            {
                var labelBounds = Rectangle.FromLTRB(ClientRectangle.Left + x,
                                                     ClientRectangle.Top,
                                                     ClientRectangle.Right,
                                                     ClientRectangle.Bottom);

                var flags = createTextFormatFlags();
                TextRenderer.DrawText(e.Graphics, Text, Font, labelBounds,
                                      Enabled ? ForeColor : SystemColors.ControlDark, flags);
            }
            // Called after the custom drawing so Paint event handlers draw on top of the image and
            // text.
            base.OnPaint(e);
        }

        /// <summary>
        /// With a transparent background, the parent shows through this control, so the parent area
        /// under these bounds, including its children, is invalidated to repaint.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            var parent = Parent;
            if (parent != null)
            {
                parent.Invalidate(Bounds, true);
            }
            base.OnBackColorChanged(e);
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            // Transparent areas show the parent's color, so a parent color change needs a repaint
            // here.
            Invalidate();
            base.OnParentBackColorChanged(e);
        }

        #endregion

        #region private methods

        private TextFormatFlags createTextFormatFlags()
        {
            // EndEllipsis trims text that is too wide with an ellipsis. NoPrefix draws '&'
            // literally instead of as a mnemonic underline. VerticalCenter centers the line within
            // the label bounds.
            return TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
        }

        /// <summary>
        /// Measures Text only when nothing is cached, stores the result, and then returns the
        /// cached value.
        /// </summary>
        private Size measureTextPreferredSize()
        {
            var textPreferredSize = _textPreferredSize.GetValueOrDefault();
            if (_textPreferredSize == null)
            {
                textPreferredSize = TextRenderer.MeasureText(Text, Font);
                _textPreferredSize = textPreferredSize;
            }
            return _textPreferredSize.Value;
        }

        private void invalidatePreferredSize()
        {
            _preferredSize = null;
        }

        /// <summary>
        /// The total size depends on the text size, so clearing the text cache also clears the
        /// total.
        /// </summary>
        private void invalidateTextPreferredSize()
        {
            _textPreferredSize = null;
            invalidatePreferredSize();
        }

        /// <summary>
        /// Sets Size to the content size every time an input changes, regardless of AutoSize, then
        /// repaints with the new layout.
        /// </summary>
        private void adjustSize()
        {
            Size = PreferredSize;
            Invalidate();
        }

        #endregion
    }
}
