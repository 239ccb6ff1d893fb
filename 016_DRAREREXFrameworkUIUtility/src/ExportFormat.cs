/*
 * Wraps each EOutputFormat value in an object that carries a display text, with named static
 * instances and an Items array built from every enum value. Equality and hashing use only the
 * Format value, so instances created separately for the same format compare equal. The named
 * fields and the Items entries therefore match one another.
 */
using System.Linq;
using DRAREREX.Framework.Utility;
using garvito.ru.MMSS.Export;

namespace DRAREREX.Framework.UI.Utility
{
    public class ExportFormat
	{
        public static ExportFormat JPG = Create(EOutputFormat.OF_JPG);
        public static ExportFormat PDF = Create(EOutputFormat.OF_PDF);
        public static ExportFormat MKV = Create(EOutputFormat.OF_MKV);
        public static ExportFormat MP4 = Create(EOutputFormat.OF_MP4);
        public static ExportFormat AVI = Create(EOutputFormat.OF_AVI);
        public static ExportFormat EXE = Create(EOutputFormat.OF_EXE);

        static ExportFormat()
        {
            // This runs after the named field initializers. Create returns null for any enum value
            // that has no case, so such values appear as null entries in Items.
            Items = System.Enum.GetValues(typeof(EOutputFormat)).Cast<EOutputFormat>().Select(Create).ToArray();
        }

        private ExportFormat(EOutputFormat format, string text)
        {
            Format = format;
            Text = text;
        }

        public static ExportFormat[] Items { get; }

        /// <summary>
        /// Each call builds a new instance. For example, Create(EOutputFormat.OF_PDF) yields Text
        /// "PDF" and equals the PDF field even though it is a different reference.
        /// </summary>
        public static ExportFormat Create(EOutputFormat format)
        {
            switch (format)
            {
                case EOutputFormat.OF_AVI:
                    return new ExportFormat(format, "AVI");
                case EOutputFormat.OF_EXE:
                    return new ExportFormat(format, "EXE");
                case EOutputFormat.OF_JPG:
                    return new ExportFormat(format, "JPG");
                case EOutputFormat.OF_MKV:
                    return new ExportFormat(format, "MKV");
                case EOutputFormat.OF_MP4:
                    return new ExportFormat(format, "MP4");
                case EOutputFormat.OF_PDF:
                    return new ExportFormat(format, "PDF");
            }
            return null;
        }

        public EOutputFormat Format { get; }
		public string Text { get; }

        public static bool operator == (ExportFormat eFormat1, ExportFormat eFormat2)
        {
            // A null left operand equals only a null right operand.
            return ReferenceEquals(eFormat1, null) ? ReferenceEquals(eFormat2, null) : eFormat1.Equals(eFormat2);
        }

        public static bool operator != (ExportFormat eFormat1, ExportFormat eFormat2)
        {
            return !(eFormat1 == eFormat2);
        }

		public override bool Equals(object obj)
		{
			ExportFormat format = obj as ExportFormat;
            if (ReferenceEquals(format, null))
            {
                return false;
            }

            return equals(format);
		}

		public override int GetHashCode()
		{
			// Only Format is hashed, matching equals, so equal instances share a hash code.
			return HashCodeUtility.GetHashForObjects(Format);
		}

		public override string ToString()
		{
			// Text is the display string, so lists of formats show values such as "MP4".
			return Text;
		}

        private bool equals(ExportFormat other)
        {
            return other.Format == Format;
        }
	}
}
