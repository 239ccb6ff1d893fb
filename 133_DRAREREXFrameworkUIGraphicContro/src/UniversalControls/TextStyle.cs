/*
 * Optional text settings in which null means unset. Implicit conversions let a single FontParams,
 * Alignment or Padding stand in for a whole style.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class TextStyle
	{
		public FontParams FontParams;
		public Alignment Alignment;
		public Padding? Margin;

		public TextStyle(FontParams fontParams = null, Alignment alignment = null, Padding? margin = null)
		{
			FontParams = fontParams;
			Alignment = alignment;
			Margin = margin;
		}

		public static implicit operator TextStyle(FontParams font)
		{
			return new TextStyle(fontParams:font);
		}

		public static implicit operator TextStyle(Alignment alignment)
		{
			return new TextStyle(alignment: alignment);
		}

		public static implicit operator TextStyle(Padding padding)
		{
			return new TextStyle(margin: padding);
		}

		public Padding GetMargin()
		{
			// An unset margin reads as zero padding.
			return Margin ?? Padding.Empty;
		}

		public bool IsEmpty { get { return FontParams == null && Alignment == null && !Margin.HasValue; } }

		/// <summary>
		/// Each field takes s1's value when set, otherwise s2's; both styles must be non-null or a
		/// NullReferenceException is thrown.
		/// </summary>
		public static TextStyle Merge(TextStyle s1, TextStyle s2)
		{
			return new TextStyle()
			{
				FontParams = s1.FontParams ?? s2.FontParams,
				Alignment = s1.Alignment ?? s2.Alignment,
				Margin = s1.Margin ?? s2.Margin
			};
		}
	}
}
