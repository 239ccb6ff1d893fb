/*
 * Shared font sizes, fonts, theme fonts and font-plus-colour pairs for widgets, all built once in
 * static readonly fields through FontFactory. Each FontParams refers to a ThemeFont declared above
 * it in Fonts. Static initializers run in textual order, so moving a FontParams above the
 * ThemeFont it uses would give it a null font.
 */
using System.Drawing;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public static class Styles
	{
		/// <summary>
		/// Size constants passed to FontFactory both by the fields below and by callers of
		/// GetThemeFont.
		/// </summary>
		public static class FontSize
		{
			public const int BIG = 15;
			public const int HEADER = 12;
			public const int SUB_HEADER = 10;
			public const int DEFAULT = 9;
			public const int SMALL = 8;
		}

		/// <summary>
		/// Plain Font, used only for the three Font fields at the top of Fonts.
		/// </summary>
		private static Font getFont(int size, FontStyle style = FontStyle.Regular)
		{
			return FontFactory.MakeNormalFont(size, style);
		}

		/// <summary>
		/// Public so other code can build theme fonts from the same factory and size constants.
		/// </summary>
		public static ThemeFont GetThemeFont(int size, FontStyle style = FontStyle.Regular)
		{
			return FontFactory.MakeNormalThemeFont(size, style);
		}
		public static class Fonts
		{
			public static readonly Font HEADER = getFont(FontSize.HEADER, FontStyle.Bold);
			public static readonly Font SUB_HEADER = getFont(FontSize.SUB_HEADER, FontStyle.Bold);
			public static readonly Font MENU = getFont(FontSize.SUB_HEADER);

			//ThemeFonts
			public static readonly ThemeFont THEME_DEFAULT_BOLD = GetThemeFont(FontSize.DEFAULT, FontStyle.Bold);
			public static readonly ThemeFont THEME_DEFAULT = GetThemeFont(FontSize.DEFAULT);
			/// <summary>
			/// Private; reached from outside only through LABEL_UNDERLINE_TEXT.
			/// </summary>
			private static readonly ThemeFont THEME_DEFAULT_UNDERLINE = GetThemeFont(FontSize.DEFAULT, FontStyle.Underline);
			public static readonly ThemeFont THEME_HEADER = GetThemeFont(FontSize.HEADER, FontStyle.Bold);
			public static readonly ThemeFont THEME_SUB_HEADER = GetThemeFont(FontSize.SUB_HEADER, FontStyle.Bold);
			public static readonly ThemeFont THEME_SMALL = GetThemeFont(FontSize.SMALL);
			public static readonly ThemeFont THEME_EDITABLE = GetThemeFont(FontSize.DEFAULT, FontStyle.Regular);
			/// <summary>
			/// Private; reached from outside only through MENU_TEXT.
			/// </summary>
			private static readonly ThemeFont THEME_MENU = GetThemeFont(FontSize.SUB_HEADER);
			/// <summary>
			/// Uses a different factory method than the other theme fonts.
			/// </summary>
			public static readonly ThemeFont THEME_BIG = FontFactory.MakeShortSpaceThemeFont(FontSize.BIG);

			public static readonly FontParams FEATURE_TEXT = new FontParams(THEME_SMALL, Color.Red);

			public static readonly FontParams LABEL_TEXT = new FontParams(THEME_DEFAULT, Color.White);
			public static readonly FontParams LABEL_BOLD_TEXT = new FontParams(THEME_DEFAULT_BOLD, Color.White);
			public static readonly FontParams LABEL_UNDERLINE_TEXT = new FontParams(THEME_DEFAULT_UNDERLINE, Color.White);
			public static readonly FontParams BLACK_LABEL_TEXT = new FontParams(THEME_DEFAULT, Color.Black);
			/// <summary>
			/// The colour is read from OemUiTuning when the class is first initialised, so later
			/// changes to it are not picked up.
			/// </summary>
			public static readonly FontParams COLORED_LABEL_TEXT = new FontParams(THEME_DEFAULT, OemUiTuning.ColoredLabelTextColor);
			public static readonly FontParams SUB_HEADER_TEXT = new FontParams(THEME_SUB_HEADER, Color.White);
			public static readonly FontParams EDITABLE_TEXT = new FontParams(THEME_EDITABLE, Color.Black);
			public static readonly FontParams MENU_TEXT = new FontParams(THEME_MENU, Color.White);
			/// <summary>
			/// Wraps the system default font instead of one made by FontFactory.
			/// </summary>
			public static readonly FontParams BLACK_TEXTBOX_TEXT = new FontParams(new ThemeFont(SystemFonts.DefaultFont), Color.Black);
			public static readonly FontParams LARGE_TEXTBOX_TEXT = new FontParams(THEME_BIG, Color.Black);
			public static readonly FontParams WATERMARK_TEXT = new FontParams(THEME_DEFAULT, Color.Gray);
		}
	}
}
