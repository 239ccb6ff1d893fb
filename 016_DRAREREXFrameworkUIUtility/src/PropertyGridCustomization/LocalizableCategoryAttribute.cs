using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Localizes the category of a property: the category is a string key of the resource class
    /// given (its static ResourceManager). A missing resource shows the key in angle brackets.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableCategoryAttribute : CategoryAttribute
    {
        private readonly Type _resourceType;

        public LocalizableCategoryAttribute(string categoryKey, Type resourceType) : base(categoryKey)
        {
            _resourceType = resourceType;
        }

        protected override string GetLocalizedString(string value)
        {
            var resourceManager = _resourceType?.GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as ResourceManager;
            var localized = resourceManager?.GetString(value);
            return string.IsNullOrEmpty(localized) ? "<" + value + ">" : localized;
        }
    }
}
