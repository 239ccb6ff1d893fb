/*
 * Helpers for System.Drawing colors: listing part of KnownColor, localized names, ARGB comparison
 * and averaging, byte/float channel conversion, and parsing text into colors. Two static caches
 * back the lookups: ARGB values to known names, and parse results keyed by input string ignoring
 * case.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility
{
    public static class ColorHelper
    {
        /// <summary>
        /// Filled only on a match, so a value with no named match is searched again on every call.
        /// </summary>
        private static readonly Dictionary<int, string> _colorCache = new Dictionary<int, string>();
        private static readonly ConcurrentDictionary<string, Color> _parseColorCache = new ConcurrentDictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
        private const int FIRST_PALETTE_COLOR_INDEX = 27;

        public static IEnumerable<Color> GetKnownColors()
        {
            // Skips the first FIRST_PALETTE_COLOR_INDEX entries of the enum's value list and
            // yields the rest as colors.
            return ((KnownColor[])Enum.GetValues(typeof(KnownColor))).Cast<KnownColor>().Skip(FIRST_PALETTE_COLOR_INDEX).Select(Color.FromKnownColor);
        }

        public static string ToLocalizedString(this Color color)
        {
            // Resource keys look like "Color_Red"; the raw Name is the fallback when the lookup
            // gives nothing.
            var localizationKey = "Color_" + color.Name;

            var localizatedColorName = StringResources.ResourceManager.GetString(localizationKey);

            if (localizatedColorName.IsNullOrEmpty())
                return color.Name;

            return localizatedColorName;
        }

        public static bool IsGrayscale(this Color color)
        {
            return color.R == color.G && color.G == color.B;
        }

        /// <summary>
        /// Compares packed ARGB only, so a named color and an unnamed one with equal channels count
        /// as equal, unlike Color.Equals.
        /// </summary>
        public static bool EqualsArgb(this Color color, Color other)
        {
            return color.ToArgb() == other.ToArgb();
        }

        /// <summary>
        /// Walks KnownColor names in enum order, skipping system colors; the first ARGB match wins,
        /// otherwise value.Name comes back uncached.
        /// </summary>
        private static string getKnownColorName(Color value)
        {
            string name;

            int valueArgb = value.ToArgb();

            if (_colorCache.TryGetValue(valueArgb, out name))
                return name;

            String candidateName = null;

            foreach (var item in Enum.GetNames(typeof(KnownColor)))
            {
                var itemColor = Color.FromName(item);

                if (itemColor.IsSystemColor)
                    continue;

                if (itemColor.ToArgb() == valueArgb)
                {
                    candidateName = itemColor.Name;

                    _colorCache.Add(valueArgb, candidateName);

                    break;
                }
            }

            return candidateName ?? value.Name;
        }

        public static Color GetColorWithName(Color value)
        {
            return Color.FromName(getKnownColorName(value));
        }

        public static Color GetRGBMeanColor(Color color1, Color color2)
        {
            // Truncating per-channel average with alpha dropped, so the result is opaque: R 255
            // and 0 give 127.
            return Color.FromArgb((color1.R + color2.R) / 2, (color1.G + color2.G) / 2, (color1.B + color2.B) / 2);
        }

        public static Byte UnpackColorGradation(Single value)
        {
            // Convert.ToInt32 rounds half to even, so 0.5f gives 127.5 and then 128.
            return (Byte)MathHelper.FitToInterval(Convert.ToInt32(value * 255.0f), 0, 255);
        }

        public static Single PackColorGradation(Byte value)
        {
            return MathHelper.FitToInterval(1.0f * value / 255.0f, 0.0f, 1.0f);
        }

        public static Color TryParseColor(String value)
        {
            // Empty input returns Color.Empty uncached; the cache cannot take a null key.
            if (String.IsNullOrEmpty(value))
                return Color.Empty;

            Color color;

            if (_parseColorCache.TryGetValue(value, out color))
                return color;

            var parsedColor = Color.Empty;

            try
            {
                // Numeric text skips the enum branch because Enum.TryParse accepts digits; "10"
                // reaches the hex branch instead and becomes 0xFF000010.
                KnownColor knownColor;
                int numericValue;
                //Try to parse directly from Enum.
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out numericValue)
                    && Enum.TryParse<KnownColor>(value, out knownColor))
                {
                    parsedColor = Color.FromKnownColor(knownColor);
                }
                else
                {
                    //Try to parse a hex value.
                    var val = value.Trim().ToLowerInvariant();
                    if (val.StartsWith("#"))
                        val = val.Substring(1);
                    else if (val.StartsWith("0x"))
                        val = val.Substring(2);

                    int colorARGB;
                    if (int.TryParse(val, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out colorARGB))
                    {
                        // Six or fewer hex digits carry no alpha, so opacity is forced: "#ff0000"
                        // becomes 0xFFFF0000, while "80ff0000" keeps alpha 0x80.
                        if (val.Length <= 6)
                            colorARGB = colorARGB |= unchecked((int)0xFF000000);
                        parsedColor = Color.FromArgb(colorARGB);
                    }
                    else //Try to parse by name.
                    {
                        parsedColor = Color.FromName(value);
                    }

                }
            }
            catch (Exception)
            {
                //ignored
            }

            // Every outcome is cached, including Color.Empty after an exception; if another thread
            // stored this key first, its value wins.
            return _parseColorCache.GetOrAdd(value, parsedColor);
        }
    }
}
