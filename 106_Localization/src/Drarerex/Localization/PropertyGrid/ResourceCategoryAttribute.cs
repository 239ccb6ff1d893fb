/*
 * Supplies property-grid category names from a ResourceManager that each subclass provides; the
 * base CategoryAttribute asks for the translation when the category is first read.
 */
using System.ComponentModel;
using System.Resources;

namespace Drarerex.Localization.PropertyGrid
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public abstract class ResourceCategoryAttribute : CategoryAttribute
    {
        protected abstract ResourceManager GetResourceManager();
        public ResourceCategoryAttribute()
        {
        }

        public ResourceCategoryAttribute(string categoryName)
            : base(categoryName)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            // A missing resource returns the key in angle brackets, so "Layout" shows as
            // "<Layout>".
            return GetResourceManager().GetString(value) ?? $"<{value}>";
        }
    }
}
