/*
 * Defines a grid column of hour selector cells that passes value and current-cell changes to a
 * strategy object and paints its own cells. The strategy is supplied once at construction and
 * receives the column itself on each call. Painting fills the background, draws the right and
 * bottom grid lines, then draws the value as text, showing values that parse as dates as short
 * times.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    public sealed class HourSelectorColumn : DataGridViewColumn
    {
        /// <summary>
        /// Receives every CellValueChanged and CurrentCellChanged call; it is set once in the
        /// constructor and is not null after the guard.
        /// </summary>
        private readonly BaseColumnStrategy _columnStrategy;

        /// <summary>
        /// The base constructor gets a new HourSelectorCell as the template, so cells added to this
        /// column are hour selector cells unless the template is replaced.
        /// </summary>
        public HourSelectorColumn(BaseColumnStrategy columnStrategy) : base(new HourSelectorCell())
        {
            _columnStrategy = Guard.ArgumentNotNull(columnStrategy, nameof(columnStrategy));
        }

        /// <summary>
        /// Passes the column itself plus the arguments to the strategy, adding no logic of its own.
        /// </summary>
        public void CellValueChanged(TimeSpan internalLength, int rowIndex, DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording.IScheduledRecordingInterval interval)
        {
            _columnStrategy.CellValueChanged(this, internalLength, rowIndex, interval);
        }

        public DateTime CurrentCellChanged()
        {
            return _columnStrategy.CurrentCellChanged(this);
        }

        public override DataGridViewCell CellTemplate
        {
            get { return base.CellTemplate; }
            set
            {
                // Ignore templates that are not an HourSelectorCell.
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(HourSelectorCell)))
                {
                    // A rejected template is dropped without error and the previous template stays
                    // in place; a null value skips the check and goes to the base.
                    return;
                }
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// Paints a body cell completely: background, right and bottom grid lines, then the value
        /// text. Header cells, whose row or column index is below zero, are left untouched.
        /// </summary>
        public void CellPaintingHandled(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            Color backgroundBrushColor = e.CellStyle.BackColor;
            Rectangle filledInRectangle = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);

            if ((e.State & DataGridViewElementStates.Selected)
                == DataGridViewElementStates.Selected)
            {
                backgroundBrushColor = e.CellStyle.SelectionBackColor;
                // When the cell is selected, the fill is one pixel shorter: a 20-pixel-high cell
                // at Y is filled from Y to Y+18, while the bottom grid line is drawn at Y+19.
                filledInRectangle.Height -= 1;
            }

            using (SolidBrush backgroundBrush = new SolidBrush(backgroundBrushColor))
            {
                e.Graphics.FillRectangle(backgroundBrush, filledInRectangle);
            }

            // Both lines sit on the cell's last pixel column and row (Right - 1, Bottom - 1),
            // inside its bounds.
            using (SolidBrush gridBrush = new SolidBrush(this.DataGridView.GridColor))
            using (Pen gridLinePen = new Pen(gridBrush))
            {
                e.Graphics.DrawLine(gridLinePen,
                e.CellBounds.Right - 1,
                e.CellBounds.Top,
                e.CellBounds.Right - 1,
                e.CellBounds.Bottom - 1);

                e.Graphics.DrawLine(gridLinePen,
                e.CellBounds.Left - 1,
                e.CellBounds.Bottom - 1,
                e.CellBounds.Right - 1,
                e.CellBounds.Bottom - 1);
            }

            // A null value leaves only the background and grid lines painted.
            if (e.Value != null)
            {
                Color cellForeColor;
                if ((e.State & DataGridViewElementStates.Selected)
                    == DataGridViewElementStates.Selected)
                {
                    cellForeColor = e.CellStyle.SelectionForeColor;
                }
                else
                {
                    cellForeColor = e.CellStyle.ForeColor;
                }

                // Font and alignment come from the grid's DefaultCellStyle rather than the cell's
                // own style, while the colors follow e.CellStyle.
                draw3DText(e.Graphics, cellForeColor, DataGridView.DefaultCellStyle.Font, e.CellBounds, DataGridView.DefaultCellStyle.Alignment, e.Value.ToString());
            }
        }

        /// <summary>
        /// Maps a grid content alignment to a StringFormat, with the horizontal position in
        /// Alignment and the vertical position in LineAlignment; for example, BottomRight gives Far
        /// and Far. Any unlisted value, such as NotSet, keeps Center horizontally and the
        /// StringFormat default vertically. The caller owns the result and must dispose it.
        /// </summary>
        private static StringFormat getStringFormat(DataGridViewContentAlignment alignment)
        {
            StringFormat result = new StringFormat
            {
                Alignment = StringAlignment.Center
            };
            switch (alignment)
            {
                case DataGridViewContentAlignment.BottomLeft:
                    result.LineAlignment = StringAlignment.Far;
                    result.Alignment = StringAlignment.Near;
                    break;
                case DataGridViewContentAlignment.MiddleLeft:
                    result.LineAlignment = StringAlignment.Center;
                    result.Alignment = StringAlignment.Near;
                    break;
                case DataGridViewContentAlignment.TopLeft:
                    result.LineAlignment = StringAlignment.Near;
                    result.Alignment = StringAlignment.Near;
                    break;
                case DataGridViewContentAlignment.BottomCenter:
                    result.LineAlignment = StringAlignment.Far;
                    result.Alignment = StringAlignment.Center;
                    break;
                case DataGridViewContentAlignment.MiddleCenter:
                    result.LineAlignment = StringAlignment.Center;
                    result.Alignment = StringAlignment.Center;
                    break;
                case DataGridViewContentAlignment.TopCenter:
                    result.LineAlignment = StringAlignment.Near;
                    result.Alignment = StringAlignment.Center;
                    break;
                case DataGridViewContentAlignment.BottomRight:
                    result.LineAlignment = StringAlignment.Far;
                    result.Alignment = StringAlignment.Far;
                    break;
                case DataGridViewContentAlignment.MiddleRight:
                    result.LineAlignment = StringAlignment.Center;
                    result.Alignment = StringAlignment.Far;
                    break;
                case DataGridViewContentAlignment.TopRight:
                    result.LineAlignment = StringAlignment.Near;
                    result.Alignment = StringAlignment.Far;
                    break;
            }
            return result;
        }

        private static void draw3DText(Graphics graphics,
                                       Color foreColor,
                                       Font font,
                                       RectangleF drawRect,
                                       DataGridViewContentAlignment alignment,
                                       string text
            )
        {
            
            // Text that parses as a DateTime under the current culture is replaced by that
            // culture's short time form; for example, a date-time at 14:30 becomes 14:30 or 2:30
            // PM. Any other text is drawn as given.
            text = DateTime.TryParse(text, out var dateTime) ? dateTime.ToShortTimeString() : text;
            using (StringFormat drawFormat = getStringFormat(alignment))
            {
                UI.Component.TextToBitmapConverterGDI.DrawTextOnRect(text, Rectangle.Empty,
                    drawRect, drawFormat, TextFormatFlags.Default, font, foreColor, graphics
                   , UI.Component.TextToBitmapConverterGDI.GDIPlusPreferred);
            }
        }
    }
}
