/*
 * Shows macro group access values in a property grid and controls whether a group entry expands.
 * ConvertTo passes MacroAccess and ResetAccess values straight through and unwraps a
 * MacroGroupTypeDescriptor to its Value. Expansion depends on the property's GroupTypeDescriptor
 * having children. A missing descriptor counts as not expandable. Child properties come from
 * TypeDescriptor for the grid's current value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
	public class MacroGroupAccessTypeConverter : LocalizableEnumTypeConverter
	{
		private readonly MacroGroupPropertyDescriptor _property;

		public MacroGroupAccessTypeConverter(MacroGroupPropertyDescriptor property) : base(property.PropertyType)
		{
			_property = property;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			object objToConvert;

			if (value is MacroAccess access)
			{
				objToConvert = access;
			}
			else
			{
				if (value is ResetAccess access1)
				{
					objToConvert = access1;
				}
				else
				{
					// Unwrapping lets the localized enum conversion see the underlying access
					// value instead of the descriptor object.
					objToConvert = value is MacroGroupTypeDescriptor macroGroup ? macroGroup.Value : value;
				}
			}
			return base.ConvertTo(context, culture, objToConvert, destType);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// A null GroupTypeDescriptor yields false through the null-coalescing default.
			return _property.GroupTypeDescriptor?.HasChildren ?? false;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value is MacroGroupTypeDescriptor td)
			{
				return TypeDescriptor.GetProperties(td, attributes);
			}
			return TypeDescriptor.GetProperties(value, attributes);
		}
	}
}
