/*
 * Button that shows its current color as a filled swatch inside a gray frame image, and opens the
 * standard color dialog on click. The color is held in a SolidBrush. Setting it replaces the
 * brush, redraws the swatch bitmap and raises ValueChanged, which also happens when the dialog
 * closes with OK. Drawing errors are logged, not thrown.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Implements a set of pre-made controls to be used or inherited by custom widgets and pages.
    /// This class represents button for choosing color.
    /// </summary>
    public class ColorPicker : Button
    {
        #region Constants

        private const int WIDTH = 37;
        private const int HEIGHT = 23;

        #endregion

        #region Fields

        private SolidBrush _brush;
        /// <summary>
        /// Created on the first draw and reused by every later redraw.
        /// </summary>
        private Bitmap _bitmap;

        #endregion

        #region Constructor

        public ColorPicker(Color defaultColor) : base("Button.Color.grayBTN", false, false, false, true)
        {
            FixedSize = new Size(WIDTH, HEIGHT);
            _brush = new SolidBrush(defaultColor);
            drawColor();
        }

        #endregion

        #region Public props and functions

        /// <summary>
        /// Color for widget.
        /// </summary>
        public Color Color
        {
            get { return _brush.Color; }
            set
            {
                // The old brush is disposed before being replaced. ValueChanged is raised even
                // when the new color equals the old one.
                _brush.Dispose();
                _brush = new SolidBrush(value);
                drawColor();
                CallHelper.Call(this, ValueChanged);
            }
        }

        /// <summary>Event raised after value updated.</summary>
        public event EventHandler ValueChanged;
        #endregion

        #region Protected props and functions

        /// <summary>Invoked when widget is clicked.</summary>
        /// <param name="e">The event data containing clickability of the event.</param>
        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Only OK goes through the setter, so Cancel leaves the color alone and raises no
            // event.
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = Color;
                if (dialog.ShowDialog() == DialogResult.OK)
                    Color = dialog.Color;
            }
        }

        #endregion

        #region Disposal

        public override void Dispose()
        {
            _brush.Dispose();
            _bitmap.Dispose();
            base.Dispose();
        }
        #endregion

        #region Private functions

        private void drawColor()
        {
            try
            {
                if (_bitmap == null)
                    _bitmap = new Bitmap(Width, Height);

                using (Graphics graphics = Graphics.FromImage(_bitmap))
                {
                    // SourceCopy replaces pixels instead of blending, so a semi-transparent color
                    // does not mix with the previous swatch.
                    graphics.CompositingMode = global::System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    // Leaves a 2-pixel margin: a 37x23 bitmap gets a 33x19 fill starting at (2,2).
                    graphics.FillRectangle(_brush, new Rectangle(2, 2, _bitmap.Width - 4, _bitmap.Height - 4));
                    // Each redraw wraps the same bitmap in a new WidgetBitmap and sets it centered
                    // as the icon.
                    SetIconDirect(new Images.WidgetBitmap(_bitmap), Alignment.CENTER);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion
    }
}
