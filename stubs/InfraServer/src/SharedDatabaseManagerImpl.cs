// Stand-in for the platform's shared database manager and its GUI manager (garvito.ru.InfraServer.SharedDatabaseManager,
// GuiManager): roles, each with its users and an in-memory repository of the objects of the role. Creating and
// deleting roles and the objects of a role are reported on the event supplier. Replication, backup, groups,
// time zones and the shared repository are not served; users' settings of layout objects are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.GuiManager_package;
using omg.org.CORBA;
using omg.org.CosNaming;

namespace InfraServer {

    public class SharedDatabaseManagerImpl : MarshalByRefObject, SharedDatabaseManager {
        private readonly GuiManagerImpl _guiManager;

        public SharedDatabaseManagerImpl(GuiManagerImpl guiManager) {
            _guiManager = guiManager;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        public GuiManager GetGuiManager() {
            return _guiManager;
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public void Replicate() { throw NotServed(); }
        public void Archive(string newDomainName) { throw NotServed(); }
        public BlobIterator Backup() { throw NotServed(); }
        public void Restore(BlobIterator it) { throw NotServed(); }
        public garvito.ru.InfraServer.Global.GroupsManager GetGroupsManager() { throw NotServed(); }
        public garvito.ru.InfraServer.Global.TimezonesManager GetTimezonesManager() { throw NotServed(); }
        public garvito.ru.InfraServer._New.ConfigRepository GetSharedRepository() { throw NotServed(); }
        public GroupOperation GetOperation(string name) { throw NotServed(); }
    }

    public class GuiManagerImpl : MarshalByRefObject, GuiManager {
        private readonly ExecutionManagerImpl _events;
        private readonly Dictionary<string, ConfigRepositoryImpl> _roles = new Dictionary<string, ConfigRepositoryImpl>();
        private readonly Dictionary<string, HashSet<string>> _users = new Dictionary<string, HashSet<string>>();
        private readonly Dictionary<string, byte[]> _userConfigs = new Dictionary<string, byte[]>();

        /// <summary>Changes are reported through the execution manager's event supplier.</summary>
        public GuiManagerImpl(ExecutionManagerImpl events) {
            _events = events;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        private static string RoleItem(string name) {
            return "roles/" + name;
        }

        /// <summary>A new role with no users and no objects; InvalidRoleName for an empty name or one taken.</summary>
        public void CreateRole(string name) {
            lock (_roles) {
                if (string.IsNullOrEmpty(name) || _roles.ContainsKey(name)) {
                    throw new InvalidRoleName();
                }
                ConfigRepositoryImpl repository = new ConfigRepositoryImpl(null, new NameComponent("roles", ""), new NameComponent(name, ""));
                repository.Changed += (fullName, added) => _events.Report(fullName, added ? EStatus.S_Added : EStatus.S_Removed);
                _roles.Add(name, repository);
                _users.Add(name, new HashSet<string>());
            }
            _events.Report(RoleItem(name), EStatus.S_Added);
        }

        public void DeleteRole(string name) {
            lock (_roles) {
                if (!_roles.Remove(name)) {
                    throw new InvalidRoleName();
                }
                _users.Remove(name);
            }
            _events.Report(RoleItem(name), EStatus.S_Removed);
        }

        public string[] EnumerateRoles() {
            lock (_roles) {
                return _roles.Keys.OrderBy(name => name, StringComparer.Ordinal).ToArray();
            }
        }

        public string[] EnumerateRolesForUser(string userName) {
            lock (_roles) {
                return _users.Where(role => role.Value.Contains(userName)).Select(role => role.Key).ToArray();
            }
        }

        public string[] EnumerateUsersForRole(string roleName) {
            lock (_roles) {
                return Users(roleName).ToArray();
            }
        }

        public void AddRoleToUser(string roleName, string userName) {
            lock (_roles) {
                Users(roleName).Add(userName);
            }
        }

        public void RemoveRoleFromUser(string roleName, string userName) {
            lock (_roles) {
                Users(roleName).Remove(userName);
            }
        }

        private HashSet<string> Users(string roleName) {
            HashSet<string> users;
            if (roleName == null || !_users.TryGetValue(roleName, out users)) {
                throw new InvalidRoleName();
            }
            return users;
        }

        public garvito.ru.InfraServer._New.ConfigRepository GetConfigRepository(string roleName, int fake) {
            lock (_roles) {
                ConfigRepositoryImpl repository;
                if (roleName == null || !_roles.TryGetValue(roleName, out repository)) {
                    throw new InvalidRoleName();
                }
                return repository;
            }
        }

        /// <summary>A user's settings of one object of a layout, kept in memory (the iterator is read at once).</summary>
        public void SaveUserConfig(string userName, string roleName, string layoutName, string objectName, BlobIterator configDoc) {
            long length;
            string contentType, charset;
            configDoc.GetInfo(out length, out contentType, out charset);
            byte[] content = configDoc.GetContent(0, length);
            lock (_userConfigs) {
                _userConfigs[string.Join("/", userName, roleName, layoutName, objectName)] = content;
            }
        }

        /// <summary>The settings kept by SaveUserConfig; null when none are.</summary>
        public void LoadUserConfig(string userName, string roleName, string layoutName, string objectName, out BlobIterator configDoc) {
            byte[] content;
            lock (_userConfigs) {
                _userConfigs.TryGetValue(string.Join("/", userName, roleName, layoutName, objectName), out content);
            }
            configDoc = content == null ? null : new FileContent(content);
        }
    }
}
