// Stand-in for the server's stores: what the stand-in knows, in memory, seeded at start from the protobuf-JSON files
// of a folder (domain.json, security.json, permissions.json, cameras.json, layouts.json) and kept while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Protobuf;
using Grpc.Core;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Security;

namespace NgpServer
{
    internal class State
    {
        private static readonly JsonParser Parser = new JsonParser(JsonParser.Settings.Default.WithIgnoreUnknownFields(true));

        public readonly object Lock = new object();
        /// <summary>The one node of the one domain.</summary>
        public readonly GetSelfInfoResponse Node;
        public readonly ListConfigResponse Security = new ListConfigResponse();
        public readonly Dictionary<string, string> Passwords = new Dictionary<string, string>();
        public readonly ListGlobalPermissionsResponse Permissions;
        public readonly ListCamerasResponse Cameras;
        public readonly ListLayoutsResponse Layouts;
        /// <summary>Session token value to the index of its user.</summary>
        public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();

        public State(string seedFolder)
        {
            T read<T>(string name) where T : IMessage, new()
                => Parser.Parse<T>(File.ReadAllText(Path.Combine(seedFolder, name)));

            Node = read<GetSelfInfoResponse>("domain.json");
            ApplySecurityChange(read<Norvivio.Bl.Security.ChangeConfigRequest>("security.json"));
            Permissions = read<ListGlobalPermissionsResponse>("permissions.json");
            Cameras = read<ListCamerasResponse>("cameras.json");
            Layouts = read<ListLayoutsResponse>("layouts.json");
        }

        /// <summary>The user of the session whose token one of the call's headers carries, or null.</summary>
        public User SessionUser(ServerCallContext context)
        {
            lock (Lock)
            {
                var index = context.RequestHeaders.Where(entry => !entry.IsBinary)
                    .Select(entry => Sessions.TryGetValue(entry.Value, out var user) ? user : null)
                    .FirstOrDefault(user => user != null);
                return Security.Users.FirstOrDefault(user => user.Index == index);
            }
        }

        public IEnumerable<string> RolesOf(string userIndex)
        {
            return Security.UserAssignments.Where(a => a.UserId == userIndex).Select(a => a.RoleId);
        }

        /// <summary>The change the security configuration takes: removals, then modifications, additions, passwords and
        /// the password policies (IP filters are not changed here).</summary>
        public void ApplySecurityChange(Norvivio.Bl.Security.ChangeConfigRequest change)
        {
            lock (Lock)
            {
                removeAll(Security.Users, u => change.RemovedUsers.Contains(u.Index));
                removeAll(Security.Roles, r => change.RemovedRoles.Contains(r.Index));
                removeAll(Security.UserAssignments, a => change.RemovedUsersAssignments.Contains(a)
                    || change.RemovedUsers.Contains(a.UserId) || change.RemovedRoles.Contains(a.RoleId));
                foreach (var user in change.ModifiedUsers.Concat(change.AddedUsers))
                {
                    removeAll(Security.Users, u => u.Index == user.Index);
                    Security.Users.Add(user);
                }
                foreach (var role in change.ModifiedRoles.Concat(change.AddedRoles))
                {
                    removeAll(Security.Roles, r => r.Index == role.Index);
                    Security.Roles.Add(role);
                }
                Security.UserAssignments.Add(change.AddedUsersAssignments.Where(a => !Security.UserAssignments.Contains(a)));
                foreach (var password in change.ModifiedUserPasswords)
                    Passwords[password.UserIndex] = password.Password;
                foreach (var user in change.RemovedUsers)
                    Passwords.Remove(user);
                if (change.ModifiedPwdPolicy != null)
                {
                    Security.PwdPolicy.Clear();
                    Security.PwdPolicy.Add(change.ModifiedPwdPolicy.Data);
                }
            }
        }

        /// <summary>Takes the node out of its domain; false for a name that is not this node's.</summary>
        public bool DropNode(string nodeName)
        {
            lock (Lock)
            {
                if (nodeName != Node.Status.NodeName)
                    return false;
                Node.Status.Domain = string.Empty;
                return true;
            }
        }

        private static void removeAll<T>(IList<T> items, Func<T, bool> match)
        {
            foreach (var item in items.Where(match).ToList())
                items.Remove(item);
        }
    }
}
