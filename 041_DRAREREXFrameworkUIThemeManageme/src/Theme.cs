using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.Framework.UI.ThemeManagement
{
    /// <summary>
    /// Theme class aggregating Skins using composition
    /// </summary>
    [Serializable]
    public sealed class Theme : ITheme, ISerializable
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<Theme>();

        #region Constants
        private const string ENTRY_NAME = "name";
        private const string ENTRY_GROUP = "group";
        private const string ENTRY_SKINS = "skins";
        private const string ENTRY_NORMAL_FONT_NAME = "NormalFontName";
        private const string ENTRY_SHORT_SPACE_FONT_NAME = "ShortSpaceFontName";
        private const string ENTRY_PIXEL_FONT_NAME = "PixelFontName";
        private const string ENTRY_FONT_RATIO = "GlobalFontRatio";
        private const string ENTRY_MINIMAL_BUTTON_SIZE = "MinimalButtonSzie";
        #endregion

        #region Member variables
        /// <summary>
        /// Deserialized skins collection
        /// </summary>
        private Skin[] _deserializedSkins;

        /// <summary>
        /// Theme name
        /// </summary>
        private readonly string _name = string.Empty;

        /// <summary>
        /// theme group
        /// </summary>
        private string _group = string.Empty;

        /// <summary>Contains the skins and preprocessed information</summary>
        private readonly IDictionary<Type, IDictionary<string, Skin>> _skins = new Dictionary<Type, IDictionary<string, Skin>>();

        private readonly Dictionary<ThemeFontKey, ThemeFont> _themeFonts = new Dictionary<ThemeFontKey, ThemeFont>();
        #endregion

        #region Constructor and deserialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="normalFontName"></param>
        /// <param name="shortSpaceFontName"></param>
        /// <param name="pixelFontName"></param>
        /// <param name="globalFontRatio"></param>
        /// <param name="minimalButtonSize"></param>
        public Theme(
            string name,
            string group,
            ThemeFontName normalFontName,
            ThemeFontName shortSpaceFontName,
            ThemeFontName pixelFontName,
            ThemeFontRatio globalFontRatio,
            ThemeParameter<Size> minimalButtonSize)
        {
            // The name is validated for null only; an empty name is accepted.
            _name = Guard.ArgumentNotNull(name, ENTRY_NAME);

            // This goes through the setter, so a null or empty group is rejected here.
            Group = group;

            NormalFontName = normalFontName;
            ShortSpaceFontName = shortSpaceFontName;
            PixelFontName = pixelFontName;
            GlobalFontRatio = globalFontRatio;
            MinimalButtonSize = minimalButtonSize;
        }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        internal Theme(SerializationInfo info, StreamingContext context)
        {
            // On failure the error is logged and the theme is left partly filled in, with the
            // remaining fields at their defaults, rather than thrown.
            try
            {
                _name = info.GetString(ENTRY_NAME);
                _group = info.GetString(ENTRY_GROUP);
                // Skins are kept raw until DeserializeSkins indexes them, since skin objects may
                // not be fully deserialized while this constructor runs.
                _deserializedSkins = info.GetValue<Skin[]>(ENTRY_SKINS);

                NormalFontName = info.GetValue<ThemeFontName>(ENTRY_NORMAL_FONT_NAME);
                ShortSpaceFontName = info.GetValue<ThemeFontName>(ENTRY_SHORT_SPACE_FONT_NAME);
                PixelFontName = info.GetValue<ThemeFontName>(ENTRY_PIXEL_FONT_NAME);
                GlobalFontRatio = info.GetValue<ThemeFontRatio>(ENTRY_FONT_RATIO);
                MinimalButtonSize = info.GetValue<ThemeParameter<Size>>(ENTRY_MINIMAL_BUTTON_SIZE);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to deserialize theme header!");
            }
        }


        /// <summary>
        /// Deserializes the skins.
        /// </summary>
        internal void DeserializeSkins()
        {
            Log.Debug("DeserializeSkins");
            if (_deserializedSkins == null) { return; }

            foreach (var skin in _deserializedSkins)
            {
                // Skins whose type could not be resolved come back with a null ControlType and are
                // dropped.
                if (skin.ControlType != null)
                {
                    addSkin(skin);
                }
            }

            // Cleared so a second call does nothing instead of hitting duplicate-key errors in
            // addSkin.
            _deserializedSkins = null;
        }

        #endregion

        /// <summary>
        /// GetObjectData
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, nameof(info));

            info.AddValue(ENTRY_NAME, _name);
            info.AddValue(ENTRY_GROUP, _group);
            info.AddValue(ENTRY_NORMAL_FONT_NAME, NormalFontName);
            info.AddValue(ENTRY_SHORT_SPACE_FONT_NAME, ShortSpaceFontName);
            info.AddValue(ENTRY_PIXEL_FONT_NAME, PixelFontName);
            info.AddValue(ENTRY_FONT_RATIO, GlobalFontRatio);
            info.AddValue(ENTRY_MINIMAL_BUTTON_SIZE, MinimalButtonSize);

            var skins = new List<Skin>();
            foreach (var dict in _skins.Values)
            {
                foreach (var skin in dict.Values)
                {
                    skins.Add(skin);
                }
            }
            var skinsAsArray = new Skin[skins.Count];
            skins.CopyTo(skinsAsArray, 0);
            // Written as a flat array; the type/id index is rebuilt from each skin's ControlType
            // and SkinId on load.
            info.AddValue(ENTRY_SKINS, skinsAsArray, skinsAsArray.GetType());
        }

        #region API

        /// <summary>Gets the name.</summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>Gets or sets the group.</summary>
        /// <value>The group.</value>
        public string Group
        {
            get { return _group; }

            set
            {
                Guard.ArgumentNotNullOrEmpty(value, "Group");
                _group = value;
            }
        }

        /// <summary>Gets ther NormalFontName.</summary>
        /// <value>The NormalFontName.</value>
        public ThemeFontName NormalFontName { get; }

        /// <summary>Gets ther ShortSpaceFontName.</summary>
        /// <value>The ShortSpaceFontName.</value>
        public ThemeFontName ShortSpaceFontName { get; }

        /// <summary>Gets ther PixelFontName.</summary>
        /// <value>The PixelFontName.</value>
        public ThemeFontName PixelFontName { get; }

        /// <summary>Gets ther GlobalFontRatio.</summary>
        /// <value>The GlobalFontRatio.</value>
        public ThemeFontRatio GlobalFontRatio { get; }

        /// <summary>Gets ther MinimalButtonSize.</summary>
        /// <value>The MinimalButtonSize.</value>
        public ThemeParameter<Size> MinimalButtonSize { get; }

        /// <summary>
        /// Define the text size reduction coefficient for localization of UI elements
        /// </summary>
        /// <remarks>In use cases size will be text size multiplied by 'TextSizeLocalizationCoefficient'</remarks>
        public float TextSizeLocalizationCoefficient
        {
            get
            {
                // Example: 20 px of text is budgeted as 10 px when Korean is the current language
                // and as 14 px otherwise.
                return GlobalizationUtils.IsKorean() ? 0.5f : 0.7f;
            }
        }

        /// <summary>
        /// Add a skin of a given type and a default skin Id
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Skin AddSkin(Type type)
        {
            return AddSkin(type, string.Empty);
        }

        /// <summary>
        /// Add a skin of a given type and a specific skin Id
        /// </summary>
        /// <param name="type"></param>
        /// <param name="skinId"></param>
        /// <returns></returns>
        public Skin AddSkin(Type type, string skinId)
        {
            Guard.ArgumentNotNull(type, "type");
            skinId = skinId ?? string.Empty;

            // Idempotent: an existing skin is returned unchanged, so callers may configure the
            // result either way.
            if (_skins.TryGetValue(type, out var skinDictionary) && skinDictionary.TryGetValue(skinId, out var skin))
            {
                Console.WriteLine(string.Format("[Theme] AddSkin: The skin for the type '{0}' and skin id '{1}' already exists", type, skinId));
                return skin;
            }

            skin = new Skin(type, skinId);
            addSkin(skin);
            return skin;
        }

        /// <summary>
        /// Find skin for a given type
        /// </summary>
        /// <param name="type">Type of control </param>
        /// <param name="skinId"> Skin Id</param>
        /// <param name="exactType">Check hierarchy or not</param>
        /// <returns></returns>
        private Skin GetSkin(Type type, string skinId, bool exactType)
        {
            Guard.ArgumentNotNull(type, "type");
            skinId = skinId ?? string.Empty;

            Skin skin = null;

            if (exactType)
            {
                if (_skins.TryGetValue(type, out var skinDictionary))
                {
                    skinDictionary.TryGetValue(skinId, out skin);
                }
            }
            else
            {
                //
                // Hierarchically find a skin
                //
                while (type != typeof(object))
                {
                    if (_skins.TryGetValue(type, out var skinDictionary))
                    {
                        // The skin id must match at each level; there is no fallback to the empty
                        // id.
                        if (skinDictionary.TryGetValue(skinId, out skin))
                        {
                            break;
                        }
                    }

                    type = type.BaseType;
                }
            }

            return skin;
        }

        /// <summary>Gets the skin.</summary>
        /// <param name="control">The control.</param>
        /// <param name="exactType">if set to <c>true</c> [exact type].</param>
        /// <returns></returns>
        private Skin GetSkin(object control, bool exactType)
        {
            Guard.ArgumentNotNull(control, "control");

            var skinId = string.Empty;

            // if the class implements the IThemeable and has a SkinId property, we grab the SkinId from there
            if (control is IThemeable iThemeable)
            {
                // A null SkinId is turned into the empty id in the overload that takes a type.
                skinId = iThemeable.SkinId;
            }

            return GetSkin(control.GetType(), skinId, exactType);
        }

        /// <summary>
        /// Apply skin to a given control
        /// </summary>
        /// <param name="control">target control</param>
        /// <param name="exactType">check the type of the control or hierarchy</param>
        public void Apply(object control, bool exactType)
        {
            Guard.ArgumentNotNull(control, "control");

            var skin = GetSkin(control, exactType);
            if (skin == null) { return; }

            skin.Apply(control);
        }

        #endregion

        #region Fonts

        /// <summary>Gets the normal font.</summary>
        /// <param name="size">The size.</param>
        /// <param name="style">The style.</param>
        /// <returns>ThemeFont</returns>
        public ThemeFont GetNormalFont(int size, FontStyle style)
        {
            // The int size widens to float, so GetNormalFont(12, ...) and GetShortSpaceFont(12f,
            // ...) only share a cache entry if the font names match as well.
            return getThemeFont(NormalFontName, size, style);
        }

        /// <summary>Gets the short space font.</summary>
        /// <param name="size">The size.</param>
        /// <param name="style">The style.</param>
        /// <returns>ThemeFont</returns>
        public ThemeFont GetShortSpaceFont(float size, FontStyle style)
        {
            return getThemeFont(ShortSpaceFontName, size, style);
        }

        /// <summary>Gets the theme font.</summary>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="size">The size.</param>
        /// <param name="style">The style.</param>
        /// <returns>ThemeFont</returns>
        private ThemeFont getThemeFont(ThemeFontName fontName, float size, FontStyle style)
        {
            var key = new ThemeFontKey(fontName, size, style);
            ThemeFont themeFont;

            if (_themeFonts.TryGetValue(key, out themeFont))
            {
                return themeFont;
            }

            // Fonts are created in pixel units and cached for the lifetime of the theme; nothing
            // here disposes them.
            themeFont = new ThemeFont(fontName, size, style, null, GraphicsUnit.Pixel);
            _themeFonts.Add(key, themeFont);

            return themeFont;
        }

        #endregion

        #region Private Helpers

        /// <summary>Adds the skin.</summary>
        /// <param name="skin">The skin.</param>
        private void addSkin(Skin skin)
        {
            if (!_skins.TryGetValue(skin.ControlType, out var skinDictionary))
            {
                skinDictionary = new Dictionary<string, Skin>();
                _skins[skin.ControlType] = skinDictionary;
            }

            // Add throws on a duplicate type and id; AddSkin checks first, while DeserializeSkins
            // relies on the saved skins being unique.
            skinDictionary.Add(skin.SkinId, skin);
        }


        #endregion

        #region FontKey
        /// <summary>
        /// Key for the font cache. Equals and GetHashCode must cover the same three fields, or
        /// cached fonts will be missed or duplicated.
        /// </summary>
        private class ThemeFontKey
        {
            private readonly ThemeFontName _fontName;
            private readonly float _emSize;
            private readonly FontStyle _style;

            public ThemeFontKey(ThemeFontName fontName, float emSize, FontStyle style)
            {
                _fontName = fontName;
                _emSize = emSize;
                _style = style;
            }

            public override bool Equals(object obj)
            {
                if (obj == null) { return false; }

                var key = obj as ThemeFontKey;
                // Sizes are compared exactly, so 12f and 12.0001f give separate cache entries.
                return key != null && key._fontName == _fontName && key._emSize.Equals(_emSize) && key._style == _style;
            }

            public override int GetHashCode()
            {
                return HashCodeUtility.GetHashForObjects(_fontName, _emSize, _style);
            }
        }
        #endregion
    }
}
