using System;
using System.Linq;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.System.Configuration.Controllers.Permissions.ConfigurableObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DynamicData;
using Moq;
using NUnit.Framework;
using ChangeConfigRequest = Norvivio.Bl.Security.ChangeConfigRequest;
using EUnrestrictedAccess = Norvivio.Bl.Security.EUnrestrictedAccess;
using GlobalPermissions = Norvivio.Bl.Security.GlobalPermissions;

namespace ConfigurationControllers.Tests
{
    /// <summary>
    /// The permissions tab: a user created in a role is saved, on apply, as one change request that adds the
    /// user (its login is its name), sets its password and assigns it to the role; a user without a name is refused; a
    /// saved user marked for removal is removed on apply; a role opens with its permissions loaded, and a new role's global
    /// permissions keep it restricted; a new directory (LDAP) connection is added on apply.
    /// </summary>
    [TestFixture]
    public class PermissionsTests
    {
        [Test]
        public void NewUserInRoleIsSentOnApply()
        {
            var roleId = Guid.NewGuid();
            var user = new User(Guid.NewGuid(), "operator", "secret", DateTime.UtcNow);
            var descriptor = new UserTypeDescriptor(true, user, false, null,
                new LdapTypeConverter(new SourceCache<ILdapTypeDescriptor, Guid>(l => l.Sid).AsObservableCache()),
                new RoleTypeConverter(new SourceCache<IRoleTypeDescriptor, Guid>(r => r.Sid).AsObservableCache()));
            ChangeConfigRequest sent = null;
            descriptor.SaveChangesRequested.Subscribe(r => sent = r);
            var node = new UserConfigurableObject(descriptor);
            node.Descriptor.AcquireProperties();
            descriptor.AddRole(roleId);

            node.ApplyChanges(null).GetAwaiter().GetResult();

            Assert.That(sent, Is.Not.Null);
            var added = sent.AddedUsers.Single();
            Assert.That(added.Name, Is.EqualTo("operator"));
            Assert.That(added.Login, Is.EqualTo("operator"));
            Assert.That(sent.ModifiedUserPasswords.Single().Password, Is.EqualTo("secret"));
            Assert.That(sent.AddedUsersAssignments.Single().RoleId, Is.EqualTo(roleId.ToString()));
            Assert.That(sent.ModifiedUsers, Is.Empty);
        }

        [Test]
        public void UserWithoutNameIsRefused()
        {
            var securityManager = new Mock<ISecurityManager>();
            securityManager.SetupGet(m => m.UserAccountPolicy).Returns(new BasicUserAccountPolicy());
            var users = new SourceCache<IUserTypeDescriptor, Guid>(u => u.Sid);
            var descriptor = new UserTypeDescriptor(true, new User(Guid.NewGuid(), "operator", "secret", DateTime.UtcNow), false,
                securityManager.Object,
                new LdapTypeConverter(new SourceCache<ILdapTypeDescriptor, Guid>(l => l.Sid).AsObservableCache()),
                new RoleTypeConverter(new SourceCache<IRoleTypeDescriptor, Guid>(r => r.Sid).AsObservableCache()));
            users.AddOrUpdate(descriptor);
            // As the permissions tree extends each user it builds.
            descriptor.Extend(new UserValidator(new SecurityObjectNameUniqueValidator<IUserTypeDescriptor>(users.AsObservableCache())));
            descriptor.AcquireProperties();

            descriptor.Name = "";

            Assert.That(descriptor.EditingStatus, Is.EqualTo(EditingStatus.Invalid));
            Assert.That(descriptor[PropertyName.Name].Value.ErrorMessage, Is.Not.Empty);

            descriptor.Name = "operator2";

            Assert.That(descriptor.EditingStatus, Is.Not.EqualTo(EditingStatus.Invalid));
        }

        [Test]
        public void SavedUserMarkedForRemovalIsRemovedOnApply()
        {
            var user = new User(Guid.NewGuid(), "operator", "secret", DateTime.UtcNow, stripped: false);
            var descriptor = new UserTypeDescriptor(false, user, false, null,
                new LdapTypeConverter(new SourceCache<ILdapTypeDescriptor, Guid>(l => l.Sid).AsObservableCache()),
                new RoleTypeConverter(new SourceCache<IRoleTypeDescriptor, Guid>(r => r.Sid).AsObservableCache()));
            ChangeConfigRequest sent = null;
            descriptor.SaveChangesRequested.Subscribe(r => sent = r);
            var node = new UserConfigurableObject(descriptor);
            node.Descriptor.AcquireProperties();

            node.CurrentState = ConfigurableObjectState.Removing;
            node.ApplyChanges(null).GetAwaiter().GetResult();

            Assert.That(sent, Is.Not.Null);
            Assert.That(sent.RemovedUsers.Single(), Is.EqualTo(user.Sid.ToString()));
        }

