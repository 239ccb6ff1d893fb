/*
 * Makes the grid show a fixed text for an alternative-camera value: ConvertTo returns DisplayValue
 * whatever the input value or target type, and both standard-values overrides return true.
 */
using System;
using System.ComponentModel;
using System.Globalization;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public class AlternativeCameraViewTypeConverter : StringConverter
    {
        public string DisplayValue { get; set; }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return DisplayValue;
        }
    }
}
