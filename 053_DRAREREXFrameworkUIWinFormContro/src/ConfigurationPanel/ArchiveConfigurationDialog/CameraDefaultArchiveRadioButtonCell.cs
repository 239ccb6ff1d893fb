/*
 * Draws a data-grid check box cell as a radio button that a click can only turn on. Paint reads
 * the formatted CheckState, copies it onto this cell's own DataGridViewRadioButton, and asks that
 * control to draw itself inside the cell's content rectangle. Mouse enter and leave are passed on
 * to the same control. GetContentBounds covers the whole cell. OnContentClick changes Unchecked to
 * Checked while the cell is current and in edit mode, then marks the edit dirty so the grid can
 * commit it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// Кастомная ячейка, основная цель которой имитация кнопки радио
    /// </summary>
    public class CameraDefaultArchiveRadioButtonCell : DataGridViewCheckBoxCell
    {
        /// <summary>
        /// Nothing here adds this control to a container. Paint overwrites its Checked and Visible
        /// state before every use, so it acts only as a painter.
        /// </summary>
        private readonly DataGridViewRadioButton _radioButton = new DataGridViewRadioButton();

        /// <summary>
        /// The true argument makes the cell three-state, so Indeterminate is an accepted value.
        /// Paint uses that value to hide the radio button.
        /// </summary>
        public CameraDefaultArchiveRadioButtonCell() : base(true)
        {
            ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(_radioButton);
        }

        protected override Rectangle GetContentBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
        {
            // Without a grid, an owning column or a valid row there is nothing to measure, so an
            // empty rectangle is returned.
            if (DataGridView == null || rowIndex < 0 || OwningColumn == null)
            {
                return Rectangle.Empty;
            }

            // The content area is the full cell placed at its local origin, so a click anywhere in
            // the cell counts as a content click.
            return new Rectangle(new Point(0, 0), GetSize(rowIndex));
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            if (cellStyle == null)
            {
                throw new ArgumentNullException(nameof(cellStyle));
            }

            // A formatted value that is not a CheckState becomes Unchecked here. A null cell value
            // arrives as Indeterminate through the column's NullValue, which hides the button.
            var formattedCheckedState = (formattedValue as CheckState?).GetValueOrDefault();
            _radioButton.Checked = formattedCheckedState == CheckState.Checked;
            _radioButton.Visible = formattedCheckedState != CheckState.Indeterminate;

            var borderWidths = BorderWidths(advancedBorderStyle);
            var borderLocation = new Size(borderWidths.Left, borderWidths.Top);
            var paddingLocation = new Size(cellStyle.Padding.Left, cellStyle.Padding.Top);
            var contentLocation = cellBounds.Location + borderLocation + paddingLocation;
            var contentSize = cellBounds.Size - borderWidths.Size - cellStyle.Padding.Size;

            var contentBounds = new Rectangle(contentLocation, contentSize);
            // Example: with zero borders and padding, a 40x22 cell at (10, 20) gives content at
            // (12, 22) sized 36x18.
            contentBounds.Inflate(-2, -2); // Two pixel padding

            var cellSelected = elementState.HasFlag(DataGridViewElementStates.Selected);
            // The selection colour is used only when the grid asks for the selection background
            // and the cell is selected.
            var backColor = paintParts.HasFlag(DataGridViewPaintParts.SelectionBackground) && cellSelected
                ? cellStyle.SelectionBackColor
                : cellStyle.BackColor;
            var foreColor = cellStyle.ForeColor;

            if (paintParts.HasFlag(DataGridViewPaintParts.Background))
            {
                using (var br = new SolidBrush(backColor))
                {
                    graphics.FillRectangle(br, cellBounds);
                }
            }

            // The content rectangle is filled with the fore colour, then the radio button paints
            // over it using that same colour as its background. DoPaint returns without drawing
            // when the button is hidden.
            if (paintParts.HasFlag(DataGridViewPaintParts.ContentForeground))
            {
                using (var br = new SolidBrush(foreColor))
                {
                    graphics.FillRectangle(br, contentBounds);
                }

                _radioButton.DoPaint(graphics, contentBounds, foreColor);
            }

            if (paintParts.HasFlag(DataGridViewPaintParts.Border))
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
        }

        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            if (DataGridView == null)
            {
                return;
            }

            var cellAddress = DataGridView.CurrentCellAddress;
            // True only when the clicked cell is the grid's current cell.
            var cellChanged = cellAddress.X == ColumnIndex && cellAddress.Y == e.RowIndex;

            // Edit mode is required because the toggle writes EditingCellFormattedValue. A false
            // return, from an already Checked or Indeterminate value, leaves the grid untouched.
            if (cellChanged && DataGridView.IsCurrentCellInEditMode && TrySwitchCellFormattedValue())
            {
                notifyDataGridViewOfValueChange();
            }
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            _radioButton.SendMouseEnter();
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);
            _radioButton.SendMouseLeave();
        }

        /// <summary>
        /// Only Unchecked moves to Checked. Checked and Indeterminate return false, so clicking a
        /// checked cell never unchecks it, as with a radio button.
        /// </summary>
        private bool TrySwitchCellFormattedValue()
        {
            var currentState = EditingCellFormattedValue as CheckState?;
            switch (currentState)
            {
                case CheckState.Unchecked:
                    EditingCellFormattedValue = CheckState.Checked;
                    return true;
            }

            return false;
        }

        private void notifyDataGridViewOfValueChange()
        {
            // Marks the edited value as changed and tells the grid the current cell is dirty, so
            // the new Checked state can be committed to the cell value.
            EditingCellValueChanged = true;
            DataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
