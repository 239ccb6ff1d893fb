/*
 * Display-name attribute that keeps a localization section and key and resolves the name on every
 * read. It prefers a public static property on an assigned resource type.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using DRAREREX.Localization;
namespace DRAREREX.Reporting.Plugin.Attributes
{
    [AttributeUsage(
        AttributeTargets.Class
        | AttributeTargets.Method
        | AttributeTargets.Property
        | AttributeTargets.Field
        | AttributeTargets.Event), Obsolete("Use System.ComponentModel.DataAnnotations.DisplayAttribute")]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private PropertyInfo _nameProperty;
        private Type _resourceType;
        /// <summary>
        /// The section and key are kept so DisplayName can query the lookup again, instead of
        /// relying on the text the base constructor captured.
        /// </summary>
        private string _section;
        private string _value;
        /// <summary>
        /// The single-key form always uses the "Shared" section.
        /// </summary>
        public LocalizedDisplayNameAttribute(string displayNameKey)
            : base(SharpShooterMultiLanguage.GetInstance().GetString("Shared", displayNameKey))
        {
            _section = "Shared";
            _value = displayNameKey;

            var tmp = SharpShooterMultiLanguage.GetInstance().GetString("Shared", displayNameKey);
            var value = DisplayName;
        }
        public LocalizedDisplayNameAttribute(string localizationSection, string localizationKey)
            : base(SharpShooterMultiLanguage.GetInstance().GetString(localizationSection, localizationKey))
        {
            _section = localizationSection;
            _value = localizationKey;
            var tmp = SharpShooterMultiLanguage.GetInstance().GetString(localizationSection, localizationKey);
        }
        public Type ResourceType
        {
            get
            {
                return _resourceType;
            }
            set
            {
                _resourceType = value;
                // The property is found by the localized text captured at construction, because
                // base.DisplayName skips the override below; the raw key is not used.
                _nameProperty = _resourceType.GetProperty(base.DisplayName, BindingFlags.Static | BindingFlags.Public);
            }
        }
        public override string DisplayName
        {
            get
            {
                // Both the type and a matching property are required. Otherwise the text is
                // fetched fresh, so it reflects whatever the lookup returns at read time.
                if (ResourceType != null && _nameProperty != null)
                {
                    return (string)_nameProperty.GetValue(null, null);
                }
                return SharpShooterMultiLanguage.GetInstance().GetString(_section, _value);
            }
        }
    }
}
