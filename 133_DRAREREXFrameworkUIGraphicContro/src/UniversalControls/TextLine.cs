/*
 * A text line that splits itself into direction runs using the RTL code point table, where
 * non-letter characters take the direction of the character before them. It can also rewrite text
 * starting with U+202D by reversing the order of its runs.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class TextLine : TextRegion
    {
        public int CharPos;
        public int Y;

        public TextLine()
            : base(string.Empty, 0, 0, false, true)
        {
        }

        protected override bool IsRtl(int index, bool prevRtl, char prevChar)
        {
            // Neutral characters inherit prevRtl; letters are looked up in the table.
            return RTLHelper.IsNeutral(Text[index]) ? prevRtl : RTLHelper.IsRtl(Text, index);
        }

        protected override bool IsSpecial(char c)
        {
            return RTLHelper.IsStickToNormalText(c);
        }

        /// <summary>
        /// True keeps the run list even when there is a single run, and lets RTL child runs split
        /// again by the digit rules.
        /// </summary>
        protected override bool CanChildCreateRegions { get { return true; } }

        public static string CorrectLROText(string text)
        {
            // Only text starting with U+202D is converted; anything else comes back unchanged.
            if (string.IsNullOrEmpty(text) || ((text.Length > 0) && (text[0] != '\u202D')))
                return text;
            var textLine = new TextLine();
            return textLine.ConvertLROToRTL(text);
        }

        public override string ConvertLROToRTL(string text)
        {
            SetText(text);
            CheckRegions();
            if (Regions == null)
                return text;

            var res = "";
            // The run list is reversed in place before each run appends its text.
            Regions.Reverse();
            foreach (var region in Regions)
            {
                res = region.ConvertLROToRTL(res);
            }
            return res;
        }

    }
}
