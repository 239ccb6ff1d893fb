/*
 * Lets a property grid show a Group as its Name. It reports standard values as supported and
 * exclusive, so a grid offers a pick list rather than free text. Only conversion of a non-null
 * Group to string is handled here; other values and target types go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Norvivio.Bl.Groups;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
	public class GroupConverter : TypeConverter
	{
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}


		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
        

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var group = value as Group;
                if (group != null)
                {
                    return group.Name;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
	}
}
