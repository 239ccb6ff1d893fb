/*
 * Draws a column header cell with a small framed colour sample centred over the normal header. The
 * base header is drawn first. A white square of GlyphSize is then filled and outlined in
 * BorderColor. That square is shrunk by 2 pixels on each side, filled with ArchiveColor and
 * outlined again, so a white ring separates the two borders.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class ArciveColorDataGridViewHeaderCell : DataGridViewColumnHeaderCell
    {
        public Color ArchiveColor { get; set; }

        public Size GlyphSize { get; set; }

        public Color BorderColor { get; set; }

        protected override void Paint (Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint (graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // The swatch is drawn only when this paint pass includes content foreground; other
            // passes keep just the base header.
            if ((paintParts & DataGridViewPaintParts.ContentForeground) <= 0) return;

            // Centres the glyph in the cell, e.g. a cell 100 wide at Left 0 with a 16-wide glyph
            // gives x = 0 + (100 - 16) / 2 = 42.
            int x = cellBounds.Left + (cellBounds.Width - GlyphSize.Width) / 2;
            int y = cellBounds.Top + (cellBounds.Height - GlyphSize.Height) / 2;
            Rectangle bounds = new Rectangle (x, y, GlyphSize.Width, GlyphSize.Height);

            using (Brush backgroundBrush = new SolidBrush (Color.White))
                graphics.FillRectangle (backgroundBrush, bounds);

            using (Pen borderPen = new Pen (BorderColor))
            {
                // DrawRectangle covers width + 1 pixels, so subtracting 1 keeps the outline inside
                // the filled square.
                graphics.DrawRectangle (borderPen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);

                bounds.Inflate (-2, -2);

                using (Brush fillingBrush = new SolidBrush (ArchiveColor))
                    graphics.FillRectangle (fillingBrush, bounds);

                graphics.DrawRectangle (borderPen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
        }
    }
}
