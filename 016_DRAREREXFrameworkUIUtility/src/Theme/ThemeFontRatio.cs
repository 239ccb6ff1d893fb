using System;
using System.Runtime.Serialization;

namespace DRAREREX.Framework.UI.Utility.Theme
{
    /// <summary>
    /// Divisor applied to theme font sizes, kept per OS and per culture; ThemeFont divides its
    /// em size by this value.
    /// </summary>
    [Serializable]
    public class ThemeFontRatio : ThemeParameter<float>
    {
        public ThemeFontRatio()
            : base()
        {}

        public ThemeFontRatio(float windowsAndLinux)
            : base(windowsAndLinux)
        {}

        public ThemeFontRatio(float windows, float linux)
            : base(windows, linux)
        {}

        protected ThemeFontRatio(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
