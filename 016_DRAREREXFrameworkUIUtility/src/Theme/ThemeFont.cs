/*
 * Describes a font through theme parameters that can differ by OS and UI culture, and builds the
 * matching System.Drawing.Font from them. The name, size, style, ratio, unit and char set are
 * serialized. The Font and the values copied from it are NonSerialized, so after deserialization
 * GetFont rebuilds the Font on first use and initFontProperties copies its values once.
 * CombineOsSlices merges a Windows and a Linux description into one font.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility.Theme
{
    [Serializable]
    public class ThemeFont : IDisposable
    {
        // Note.
        // This class is an attempt to make a .NET Font class serializable
        // and storable for future reuse.

        public const int GdiCharSetAnsi = 0;
        public const int GdiCharSetDefault = 1;

        /// <summary>
        /// Each Font* property reads from the built Font, so the first read of any of them builds
        /// the Font if needed and caches all six values.
        /// </summary>
        public string FontName { get { return getFontProperty(() => _fontName); } }
        public FontFamily FontFamily { get { return getFontProperty(() => _fontFamily); } }
        public float FontSize { get { return getFontProperty(() => _fontSize); } }
        public int FontHeight { get { return getFontProperty(() => _fontHeight); } }
        public FontStyle FontStyle { get { return getFontProperty(() => _fontStyle); } }
        public GraphicsUnit FontUnit { get { return getFontProperty(() => _fontUnit); } }

        /// <summary>
        /// Theme values used to build the Font; instances made from a Font or a font name leave
        /// these at their defaults.
        /// </summary>
        public ThemeFontName FamilyName { get; }
        public float EmSize { get; }
        public ThemeFontRatio FontRatio { get; }
        public ThemeFontStyle Style { get; }
        public GraphicsUnit Unit { get; }
        public byte GdiCharSet { get; }

        [NonSerialized]
        private string _fontName;

        [NonSerialized]
        private FontFamily _fontFamily;

        [NonSerialized]
        private float _fontSize;

        [NonSerialized]
        private int _fontHeight;

        [NonSerialized]
        private FontStyle _fontStyle;

        [NonSerialized]
        private GraphicsUnit _fontUnit;

        [NonSerialized]
        private bool _fontPropertiesInitialized;

        [NonSerialized]
        private Font _font;


        public ThemeFont(ThemeFontName familyName, float emSize, ThemeFontRatio fontRatio = null, GraphicsUnit unit = GraphicsUnit.Pixel,
            byte gdiCharSet = GdiCharSetDefault)
            : this(familyName, emSize, ThemeFontStyle.Regular, fontRatio, unit, gdiCharSet)
        {}

        public ThemeFont(ThemeFontName familyName, float emSize, FontStyle style, ThemeFontRatio fontRatio = null, GraphicsUnit unit = GraphicsUnit.Pixel,
            byte gdiCharSet = GdiCharSetDefault)
            : this(familyName, emSize, new ThemeFontStyle(style), fontRatio, unit, gdiCharSet)
        {}

        /// <summary>
        /// The Font size is EmSize divided by the ratio, so EmSize 12 with a ratio of 1.5 gives
        /// size 8. A null style falls back to Regular.
        /// </summary>
        public ThemeFont(ThemeFontName familyName, float emSize, ThemeFontStyle style, ThemeFontRatio fontRatio = null, GraphicsUnit unit = GraphicsUnit.Pixel,
            byte gdiCharSet = GdiCharSetDefault)
        {
            FamilyName = familyName;
            EmSize = emSize;
            FontRatio = fontRatio;
            Style = style ?? ThemeFontStyle.Regular;
            Unit = unit;
            GdiCharSet = gdiCharSet;

            _font = new Font(FamilyName.GetValue(), EmSize / GetFontRatioValue(), Style.GetValue(), Unit);
        }

        public ThemeFont(string fontName, float fontSize, FontStyle fontStyle)
            : this(new Font(fontName, fontSize, fontStyle))
        {}

        /// <summary>
        /// The given Font becomes the cached one, so GetFont returns it and the theme properties
        /// stay at their defaults.
        /// </summary>
        public ThemeFont(Font font)
        {
            _font = font;
        }

        public Font GetFont()
        {
            // _font is null after deserialization because it is NonSerialized. It is then rebuilt
            // from the serialized theme values with the constructor's formula.
            if(_font == null)
            {
                _font = new Font(FamilyName.GetValue(), EmSize / GetFontRatioValue(), Style.GetValue(), Unit);
            }

            return _font;
        }


        /// <summary>
        /// Guard.Verify checks that both fonts agree on size within 0.01, on unit and on char set.
        /// Name and style take their Windows slice from windowsFont and their Linux slice from
        /// linuxFont. The result has no ratio of its own, so it uses the global ratio.
        /// </summary>
        public static ThemeFont CombineOsSlices(ThemeFont windowsFont, ThemeFont linuxFont)
        {
            Guard.Verify(Math.Abs(windowsFont.EmSize - linuxFont.EmSize) < 0.01f,
                $"{nameof(windowsFont)}.{nameof(EmSize)} = {windowsFont.EmSize}, {nameof(linuxFont)}.{nameof(EmSize)} = {linuxFont.EmSize}");

            Guard.Verify(windowsFont.Unit == linuxFont.Unit,
                $"{nameof(windowsFont)}.{nameof(Unit)} = {windowsFont.Unit}, {nameof(linuxFont)}.{nameof(Unit)} = {linuxFont.Unit}");

            Guard.Verify(windowsFont.GdiCharSet == linuxFont.GdiCharSet,
                $"{nameof(windowsFont)}.{nameof(GdiCharSet)} = {windowsFont.GdiCharSet}, {nameof(linuxFont)}.{nameof(GdiCharSet)} = {linuxFont.GdiCharSet}");


            var fontName = ThemeParameter<string>.CombineOsSlices(windowsFont.FamilyName, linuxFont.FamilyName);
            var fontStyle = ThemeParameter<FontStyle>.CombineOsSlices(windowsFont.Style, linuxFont.Style);

            return new ThemeFont(fontName, windowsFont.EmSize, fontStyle, null, windowsFont.Unit, windowsFont.GdiCharSet);
        }


        public void Dispose()
        {
            // The null check covers a deserialized instance whose Font has not been built yet.
            _font?.Dispose();
        }


        private float GetFontRatioValue()
        {
            // Falls back to FontHelper.GlobalFontRatio when this font was given no ratio.
            return (FontRatio ?? FontHelper.GlobalFontRatio).GetValue();
        }


        private T getFontProperty<T>(Func<T> getAction)
        {
            initFontProperties();

            return getAction();
        }

        private void initFontProperties()
        {
            // The flag is also NonSerialized, so it is false after deserialization and the values
            // are copied again from the rebuilt Font.
            if (_fontPropertiesInitialized)
            {
                return;
            }

            var font = GetFont();

            _fontName = font.Name;
            _fontFamily = font.FontFamily;
            _fontHeight = font.Height;
            _fontSize = font.Size;
            _fontStyle = font.Style;
            _fontUnit = font.Unit;

            _fontPropertiesInitialized = true;
        }
    }
}
