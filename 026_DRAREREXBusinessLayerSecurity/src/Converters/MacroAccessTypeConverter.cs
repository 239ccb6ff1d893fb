/*
 * Shows macro access values in a property grid and decides whether a macro mode entry can expand.
 * ConvertTo unwraps a MacroModeTypeDescriptor to its Value before the base enum conversion, while
 * MacroAccess and ResetAccess values go through unchanged. Expansion is offered only when the
 * property's ModeTypeDescriptor is a MacroModeTypeDescriptor with children. The child properties
 * are then read from the value itself.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
	public class MacroAccessTypeConverter : LocalizableEnumTypeConverter
	{
		private readonly MacroModePropertyDescriptor _property;

		/// <summary>
		/// The base enum converter is bound to the descriptor's PropertyType.
		/// </summary>
		public MacroAccessTypeConverter(MacroModePropertyDescriptor property) : base(property.PropertyType)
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
					// Any other value, including null, goes to the base converter as it is.
					objToConvert = value is MacroModeTypeDescriptor macroMode ? macroMode.Value : value;
				}
			}
			return base.ConvertTo(context, culture, objToConvert, destType);
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			return TypeDescriptor.GetProperties(value, attributes);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return _property.ModeTypeDescriptor is MacroModeTypeDescriptor macroMode && macroMode.HasChildren;
		}
	}
}
