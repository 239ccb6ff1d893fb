using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class PortTypeConvertor : StringConverter
    {
        /// <summary>
        /// Only the int-to-string direction is overridden. Converting text back into a port is left
        /// entirely to StringConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            System.Type destinationType)
        {
            // Convert valid int value to string...
            if ((destinationType == typeof(string) && value is int))
                return (int)value != 0 ? value.ToString() : string.Empty;

            // Otherwise pass to base conversion...
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
