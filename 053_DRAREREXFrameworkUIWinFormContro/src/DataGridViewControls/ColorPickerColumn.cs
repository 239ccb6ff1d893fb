using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    /// <summary>
    /// Grid column of colours (the key-word and word-colour grids): each cell shows a swatch with the colour's name,
    /// and a click on it picks another colour in the colour dialog.
    /// </summary>
    public class ColorPickerColumn : DataGridViewColumn
    {
        public ColorPickerColumn() : base(new ColorPickerCell())
        {
        }
    }

    public class ColorPickerCell : DataGridViewCell
    {
        public override Type ValueType { get { return typeof(Color); } }

        public override Type FormattedValueType { get { return typeof(string); } }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            return value is Color color ? color.Name : string.Empty;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            using (var back = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(back, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            var swatch = new Rectangle(cellBounds.X + 3, cellBounds.Y + 3, cellBounds.Height - 7, cellBounds.Height - 7);
            if (value is Color color)
            {
                using (var brush = new SolidBrush(color))
                    graphics.FillRectangle(brush, swatch);
                graphics.DrawRectangle(Pens.Black, swatch);
            }
            var text = new Rectangle(swatch.Right + 3, cellBounds.Y, cellBounds.Width - swatch.Width - 6, cellBounds.Height);
            TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, text, cellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            if (DataGridView == null || DataGridView.ReadOnly || ReadOnly)
                return;
            using (var dialog = new ColorDialog { Color = Value is Color color ? color : Color.Empty })
            {
                if (dialog.ShowDialog(DataGridView.FindForm()) == DialogResult.OK)
                    Value = dialog.Color;
            }
        }
    }
}
