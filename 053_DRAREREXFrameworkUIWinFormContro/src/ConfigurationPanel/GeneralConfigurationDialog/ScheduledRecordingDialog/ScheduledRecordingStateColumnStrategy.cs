/*
 * Paints an image column's cell by hand with the grid's header background, right and bottom grid
 * lines, and the cell's image centred at natural size. It is an extension called with the column
 * and a CellPainting event's arguments.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    internal static class ScheduledRecordingStateColumnStrategy
    {
        public static void CellPaintingHandled(this DataGridViewImageColumn column, DataGridViewCellPaintingEventArgs e)
        {
            using (var brush = new SolidBrush(column.DataGridView.ColumnHeadersDefaultCellStyle.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.CellBounds);
            }

            using (var brush = new SolidBrush(column.DataGridView.GridColor))
            {
                using (var pen = new Pen(brush))
                {
                    // Right and Bottom lie one pixel outside the cell, so the minus one keeps the
                    // lines inside its bounds.
                    e.Graphics.DrawLine(pen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                    e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                }
            }

            // A null value leaves only the background and lines; a non-Image value makes this cast
            // throw.
            var img = (Image)column.DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (img != null)
            {
                int width = img.Width;
                int height = img.Height;
                // For a 100x40 cell at (10,20) and a 16x16 image: x = 10+84/2 = 52, y = 20+24/2 =
                // 32; an odd spare pixel falls on the right or bottom.
                e.Graphics.DrawImage(img, e.CellBounds.Left + (e.CellBounds.Width - width) / 2, e.CellBounds.Top + (e.CellBounds.Height - height) / 2, width, height);
            }
        }
    }
}
