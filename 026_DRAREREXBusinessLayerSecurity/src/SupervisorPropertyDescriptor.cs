/*
 * Shows a supervisor Guid as a property by passing the value and read-only flag to
 * ValuePropertyDescriptor. The RoleTypeConverter given to the constructor is used for display and
 * editing, and resetting the value is disabled.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
	public class SupervisorPropertyDescriptor : ValuePropertyDescriptor
	{
		public SupervisorPropertyDescriptor(PropertyDescriptor property, Guid supervisor, bool isReadOnly, RoleTypeConverter roleTypeConverter)
			: base(property, supervisor, isReadOnly)
		{
			_roleTypeConverter = roleTypeConverter;
		}

		private readonly RoleTypeConverter _roleTypeConverter;

		public override TypeConverter Converter => _roleTypeConverter;

		public override bool CanResetValue(object component) => false;

		public override void ResetValue(object component)
		{
		}
	}
}
