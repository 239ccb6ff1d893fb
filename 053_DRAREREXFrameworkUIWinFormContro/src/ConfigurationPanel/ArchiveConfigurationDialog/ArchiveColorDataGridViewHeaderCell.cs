/*
 * Draws a column header cell that, after the standard header painting, adds a centered color
 * swatch. The swatch is a bordered white square of GlyphSize with a smaller square inside it,
 * filled with ArchiveColor and outlined in BorderColor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class ArchiveColorDataGridViewHeaderCell : DataGridViewColumnHeaderCell
    {
        public Color ArchiveColor { get;  set; }

        public Size GlyphSize { get; set; }

        public Color BorderColor { get; set; }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // The swatch counts as content background, so it is skipped when the caller did not
            // ask for that part.
            if ((paintParts & DataGridViewPaintParts.ContentBackground) <= 0)
                return;

            // Centers the glyph; a 100-wide cell and a 16-wide glyph give left = cellBounds.Left +
            // 42.
            var left = cellBounds.Left + (cellBounds.Width - GlyphSize.Width) / 2;
            var top = cellBounds.Top + (cellBounds.Height - GlyphSize.Height) / 2;
            var rectangle = new Rectangle(left, top, GlyphSize.Width, GlyphSize.Height);

            using (Brush whiteBackground = new SolidBrush(Color.White))
            {
                graphics.FillRectangle(whiteBackground, rectangle);
            }

            using (var border = new Pen(BorderColor))
            {
                // Width and height are reduced by one because DrawRectangle covers one extra pixel
                // on the right and bottom.
                graphics.DrawRectangle(border, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
                // Shrinks the area by two pixels on each side, so a 16x16 glyph leaves a 12x12
                // colored square inside a white ring.
                rectangle.Inflate(-2, -2);

                using (var brush = new SolidBrush(ArchiveColor))
                {
                    graphics.FillRectangle(brush, rectangle);
                }

                graphics.DrawRectangle(border, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
            }
        }
    }
}
