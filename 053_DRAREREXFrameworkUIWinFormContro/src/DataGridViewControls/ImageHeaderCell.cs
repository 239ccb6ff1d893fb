/*
 * A column header cell that paints a background fill, a single right border and a centred icon,
 * ignoring the header text and the requested paint parts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    public sealed class ImageHeaderCell : DataGridViewColumnHeaderCell
    {
        private Image _icon;

        public ImageHeaderCell(Image icon)
        {
            _icon = icon;
        }

        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            /*The row index of the cell that is being painted.*/ int rowIndex,
            DataGridViewElementStates dataGridViewElementState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts
            )
        {
            using (var brush = new SolidBrush(cellStyle.BackColor))
            {
                graphics.FillRectangle(brush, cellBounds);
            }

            // Forcing a single right border draws a divider between neighbouring headers whatever
            // style the grid passes in.
            advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.Single;
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            // With no icon the header shows only its background and border.
            if (_icon == null)
            {
                return;
            }

            var iconWidth = _icon.Width;
            var iconHeight = _icon.Height;

            // Integer centring: a 40-pixel-wide cell with a 16-pixel icon puts the icon at Left +
            // 12; an icon larger than the cell gets a negative offset and overhangs both sides
            // evenly.
            graphics.DrawImage(_icon, cellBounds.Left + (cellBounds.Width - iconWidth) / 2,
                cellBounds.Top + (cellBounds.Height - iconHeight) / 2, iconWidth, iconHeight);
        }
    }
}
