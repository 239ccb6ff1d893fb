/*
 * Builds the drop-down list of an enum property from every value of the enum except the one
 * Enum.GetValues lists first. The list is built once, on the first call, and cached per converter
 * instance.
 */
using System;
using System.ComponentModel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
	public class DefaultEntityPermissionConverter : LocalizableEnumTypeConverter
	{
		private TypeConverter.StandardValuesCollection _values;
		public DefaultEntityPermissionConverter(Type type) : base(type) { }

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_values == null)
			{
				var baseValues = Enum.GetValues(EnumType);
				// The new array is one shorter than the enum's value list, and copying starts at
				// index 1, so only the first listed value is dropped.
				var values = Array.CreateInstance(EnumType, baseValues.Length - 1);
				Array.Copy(baseValues, 1, values, 0, values.Length);
				_values = new TypeConverter.StandardValuesCollection(values);
			}
			return _values;
		}
	}
}
