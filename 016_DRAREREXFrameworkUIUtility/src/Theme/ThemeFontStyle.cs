/*
 * FontStyle stored as a ThemeParameter<FontStyle>. Regular returns a new instance on every call,
 * so overrides set on one caller's copy do not reach others; the constructors mirror
 * ThemeFontName's.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.Framework.UI.Utility.Theme
{
    [Serializable]
    public class ThemeFontStyle : ThemeParameter<FontStyle>
    {
        public static ThemeFontStyle Regular => new ThemeFontStyle(FontStyle.Regular);


        public ThemeFontStyle(FontStyle windowsAndLinux)
            : base(windowsAndLinux)
        {}

        public ThemeFontStyle(FontStyle windows, FontStyle linux)
            : base(windows, linux)
        {}

        public ThemeFontStyle()
            : base()
        {}

        protected ThemeFontStyle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
