/*
 * Checks a role's Name whenever a property change is reported for a role descriptor that is not
 * being removed. An empty name gets the empty-role-name message. Otherwise the uniqueness checker
 * decides and supplies its own message. The property's error is cleared on success and set on
 * failure, and changes to any other property are ignored.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.Security
{
	public class RoleValidator : IPropertyValidator
	{
		private readonly SecurityObjectNameUniqueValidator<IRoleTypeDescriptor> _nameValidator;

		public RoleValidator(SecurityObjectNameUniqueValidator<IRoleTypeDescriptor> nameValidator)
		{
			_nameValidator = nameValidator;
		}

		public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
		{
			if (descriptor.IsRemoving || !(descriptor is IRoleTypeDescriptor roleTypeDescriptor))
				return;

			var property = e.PropertyDescriptor;

			if (property.Name == PropertyName.Name)
			{
				string value = e.Value.As<string>();

				string errorMessage = value.IsNullOrEmpty() ? Framework.UI.LocalizableResources.StringResources.RoleProvider_RoleNameIsEmpty : "";

				// The && short-circuits, so the uniqueness check runs only for a non-empty name.
				// On failure its out message overwrites the empty string.
				if (errorMessage.IsNullOrEmpty() && _nameValidator.CheckNameUnique(roleTypeDescriptor,
					value, out errorMessage))
				{
					property.ResetError();
					return;
				}
				// The rejected value is recorded along with the message.
				property.SetError(errorMessage, value);
			}
		}
	}
}
