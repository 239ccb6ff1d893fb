using global::System;
using global::System.ComponentModel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    /// <summary>
    /// Makes the plain value properties of the devices tree's descriptors (a group's name and description).
    /// </summary>
    internal static class PropertyDescriptorFactory
    {
        /// <summary>
        /// A value property shown under displayName at the given place in the grid.
        /// </summary>
        public static PropertyDescriptor CreateOrderedValuePropertyDescriptor(string displayName, PropertyName name, int order,
            string value, bool isReadOnly)
        {
            return ValuePropertyDescriptor.Create(name, value,
                new Attribute[] { new DisplayNameAttribute(displayName), new PropertyOrderAttribute(order) }, isReadOnly);
        }
    }
}
