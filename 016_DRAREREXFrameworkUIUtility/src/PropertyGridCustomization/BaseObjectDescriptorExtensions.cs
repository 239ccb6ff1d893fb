using System.ComponentModel;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public static class BaseObjectDescriptorExtensions
    {
        /// <summary>
        /// True when all the properties the grid shows fall into one category, so the grid need not group them.
        /// </summary>
        public static bool IsSingleCategory(this IBaseObjectDescriptor descriptor)
        {
            return descriptor.GetProperties()
                .Cast<PropertyDescriptor>()
                .Where(property => property.IsBrowsable)
                .Select(property => property.Category)
                .Distinct()
                .Count() <= 1;
        }
    }
}
