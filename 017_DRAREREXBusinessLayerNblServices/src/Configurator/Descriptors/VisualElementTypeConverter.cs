/*
 * Converts visual element unit descriptors for a property grid. A descriptor is shown as its
 * display name, and typed text is taken as its new display name. The property expands into
 * sub-properties only when the element's parent unit is a detector. No list of standard values is
 * offered.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class VisualElementTypeConverter : UnitTypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // String is the only target type offered, so ConvertTo is only asked for text.
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destType)
        {
            if (value is VisualElementUnitTypeDescriptor descriptor)
            {
                return descriptor.DisplayName;
            }

            // Values other than a visual element descriptor are shown through their own ToString.
            return value.ToString();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if (context?.PropertyDescriptor is VisualElementPropertyDescriptor property)
            {
                if (property.ExpandableTypeDescriptor is VisualElementUnitTypeDescriptor
                    unitTypeDescriptor)
                {
                    // An element without a parent is not expandable.
                    if (unitTypeDescriptor.Parent.HasValue)
                    {
                        return unitTypeDescriptor.Parent.Value.Type ==
                               Contracts.Configurator.UnitType.Detector;
                    }
                }
            }

            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture,
            object value)
        {
            // Non-string input goes to the base converter unchanged.
            if (value is not string stringValue)
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (context?.PropertyDescriptor is VisualElementPropertyDescriptor property)
            {
                if (property.ExpandableTypeDescriptor is VisualElementUnitTypeDescriptor
                    unitTypeDescriptor)
                {
                    // Renaming happens on the descriptor itself, as a side effect. The same string
                    // is then returned as the converted value.
                    unitTypeDescriptor.DisplayName = stringValue;
                }
            }

            return stringValue;
        }
    }
}
