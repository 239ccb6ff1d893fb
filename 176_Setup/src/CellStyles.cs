/*
 * Supplies ready-made DataGridView cell styles: red text for errors, gray Tahoma text for
 * read-only cells and italic Tahoma for installed entries.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Setup
{
    class CellStyles
    {
        public static DataGridViewCellStyle ErrorStyle
        {
            get
            {
                // A new style object is built on every get, so a grid that changes one cell's
                // style does not alter the styles given to other cells.
                return new DataGridViewCellStyle
                {
                    ForeColor = Color.Red,
                    SelectionForeColor = Color.Red,
                    Alignment = DataGridViewContentAlignment.MiddleLeft,
                    WrapMode = DataGridViewTriState.False
                };
            }
        }

        public static DataGridViewCellStyle ReadOnlyStyle
        {
            get
            {
                return new DataGridViewCellStyle
                {
                    ForeColor = Color.Gray,
                    SelectionForeColor = Color.Gray,
                    Alignment = DataGridViewContentAlignment.MiddleLeft,
                    WrapMode = DataGridViewTriState.False,
                    Font = new Font("Tahoma", 8, FontStyle.Regular)
                };
            }
        }

        public static DataGridViewCellStyle InstalledStyle
        {
            get
            {
                // Only the font is set, so the grid's inherited colors and alignment still apply.
                return new DataGridViewCellStyle
                {
                    Font = new Font("Tahoma", 8, FontStyle.Italic)
                };
            }
        }
    }
}
