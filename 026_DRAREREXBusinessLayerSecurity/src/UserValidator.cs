/*
 * Checks a user's Name and Password as they change, skipping descriptors that are being removed or
 * are not user descriptors. The name must be non-empty, pass the account policy's user-name rules
 * and be unique. The password is checked by the same policy together with the user's Sid. On
 * failure, the message from the first failed check is attached to the property. On success, any
 * earlier error is cleared.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.Security
{
	public class UserValidator : IPropertyValidator
	{
		private readonly SecurityObjectNameUniqueValidator<IUserTypeDescriptor> _nameValidator;

		public UserValidator(SecurityObjectNameUniqueValidator<IUserTypeDescriptor> nameValidator)
		{
			_nameValidator = nameValidator;
		}

		public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
		{
			if (descriptor.IsRemoving || !(descriptor is IUserTypeDescriptor userTypeDescriptor))
				return;

			var property = e.PropertyDescriptor;

			if (property.Name == PropertyName.Name)
			{
				var value = e.Value.As<string>();

				string errorMessage = value.IsNullOrEmpty() ? Framework.UI.LocalizableResources.StringResources.UserProvider_UserNameIsEmpty : "";

				// The checks run in order and stop at the first failure, so the out message comes
				// from the earliest rule that rejected the name.
				if (errorMessage.IsNullOrEmpty() && userTypeDescriptor.SecurityManager.UserAccountPolicy.ValidateUserName(value,
					out errorMessage) && _nameValidator.CheckNameUnique(userTypeDescriptor, value, out errorMessage))
				{
					property.ResetError();
					return;
				}
				property.SetError(errorMessage, value);
			}
			if (property.Name == PropertyName.Password)
			{
				var value = e.Value.As<PasswordInput>();

				// The policy receives the user's Sid along with the password text, so the outcome
				// can depend on the account.
				if (userTypeDescriptor.SecurityManager.UserAccountPolicy.ValidatePassword(userTypeDescriptor.Sid, value.Password,
					out string errorMessage))
				{
					property.ResetError();
					return;
				}

				// The error stores the whole PasswordInput as the rejected value, not only its
				// Password text.
				property.SetError(errorMessage, value);
			}
		}
	}
}
