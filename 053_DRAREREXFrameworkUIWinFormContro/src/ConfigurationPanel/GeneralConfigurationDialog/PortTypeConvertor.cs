using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class PortTypeConvertor : StringConverter
    {
        /// <summary>
        /// Converts a port between its int value and its text form. Empty text stands for port 0.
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

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Convert text back to an int port value...
            if (value is string)
            {
                string text = ((string)value).Trim();
                return text.Length == 0 ? 0 : int.Parse(text, NumberStyles.Integer, culture);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
