/*
 * A drop-down property-grid editor for HsvColorRange values. EditValue hosts an
 * HsvColorSelectionControl and reads the edited range back when the drop-down closes. PaintValue
 * draws a preview swatch: a diagonal gradient when both hues are zero, otherwise a bitmap spanning
 * hue horizontally and saturation vertically.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using Norvivio.Bl.Primitive;
using Rectangle = System.Drawing.Rectangle;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.HsvColorSelection;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class HsvColorTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(global::System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(global::System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null value becomes a default range, so the cast below and the control always
            // receive an object.
            if (value == null)
            {
                value = new HsvColorRange();
            }

            var editorService =
                provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            if (editorService != null)
            {
                var editorControl = new HsvColorSelectionControl((HsvColorRange)value, editorService);

                // DropDownControl blocks until the drop-down closes, so the control's range is
                // final on the next line.
                editorService.DropDownControl(editorControl);

                value = editorControl.HsvColorRange;
            }

            return value;
        }

        public override bool GetPaintValueSupported(global::System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
        public override void PaintValue(PaintValueEventArgs e)
        {
            var rect = e.Bounds;

            var range = (HsvColorRange)e.Value;
            var min = range.Min;
            var max = range.Max;

            // Both hues at zero is treated as black and white. The swatch then blends the min and
            // max colours at full alpha rather than sweeping hue.
            if (MathHelper.DoubleEqual(min.Hue, max.Hue) && MathHelper.DoubleEqual(min.Hue, 0))
            {
                // black and white
                using (var brush = new LinearGradientBrush(rect, min.ToColor(255), max.ToColor(255), LinearGradientMode.ForwardDiagonal))
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else
            {
                using (var bitmap = getBitmap(min, max, e.Bounds))
                {
                    using (TextureBrush brush = new TextureBrush(bitmap))
                    {
                        e.Graphics.FillRectangle(brush, rect);
                    }
                }
            }
        }

        private Bitmap getBitmap(HsvColor min, HsvColor max, Rectangle rect)
        {
            // Hue runs along the x axis and saturation along the y axis, with brightness fixed at
            // 1.
            double minHue = Math.Min(min.Hue, max.Hue);
            double maxHue = Math.Max(min.Hue, max.Hue);
            var deltaHue = (maxHue - minHue) / rect.Width;
            // A span strictly between 180 and 360 degrees is drawn the short way through 360. For
            // example, hues 10 and 350 give a span of 340, so the start becomes 350 and the step
            // becomes (360-350+10)/width, which covers 20 degrees in total.
            if (Math.Abs(minHue - maxHue) > 180 && Math.Abs(minHue - maxHue) < 360)
            {
                minHue = Math.Max(min.Hue, max.Hue);
                maxHue = Math.Min(min.Hue, max.Hue);
                deltaHue = (360 - minHue + maxHue) / rect.Width;
            }

            var minSat = min.Saturation;
            var deltaSat = (max.Saturation - minSat) / rect.Height;

            var bmp = new Bitmap(rect.Width, rect.Height);
            for (var x = 0; x < bmp.Width; x++)
            {
                for (var y = 0; y < bmp.Height; y++)
                {
                    var hue = minHue + x * deltaHue;
                    // Hues past 360 after the wrapped sweep are brought back into range, so 365
                    // becomes 5.
                    if (hue > 360)
                    {
                        hue -= 360;
                    }

                    bmp.SetPixel(x, y, new HsvColor(hue, minSat + deltaSat * y, 1).ToColor(255));
                }
            }

            return bmp;
        }
    }
}
