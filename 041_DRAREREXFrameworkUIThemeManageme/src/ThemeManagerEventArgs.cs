using System;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    /// <summary>
    /// Class represents the ThemeManager event argument.
    /// </summary>
    internal class ThemeManagerEventArgs : EventArgs
    {
        /// <summary>
        /// Each field is set once by the constructor and may be null, since the shorter
        /// constructors pass null for whichever values they do not take.
        /// </summary>
        public readonly Theme Theme;
        public readonly Skin Skin;
        /// <summary>
        /// Target is typed as object so any styled element can be carried. Handlers must check it
        /// for null when only a theme or skin was supplied.
        /// </summary>
        public readonly object Target;

        /// <summary>
        /// ThemeManagerEventArgs constructor.
        /// </summary>
        public ThemeManagerEventArgs(object target) : this(target, null, null)
        {
        }

        /// <summary>
        /// ThemeManagerEventArgs constructor.
        /// </summary>
        public ThemeManagerEventArgs(Theme theme) : this(null, theme, null)
        {
        }

        /// <summary>
        /// ThemeManagerEventArgs constructor.
        /// </summary>
        public ThemeManagerEventArgs(object target, Theme theme) : this(target, theme, null)
        {
        }

        /// <summary>
        /// ThemeManagerEventArgs constructor.
        /// </summary>
        public ThemeManagerEventArgs(Skin skin) : this(null, null, skin)
        {
        }

        /// <summary>
        /// ThemeManagerEventArgs constructor.
        /// </summary>
        public ThemeManagerEventArgs(object target, Theme theme, Skin skin)
        {
            // Every other constructor chains here, so this is the only place the fields are
            // assigned.
            Target = target;
            Theme = theme;
            Skin = skin;
        }
    }
}
