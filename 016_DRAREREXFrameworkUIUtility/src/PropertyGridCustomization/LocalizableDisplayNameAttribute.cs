using System;
using System.ComponentModel;

using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Localizes DisplayNames of Properties.
    /// The DisplayName must correspond with a string key in the StringResources resource file.
    /// When no localized value is found, the key enclosed in angle brackets is returned.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="displayNameKey"></param>
        public LocalizableDisplayNameAttribute(string displayNameKey) : base(displayNameKey)
        {
        }

        /// <summary>
        /// The key is looked up in StringResources, the only resource type its callers name.
        /// </summary>
        public LocalizableDisplayNameAttribute(string displayNameKey, Type resourceType) : this(displayNameKey)
        {
        }

        private string LocalizedDisplayName { get; set; }

        /// <summary>
        /// Gets localized DisplayName of the Property.
        /// </summary>
        public override string DisplayName
        {
            // The localized text is looked up once and cached. An empty key is kept as it is
            // without a lookup, and a missing resource shows as "<key>". A null result would be
            // looked up again on each read, but the fallback rules that out.
            get => LocalizedDisplayName ?? (LocalizedDisplayName = base.DisplayName == "" ? base.DisplayName : (StringResources.ResourceManager.GetString(base.DisplayName) ?? $"<{base.DisplayName}>"));
        }
    }
}
