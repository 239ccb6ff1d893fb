/*
 * Displays an integer mask as a comma-separated list of enumeration item names. This applies only
 * when the context's property is a UnitPropertyDescriptor of type int, and names come from that
 * descriptor's EnumConstraint items. In every other case the value's own ToString result is
 * returned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;
using System.Text;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.MaskPropertySelection
{
    internal class MaskPropertyTypeConvertor : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException(nameof(destinationType));

            if (value is int maskValue)
            {
                if (context?.PropertyDescriptor is UnitPropertyDescriptor unitDesc && unitDesc.PropertyType == typeof(int))
                {
                    var sb = new StringBuilder();
                    foreach (var item in unitDesc.EnumConstraint.Items)
                    {
                        // Names keep the constraint's item order. For example, items A=1, B=2 and
                        // C=4 with mask 5 produce "A, C", and a mask of 0 produces an empty
                        // string.
                        if ((item.ValueInt32 & maskValue) != 0)
                            sb.Append(sb.Length == 0 ? item.Name : ", " + item.Name);
                    }
                    return sb.ToString();
                }
            }

            return value.ToString();
        }
    }
}
