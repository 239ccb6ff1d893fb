/*
 * Font family name stored as a ThemeParameter<string>. It has a public parameterless constructor,
 * needed by CombineOsSlices and Clone, and a protected constructor for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace DRAREREX.Framework.UI.Utility.Theme
{
    [Serializable]
    public class ThemeFontName : ThemeParameter<string>
    {
        public ThemeFontName()
            : base()
        {}

        public ThemeFontName(string windowsAndLinux)
            : base(windowsAndLinux)
        {}

        public ThemeFontName(string windows, string linux)
            : base(windows, linux)
        {}

        protected ThemeFontName(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
