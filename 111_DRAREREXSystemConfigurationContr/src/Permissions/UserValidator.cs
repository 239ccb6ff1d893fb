/*
 * Checks the name and password of a user object in the configuration panel and records the outcome
 * on its property descriptors, as an error or a cleared error. A name must pass the security
 * manager's account policy and differ from every other user in the same user group. A password is
 * checked by the policy against the user's Sid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DynamicData.Kernel;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
	public class UserValidator
	{
		private readonly IConfigurableObject _configurableObjectToValidate;

		private readonly ISecurityManager _securityManager;

		public UserValidator(IConfigurableObject configurableObjectToValidate, ISecurityManager securityManager)
		{
			_configurableObjectToValidate = configurableObjectToValidate;
			_securityManager = securityManager;
		}

		public void Validate()
		{
			IBaseObjectDescriptor descriptor = _configurableObjectToValidate.Descriptor;
			// Each check runs only when the descriptor has that property.
			descriptor["Name"].IfHasValue(Validate);
			descriptor["Password"].IfHasValue(Validate);
		}

		public void Validate(PropertyDescriptorWrapper propertyDescriptor)
		{
			// Objects being removed or in an unknown state are not validated, so their existing
			// errors are left as they are.
			if (_configurableObjectToValidate.CurrentState == ConfigurableObjectState.Removing ||
			    _configurableObjectToValidate.CurrentState == ConfigurableObjectState.Unknown)
				return;

			String validationResult;
			if (propertyDescriptor.Name == "Name")
			{
				String userName = (propertyDescriptor.GetValue(null) as String);
				// Uniqueness is checked only when the policy accepts the name; validationResult
				// then holds the message of whichever check failed.
				if (_securityManager.UserAccountPolicy.ValidateUserName(userName, out validationResult)
				    && checkUserNameUnique(userName, out validationResult))
				{
					propertyDescriptor.ResetError();
					return;
				}
				propertyDescriptor.SetError(validationResult, userName);
				return;
			}

			if (propertyDescriptor.Name == "Password")
			{
				PasswordInput passwordInput = (propertyDescriptor.GetValue(null) as PasswordInput);
				// The business object is cast to IUser to supply the Sid the policy checks the
				// password against.
				if (_securityManager.UserAccountPolicy.ValidatePassword((_configurableObjectToValidate.BusinessObject as IUser).Sid,
				                                                        passwordInput.Password,
				                                                        out validationResult))
				{
					propertyDescriptor.ResetError();
					return;
				}
				propertyDescriptor.SetError(validationResult, passwordInput);
				return;
			}
		}

		private IEnumerable<IUser> getOtherUsers()
		{
			IConfigurableObject parent = _configurableObjectToValidate.GetParentOfType(DisplayableObjectType.GroupConfigurationForUsers, false);
			// Without a user-group parent there is nothing to compare against, so any name counts
			// as unique.
			if (parent == null)
				return Enumerable.Empty<IUser>();
			return parent.TryToGetItemCollectionBy(DisplayableObjectType.User)
				.Where(isOtherNotRemoved)
				.Select(c => c.BusinessObject)
				.Cast<IUser>();
		}

		private bool isOtherNotRemoved(IConfigurableObject configurableObject)
		{
			// Comparison is by reference, so only the object under validation is excluded, along
			// with users marked for removal.
			return (configurableObject != _configurableObjectToValidate
			        &&
			        configurableObject.CurrentState != ConfigurableObjectState.Removing);
		}

		private bool checkUserNameUnique(string userName, out String error)
		{
			// Names are compared with ordinal, case-sensitive string equality.
			error = getOtherUsers().Any(user => user.Name == userName) 
				? StringResources.UserNamePropertyDescriptor_IncorrectUserName 
				: null;
			return error == null;
		}
	} // class
} // namespace
