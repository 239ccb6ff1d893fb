/*
 * Swaps a property's description for a resource lookup, done lazily on the first read of
 * Description and then kept in DescriptionValue.
 */
using System.ComponentModel;
using System.Resources;

namespace Drarerex.Localization.PropertyGrid
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public abstract class ResourceDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Marks that the lookup is done, so later reads don't use the already translated text as a
        /// resource key.
        /// </summary>
        private bool _localized;

        protected abstract ResourceManager GetResourceManager();

        public ResourceDescriptionAttribute(string description)
            : base(description)
        {
        }

        public override string Description
        {
            get
            {
                if (!_localized)
                {
                    DescriptionValue = GetLocalizedString(DescriptionValue);
                    _localized = true;
                }

                return base.Description;
            }
        }

        protected string GetLocalizedString(string value)
        {
            // As in the category attribute, a missing key comes back wrapped in angle brackets.
            return GetResourceManager().GetString(value) ?? $"<{value}>";
        }
    }
}
