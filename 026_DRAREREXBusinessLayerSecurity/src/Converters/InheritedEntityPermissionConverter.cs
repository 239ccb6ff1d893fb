/*
 * Converts enum permission values to and from display text. When a value is zero and differs from
 * the value supplied by the callback, ConvertTo adds that inherited value in parentheses.
 * ConvertFrom removes that suffix so that the shown text parses back to the plain enum value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
	public class InheritedEntityPermissionConverter : LocalizableEnumTypeConverter
	{
		/// <summary>
		/// Called on every conversion to string. A null delegate, or a null result from it, means
		/// no suffix is added.
		/// </summary>
		private readonly Func<object> _getInheritedValue;

		public InheritedEntityPermissionConverter(Type enumType, Func<object> getInheritedValue) : base(enumType)
		{
			_getInheritedValue = getInheritedValue;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			if (destType != typeof(string))
				return base.ConvertTo(context, culture, value, destType);

			try
			{
				var result = (string)base.ConvertTo(context, culture, value, destType);
				var inheritedValue = _getInheritedValue?.Invoke();
				// Example: an own value of 0 with an inherited value of 2 gives the name of 0
				// followed directly by "(" plus the name of 2 plus ")".
				if (inheritedValue != null &&
				    value != null &&
					Convert.ToInt32(value) == 0 &&
				    !Equals(value, inheritedValue))
				{
					string inherited = (string)base.ConvertTo(context, culture, inheritedValue, destType);
					result = result + "(" + inherited + ")";
				}

				return result;
			}
			catch(Exception ex)
			{
				// If the callback, the integer conversion or either formatting call throws, the
				// error is logged and the plain conversion without a suffix is returned.
				Log.Error(ex);
				return base.ConvertTo(context, culture, value, destType);
			}
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string sValue = value != null ? value.ToString() : null;

			if (string.IsNullOrEmpty(sValue))
				return base.ConvertFrom(context, culture, value);

			int i = sValue.IndexOf('(');
			// The suffix is cut only when '(' is not the first character. The remaining text keeps
			// only what comes before the first parenthesis, with trailing spaces removed.
			if (i > 0)
			{
				sValue = sValue.Substring(0, i).TrimEnd();
			}

			return base.ConvertFrom(context, culture, sValue);
		}
	}
}
