/*
 * Drop-down editor and preview painter for an HSV color range stored as text. EditValue parses the
 * current text through HsvColorPairTypeFormatter, shows an HsvColorSelectionControl in the grid's
 * drop-down, and formats the control's pair back to text once DropDownControl returns. PaintValue
 * fills the preview cell with a diagonal gradient between the two colors when both hues are zero.
 * Otherwise it tiles a bitmap showing the hue and saturation spectrum at full value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.WinFormControls.HsvColorSelection;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class HsvColorTypeEditor : UITypeEditor
    {
        #region Overrides of UITypeEditor

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null value becomes empty text, which parses to the full-range pair.
            if (value == null)
            {
                value = string.Empty;
            }

            IWindowsFormsEditorService editorService = null;

            if (provider != null)
            {
               editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }
            
            // Without an editor service, the value is returned unchanged, or as empty text if it
            // was null.
            if (editorService != null)
            {
                var colorSpectrum = new HsvColorSelectionControl(HsvColorPairTypeFormatter.ParseColorPair((string)value), editorService);

                editorService.DropDownControl(colorSpectrum);

                // The control's current pair is written back however the drop-down was closed.
                value = HsvColorPairTypeFormatter.GetFormattedValue(colorSpectrum.ColorPair);
            }

            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            /// Область рисования
            Rectangle drawArea = e.Bounds;

            /// Пара цветов, выбранных в текущий момент
            Pair<HsvColor, HsvColor> colorPair = HsvColorPairTypeFormatter.ParseColorPair((string)e.Value);

            /// цвета одинаковые, рисуем по монохромной градации
            if (MathHelper.FloatEqual(colorPair.First.Hue, colorPair.Second.Hue) && MathHelper.FloatEqual(colorPair.First.Hue, 0))
            {
                // The gradient runs corner to corner from the first color to the second, fully
                // opaque.
                using(Brush borderBrush = new LinearGradientBrush(drawArea, colorPair.First.ToColor(255), colorPair.Second.ToColor(255), LinearGradientMode.ForwardDiagonal))
                {
                    e.Graphics.FillRectangle(borderBrush, drawArea);
                }
            }
            /// цвета различны, рисуем цветовой спектр на выбранном наборе HSV-значений
            else
            {
                // The bitmap is sized to the cell bounds. The bitmap and the brush are both
                // disposed after the fill.
                using (Bitmap picture = getBitmap(colorPair, e.Bounds))
                {
                    using (Brush borderBrush = new TextureBrush(picture))
                    {
                        e.Graphics.FillRectangle(borderBrush, drawArea);
                    }
                }
            }
        }

        /// <summary>
        /// Метод, формирующий цветовой спектр на основе переданной пары цветов
        /// </summary>
        /// <param name="rect"> размеры окна, в котором будет рисоваться спектр</param>
        private Bitmap getBitmap(Pair<HsvColor, HsvColor> colorPair, Rectangle rect)
        {
            // Hue varies across the width and saturation down the height. Without wrapping, hues
            // 30 and 90 across 60 pixels step by 1 per column.
            float minHue = Math.Min(colorPair.First.Hue, colorPair.Second.Hue);
            float maxHue = Math.Max(colorPair.First.Hue, colorPair.Second.Hue);
            float hueDelta = (maxHue - minHue)/rect.Width;
            //если промежуток проходит через 0
            if(Math.Abs(minHue - maxHue) > 180 && Math.Abs(minHue - maxHue) < 360)
            {
                minHue = Math.Max(colorPair.First.Hue, colorPair.Second.Hue);
                maxHue = Math.Min(colorPair.First.Hue, colorPair.Second.Hue);
                hueDelta = (360 - minHue + maxHue) / rect.Width;
            }
            
            // Saturation runs from First to Second without sorting, so it can decrease down the
            // rows. For example, 0.2 to 0.8 over 30 rows steps by 0.02.
            float minSat = colorPair.First.Saturation;
            float satDelta = (colorPair.Second.Saturation - minSat)/rect.Height;

            var picture = new Bitmap(rect.Width, rect.Height);

            for (int i = 0; i < picture.Width; i++)
            {
                for (int j = 0; j < picture.Height; j++)
                {
                    // A hue past 360 is brought back into range; in the wrap example, column 30
                    // gives 365, which becomes 5.
                    var val = minHue + i*hueDelta;
                    if (val > 360)
                    {
                        val -= 360;
                    }
                    picture.SetPixel(i, j, new HsvColor(val, minSat + satDelta * j, 1f).ToColor(255));
                }
            }
            return picture;
        }
        #endregion
    }
}
