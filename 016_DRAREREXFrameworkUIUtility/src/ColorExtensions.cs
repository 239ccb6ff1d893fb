using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility
{
    public static class ColorExtensions
    {
        /// <summary>
        /// The KnownColor entries before this index are skipped, so only the later entries are
        /// returned.
        /// </summary>
        private const byte FIRST_PALETTE_COLOR_INDEX = 27;
        /// <summary>
        /// Keyed by ARGB value; only names that were found are cached, so colours with no match are
        /// searched again on every call.
        /// </summary>
        private static Dictionary<int, string> _colorCache = new Dictionary<int, string>();
        public static IEnumerable<Color> GetKnownColors(this Color color)
        {
            return ((KnownColor[])(Enum.GetValues(typeof(KnownColor))))
                .Cast<KnownColor>()
                .Skip(FIRST_PALETTE_COLOR_INDEX)
                .Select(knownColor => Color.FromKnownColor(knownColor));
        }

        /// <summary>
        /// Obtains the name of the value. 
        /// If value is not found in the KnownColors list, returns value.Name. Found names are kept in a dictionary cache to not lookup next time.
        /// </summary>
        /// <param name="value">The color ARGB.</param>
        /// <returns></returns>
        public static string GetKnownColorName(Color value)
        {
            int compareValue = value.ToArgb();
            if (_colorCache.ContainsKey(compareValue))
            {
                return _colorCache[compareValue];
            }

            string name = null;
            foreach (string colorName in Enum.GetNames(typeof(KnownColor)) as IEnumerable<string>)
            {
                Color color = Color.FromName(colorName);
                // System colours are excluded, so a match is always a fixed named colour, never a
                // theme colour that can change.
                if (!color.IsSystemColor && color.ToArgb() == compareValue)
                {
                    name = color.Name;
                    _colorCache.Add(compareValue, name);
                    break;
                }
            }

            // When nothing matches, the colour's own Name is returned, which for an unnamed colour
            // is its hex ARGB form.
            return name ?? value.Name;
        }

        /// <summary>
        /// Converts the value to one of known colors, if such exists.
        /// </summary>
        /// <param name="value">The color.</param>
        /// <returns></returns>
        public static Color GetColorWithName(Color value)
        {
            return Color.FromName(GetKnownColorName(value));
        }

        /// <summary>
        /// Integer division rounds down, so mixing R 255 with R 0 gives 127; alpha is not passed,
        /// so the result is always opaque.
        /// </summary>
        public static Color GetRGBMeanColor(Color color1, Color color2)
        {
            return Color.FromArgb(
                        (color1.R + color2.R) / 2,
                        (color1.G + color2.G) / 2,
                        (color1.B + color2.B) / 2);
        }
    }
}
