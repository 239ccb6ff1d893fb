using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    /// <summary>
    /// A column of flat buttons that show one picture (e.g. a "remove" cross). A pressed button is drawn pressed until
    /// the grid calls <see cref="ReleasePressedState"/> on mouse up, wherever the mouse is then.
    /// </summary>
    public class ButtonStyleImageColumn : DataGridViewColumn
    {
        private Image _image;

        public ButtonStyleImageColumn() : base(new ButtonStyleImageCell())
        {
        }

        public Image Image
        {
            get => _image;
            set { _image = value; DataGridView?.InvalidateColumn(Index); }
        }

        /// <summary>
        /// Row of the button drawn pressed, -1 for none.
        /// </summary>
        internal int PressedRowIndex { get; set; } = -1;

        public void ReleasePressedState()
        {
            if (PressedRowIndex < 0) return;
            var row = PressedRowIndex;
            PressedRowIndex = -1;
            if (DataGridView != null && row < DataGridView.RowCount)
                DataGridView.InvalidateCell(Index, row);
        }

        public override object Clone()
        {
            var column = (ButtonStyleImageColumn)base.Clone();
            column.Image = _image;
            return column;
        }
    }

    public class ButtonStyleImageCell : DataGridViewCell
    {
        private ButtonStyleImageColumn column => OwningColumn as ButtonStyleImageColumn;

        // The grid formats each cell's value before painting it, to the cell's formatted type.
        public override Type FormattedValueType => typeof(Image);

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (column == null || e.Button != MouseButtons.Left) return;
            column.PressedRowIndex = e.RowIndex;
            DataGridView.InvalidateCell(this);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            using (var brush = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(brush, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            var image = column?.Image;
            if (image == null) return;
            // A pressed button's picture is drawn one pixel down and right.
            var shift = column.PressedRowIndex == rowIndex ? 1 : 0;
            graphics.DrawImage(image, cellBounds.Left + (cellBounds.Width - image.Width) / 2 + shift,
                cellBounds.Top + (cellBounds.Height - image.Height) / 2 + shift, image.Width, image.Height);
        }
    }
}
