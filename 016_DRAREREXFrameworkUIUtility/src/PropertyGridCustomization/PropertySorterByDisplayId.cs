/*
 * Expandable converter that lists an object's properties in DisplayId order rather than by name
 * text. Each property name is converted to a DisplayId and sorted by DisplayId's own ordering. The
 * sorted ids are turned back into strings and passed to PropertyDescriptorCollection.Sort, which
 * returns the properties in that name order.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class PropertySorterByDisplayId : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return sort(TypeDescriptor.GetProperties(value, attributes));
        }

        private PropertyDescriptorCollection sort(PropertyDescriptorCollection collection)
        {
            var orderedNames = collection
                .Cast<PropertyDescriptor>()
                .Select(p => (DisplayId)p.Name)
                .OrderBy(d => d)
                .Select(d => d.ToString())
                .ToArray();

            return collection.Sort(orderedNames);
        }
    }
}
