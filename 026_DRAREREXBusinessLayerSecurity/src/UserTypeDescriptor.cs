/*
 * Exposes an IUser as an editable property-grid object whose visible properties depend on whether
 * a directory server is linked. It tracks role edits as pending additions and removals and turns
 * the edits into a ChangeConfigRequest. CreateProperties builds the visible set and parks the
 * alternative properties in _hiddenProperties, and OnObjectPropertyChanged swaps the two sets when
 * Ldap changes. AddRole and RemoveRole keep _roles, the Roles property and the pending sets in
 * step, and HasChanges counts pending role edits as modifications. Save emits its request to
 * SaveChangesRequested subscribers, while ResetProperties and Update realign roles with the
 * wrapped user and clear the pending edits.
 */
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;
using ChangeConfigRequest = Norvivio.Bl.Security.ChangeConfigRequest;
using User = Norvivio.Bl.Security.User;
using UserPasswordAssignment = Norvivio.Bl.Security.UserPasswordAssignment;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class UserTypeDescriptor
        : SecurityObjectTypeDescriptor<IUser>, IUserTypeDescriptor
    {
        #region Fields

        private readonly LdapTypeConverter _ldapTypeConverter;
        private readonly RoleTypeConverter _roleTypeConverter;

        /// <summary>
        /// Holds the descriptors kept out of the visible cache: either the Password and
        /// MustChangePassword pair, or LdapLogin. They are kept so that a change of Ldap can put
        /// them back.
        /// </summary>
        private List<PropertyDescriptorWrapper> _hiddenProperties;
        /// <summary>
        /// Role ids as currently edited, and the source for RolesChanged and for the Roles property
        /// value.
        /// </summary>
        private readonly DynamicData.SourceList<Guid> _roles = new DynamicData.SourceList<Guid>();
		/// <summary>
		/// Pending differences from the saved roles. Through AddRole and RemoveRole an id is never
		/// in both sets, because each method first cancels an opposite pending entry.
		/// </summary>
		private readonly HashSet<Guid> _addedRoles = new HashSet<Guid>();
		private readonly HashSet<Guid> _removedRoles = new HashSet<Guid>();
		private readonly Subject<ChangeConfigRequest> _saveChangesRequests = new Subject<ChangeConfigRequest>();

		#endregion Fields

		#region Constructors

		public UserTypeDescriptor(bool isCreating, IUser user, bool isReadOnly, ISecurityManager securityManager, LdapTypeConverter ldapTypeConverter, RoleTypeConverter roleTypeConverter)
			: base(isCreating, user, isReadOnly, securityManager)
		{
            _ldapTypeConverter = ldapTypeConverter;
            _roleTypeConverter = roleTypeConverter;

            // Seeds the edited roles from the wrapped user's role Sids.
            _roles.AddRange(user.Roles.Select(r => r.Sid));

            // A new user has no saved roles yet, so every initial role must be sent by Save as an
            // assignment.
            if(IsCreating)
            {
                _roles.Items.ForEach(id => _addedRoles.Add(id));
            }
        }

		#endregion Constructors

		#region Properties

		public IUser User
		{
			get
			{
				return SecurityObject;
			}
		}

		public ILdap Ldap
		{
			get
			{
                // Until the property collection exists the value comes from the wrapped User;
                // afterwards it comes from the edited property value.
                if (!IsPropertyCollectionInitialized)
                    return User.Ldap;

                return GetPropertyValue<ILdap>(nameof(Ldap));
            }
            set
            {
                SetPropertyValue(nameof(Ldap), value);
            }
        }

		public string LdapLogin
		{
			get
			{
                if (!IsPropertyCollectionInitialized)
                    return User.LdapLogin;

                return GetPropertyValue<string>(nameof(LdapLogin));
            }
        }

        public string LdapDn
        {
            get
            {
                if (!IsPropertyCollectionInitialized)
                    return User.LdapDn;

                // The DN lives on the LdapLogin descriptor rather than in its own property, and
                // the result is null when the lookup finds no LdapLogin entry.
                var ldapLogin = this[nameof(LdapLogin)];
                PropertyDescriptorWrapper property = ldapLogin.ValueOrDefault();

                if (property == null)
                    return null;

                return property.WrappedProperty.As<LdapLoginPropertyDescriptor>().LdapDn;
            }
        }

		public string Password
		{
			get
			{
                if (!IsPropertyCollectionInitialized)
                    return User.Password;

                // Reads the entered password from its descriptor; the result is null when no
                // Password entry is found, and Save then sends no password assignment.
                var password = this[nameof(Password)];
                PropertyDescriptorWrapper property = password.ValueOrDefault();

                if (property == null)
                    return null;

                return property.WrappedProperty.As<PasswordPropertyDescriptor>().Password;
            }
        }

        public bool MustChangePassword
        {
            get
            {
                if (!IsPropertyCollectionInitialized)
                    return User.MustChangePassword;

                return GetPropertyValue<bool>(nameof(MustChangePassword));
            }
        }

        public IReadOnlyCollection<Guid> Roles
        {
            get
            {
                return GetPropertyValue<IReadOnlyCollection<Guid>>(nameof(Roles));
            }
            private set
            {
                SetPropertyValue(nameof(Roles), value);
            }
        }

        public IObservable<DynamicData.IChangeSet<Guid>> RolesChanged
        {
            get { return _roles.Connect(); }
        }

        public IObservable<ChangeConfigRequest> SaveChangesRequested
        {
            get { return _saveChangesRequests; }
        }

        public TypeConverter RoleTypeConverter
        {
            get
            {
                return _roleTypeConverter;
            }
        }

        #endregion Properties

        #region Public methods

        public void AddRole(Guid roleId)
        {
            // Re-adding a role removed in this session only cancels that removal; otherwise the id
            // becomes a pending addition. For example, RemoveRole(a) followed by AddRole(a) leaves
            // both pending sets empty.
            if (_removedRoles.Remove(roleId) || _addedRoles.Add(roleId))
            {
                _roles.Add(roleId);
                Roles = _roles.Items.AsArray();
            }
        }

        public void RemoveRole(Guid roleId)
        {
            // Mirrors AddRole: removing a role added in this session cancels the addition instead
            // of recording a removal.
            if (_addedRoles.Remove(roleId) || _removedRoles.Add(roleId))
            {
                _roles.Remove(roleId);
                Roles = _roles.Items.AsArray();
            }
        }

        public override void Update(object wrappedObject)
        {
            // Properties are rebuilt after the wrapped object changes, and pending role edits are
            // discarded.
            base.Update(wrappedObject);
            ResetProperties();
        }

        #endregion Public methods

        #region Protected methods

        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper,PropertyName> cache)
        {
            cache.Edit(updater =>
            {
                // Rebuilt on each pass, so hidden descriptors from an earlier build are dropped.
                _hiddenProperties = new List<PropertyDescriptorWrapper>();

                foreach (PropertyDescriptor property in getProperties())
                {
                    switch (property.Name)
                    {
                        case nameof(Password):
                        case nameof(MustChangePassword):

                            // With a linked directory, local password fields are hidden but kept
                            // for a later switch away from the directory.
                            if (User.Ldap != null)
                                _hiddenProperties.Add(new PropertyDescriptorWrapper(property));
                            else
                                AddObjectProperty(updater, property);

                            break;
                        case nameof(LdapLogin):

                            // The opposite of the password case: the directory login is shown only
                            // while a directory is linked.
                            if (User.Ldap != null)
                                AddObjectProperty(updater, property);
                            else
                                _hiddenProperties.Add(new PropertyDescriptorWrapper(property));

                            break;

                        case nameof(IUser.MaxWebConnections):
                        case nameof(IUser.MaxMobileConnections):
                            // Connection limits can be edited only when CloudId is 0; for other
                            // users they are never shown (not even kept with the hidden fields that
                            // a directory switch restores) and Save sends the stored limits unchanged.
                            if (User.CloudId == 0)
                                AddObjectProperty(updater, property);
                            break;
                        default:

                            AddObjectProperty(updater, property);

                            break;
                    }
                }
            });

			RaisePropertiesInitialized();
		}

        IEnumerable<PropertyDescriptor> getProperties()
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(User)
                                                                     .Cast<PropertyDescriptor>()
                                                                     .Where(property => property.Attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.Yes)))
            {
                if (property.Name == nameof(Name))
                    yield return new UserNamePropertyDescriptor(property, User.Name, IsReadOnly);
                else if (property.Name == nameof(Password))
                {
                    // Password is read-only when editing one's own account without password-change
                    // rights. With no SecurityManager, the ?? true makes the check count as
                    // granted, so isCurrentUser is false.
                    bool isCurrentUser = SecurityManager?.CurrentUser?.Sid == User.Sid && !(SecurityManager?.CheckAccessToPasswordChange() ?? true);
                    yield return new PasswordPropertyDescriptor(property, User.Password, IsReadOnly | isCurrentUser);
                }
                else if (property.Name == nameof(MustChangePassword))
                    yield return new MustChangePasswordPropertyDescriptor(property, User.MustChangePassword);
                else if (property.Name == nameof(LdapLogin))
                    yield return new LdapLoginPropertyDescriptor(property, User.LdapLogin, User.LdapDn, IsReadOnly);
                else if (property.Name == nameof(Ldap))
                    yield return new LdapPropertyDescriptor(property, User.Ldap, IsReadOnly, _ldapTypeConverter);
                else if (property.Name == nameof(Roles))
                    yield return new UserRolesPropertyDescriptor(property, _roles.Items.AsArray(), IsReadOnly, _roleTypeConverter);
                else
                    yield return new ValuePropertyDescriptor(property, property.GetValue(User), IsReadOnly || property.IsReadOnly);
            }
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);

            if (args.PropertyName == nameof(Ldap))
            {
                bool isUserLdap = isLdapSelected();
                var ldapLogin = this[nameof(LdapLogin)];

                // Whether LdapLogin is in the visible set tells which mode is showing. Switching
                // away from a directory restores the password pair and hides LdapLogin, and
                // switching to a directory does the reverse.
                if (!isUserLdap && ldapLogin.HasValue)
                {
                    PropertiesCache.Edit(updater =>
                    {
                        _hiddenProperties.ForEach(updater.AddOrUpdate);

                        // After the password pair is restored, LdapLogin is the only hidden
                        // descriptor.
                        _hiddenProperties = new List<PropertyDescriptorWrapper> { ldapLogin.Value };

                        RemoveObjectProperty(updater, ldapLogin.Value);
                    });
                }
                else if (isUserLdap && !ldapLogin.HasValue)
                {
                    PropertiesCache.Edit(updater =>
                    {
                        _hiddenProperties.ForEach(updater.AddOrUpdate);

                        PropertyDescriptorWrapper mustChangePassword = this[nameof(MustChangePassword)].Value;
                        PropertyDescriptorWrapper password = this[nameof(Password)].Value;

                        _hiddenProperties = new List<PropertyDescriptorWrapper> { mustChangePassword, password };

                        RemoveObjectProperty(updater, mustChangePassword);
                        RemoveObjectProperty(updater, password);
                    });
                }
            }
        }

        protected override EditingStatus HasChanges()
        {
            // Pending role edits mark the object modified even when no property value changed.
            return base.HasChanges() | EditingStatus.GetModifiedStatus(_addedRoles.Any() || _removedRoles.Any());
        }

        public override void ResetProperties()
        {
            // Aligns _roles with the wrapped user by diff instead of replacement. For example,
            // with saved roles {a,b} and edited roles {b,c}, a is added, c is removed and b is
            // untouched.
            var currentRoles = User.Roles.Select(r => r.Sid).AsArray();
            var prevRoles = _roles.Items.AsArray();

            if (!CollectionHelper.CollectionEqualsWithoutOrder(currentRoles, prevRoles))
            {
                _roles.Edit(updater =>
                {
                    var pairs = currentRoles.Except(prevRoles);
                    updater.AddRange(pairs);

                    prevRoles.Except(currentRoles).ForEach(removed => updater.Remove(removed));
                });
            }

            // Once _roles matches the saved user, no role differences are pending.
            _removedRoles.Clear();
            _addedRoles.Clear();

            base.ResetProperties();
        }

        #endregion Protected methods

        #region Private methods

        private bool isLdapSelected()
        {
            return Ldap != null;
        }

        #endregion Private methods

        #region IDescriptor

        public override void Save()
        {
            // Unmodified objects produce no request.
            if (!this.IsModified())
                return;

            ChangeConfigRequest request = new ChangeConfigRequest();

            if (IsRemoving)
            {
                // An object that was never saved needs no server removal, and the request then
                // stays without entries.
                if (!IsCreating)
                    request.RemovedUsers.Add(Sid.ToString());
            }
            else
            {
                var proto = new Norvivio.Bl.Security.User()
                {
                    Index = Sid.ToString(),
                    Name = GetPropertyValue<string>(nameof(IUser.Name)),
                    Comment = GetPropertyValue<string>(nameof(IUser.Comment)) ?? "",
                    Email = GetPropertyValue<string>(nameof(IUser.Email)) ?? "",
                    Enabled = !GetPropertyValue<bool>(nameof(IUser.IsLocked))
                };

                if (IsCreating)
                    proto.DateCreated = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff");

                // The login name always equals the display name.
                proto.Login = proto.Name;
                proto.ExtraFields["SocialId"] = GetPropertyValue<string>(nameof(IUser.SocialId)) ?? "";
                proto.ExtraFields["CompanyId"] = GetPropertyValue<string>(nameof(IUser.CompanyId)) ?? "";
                proto.ExtraFields["IpAddress"] = GetPropertyValue<string>(nameof(IUser.IpAddress)) ?? "";

                proto.CloudId = User.CloudId;

                // For users whose limits are not editable, the stored limits are sent, with a
                // missing limit becoming int.MaxValue.
                if (User.CloudId != 0)
                    proto.Restrictions = new Norvivio.Bl.Security.ConnectionRestrictions
                    {
                        WebCount = (int)(User.MaxWebConnections ?? int.MaxValue),
                        MobileCount = (int)(User.MaxMobileConnections ?? int.MaxValue)
                    };
                else
                {
                    var maxWebConnections = GetPropertyValue<object>(nameof(IUser.MaxWebConnections))?.ToString();

                    var maxMobileConnections = GetPropertyValue<object>(nameof(IUser.MaxMobileConnections))?.ToString();

                    // Edited limits arrive as objects and are parsed from text. "5" gives 5, while
                    // null or unparseable text gives int.MaxValue.
                    proto.Restrictions = new Norvivio.Bl.Security.ConnectionRestrictions
                    {
                        WebCount = int.TryParse(maxWebConnections, out int web) ? web : int.MaxValue,
                        MobileCount = int.TryParse(maxMobileConnections, out int mobile) ? mobile : int.MaxValue,
                    };
                }


                // A linked user is sent its directory link; otherwise a password assignment is
                // added only when a password is present.
                if (Ldap != null)
                    proto.LdapLink = new Norvivio.Bl.Security.User.Types.LDAPLink
                    {
                        ServerId = Ldap.Sid.ToString(),
                        Dn = LdapDn,
                        Username = LdapLogin
                    };
                else
                {
                    string password = Password;

                    if (password != null)
                        request.ModifiedUserPasswords.Add(new UserPasswordAssignment
                        {
                            UserIndex = Sid.ToString(),
                            Password = password,
                            MustChangePassword = MustChangePassword
                        });
                }

                // Pending role edits become assignment and unassignment entries for this user.
                request.AddedUsersAssignments.Add(_addedRoles.Select(role => new Norvivio.Bl.Security.UserAssignment
                {
                    RoleId = role.ToString(),
                    UserId = Sid.ToString()
                }));

                request.RemovedUsersAssignments.Add(_removedRoles.Select(role => new Norvivio.Bl.Security.UserAssignment
                {
                    RoleId = role.ToString(),
                    UserId = Sid.ToString()
                }));

                if (IsCreating)
                    request.AddedUsers.Add(proto);
                else
                    request.ModifiedUsers.Add(proto);

                // Later saves of the same object go to ModifiedUsers instead of AddedUsers.
                IsCreating = false;
            }

            // The request reaches subscribers of SaveChangesRequested only when it holds
            // something.
            if (!request.IsEmpty)
                _saveChangesRequests.OnNext(request);
        }

        #endregion IDescriptor
    }
}
