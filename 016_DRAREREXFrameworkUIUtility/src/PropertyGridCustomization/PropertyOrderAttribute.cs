using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Attribute specifying the order of a property in <see cref="PropertyGrid"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        /// <summary>
        /// Constructor for this attribute.
        /// </summary>
        /// <param name="order">Order in ascending order. E.g -10 will be first, 5 second, 10 third, etc.</param>
        public PropertyOrderAttribute(int order)
        {
            // Lower values come first. Equal orders leave the order between them to the sorter.
            Order = order;
        }

        /// <summary>
        /// Gets order for property grid ascending ordering.
        /// </summary>
        public int Order { get; }
    }
}
