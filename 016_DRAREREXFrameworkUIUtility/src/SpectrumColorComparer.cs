using System;
using System.Drawing;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Упорядочивает цвета: сначала серые (от белого к чёрному), затем цветные по HSV
    /// </summary>
    public class SpectrumColorComparer : IComparer<Color>
    {
        /// <summary>
        /// Scales a 0..255 channel to 0..1 by multiplying instead of dividing.
        /// </summary>
        private const float INV_255 = 1f / 255f;

        /// <summary>
        /// Сравнивает два цвета для упорядочивания.
        /// Результат: отрицательное число, если a идёт раньше b;
        /// 0, если цвета эквивалентны;
        /// положительное число, если a идёт после b.
        /// </summary>
        /// <param name="a">Цвет A</param>
        /// <param name="b">Цвет B</param>
        /// <returns>Результат сравнения</returns>
        public int Compare(Color a, Color b)
        {
            bool isAGray = ColorHelper.IsGrayscale(a);
            bool isBGray = ColorHelper.IsGrayscale(b);

            // Оба серые --- упорядочиваем от белого к чёрному
            if (isAGray && isBGray)
            {
                // b is compared with a, so a higher red value comes first. Grays have equal
                // channels, so R alone orders them from white to black.
                return b.R.CompareTo(a.R);
            }

            // Цветной всегда после серого
            if (isAGray)
            {
                // A gray comes before a coloured colour.
                return -1;
            }
            if (isBGray)
            {
                return 1;
            }

            // Оба цветные --- сравниваем по HSV
            // counting values
            (float hueA, float satA, float valA) = getHsvValues(a);
            (float hueB, float satB, float valB) = getHsvValues(b);

            // compare values
            int result = hueA.CompareTo(hueB);
            // Coloured colours are ordered by hue first, then saturation, then value, all
            // ascending.
            if (result != 0)
            {
                return result;
            }

            result = satA.CompareTo(satB);
            if (result != 0)
            {
                return result;
            }

            return valA.CompareTo(valB);
        }

        /// <summary>
        /// Вычисляет HSV у цвета
        /// </summary>
        private static (float hue, float sat, float val) getHsvValues(Color color)
        {
            float red = color.R * INV_255;
            float green = color.G * INV_255;
            float blue = color.B * INV_255;
            float maxComponent = Math.Max(red, Math.Max(green, blue));
            float minComponent = Math.Min(red, Math.Min(green, blue));
            float maxDiff = maxComponent - minComponent;
            float hue = 0f;

            // Below this spread the colour counts as having no hue, and hue stays 0.
            if (maxDiff > 0.0001f)
            {
                if (maxComponent == red)   // c.r is max
                {
                    hue = (green - blue) / maxDiff;
                }
                else if (maxComponent == green)
                {
                    // The sector offsets of 0, 2 and 4, times 60, place red at 0°, green at 120°
                    // and blue at 240°. For example, (0, 255, 0) gives hue (0 + 2) × 60 = 120.
                    hue = ((blue - red) / maxDiff) + 2.0F;
                }
                else   // c.b is max
                {
                    hue = ((red - green) / maxDiff) + 4.0F;
                }

                // degrees
                hue *= 60.0F;
                if (hue < 0.0F)
                {
                    // Red with more blue than green gives a negative value. For example, (255, 0,
                    // 128) gives about -0.5 × 60 = -30, which becomes 330.
                    hue += 360.0F;
                }
            }

            float sat = (maxComponent == 0) ? 0.0F : (maxDiff / maxComponent);
            float val = maxComponent;

            return (hue, sat, val);
        }
    }
}
