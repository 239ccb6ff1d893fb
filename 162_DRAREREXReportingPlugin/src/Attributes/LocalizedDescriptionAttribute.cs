/*
 * Description attribute whose text comes from the multi-language lookup when the attribute is
 * built. A public static string property on an assigned resource type can replace that text.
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
        | AttributeTargets.Event)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private PropertyInfo _nameProperty;
        private Type _resourceType;
        /// <summary>
        /// Uses the "Shared" section, and the looked-up text is fixed into the base description at
        /// construction.
        /// </summary>
        public LocalizedDescriptionAttribute(string displayNameKey)
            : base(SharpShooterMultiLanguage.GetInstance().GetString("Shared", displayNameKey))
        {
        }
        public LocalizedDescriptionAttribute(string section, string value)
            : base(SharpShooterMultiLanguage.GetInstance().GetString(section, value))
        {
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
                // The property is looked up by the already localized description text, not by the
                // original key.
                _nameProperty = _resourceType.GetProperty(base.Description, BindingFlags.Static | BindingFlags.Public);
            }
        }
        public override string Description
        {
            get
            {
                // Falls back to the constructor's localized text when no resource property was
                // found or that property is not a string.
                if (_nameProperty == null || _nameProperty.PropertyType != typeof(string))
                {
                    return base.Description;
                }
                return (string)_nameProperty.GetValue(null, null);
            }
        }
    }
}
