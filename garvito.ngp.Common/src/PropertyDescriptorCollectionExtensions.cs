using System.ComponentModel;

namespace garvito.ngp.Common
{
    /// <summary>Property lookups by exact name.</summary>
    public static class PropertyDescriptorCollectionExtensions
    {
        /// <summary>The property of that name (case-sensitive), or null.</summary>
        public static PropertyDescriptor Find(this PropertyDescriptorCollection properties, string name)
        {
            return properties.Find(name, false);
        }
    }
}
