/*
 * Shows a tracker descriptor as text in the property grid, offering string as its only conversion
 * target.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Globalization;

    public class TrackerTypeConverter : UnitTypeConverter
    {
        public override bool CanConvertTo( ITypeDescriptorContext context, Type destType )
        {
            return destType == typeof( string );
        }

        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destType )
        {
            // destType is ignored; a value that is not a TrackerUnitTypeDescriptor, or a null
            // display name, yields "".
            return ( value as TrackerUnitTypeDescriptor )?.DisplayName ?? "";
        }
    }
}
