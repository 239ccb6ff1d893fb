/*
 * Builds and maintains the users, roles and LDAP part of a permissions tree for one security
 * domain. Changes from the security manager's collections are mirrored into four local DynamicData
 * caches of type descriptors by updateSecurityObjectDescriptors, and the cache handlers
 * (onUserChanges, onRoleChanges, onLdapChanges, onLdapSynchronizationChanges) turn those changes
 * into tree nodes under the root groups made by createRootGroups. A user gets a node under the
 * all-users group and, through subscribeUserTypeDescriptor, one under each role it belongs to.
 * Edits are gathered into a security transaction by BeginTransaction and applied by CommitChanges,
 * while CancelChanges drops unsaved new objects. The class also drives drag-and-drop of users onto
 * roles and LDAP user synchronization for a role, and its setup runs on a background task, so the
 * tree fills in after the constructor returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Kernel;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Domain;
    using BusinessLayer.Contracts.Security;
    using BusinessLayer.Contracts.Security.Permissions;
    using BusinessLayer.Model;
    using BusinessLayer.Security;
    using BusinessLayer.Security.Converters;
    using BusinessLayer.Security.Permissions;
    using Configuration.Contracts;
    using ConfigurableObjects;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
    using Framework.UI.LocalizableResources;
    using Framework.UI.Utility;
    using Framework.UI.Utility.PropertyGridCustomization;
    using Framework.Utility;
    using Framework.Utility.DependencyInjector;
    using DependencyInjector = Framework.Utility.DependencyInjector;
    using Utility;


    internal partial class DomainPermissionsTreeBuilder : IDraggableStrategy, IDisposable
    {
        /// <summary>
        /// Falls back to an observable that yields false once when there is no security manager or
        /// no entity permissions object.
        /// </summary>
        public IObservable<bool> InProgress =>
            _root.SecurityManager?.EntityPermissions?.InProgress ?? Observable.Return(false);
        
        /// <summary>
        /// Keyed by Sid. The name validators and type converters are built on these caches, so
        /// uniqueness checks and converter choices see exactly what the tree shows.
        /// </summary>
        private readonly SourceCache<IRoleTypeDescriptor, Guid> _roles =
            new SourceCache<IRoleTypeDescriptor, Guid>(r => r.Sid);

        private readonly SourceCache<IUserTypeDescriptor, Guid> _users =
            new SourceCache<IUserTypeDescriptor, Guid>(u => u.Sid);

        private readonly SourceCache<ILdapTypeDescriptor, Guid> _ldaps =
            new SourceCache<ILdapTypeDescriptor, Guid>(l => l.Sid);

        /// <summary>
        /// Holds the LDAP synchronization descriptors; changes to it are pushed into the LDAP root
        /// node rather than creating child nodes.
        /// </summary>
        private readonly SourceCache<ILdapSynchronizationTypeDescriptor, Guid> _ldapSynchronization =
            new SourceCache<ILdapSynchronizationTypeDescriptor, Guid>(lc => lc.Sid);

        private readonly IRootContainer _root;

        /// <summary>
        /// Set only in multi-domain mode; the disposal action built in the constructor detaches it
        /// from the shared root.
        /// </summary>
        private IConfigurableObject _domainObject;

        /// <summary>
        /// The root group nodes are created by createRootObjects on the UI thread; the change
        /// handlers read them afterwards.
        /// </summary>
        private IConfigurableObject _usersRootObject;
        /// <summary>
        /// Stays null unless the current user has full access and the license allows LDAP, which is
        /// why the LDAP handlers and BeginTransaction check it for null.
        /// </summary>
        private IConfigurableObject _ldapsRootObject;

        private IConfigurableObject _rolesRootObject;
        /// <summary>
        /// Collects every subscription and the domain-node removal so that Dispose tears them all
        /// down together.
        /// </summary>
        private CompositeDisposable _cleanup = new CompositeDisposable();
        
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IRootConfigurableObject _rooConfigurableObject;
        private readonly SecurityObjectNameUniqueValidator<IUserTypeDescriptor> _userNameValidator;
        private readonly SecurityObjectNameUniqueValidator<IRoleTypeDescriptor> _roleNameValidator;
        private readonly SecurityObjectNameUniqueValidator<ILdapTypeDescriptor> _ldapNameValidator;
        private readonly UserValidator _userValidator;
        private readonly RoleValidator _roleValidator;
        private readonly RoleTypeConverter _roleTypeConverter;
        private readonly LdapTypeConverter _ldapTypeConverter;
        /// <summary>
        /// Open only between BeginTransaction and disposal of the object it returns; CommitChanges
        /// does nothing while it is null.
        /// </summary>
        private IChangeSecurityTransaction _transaction;
        /// <summary>
        /// When false, descriptors are created read-only (the negated value is passed in) and
        /// creating roles, users in roles and LDAP entries is disabled.
        /// </summary>
        private readonly bool _fullAccess;

        /// <summary>
        /// The validators and converters are built synchronously, before the background setup
        /// starts, so they already exist when the first descriptors are created from cache changes.
        /// </summary>
        public DomainPermissionsTreeBuilder(
                IRootContainer root, IRootConfigurableObject rooConfigurableObject)
        {
            _root = root;
            _rooConfigurableObject = rooConfigurableObject;
            _businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _fullAccess = BusinessLayer.Utility.SecurityPermissionChecker.CheckUserRightsSetupAccess(
                    EUserRightsSetupAccess.AllowFullDefaultVideoAccess);
            _userNameValidator = new SecurityObjectNameUniqueValidator<IUserTypeDescriptor>(_users);
            _userValidator = new UserValidator(_userNameValidator);
            _roleNameValidator = new SecurityObjectNameUniqueValidator<IRoleTypeDescriptor>(_roles);
            _roleValidator = new RoleValidator(_roleNameValidator);
            _ldapNameValidator = new SecurityObjectNameUniqueValidator<ILdapTypeDescriptor>(_ldaps);
            _roleTypeConverter = new RoleTypeConverter(_roles);
            _ldapTypeConverter = new LdapTypeConverter(_ldaps);

            // Setup runs off the calling thread. The root groups are built first, marshalled to
            // the UI thread, because the cache handlers wired below use the root nodes and the
            // role and user handlers dereference them without a null check.
            Task.Run(async () =>
            {
                CallHelper.SyncMarshalToUiIfRequired(createRootGroups);
                // Roles and users marked Stripped are filtered out here and never reach the local
                // caches; LDAP collections are mirrored unfiltered.
                _cleanup.Add(new CompositeDisposable(
                        _root.SecurityManager.Roles.Connect(r => !r.Stripped).Subscribe(updateRoles),
                        _root.SecurityManager.Users.Connect(u => !u.Stripped).Subscribe(updateUsers),
                        _root.SecurityManager.Ldaps.Connect().Subscribe(updateLdaps),
                        _root.SecurityManager.LdapSynchronization.Connect().Subscribe(updateLdapSynchronization)));

                // SubscribeMany keeps one per-descriptor subscription for each role and user while
                // it stays in the cache and disposes it when the item is removed. The caches
                // themselves are disposed together with these subscriptions.
                var subscriptions = new CompositeDisposable(
                        _roles.Connect().SubscribeMany(subscribeRoleTypeDescriptor).Subscribe(onRoleChanges),
                        _users.Connect().SubscribeMany(subscribeUserTypeDescriptor).Subscribe(onUserChanges),
                        _ldaps.Connect().Subscribe(onLdapChanges),
                        _ldapSynchronization.Connect().Subscribe(onLdapSynchronizationChanges),
                        _roles,
                        _users,
                        _ldaps,
                        _ldapSynchronization);
                // Dispose may run before the background setup gets this far; anything added to the
                // field after that is disposed at once.
                _cleanup.Add(new CompositeDisposable(subscriptions,
                        Disposable.Create(() =>
                        {
                            // In single-domain mode the root groups were added straight to the
                            // shared root and no domain node exists, so nothing is detached.
                            if (_domainObject == null) return;

                            _rooConfigurableObject.RemoveChild(_domainObject, true);
                            _domainObject = null;
                        })));

                // The full configuration load is requested only after every subscription above
                // exists, so items it produces pass through the mirroring and tree handlers.
                await _root.SecurityManager.EnsureEntireConfigurationLoaded();
            });
        }

        public void Dispose()
        {
            // Disposes every subscription, the local caches and the domain node, in the groups
            // added to _cleanup.
            _cleanup.Dispose();
        }

        /// <summary>
        /// In multi-domain mode a domain node, identified by the domain name and labelled with the
        /// display name, is inserted under the shared root and the root groups go beneath it;
        /// otherwise the groups go straight under the shared root.
        /// </summary>
        private void createRootGroups()
        {
            if (_businessLayerProvider.RootCollection.IsMultiDomain)
            {
                var domainName = _root.DomainDisplayName;

                _domainObject = new BaseConfigurableObject<string>(
                        _root.DomainName, string.Empty, domainName, DisplayableObjectType.Domain);
                _rooConfigurableObject.AddChild(_domainObject);
                createRootObjects(_domainObject);
            }
            else
            {
                createRootObjects(_rooConfigurableObject);
            }
        }

        void updateRoles(IChangeSet<IRole, Guid> changes)
        {
            updateSecurityObjectDescriptors<IRole, IRoleTypeDescriptor>(changes, _roles, transformRole);
        }

        void updateUsers(IChangeSet<IUser, Guid> changes)
        {
            updateSecurityObjectDescriptors<IUser, IUserTypeDescriptor>(changes, _users, transformUser);
        }

        private void updateLdaps(IChangeSet<ILdap, Guid> changes)
        {
            updateSecurityObjectDescriptors<ILdap, ILdapTypeDescriptor>(changes, _ldaps, transformLdap);
        }

        private void updateLdapSynchronization(IChangeSet<ILdapSynchronization, Guid> changes)
        {
            updateSecurityObjectDescriptors<ILdapSynchronization, ILdapSynchronizationTypeDescriptor>(changes, _ldapSynchronization, transformLdapSynchronization);
        }


        /// <summary>
        /// Applies a whole change set inside one Edit, so cache subscribers get a single batched
        /// change set. For Add or Update, a descriptor already cached under that key is updated in
        /// place and re-added, keeping the same instance that tree nodes and per-item subscriptions
        /// hold; only unknown keys get a new descriptor from transform, with isCreating false
        /// because the object comes from the security manager. Change reasons other than Add,
        /// Update and Remove are ignored.
        /// </summary>
        private void updateSecurityObjectDescriptors<TObject, TDescriptor>(
                IChangeSet<TObject, Guid> changes,
                SourceCache<TDescriptor, Guid> cache,
                Func<TObject, bool, TDescriptor> transform)
                where TObject : ISecurityObject
                where TDescriptor : ISecurityObjectTypeDescriptor
        {
            cache.Edit(updater =>
            {
                changes.ForEach(change =>
                {
                    // An empty optional means the key is not cached yet, which sends Add and
                    // Update to the transform branch.
                    var existed = updater.Lookup(change.Key);
                    var updated = default(TDescriptor);

                    switch (change.Reason)
                    {
                        case ChangeReason.Remove:
                            updater.Remove(change.Key);
                            existed.IfHasValue(r => r.Update(updated));
                            break;
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            existed.IfHasValue(r =>
                            {
                                r.Update(change.Current);
                                updated = r;
                            }).Else(
                                    () => { updated = transform(change.Current, false); });
                            // Re-adding an existing instance makes the cache emit an Update, which
                            // the tree handlers use to refresh the node.
                            updater.AddOrUpdate(updated);
                            break;
                    }
                });
            });
        }

        /// <summary>
        /// A role that the current user belongs to is left as is, with no message. Otherwise each
        /// child node of the role goes through RemoveObjects first. A role that was never saved is
        /// then dropped from the cache, which removes its node through onRoleChanges; a saved one
        /// is only marked removed and stays until commit.
        /// </summary>
        private void removeRole(RoleConfigurableObject role)
        {
            if (_root.SecurityManager.CurrentUser.Roles.Any(r => r.Sid == role.BusinessObject.Sid)) return;

            RemoveObjects(role.Children);

            if (role.BusinessObject.IsCreating)
            {
                _roles.Remove(role.BusinessObject);
            }
            else
            {
                role.CurrentState = ConfigurableObjectState.Removing;
            }
        }

        /// <summary>
        /// As for a role: a user that was never saved is dropped from the cache, a saved one is only
        /// marked removed and stays until commit.
        /// </summary>
        private void removeUser(UserConfigurableObject user)
        {
            if (user.BusinessObject.IsCreating)
            {
                _users.Remove(user.BusinessObject);
            }
            else
            {
                user.CurrentState = ConfigurableObjectState.Removing;
            }
        }

        private void removeLdap(LdapConfigurableObject ldap)
        {
            // LDAP entries are only marked for removal here, whether saved or not; unsaved ones
            // leave the cache in CancelChanges.
            ldap.CurrentState = ConfigurableObjectState.Removing;
        }

        /// <summary>
        /// Opens a transaction and routes every cached descriptor's save requests into it. The
        /// Select queries are lazy, and the subscriptions are actually made when the
        /// CompositeDisposable enumerates the concatenation below. They cover only the items cached
        /// at that moment.
        /// </summary>
        public IDisposable BeginTransaction()
        {
            _transaction = _root.SecurityManager.BeginTransaction();

            var subscriptionsToRoleChanges = _roles.Items.Select(item =>
                    item.SaveChangesRequested.Subscribe(changes => _transaction.AddConfigChanges(changes)));

            var subscriptionsToUserChanges = _users.Items.Select(item =>
                    item.SaveChangesRequested.Subscribe(changes => _transaction.AddConfigChanges(changes)));

            var subscriptionsToLdapChanges = _ldaps.Items.Select(item =>
                    item.SaveChangesRequested.Subscribe(changes => _transaction.AddConfigChanges(changes)));

            // The LDAP synchronization settings live on the LDAP root node's business object, so
            // they are wired only when that node exists.
            var subscriptionsToLdapSynchronize = _ldapsRootObject is not null ?
                    new[] {
                            _ldapsRootObject.BusinessObject.As<ILdapSynchronizationTypeDescriptor>().SaveChangesRequested.Subscribe(
                                    changes => _transaction.AddConfigChanges(changes)) } :
                    Enumerable.Empty<IDisposable>();

            // Role entity permissions and global permissions are added to the transaction under
            // the role's Sid as a string.
            var subscriptionsToInitialRolePermissions = _roles.Items.Select(item =>
                    item.SaveEntityPermissionsRequested.Subscribe(changes =>
                            _transaction.AddEntityPermissions(item.Sid.ToString(), changes)));
            
            var subscriptionsToGlobalRolePermissions = _roles.Items.Select(item =>
                    item.SaveGlobalPermissionsRequested.Subscribe(changes =>
                            _transaction.AddGlobalPermissions(item.Sid.ToString(), changes)));
            
            var cleanup = new CompositeDisposable(subscriptionsToRoleChanges.Concat(
                    subscriptionsToUserChanges).Concat(
                    subscriptionsToLdapChanges).Concat(
                    subscriptionsToInitialRolePermissions).Concat(
                    subscriptionsToGlobalRolePermissions).Concat(
                    subscriptionsToLdapSynchronize));

            // Disposal unsubscribes first, then disposes the transaction and clears the field, so
            // CommitChanges becomes a no-op. The expected order is BeginTransaction,
            // CommitChanges, then disposal of this object.
            return Disposable.Create(() =>
            {
                cleanup.Dispose();
                _transaction?.Dispose();
                _transaction = null;
            });
        }

        public void CommitChanges()
        {
            _transaction?.Commit();
        }

        /// <summary>
        /// Dispatches on the node type; nodes that are not roles, users or LDAP entries are
        /// skipped. removeRole calls back into this method with the role's children.
        /// </summary>
        public void RemoveObjects(IEnumerable<IDisplayableObject> objects)
        {
            foreach (var obj in objects)
            {
                switch (obj)
                {
                    case RoleConfigurableObject role:
                        removeRole(role);
                        break;
                    case UserConfigurableObject user:
                        removeUser(user);
                        break;
                    case LdapConfigurableObject ldap:
                        removeLdap(ldap);
                        break;
                }
            }
        }

        /// <summary>
        /// Finds a free name by appending a counter to the policy's base name. If base and base1
        /// are both taken, the loop checks base, then base1, then base2 and returns base2.
        /// Uniqueness is checked against the local users cache through the validator.
        /// </summary>
        private IUser createNewUser(IRole role)
        {
            var baseName = _root.SecurityManager.UserAccountPolicy.GetNewUserAccountName();
            var userName = baseName;
            var i = 1;
            while (!_userNameValidator.CheckNameUnique(userName, out _))
            {
                userName = string.Format("{0}{1}", baseName, i++);
            }

            return createNewUser(userName, role);
        }
        
        /// <summary>
        /// Builds a user with a fresh Guid, the given role as its single role and a UTC timestamp,
        /// then sets its password to an empty string.
        /// </summary>
        private IUser createNewUser(string name, IRole role)
        {
            var user = new User(Guid.NewGuid(), name, new[] { role }, DateTime.UtcNow, false);
            user.SetPassword(string.Empty);

            return user;
        }

        /// <summary>
        /// Same counter scheme as for users, starting from the localized role-name prefix. The bare
        /// prefix is used when it is free.
        /// </summary>
        private IRole createNewRole()
        {
            var roleBaseName = StringResources.RoleProvider_DefaultRoleNamePrefix;
            var newRoleName = roleBaseName;
            var i = 1;
            while (!_roleNameValidator.CheckNameUnique(newRoleName, out _))
            {
                newRoleName = string.Format("{0}{1}", roleBaseName, i++);
            }

            return new Role(Guid.NewGuid(), newRoleName);
        }

        /// <summary>
        /// Unlike roles and users, the bare prefix is never used: the do-while starts at 1 and puts
        /// a space before the number, giving "prefix 1", then "prefix 2", and so on until a name is
        /// free.
        /// </summary>
        private ILdap createNewLdap()
        {
            var i = 1;
            string name;
            do
            {
                name = string.Format(
                        "{0} {1}",
                        StringResources.LdapProvider_DefaultLdapNamePrefix,
                        i++);
            } while (!_ldapNameValidator.CheckNameUnique(name, out _));

            return new Ldap(Guid.NewGuid(), name);
        }

        /// <summary>
        /// Every dragged item is cast to a user node; ItemsDropped only calls this after
        /// IsDragAvailable has accepted the items, and that check accepts user nodes only. The
        /// target role is expanded and selected afterwards.
        /// </summary>
        private void dropDraggedUsers(
                RoleConfigurableObject hoveringRole,
                IEnumerable<IDisplayableObject> draggedUsers)
        {
            foreach (var droppedUser in draggedUsers.Cast<UserConfigurableObject>())
            {
                dropDraggedUser(hoveringRole, droppedUser);
            }

            hoveringRole.IsExpanded = true;
            hoveringRole.IsSelected = true;
        }

        /// <summary>
        /// A user already shown under the target role is skipped. On a Move from another role,
        /// membership in the source role is removed before the target role is added. Copy, and
        /// drags from the all-users group, only add. This method edits the business object's role
        /// list and adds no tree nodes itself.
        /// </summary>
        private void dropDraggedUser(RoleConfigurableObject hoveringRole, UserConfigurableObject droppedUser)
        {
            if (hoveringRole.Children.OfType<UserConfigurableObject>().Any(x =>
                        x.BusinessObject.Sid == droppedUser.BusinessObject.Sid)) return;

            if (droppedUser.Parent is RoleConfigurableObject parentRole &&
                droppedUser.CopyPasteState == DragDropEffects.Move)
            {
                droppedUser.BusinessObject.RemoveRole(parentRole.BusinessObject.Sid);
            }

            droppedUser.BusinessObject.AddRole(hoveringRole.BusinessObject.Sid);
        }

        private IUserTypeDescriptor transformUser(IUser user, bool isCreating = false)
        {
            // The read-only flag is the negation of _fullAccess; the converters let the descriptor
            // present LDAP and role values through the local caches.
            var descriptor = new UserTypeDescriptor(isCreating, user,
                    !_fullAccess,
                    _root.SecurityManager, _ldapTypeConverter, _roleTypeConverter);
            descriptor.Extend(_userValidator);

            // A new user is validated once for every property right away, so any problems show
            // before the user edits anything.
            if (descriptor.IsCreating)
            {
                descriptor.Properties.ForEach(x =>
                        _userValidator.Validate(descriptor, new ObjectPropertyChangedEventArgs(x, x.GetValue(descriptor))));

            }

            return descriptor;
        }

        private IRoleTypeDescriptor transformRole(IRole role, bool isCreating = false)
        {
            // Roles get the role validator, which wraps the role-name uniqueness check built in
            // the constructor.
            var descriptor = new RoleTypeDescriptor(isCreating, role,
                !_fullAccess,
                _root, _roleTypeConverter); 
            descriptor.Extend(_roleValidator);
            
            return descriptor;
        }
        
        private ILdapTypeDescriptor transformLdap(ILdap ldap, bool isCreating = false)
        {
            var descriptor = new LdapTypeDescriptor(isCreating, ldap, !_fullAccess, _root.SecurityManager);
            // LDAP entries use the name-uniqueness validator directly, with no separate object
            // validator.
            descriptor.Extend(_ldapNameValidator);

            return descriptor;
        }
        
        private ILdapSynchronizationTypeDescriptor transformLdapSynchronization(ILdapSynchronization ldap, bool isCreating = false)
        {
            return new LdapSynchronizationTypeDescriptor(ldap, _root.SecurityManager);
        }

        /// <summary>
        /// The new descriptor is added to its cache, and SourceCache publishes synchronously, so
        /// the matching change handler has already built the tree node when the code looks it up by
        /// uid right after. The found node is then selected. If nothing is found, or the type is
        /// not handled, nothing is selected.
        /// </summary>
        public void CreateNewObject(
                DisplayableObjectType type,
                IConfigurableObject parent,
                IConfigurableObject selectedObject)
        {
            IConfigurableObject createdObject = null;
            switch (type)
            {
                case DisplayableObjectType.LdapGroup:
                    var ldapDescriptor = transformLdap(createNewLdap(), isCreating: true);
                    // A selected LDAP entry acts as a template: its properties are copied onto the
                    // new one.
                    if (selectedObject is LdapConfigurableObject ldapConfigurableObject)
                        ldapDescriptor.CopyProperties(
                                ldapConfigurableObject.Descriptor as LdapTypeDescriptor);

                    _ldaps.AddOrUpdate(ldapDescriptor);
                    createdObject = _ldapsRootObject.GetItemByUid(ldapDescriptor.Sid.ToString());
                    break;

                // A selected role acts as a template. Global permissions, comment, time zone and
                // supervisor ids are copied onto the business role before it is wrapped. The
                // default access levels and entity permissions are set on the descriptor
                // afterwards.
                case DisplayableObjectType.RoleGroup:
                    var newRole = createNewRole();
                    IRoleTypeDescriptor existedRole = null;
                    if (selectedObject is RoleConfigurableObject selectedRoleConfigurableObject)
                    {
                        existedRole = selectedRoleConfigurableObject.BusinessObject;

                        newRole.GlobalPermissions = existedRole.GetGlobalPermissions();
                        
                        newRole.Comment = existedRole.Comment;
                        newRole.TimeZone = existedRole.TimeZone;
                        newRole.SupervisorId = existedRole.SupervisorId;
                        newRole.SupervisorForExportId = existedRole.SupervisorForExportId;
                    }
                    
                    var roleDescription = transformRole(newRole, isCreating: true);
                    if (existedRole is not null)
                    {
                        roleDescription.DefaultCameraAccess = existedRole.DefaultCameraAccess;
                        roleDescription.DefaultArchiveAccess = existedRole.DefaultArchiveAccess;
                        roleDescription.DefaultMicrophoneAccess = existedRole.DefaultMicrophoneAccess;
                        roleDescription.DefaultTelemetryPriority = existedRole.DefaultTelemetryPriority;
                        roleDescription.DefaultPluginAccess = existedRole.DefaultPluginAccess;
                        roleDescription.DefaultVideowallAccess = existedRole.DefaultVideowallAccess;
                        roleDescription.DefaultMacroAccess = existedRole.DefaultMacroAccess;
                        roleDescription.SetInitialPermissions(existedRole.GetEntityPermissions());
                    }
                    else
                    {
                        roleDescription.DefaultCameraAccess = ECameraAccess.Allow;
                        roleDescription.DefaultArchiveAccess = EArchiveAccess.Allow;
                        roleDescription.DefaultMicrophoneAccess = EMicrophoneAccess.Allow;
                        roleDescription.DefaultTelemetryPriority = Norvivio.Bl.Security.ETelemetryPriority.Low;
                        roleDescription.DefaultPluginAccess = EPluginAccess.Allow;
                        roleDescription.DefaultVideowallAccess = EVideowallAccess.Allow;
                        roleDescription.DefaultMacroAccess = EMacrosAccess.Allow;
                    }

                    _roles.AddOrUpdate(roleDescription);
                    createdObject = _rolesRootObject.GetItemByUid(newRole.Uid);
                    break;

                case DisplayableObjectType.UserGroup:
                    // The new user's role is the parent role when the user is created inside a
                    // role. Otherwise it is the first unrestricted role in the cache, and failing
                    // that the role that sorts first by name. With no roles cached, no user is
                    // created.
                    var currentRole = parent is RoleConfigurableObject parentRole ?
                            parentRole.BusinessObject.Role :
                            _roles.Items.FirstOrDefault(item => item.Role.IsUnrestricted)?.Role ??
                            _roles.Items.OrderBy(r => r.Name).FirstOrDefault()?.Role;
                    if (currentRole == null)
                    {
                        break;
                    }

                    var newUser = createNewUser(currentRole);
                    _users.AddOrUpdate(transformUser(newUser, isCreating: true));
                    // The node to select lives under the parent role when the user was created
                    // there, otherwise under the all-users group.
                    createdObject = (parent is RoleConfigurableObject ? parent : _usersRootObject).GetItemByUid(
                            newUser.Uid);
                    break;
            }

            if (createdObject != null)
            {
                createdObject.IsSelected = true;
            }
        }

        /// <summary>
        /// Keeps role nodes in step with the user's role list. Add and AddRange add or refresh the
        /// user's node under each role node found by Sid, and Remove deletes it from that role.
        /// Role nodes that are not in the tree, such as hidden unrestricted roles, are skipped by
        /// the null checks, and other list change reasons are ignored. A change in the user's
        /// removing state triggers revalidation of other users.
        /// </summary>
        private IDisposable subscribeUserTypeDescriptor(IUserTypeDescriptor user)
        {
            return new CompositeDisposable(user.RolesChanged.Subscribe(rolesChanges =>
            {
                rolesChanges.ForEach(change =>
                {
                    switch (change.Reason)
                    {
                        case ListChangeReason.Add:
                            var role = _rolesRootObject.GetItemByUid(change.Item.Current.ToString());
                            role?.UpdateChildren(groupUpdater => addOrUpdateUser(groupUpdater, user, role));
                            // This return leaves only the lambda for the current change; ForEach
                            // continues with the next change.
                            return;

                        case ListChangeReason.AddRange:
                            foreach (var roleSid in change.Range)
                            {
                                var parent = _rolesRootObject.GetItemByUid(roleSid.ToString());
                                parent?.UpdateChildren(groupUpdater => addOrUpdateUser(groupUpdater, user, parent));
                            }

                            return;
                        case ListChangeReason.Remove:
                            var removedRole = _rolesRootObject.GetItemByUid(change.Item.Current.ToString());
                            var removedUser = removedRole?.GetItemByUid(user.Uid);
                            if (removedUser != null)
                            {
                                removedRole?.RemoveChild(removedUser);
                            }

                            return;
                    }
                });
            }), user.Removing.Subscribe(_ => onObjectRemovingChanged(_users, user)));
        }

        private IDisposable subscribeRoleTypeDescriptor(IRoleTypeDescriptor role)
        {
            return role.Removing.Subscribe(_ => onObjectRemovingChanged(_roles, role));
        }

        /// <summary>
        /// When one object's removing state changes, every other object that is not being removed
        /// and is currently invalid is validated again, so errors that may depend on the first
        /// object, such as a name clash, are recomputed.
        /// </summary>
        private void onObjectRemovingChanged<T>(IObservableCache<T, Guid> objects, T securityObject)
                where T : class, ISecurityObjectTypeDescriptor
        {
            objects.Items.Where(
                    other => other != securityObject &&
                             !other.IsRemoving &&
                             !other.IsValid()).ForEach(other => other.Validate());
        }

        /// <summary>
        /// Adds or refreshes nodes under the all-users group in one batch. After the batch it
        /// deletes nodes across the tree: every node of a removed user, and for an updated user the
        /// nodes under roles it no longer has. For example, a user in roles A and B updated to only
        /// A loses its node under B. Nodes are grouped by parent so each parent gets one
        /// RemoveChildren call. Nodes under roles are added by subscribeUserTypeDescriptor, not
        /// here, and exceptions are logged, not rethrown.
        /// </summary>
        private void onUserChanges(IChangeSet<IUserTypeDescriptor, Guid> userChangeSet)
        {
            try
            {
                var removed = new List<string>();
                var updated = new List<IUserTypeDescriptor>();
                _usersRootObject.UpdateChildren(updater =>
                {
                    foreach (var userChange in userChangeSet)
                    {
                        var user = userChange.Current;
                        switch (userChange.Reason)
                        {
                            case ChangeReason.Add:
                            case ChangeReason.Update:
                                addOrUpdateUser(updater, user, _usersRootObject);
                                if (userChange.Reason == ChangeReason.Update)
                                {
                                    updated.Add(user);
                                }

                                break;
                            case ChangeReason.Remove:
                                removed.Add(user.Sid.ToString());
                                break;
                        }
                    }
                });

                // With only additions there is nothing to delete elsewhere, so the search across
                // the tree is skipped.
                if (removed.Count == 0 && updated.Count == 0) { return; }

                var toDelete = new List<IConfigurableObject>();

                foreach (var userSid in removed)
                {
                    // Looked up from the shared root, so the user's node under the all-users group
                    // and its nodes under roles are all collected.
                    toDelete.AddRange(_rooConfigurableObject.GetItemCollectionByUid(userSid));
                }

                foreach (var item in updated)
                {
                    // The node under the all-users group has no role parent, so this filter never
                    // selects it.
                    var itemsToUpdate = _rooConfigurableObject.GetItemCollectionByUid(item.Uid).Where(user =>
                            user.Parent.BusinessObject is IRoleTypeDescriptor role &&
                            !item.Roles.Contains(role.Sid));

                    toDelete.AddRange(itemsToUpdate);
                }

                var removeFrom = toDelete.GroupBy(user => user.Parent);

                foreach (var group in removeFrom)
                {
                    group.Key.RemoveChildren(group);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(onUserChanges));
            }
        }

        /// <summary>
        /// The try sits inside the UpdateChildren callback, so a failing change is logged and the
        /// rest of that change set is skipped.
        /// </summary>
        private void onRoleChanges(IChangeSet<IRoleTypeDescriptor, Guid> roleChanges)
        {
            _rolesRootObject.UpdateChildren(updater =>
            {
                try
                {
                    foreach (var roleChange in roleChanges)
                    {
                        var role = roleChange.Current;
                        switch (roleChange.Reason)
                        {
                            case ChangeReason.Add:
                            case ChangeReason.Update:
                                addOrUpdateRole(updater, role);
                                break;
                            case ChangeReason.Remove:
                                var existedRole = _rolesRootObject.GetItemByUid(role.Uid);
                                if (existedRole != null)
                                {
                                    // The node is found by uid rather than taken from the change,
                                    // because the cache holds descriptors, not tree nodes.
                                    _rolesRootObject.RemoveChild(updater, existedRole, true);
                                }

                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, nameof(onRoleChanges));
                }
            });
        }

        private void onLdapChanges(IChangeSet<ILdapTypeDescriptor, Guid> changes)
        {
            // Without the LDAP root, LDAP changes have no place in the tree and are dropped.
            if (_ldapsRootObject == null) return;

            try
            {
                _ldapsRootObject.UpdateChildren(
                        updater =>
                        {
                            foreach (var change in changes)
                            {
                                var ldap = change.Current;
                                switch (change.Reason)
                                {
                                    case ChangeReason.Add:
                                    case ChangeReason.Update:
                                        addOrUpdateLdap(updater, ldap);
                                        break;
                                    case ChangeReason.Remove:
                                        var existedLdap = _ldapsRootObject.GetItemByUid(ldap.Uid);
                                        if (existedLdap != null)
                                        {
                                            _ldapsRootObject.RemoveChild(updater, existedLdap, true);
                                        }

                                        break;
                                }
                            }
                        });
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(onLdapChanges));
            }
        }

        /// <summary>
        /// Every change, whatever its reason, passes its current descriptor to the LDAP root node's
        /// Update.
        /// </summary>
        private void onLdapSynchronizationChanges(IChangeSet<ILdapSynchronizationTypeDescriptor, Guid> changes)
        {
            if (_ldapsRootObject == null) return;

            foreach (var change in changes)
            {
                _ldapsRootObject.Update(change.Current);
            }
        }

        /// <summary>
        /// Only direct children of the LDAP root are searched, by Sid; a match is updated in place
        /// so the node keeps its identity.
        /// </summary>
        private void addOrUpdateLdap(
                ISourceUpdater<IConfigurableObject, Guid> updater,
                ILdapTypeDescriptor ldap)
        {
            var existing = _ldapsRootObject.Children.FirstOrDefault(child => child.MatchByUid(ldap.Sid.ToString()));

            if (existing is LdapConfigurableObject existingLdap)
            {
                existingLdap.Update(ldap);
                return;
            }

            _ldapsRootObject.AddChild(updater, new LdapConfigurableObject(ldap));
        }

        private void addOrUpdateRole(ISourceUpdater<IConfigurableObject, Guid> updater, IRoleTypeDescriptor role)
        {
            // Unrestricted roles are shown only to a current user who holds an unrestricted role
            // themselves.
            if (role.Role.IsUnrestricted && !_root.SecurityManager.CurrentUser.Roles.Any(r => r.IsUnrestricted))
                return;

            var existing = _rolesRootObject.Children.FirstOrDefault(child => child.MatchByUid(role.Sid.ToString()));

            if (existing is RoleConfigurableObject existingRole)
            {
                existingRole.Update(role);
                return;
            }

            var newRole = new RoleConfigurableObject(role);
            // Users can be created inside a role only with full access.
            newRole.SetChildCreationAvailability(DisplayableObjectType.UserGroup, _fullAccess);

            _rolesRootObject.AddChild(updater, newRole);
        }

        /// <summary>
        /// The parent may be the all-users group or a role node. The match by Sid is among that
        /// parent's children only, so a user has at most one node per parent.
        /// </summary>
        private void addOrUpdateUser(
                ISourceUpdater<IConfigurableObject, Guid> updater,
                IUserTypeDescriptor userDescriptor, IConfigurableObject parent)
        {
            var existing = parent.Children.FirstOrDefault(child => child.MatchByUid(userDescriptor.Sid.ToString()));

            if (existing is UserConfigurableObject existingUser)
            {
                existingUser.Update(userDescriptor);
                return;
            }

            parent.AddChild(updater, new UserConfigurableObject(userDescriptor));
        }

        private void createRootObjects(IConfigurableObject rootObject)
        {
            // The users and roles groups are created with an empty uid; only the roles group gets
            // an explicit creation flag, tied to full access.
            _usersRootObject = new RootSecurityConfigurableObject(
                    string.Empty,
                    StringResources.PermissionConfigurationDialog_UserGroupNodeValue,
                    DisplayableObjectType.RootUsers);

            rootObject.AddChild(_usersRootObject);

            _rolesRootObject = new RootSecurityConfigurableObject(
                    string.Empty,
                    StringResources.PermissionConfigurationDialog_RoleGroupNodeValue,
                    DisplayableObjectType.RootRoles);
            _rolesRootObject.SetChildCreationAvailability(DisplayableObjectType.RoleGroup, _fullAccess);
            rootObject.AddChild(_rolesRootObject);

            var isLdapAvailable = DependencyInjector.ServiceLocator.GetInstance<ILicenseTypeService>().IsLDAPAvailable;
            if (_fullAccess && isLdapAvailable)
            {
                // The LDAP group's synchronization descriptor is built from the main security
                // manager, not from this domain's security manager.
                _ldapsRootObject = new LdapSynchronizationConfigurableObject(
                    new LdapSynchronizationTypeDescriptor(_businessLayerProvider.MainSecurityManager));
                _ldapsRootObject.SetChildCreationAvailability(DisplayableObjectType.LdapGroup, true);
                rootObject.AddChild(_ldapsRootObject);
            }
        }
        
        private static readonly Framework.BaseUtils.Logging.ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<DomainPermissionsTreeBuilder>();
        
        /// <summary>
        /// For each dragged item, the domain of the hovered role or user is compared with the
        /// dragged user's domain, and the first mismatch returns false. When event args are given,
        /// the drop effect is set and copied into the item's CopyPasteState, which dropDraggedUser
        /// reads later. Passing null event args only runs the check.
        /// </summary>
        public bool IsDropAvailable(IEnumerable<IDisplayableObject> draggingItems,
                IDisplayableObject hoveringItem, DragEventArgs eventArgs)
        {
            if (!IsDragAvailable(draggingItems)) return false;

            foreach (var dragItem in draggingItems)
            {
                var userObject = hoveringItem as UserConfigurableObject;
                var draggedUserObject = dragItem as UserConfigurableObject;
                var targetRole = hoveringItem as RoleConfigurableObject;

                var hoveringItemDomain = targetRole != null ? targetRole.BusinessObject.Domain: userObject?.BusinessObject.Domain;
                var draggedUserDomain = draggedUserObject?.BusinessObject.Domain;
                var isEqualsDomains = hoveringItemDomain == draggedUserDomain;
                if (eventArgs != null)
                {
                    if (isEqualsDomains)
                    {
                        // KeyState bit 8 is the Ctrl key in WinForms drag events. Holding Ctrl, or
                        // dragging from the all-users group, gives Copy; anything else gives Move.
                        eventArgs.Effect = (eventArgs.KeyState & 8) != 8 &&
                                !isDraggingUserFromAllUsersGroup(draggedUserObject)
                            ? DragDropEffects.Move
                            : DragDropEffects.Copy;
                    }
                    else
                    {
                        eventArgs.Effect = DragDropEffects.None;
                    }

                    dragItem.CopyPasteState = eventArgs.Effect;
                }

                if (!isEqualsDomains)
                {
                    return false;
                }
            }

            return true;
        }

        private bool isDraggingUserFromAllUsersGroup(UserConfigurableObject draggingUser)
        {
            // True only for a user node whose parent is the all-users group; copying from there
            // adds a role without taking one away.
            return draggingUser != null && draggingUser.Parent?.Type == DisplayableObjectType.RootUsers;
        }

        /// <summary>
        /// Only user nodes of this builder's domain can be dragged, and the current user cannot
        /// drag themselves. An empty sequence passes, because All is true on an empty sequence.
        /// </summary>
        public bool IsDragAvailable(IEnumerable<IDisplayableObject> draggingItems)
        {
            return draggingItems.Cast<IConfigurableObject>().All(x =>
                {
                    if (x is UserConfigurableObject userObject)
                    {
                        return userObject.BusinessObject.Domain == _root.DomainName && userObject.BusinessObject.Sid != _root.SecurityManager.CurrentUser.Sid;
                    }
                    return false;
                });
        }

        public void ItemsDropped(IEnumerable<IDisplayableObject> draggedItems, IDisplayableObject hoveringItem)
        {
            // The items are materialized once, so the emptiness check, the validation and the drop
            // all see the same list.
            var dragItems = draggedItems.ToList();
            if (dragItems.Count == 0 || !IsDragAvailable(dragItems)) return;

            // Dropping onto a user node targets the nearest role above it.
            var targetRole = hoveringItem as RoleConfigurableObject ?? hoveringItem.As<IConfigurableObject>()
                .GetParentOfType(DisplayableObjectType.RoleGroup) as RoleConfigurableObject;

            try
            {
                if (targetRole != null) dropDraggedUsers(targetRole, dragItems);
            }
            finally
            {
                // CopyPasteState is reset even when the drop throws or no target role is found, so
                // a stale effect cannot carry into the next drag.
                dragItems.ForEach(o => o.CopyPasteState = DragDropEffects.None);
            }
        }

        /// <summary>
        /// The nodes first cancel their pending edits. Then unsaved new users, roles and LDAP
        /// entries are removed from the caches, and their tree nodes go through the change
        /// handlers.
        /// </summary>
        public void CancelChanges()
        {
            _rolesRootObject?.CancelChanges();
            _ldapsRootObject?.CancelChanges();
            _usersRootObject?.CancelChanges();

            var addedUsers = _users.Items.Where(user => user.IsCreating).ToList();
            if (addedUsers.Any())
            {
                _users.Remove(addedUsers);
            }

            var addedRoles = _roles.Items.Where(role => role.IsCreating).ToList();
            if (addedRoles.Any())
            {
                _roles.Remove(addedRoles);
            }

            var addedLogins = _ldaps.Items.Where(ldap => ldap.IsCreating).ToList();
            if (addedLogins.Any())
            {
                _ldaps.Remove(addedLogins);
            }
        }

        /// <summary>
        /// ldapUsers maps LDAP login to DN. Works only on a role node of this builder's domain, in
        /// three steps. Users bound to this LDAP whose login is missing from the map are marked
        /// removed. Users in the role whose login is in the map but whose DN or LDAP connection
        /// differs are offered for re-binding after a prompt. Logins that match no existing user
        /// are created as new users of the role.
        /// </summary>
        public async void SyncLdapUsersForRole(
                IDisplayableObject parent,
                ILdap ldap,
                Dictionary<string, string> ldapUsers,
                IPermissionsConfigurationDialog view)
        {
            if (!(parent is RoleConfigurableObject selectedRole) ||
                    selectedRole.BusinessObject.Domain != _root.DomainName)
                return;

            // A snapshot taken before any change, so the later checks and the new-user query all
            // work on the same state.
            var users = _users.Items.AsArray();

            foreach (var user in users.Where(
                             o => o.Ldap?.Sid == ldap.Sid && !ldapUsers.ContainsKey(o.LdapLogin)))
            {
                var userDescriptor = _usersRootObject.GetItemByUid(user.Uid);
                if (userDescriptor != null)
                {
                    userDescriptor.CurrentState = ConfigurableObjectState.Removing;
                }
            }

            var invalidSyncedUsers = selectedRole.Children.OfType<UserConfigurableObject>()
                    .Select(user =>
                    {
                        // Conflicts only: a login absent from the map, or one already bound to the
                        // same DN and connection, yields null. For example, login a with DN X on
                        // this LDAP and a map entry a→X is skipped, while a map entry a→Y gives
                        // the pair (user, Y).
                        if (!ldapUsers.TryGetValue(user.BusinessObject.LdapLogin, out var dn)
                                || (user.BusinessObject.LdapDn == dn && Equals(user.BusinessObject.Ldap, ldap)))
                        {
                            return null;
                        }

                        return new Pair<UserConfigurableObject, string>(user, dn);
                    })
                    .Where(p => p != null)
                    .ToList();

            if (invalidSyncedUsers.Count > 0)
            {
                // Take(3) runs before OrderBy, so the message lists the first three conflicts in
                // child order, sorted among themselves. With five conflicts it lists three names
                // followed by the "and more" text with the count 2.
                var displayedConflicts = string.Join(Environment.NewLine,
                        invalidSyncedUsers.Take(3)
                                .Select(p => p.First.BusinessObject.Name)
                                .OrderBy(o => o)
                                .ToArray());

                if (invalidSyncedUsers.Count > 3)
                {
                    displayedConflicts +=
                            Environment.NewLine + string.Format(
                                    StringResources.Global_AndMore,
                                    invalidSyncedUsers.Count - 3);
                }

                // The list is framed by blank lines and ends with a period before it goes into the
                // localized message.
                displayedConflicts =
                        $"{Environment.NewLine}{Environment.NewLine}{displayedConflicts}.{Environment.NewLine}{Environment.NewLine}";

                var warningMessage = string.Format(
                        StringResources.PermissionConfigurationDialog_LdapConflictMessage,
                        selectedRole.BusinessObject.Name,
                        ldap.Name,
                        displayedConflicts);

                var confirmation = ExtendedMessageBox.Show(
                        view.Control.FindForm(),
                        StringResources.PermissionConfigurationDialog_SyncLdap,
                        warningMessage,
                        MessageBoxIcon.Warning,
                        buttons: MessageBoxButtons.YesNo);

                // On Yes, the conflicting users are re-bound to the connection and DN.
                if (confirmation == DialogResult.Yes)
                {
                    invalidSyncedUsers.ForEach(o =>
                    {
                        var userDescriptor = o.First.Descriptor;
                        userDescriptor.SetPropertyValue(PropertyName.Ldap, ldap);
                        userDescriptor.SetPropertyValue(PropertyName.LdapLogin, new LdapLoginInput(o.First.BusinessObject.User.LdapLogin, o.Second));

                        // The node's editing status is refreshed after both LDAP properties are
                        // set on its descriptor.
                        o.First.UpdateEditingStatus();
                    });
                }
            }

            // A login is skipped when a user already has it on this LDAP, or when any existing
            // user's name equals it. The query is lazy and is evaluated inside the task below
            // against the snapshot.
            var newLdapUsers = ldapUsers.Where(
                            ldapUser => !users.Any(o => (o.LdapLogin == ldapUser.Key && Equals(o.Ldap, ldap)) ||
                                                        o.Name == ldapUser.Key))
                    .Select(ldapUser => new
                    {
                        LdapLogin = ldapUser.Key,
                        LdapDn = ldapUser.Value
                    });

            // Users are created on a thread-pool task. A failure for one login is traced and
            // logged, and the remaining logins are still processed.
            await Task.Run(
                    () =>
                    {
                        newLdapUsers.ForEach(o =>
                        {
                            try
                            {
                                // The login becomes the user name as is, with no counter suffix;
                                // the validation in transformUser for new users shows any clash.
                                var user = createNewUser(o.LdapLogin, selectedRole.BusinessObject.Role);

                                user.Ldap = ldap;
                                user.LdapLogin = o.LdapLogin;
                                user.LdapDn = o.LdapDn;

                                _users.AddOrUpdate(transformUser(user, isCreating: true));
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                                Log.Warn("GetLogins error: " + ex.Message);
                            }
                        });
                    });
        }
    }
}
