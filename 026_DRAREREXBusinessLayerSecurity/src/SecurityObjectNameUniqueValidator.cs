/*
 * Checks that a security object's Name differs, ignoring case, from the names of the other cached
 * objects of the same descriptor type that are not being removed. Validate runs on property
 * changes and reports a duplicate by setting an error on the Name property. The public
 * CheckNameUnique overloads let callers run the same check directly. The error text depends on
 * whether T is the user, role or LDAP descriptor interface.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.Security
{
    public class SecurityObjectNameUniqueValidator<T> : IPropertyValidator, IObjectDescriptorExtender
        where T : class, ISecurityObjectTypeDescriptor
    {
        #region Fields

        /// <summary>
        /// Keyed by Guid, it is the pool of objects that names are compared against, and it is read
        /// fresh on every check.
        /// </summary>
        private readonly DynamicData.IObservableCache<T, Guid> _objects;

        #endregion Fields

        #region Constructors

        public SecurityObjectNameUniqueValidator(DynamicData.IObservableCache<T, Guid> objects)
        {
            _objects = objects;
        }

        #endregion Constructors

        #region IPropertyValidator

        public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            // Objects being removed are not checked, and an empty or null new name is not checked
            // either.
            if (descriptor.IsRemoving)
                return;

            var property = e.PropertyDescriptor;

            if (property.Name != PropertyName.Name)
                return;

            var value = e.Value.As<string>();

            if (value.IsNullOrEmpty())
                return;

            string error;

            // When the descriptor is not a T, the cast gives null, so every non-removing object
            // counts as another object.
            if (!CheckNameUnique(descriptor as T, value, out error))
                property.SetError(error, value);
        }

        #endregion IPropertyValidator

        #region Private methods

        private IEnumerable<T> getOtherObjects(T securityObjectToValidate, System.Func<T, T, bool> predicate)
        {
            return _objects.Items.Where(other => predicate(other, securityObjectToValidate));
        }

        private IEnumerable<T> getOtherNotRemoved(T userToValidate)
        {
            return getOtherObjects(userToValidate, isOtherNotRemoved);
        }

        private bool isOtherNotRemoved(T otherSecurityObject, T securityObjectToValidate)
        {
            // The comparison is by reference because T is constrained to class, so the object
            // under edit is left out and its own unchanged name never clashes with itself.
            return (otherSecurityObject != securityObjectToValidate) && !otherSecurityObject.IsRemoving;
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Compares against every non-removing object, for a name that belongs to no cached object
        /// yet.
        /// </summary>
        public bool CheckNameUnique(string name, out string error)
        {
            return checkUserNameUnique(_objects.Items.Where(user => !user.IsRemoving), name, out error);
        }

        public bool CheckNameUnique(T securityObjectToValidate, string name, out string error)
        {
            return checkUserNameUnique(getOtherNotRemoved(securityObjectToValidate), name, out error);
        }

        private bool checkUserNameUnique(IEnumerable<T> securityObjects, string name, out string error)
        {
            // Comparison is OrdinalIgnoreCase, so "Admin" clashes with an existing "admin". The
            // result is derived from whether an error message was produced.
            error = securityObjects.Any(securityObject => string.Equals(securityObject.Name, name, StringComparison.OrdinalIgnoreCase)) ? getErrorMessage(name) : null;

            return error == null;
        }

        private string getErrorMessage(string name)
        {
            // The message is chosen by exact equality of T with each descriptor interface.
            if (typeof(T) == typeof(IUserTypeDescriptor))
                return StringResources.UserProvider_UserAlreadyExistsFormat(name);

            if (typeof(T) == typeof(IRoleTypeDescriptor))
                return StringResources.RoleProvider_RoleAlreadyExistsFormat(name);

            if (typeof(T) == typeof(ILdapTypeDescriptor))
                return StringResources.LdapProvider_LdapAlreadyExistsFormatFormat(name);

            return null;
        }

        #endregion Public methods
    }
}
