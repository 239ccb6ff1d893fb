using System.Drawing;
using System.Globalization;
using System.Linq;

namespace DRAREREX.Framework.UI.OEM {
    /// <summary>
    /// Turns configured color text into a Color. Any input it cannot use gives Color.Empty instead
    /// of throwing.
    /// </summary>
    public static class String2ColorConvertor {
        /// <summary>
        /// Converts int to color
        /// </summary>
        public static Color ToColor(int value) {
            // The int is read as packed ARGB, so alpha sits in the top byte. For example,
            // 0xFF0000FF is opaque blue.
            return Color.FromArgb(value);
        }
        /// <summary>
        /// Converts string to color
        /// </summary>
        public static Color ToColor(string value) {
            if (string.IsNullOrEmpty(value)) {
                // Null and empty both map to Color.Empty, which callers can test to fall back to a
                // default.
                return Color.Empty;
            }
            try {
                // Known color names are tried first, so "Red" never reaches the number parsing
                // below. Only text made of letters is tried as a name, so input such as "5" or
                // "1,2,3" goes on to the number parsing.
                if (value.Trim().All(char.IsLetter) && System.Enum.TryParse(value, out KnownColor knownColor)) {
                    return Color.FromKnownColor(knownColor);
                }
                // parse ints and Hex'es from string
                int[] colorValues = value.Split(',').Select(v => {
                    if (!int.TryParse(v, out int i)) {
                        // Decimal is tried before hex. So "10" means ten, while "FF" parses only
                        // as hex. Both parses reject spaces within the number.
                        if (!int.TryParse(v, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out i)) {
                            throw new System.Exception();
                        }
                    }
                    return i;
                }).ToArray();

                // Counts other than 1, 3 or 4 fall through to Color.Empty. For example, "1,2" has
                // length 2.
                switch (colorValues.Length) {
                    case 1:
                        return Color.FromArgb(colorValues[0]);
                    case 3:
                        // Three parts are read as R,G,B with full alpha. Four parts are read as
                        // A,R,G,B. Each part must fall between 0 and 255, or FromArgb throws and
                        // the catch returns Empty.
                        return Color.FromArgb(colorValues[0], colorValues[1], colorValues[2]);
                    case 4:
                        return Color.FromArgb(colorValues[0], colorValues[1], colorValues[2], colorValues[3]);
                }
            } catch(System.Exception) {}
            return Color.Empty;
        }
    }
}
