/*
 * Classifies characters for bidirectional text: IsRtl tests the code point at a string position
 * against a table of right to left ranges, and IsNeutral and IsStickToNormalText sort characters
 * by Unicode category so callers can let non-letters take the direction of the text around them.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public static class RTLHelper
    {
        // Pairs of inclusive code point ranges treated as right to left
        private static readonly int[] RtlRanges =
        {
            //Hebrew
            0x5be, 0x5be, 0x5c0, 0x5c0, 0x5c3, 0x5c3, 0x5c6, 0x5c6,
            0x5d0, 0x5ea, 0x5f0, 0x5f4,
            //Arabic, Syriac, Thaana, NKo, Samaritan, Mandaic
            0x608, 0x608, 0x60b, 0x60b, 0x60d, 0x60d, 0x61b, 0x61b,
            0x61e, 0x64a, 0x66d, 0x66f, 0x671, 0x6d5, 0x6e5, 0x6e6,
            0x6ee, 0x6ef, 0x6fa, 0x70d, 0x710, 0x710, 0x712, 0x72f,
            0x74d, 0x7a5, 0x7b1, 0x7b1, 0x7c0, 0x7ea, 0x7f4, 0x7f5,
            0x7fa, 0x7fa, 0x800, 0x815, 0x81a, 0x81a, 0x824, 0x824,
            0x828, 0x828, 0x830, 0x83e, 0x840, 0x858, 0x85e, 0x85e,
            //Right to left mark
            0x200f, 0x200f,
            //Hebrew and Arabic presentation forms
            0xfb1d, 0xfb1d, 0xfb1f, 0xfb28, 0xfb2a, 0xfb36, 0xfb38, 0xfb3c,
            0xfb3e, 0xfb3e, 0xfb40, 0xfb41, 0xfb43, 0xfb44, 0xfb46, 0xfbc1,
            0xfbd3, 0xfd3d, 0xfd50, 0xfd8f, 0xfd92, 0xfdc7, 0xfdf0, 0xfdfc,
            0xfe70, 0xfe74, 0xfe76, 0xfefc,
            //Others blocks
            0x10800, 0x10805, 0x10808, 0x10808, 0x1080a, 0x10835, 0x10837, 0x10838,
            0x1083c, 0x1083c, 0x1083f, 0x10855, 0x10857, 0x1085f, 0x10900, 0x1091b,
            0x10920, 0x10939, 0x1093f, 0x1093f, 0x10a00, 0x10a00, 0x10a10, 0x10a13,
            0x10a15, 0x10a17, 0x10a19, 0x10a33, 0x10a40, 0x10a47, 0x10a50, 0x10a58,
            0x10a60, 0x10a7f, 0x10b00, 0x10b35, 0x10b40, 0x10b55, 0x10b58, 0x10b72,
            0x10b78, 0x10b7f,
        };

        public static bool IsRtl(string s, int index)
        {
            // ConvertToUtf32 joins a surrogate pair that starts at index into one code point, so
            // supplementary-plane entries in the table can match; it throws if index holds a
            // surrogate that does not start a valid pair.
            int c = char.ConvertToUtf32(s, index);

            // Linear scan over the pairs; both ends are inclusive, so a pair with equal ends
            // matches exactly one code point.
            for (var i = 0; i < RtlRanges.Length; i += 2)
            {
                if ((c >= RtlRanges[i]) && (c <= RtlRanges[i + 1]))
                    return true;
            }
            return false;
        }

        public static bool IsNeutral(char c)
        {
            // Every category after OtherLetter counts as neutral, so only the letter categories
            // carry a direction, while marks, numbers, punctuation, symbols, separators and
            // control characters do not.
            return char.GetUnicodeCategory(c) > global::System.Globalization.UnicodeCategory.OtherLetter;
        }

        public static bool IsStickToNormalText(char c)
        {
            // Same test as IsNeutral, but decimal digits are excluded from the result.
            return (char.GetUnicodeCategory(c) > global::System.Globalization.UnicodeCategory.OtherLetter) &&
                   (char.GetUnicodeCategory(c) != global::System.Globalization.UnicodeCategory.DecimalDigitNumber);
        }
    }
}