        [Test]
        public void CloudUserConnectionLimitsStayHiddenWhenDirectoryIsSwitched()
        {
            var user = new User(Guid.NewGuid(), "operator", "secret", DateTime.UtcNow, stripped: false) { CloudId = 7 };
            var descriptor = new UserTypeDescriptor(false, user, false, null,
                new LdapTypeConverter(new SourceCache<ILdapTypeDescriptor, Guid>(l => l.Sid).AsObservableCache()),
                new RoleTypeConverter(new SourceCache<IRoleTypeDescriptor, Guid>(r => r.Sid).AsObservableCache()));
            descriptor.AcquireProperties();

            descriptor.Ldap = new Ldap(Guid.NewGuid(), "corp");
            Assert.That(descriptor[nameof(IUser.MaxWebConnections)].HasValue, Is.False, "directory on");

            descriptor.Ldap = null;
            Assert.That(descriptor[nameof(IUser.MaxWebConnections)].HasValue, Is.False, "directory off");
            Assert.That(descriptor[nameof(IUser.MaxMobileConnections)].HasValue, Is.False);
        }

        [Test]
        public void RoleOpensWithItsPermissionsLoaded()
        {
            var role = new Role(Guid.NewGuid(), "operators") { Comment = "day shift" };
            var descriptor = newRoleDescriptor(role);
            var node = new RoleConfigurableObject(descriptor) { ShouldLoadChildren = true };

            node.Descriptor.AcquireProperties();

            Assert.That(descriptor.Comment, Is.EqualTo("day shift"));
        }

        [Test]
        public void NewRoleIsSentAsRestrictedOnApply()
        {
            var descriptor = newRoleDescriptor(new Role(Guid.NewGuid(), "operators"));
            GlobalPermissions sent = null;
            descriptor.SaveGlobalPermissionsRequested.Subscribe(p => sent = p);
            var node = new RoleConfigurableObject(descriptor) { ShouldLoadChildren = true };
            node.Descriptor.AcquireProperties();
            descriptor.Comment = "day shift";

            node.ApplyChanges(null).GetAwaiter().GetResult();

            Assert.That(sent, Is.Not.Null);
            Assert.That(sent.UnrestrictedAccess, Is.EqualTo(EUnrestrictedAccess.UnrestrictedAccessNo));
        }

        private static RoleTypeDescriptor newRoleDescriptor(Role role)
        {
            var root = new Mock<IRootContainer> { DefaultValue = DefaultValue.Mock };
            root.Setup(r => r.SecurityManager.EntityPermissions.Connect(It.IsAny<IRole>(), It.IsAny<Func<ISecuredEntity, bool>>()))
                .Returns(Observable.Never<IChangeSet<IEntityPermission, ISecuredEntity>>());
            return new RoleTypeDescriptor(true, role, false, root.Object,
                new RoleTypeConverter(new SourceCache<IRoleTypeDescriptor, Guid>(r => r.Sid).AsObservableCache()));
        }

        [Test]
        public void NewDirectoryConnectionIsSentOnApply()
        {
            var ldap = new Ldap(Guid.NewGuid(), "corp");
            var descriptor = new LdapTypeDescriptor(true, ldap, false, null);
            ChangeConfigRequest sent = null;
            descriptor.SaveChangesRequested.Subscribe(r => sent = r);
            var node = new LdapConfigurableObject(descriptor);
            node.Descriptor.AcquireProperties();
            descriptor.ServerName = "127.0.0.1";

            node.ApplyChanges(null).GetAwaiter().GetResult();

            Assert.That(sent, Is.Not.Null);
            var added = sent.AddedLdapServers.Single();
            Assert.That(added.Index, Is.EqualTo(ldap.Sid.ToString()));
            Assert.That(added.FriendlyName, Is.EqualTo("corp"));
            Assert.That(added.ServerName, Is.EqualTo("127.0.0.1"));
            Assert.That(added.Port, Is.EqualTo(ldap.Port));
            Assert.That(sent.ModifiedLdapServers, Is.Empty);
        }
    }
}
