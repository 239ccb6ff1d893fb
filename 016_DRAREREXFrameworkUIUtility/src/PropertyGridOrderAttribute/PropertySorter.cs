using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Utility.PropertyGridOrderAttribute
{
    /// <summary>
    /// Type converter that shows an object's properties in the order their PropertyOrderAttribute
    /// gives, lowest first. Properties without the attribute count as order 0; equal orders keep
    /// the order of their names.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        private static readonly NaturalComparer NAME_COMPARER = new NaturalComparer();

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return Sort(TypeDescriptor.GetProperties(value, attributes), NAME_COMPARER.Compare);
        }

        /// <summary>
        /// Sorts by order, and properties of equal order by name with compareNames.
        /// </summary>
        public static PropertyDescriptorCollection Sort(PropertyDescriptorCollection properties, Comparison<string> compareNames)
        {
            // OrderBy is stable, so sorting by name first leaves equal orders in name order.
            var orderedNames = properties
                .Cast<PropertyDescriptor>()
                .OrderBy(property => property.Name, Comparer<string>.Create(compareNames))
                .Select(property => new PropertyOrderPair(property.Name, getOrder(property)))
                .OrderBy(pair => pair)
                .Select(pair => pair.Name)
                .ToArray();

            return properties.Sort(orderedNames);
        }

        /// <summary>
        /// Both the grid's own attribute and the settings attribute of the configuration layer
        /// give an order.
        /// </summary>
        private static int getOrder(PropertyDescriptor property)
        {
            if (property.Attributes[typeof(PropertyOrderAttribute)] is PropertyOrderAttribute gridOrder)
            {
                return gridOrder.Order;
            }

            if (property.Attributes[typeof(Drarerex.Ngp.BusinessLayer.Configuration.PropertyOrderAttribute)] is Drarerex.Ngp.BusinessLayer.Configuration.PropertyOrderAttribute settingsOrder)
            {
                return settingsOrder.Order;
            }

            return 0;
        }
    }
}
