/*
 * An image cell that acts as a push button in each row whose value is a non-empty
 * DisplayNameValue<String>. GetValue unwraps that value and, as a side effect, sets
 * ArchiveAvailable and the tooltip; Paint then draws either a gradient button with the column's
 * image or a plain empty cell, so ArchiveAvailable reflects the most recent GetValue call. The
 * mouse handlers keep two flags: _isPressed records that the left button went down in this cell,
 * and _drawPressed selects the sunken look, which is dropped when the pointer leaves and restored
 * when it comes back while the button is still held. The owning column clears the held state
 * through ReleasePressesMode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    /// <summary>
    /// "Выключатель" журнала.
    /// </summary>
    public class SystemJournalSwitcherCell : DataGridViewImageCell
    {
        /// <summary>
        /// Set by a left-button press in this cell; cleared by mouse up here or by
        /// ReleasePressesMode.
        /// </summary>
        private bool _isPressed;
        /// <summary>
        /// Selects the sunken border and reversed gradient when painting.
        /// </summary>
        private bool _drawPressed;

        /// <summary>
        /// Возвращает истину если доступен архив.
        /// </summary>
        public bool ArchiveAvailable
        {
            get;
            private set;
        }

        /// <summary>
        /// Clears only the held flag; _drawPressed keeps its value until the pointer leaves the
        /// cell.
        /// </summary>
        internal void ReleasePressesMode()
        {
            _isPressed = false;
        }

        public override object Clone()
        {
            var journalSwitcherCell = (SystemJournalSwitcherCell) base.Clone();
            // The property has a private setter, so the clone is given the same archive state
            // here.
            journalSwitcherCell.ArchiveAvailable = ArchiveAvailable;

            return journalSwitcherCell;
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                _drawPressed = true;
                _isPressed = true;
            }
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Any button release clears the held flag, but the sunken look stays until the pointer
            // leaves the cell.
            _isPressed = false;
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            // The cell is repainted only when the look actually changes.
            if (_drawPressed)
            {
                _drawPressed = false;
                DataGridView.InvalidateCell(this);
            }
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            // Re-entering with the button still held restores the sunken look.
            if (_isPressed)
            {
                _drawPressed = true;
                DataGridView.InvalidateCell(this);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            if (ArchiveAvailable)
            {
                paintImageCell(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle, paintParts);
            }
            else
            {
                paintEmptyCell(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle, paintParts);
            }
        }

        protected override object GetFormattedValue(object value,
            int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            // Any non-null value formats to the column's image, whatever the value is; only null
            // yields no image.
            if (value == null)
            {
                return null;
            }

            // The cast throws if the owning column is not a DataGridViewImageColumn.
            return ((DataGridViewImageColumn)OwningColumn).Image;
        }

        protected override object GetValue(int rowIndex)
        {
            // A non-empty DisplayNameValue marks the archive available, shows its display name as
            // tooltip and returns its inner string.
            var val = base.GetValue(rowIndex);
            if (val is DisplayNameValue<String>)
            {
                var dispVal = (DisplayNameValue<String>) val;
                if (!dispVal.IsEmpty)
                {
                    ArchiveAvailable = true;
                    ToolTipText = dispVal.DisplayName;

                    return dispVal.Value;
                }                
            }
            
            // Any other value, including an empty DisplayNameValue, marks the cell unavailable,
            // clears the tooltip and reads as null.
            ArchiveAvailable = false;
            ToolTipText = String.Empty;

            return null;
        }

        private void paintImageCell(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Pressed gives an inset border and a gradient running the opposite diagonal; released
            // gives outset and the forward diagonal.
            advancedBorderStyle.All = _drawPressed
                ? DataGridViewAdvancedCellBorderStyle.Inset
                : DataGridViewAdvancedCellBorderStyle.Outset;

            var mode = _drawPressed
                ? LinearGradientMode.BackwardDiagonal
                : LinearGradientMode.ForwardDiagonal;

            // Background and border are painted only when the grid requests those parts, but the
            // image below is always drawn.
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (var gradBrush =
                    new LinearGradientBrush(cellBounds, SystemColors.ControlDark,
                        OemUiTuning.TableSearchEventLogBackColor, mode))
                {
                    graphics.FillRectangle(gradBrush, cellBounds);
                }
            }

            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // Draw the column image centered in the cell.
            var col = (DataGridViewImageColumn)OwningColumn;

            // The image is centred with integer division, as in the header cell: a 16-pixel image
            // in a 40-pixel cell sits at Left + 12.
            var valueBounds = cellBounds;
            var image = col.Image;
            var width = image.Width;
            var height = image.Height;
            graphics.DrawImage(col.Image,
                valueBounds.Left + (valueBounds.Width - width) / 2,
                valueBounds.Top + (valueBounds.Height - height) / 2,
                width,
                height
                );
        }

        private void paintEmptyCell(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Without an archive the cell shows a raised border over the grid's own back colour
            // and no image.
            advancedBorderStyle.All = DataGridViewAdvancedCellBorderStyle.Outset;

            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                using (var solidBrush = new SolidBrush(DataGridView.BackColor))
                {
                    graphics.FillRectangle(solidBrush, cellBounds);
                }
            }

            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
        }
    }
}
