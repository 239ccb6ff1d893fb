using System;
using System.Drawing;
using System.Globalization;

namespace Norvivio.Bl.Layout
{
    /// <summary>
    /// The text forms the message board's text colour and font are kept in: the colour as "#AARRGGBB",
    /// the font in the invariant form of FontConverter (e.g. "Arial, 10pt, style=Bold").
    /// </summary>
    public sealed partial class MessageBoardRulesParams
    {
        /// <summary>
        /// False, with Color.Empty, for empty or unreadable text.
        /// </summary>
        public static bool TryGetColor(string value, out global::System.Drawing.Color color)
        {
            color = global::System.Drawing.Color.Empty;
            if (string.IsNullOrEmpty(value) || !value.StartsWith("#", StringComparison.Ordinal)
                || !int.TryParse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
            {
                return false;
            }
            color = global::System.Drawing.Color.FromArgb(argb);
            return true;
        }

        /// <summary>
        /// False, with null, for empty or unreadable text.
        /// </summary>
        public static bool TryGetFont(string value, out global::System.Drawing.Font font)
        {
            font = null;
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            try
            {
                font = (global::System.Drawing.Font)new FontConverter().ConvertFromInvariantString(value);
            }
            catch (Exception)
            {
                return false;
            }
            return font != null;
        }
    }
}
