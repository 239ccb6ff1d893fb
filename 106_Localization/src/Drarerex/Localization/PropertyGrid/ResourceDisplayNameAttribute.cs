/*
 * Translates a display name through a ResourceManager that each subclass provides, on the first
 * read of DisplayName. It can fill format placeholders with the arguments given to the
 * constructor, then stores the result. The name passed to the constructor is the lookup key.
 */
using System.ComponentModel;
using System.Linq;
using System.Resources;

namespace Drarerex.Localization.PropertyGrid
{
    [System.AttributeUsage(
        System.AttributeTargets.Class |
        System.AttributeTargets.Method |
        System.AttributeTargets.Property |
        System.AttributeTargets.Event)]
    public abstract class ResourceDisplayNameAttribute : DisplayNameAttribute
    {
        private bool _localized;
        private string[] _formatArgs;

        protected abstract ResourceManager GetResourceManager();

        public ResourceDisplayNameAttribute(string displayName, params object[] formatArgs)
            : base(displayName)
        {
            // The arguments are kept as their ToString text, taken at construction.
            _formatArgs = formatArgs.Select(a => a.ToString()).ToArray();
        }

        public override string DisplayName
        {
            get
            {
                if (!_localized)
                {
                    string localized = GetLocalizedString(DisplayNameValue);
                    if (_formatArgs.Length > 0)
                    {
                        // If the translated text doesn't fit these arguments, such as "Item {2}"
                        // with only two arguments, the text is kept unformatted.
                        try
                        {
                            DisplayNameValue = string.Format(localized, _formatArgs);
                        }
                        catch
                        {
                            DisplayNameValue = localized;
                        }
                    }
                    else
                    {
                        DisplayNameValue = localized;
                    }

                    // Set even when formatting fails, so later reads return the stored value
                    // without another lookup.
                    _localized = true;
                }

                return base.DisplayName;
            }
        }

        protected string GetLocalizedString(string value)
        {
            return GetResourceManager().GetString(value) ?? $"<{value}>";
        }
    }
}
