/*
 * Keeps role groups, the roles each group lists and the users in each group in a database, and
 * answers ASP.NET role queries by joining a user's groups to their roles. Initialize must run
 * before any other member, since it builds the context factory they all use. Each data method
 * opens a short-lived context and disposes it before returning. A user's role list is cached in
 * the web cache for five minutes under a "profileRole_" key, and the group-editing methods clear
 * all such entries after saving. InitializeDefaultRoles seeds the administrator and anonymous
 * groups, then lets WindowsAuthorize grant or withdraw the administrator group from an external
 * rights table.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Provider;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.Security;
using Drarerex.Analytics.DataAccess;
using DRAREREX.DbUtility;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin.Security;
using DRAREREX.Reporting.Security;
using DRAREREX.Reporting.Security.Intellect;
using DRAREREX.Reporting.WebUI.ReportViewerResources;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Security
{
	/// <summary>
	/// Roles are never linked to users directly: a user holds a role only when a group the user
	/// belongs to lists that role.
	/// </summary>
	public class ReportSystemRoleProvider : CompositeRoleProvider, IRoleGroupProvider, IPluginRoleProvider
	{
		private string _connectionString;
		/// <summary>
		/// Set by Initialize; each data method opens a context from it inside a using block.
		/// </summary>
		private System.Data.Entity.Infrastructure.IDbContextFactory<CoreDbContext> _factory;

		/// <summary>
		/// Returns the connection string name, not the string itself, and writes the default name
		/// into the caller's collection when it is missing.
		/// </summary>
		private string getConnectionString(System.Collections.Specialized.NameValueCollection config)
		{
			// Add a default "connectionStringName" attribute, 
			// if it was not included in the Provider configuration 
			if (!config.AllKeys.Contains("connectionStringName"))
			{
				config["connectionStringName"] = "ReportSystemConnectionString";
			}

			// Return the connection string name.
			return config["connectionStringName"];
		}

		public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
		{
			base.Initialize(name, config);
			// base.Initialize runs before the default name is added, so the base provider sees the
			// collection without it.
			_factory = new DbContextFactory<CoreDbContext>(getConnectionString(config));
		}

		public override void CreateRole(string roleName)
		{
			throw new NotImplementedException();
		}

		public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
		{
			throw new NotImplementedException();
		}

		public override string[] FindUsersInRole(string roleName, string usernameToMatch)
		{
			throw new NotImplementedException();
		}

		public IRoleGroup[] GetAllRoleGroups()
		{
			using (var context = _factory.Create())
			{
				// AsEnumerable loads the rows before the cast, so the cast runs in memory, and
				// ToArray finishes the work before the context is disposed.
				return context.RoleGroups.AsEnumerable().Cast<IRoleGroup>().ToArray();
			}
		}

		public IEnumerable<IPluginRole> GetRolesInRoleGroup(string roleGroupName)
		{
			// Plugin roles are read before the context opens, and only roles whose names match a
			// row in the group are kept, so an unknown group gives an empty list.
			var pluginRoles = GetAllPluginRoles();

			using (var context = _factory.Create())
			{
				var roleNames = context.RoleGroups
					.Where(_ => _.RoleGroupName == roleGroupName)
					.SelectMany(_ => _.RoleInRoleGroups)
					.Select(_ => _.RoleName)
					.ToArray();
				return pluginRoles.Where(c => roleNames.Contains(c.Name)).ToList();
			}
		}

		public void CreateRoleGroup(string roleGroupName, string description, IEnumerable<string> roles)
		{
			// Rows are built before the context opens. An empty roles list creates a group that
			// holds no roles; so does none at all (no role ticked).
			var items = (roles ?? new string[0]).Select(
				roleName => new RoleInRoleGroup { RoleGroupName = roleGroupName, RoleName = roleName }).ToList();
			using (var context = _factory.Create())
			{
				context.RoleGroups.Add(new RoleGroup { RoleGroupName = roleGroupName, Description = description });
				items.ForEach(r => context.RoleInRoleGroups.Add(r));
				context.SaveChanges();
				clearProfileRoleCache();
			}
		}

		public void UpdateRoleGroup(string roleGroupName, string description, IEnumerable<string> roles)
		{
			// A null list counts as empty, so every role is removed from the group.
			roles = roles ?? new string[0];
			using (var context = _factory.Create())
			{
				// Single throws when no group has this name, and nothing is saved.
				var roleGroup = context.RoleGroups.Single(r => r.RoleGroupName == roleGroupName);
				roleGroup.Description = description;
				// Example: the group holds A and B and roles is B, C; A is removed, B is kept and
				// C is added, while the description is always overwritten.
				var sourceRoleInRoleGroups = context.RoleInRoleGroups.Where(ro => ro.RoleGroupName == roleGroupName && !roles.Contains(ro.RoleName));
				var existedRoles = context.RoleInRoleGroups.Where(ro => ro.RoleGroupName == roleGroupName && roles.Contains(ro.RoleName)).Select(ro=>ro.RoleName);
				// newRoles is deferred and is first enumerated by the ToList below, which runs
				// before SaveChanges, so existing rows are still counted then; a name repeated in
				// roles is added once per repeat.
				var newRoles = roles.Where(roleName => !existedRoles.Contains(roleName)).Select(roleName => new RoleInRoleGroup { RoleGroupName = roleGroupName, RoleName = roleName });

				// ToList runs each query before any Remove or Add changes the tracked set.
				sourceRoleInRoleGroups.ToList().ForEach(r => context.RoleInRoleGroups.Remove(r));
				newRoles.ToList().ForEach(r => context.RoleInRoleGroups.Add(r));
				context.SaveChanges();
				clearProfileRoleCache();
			}
		}

		public bool DeleteRoleGroup(string roleGroupName)
		{
			using (var context = _factory.Create())
			{
				// Single throws when the group is missing, so this method returns true or throws
				// and never returns false.
				var roleGroup = context.RoleGroups.Single(rg => rg.RoleGroupName == roleGroupName);
				context.RoleGroups.Remove(roleGroup);
				context.SaveChanges();
				clearProfileRoleCache();
				return true;
			}
		}

		public IRoleGroup[] GetRoleGroupsForUser(string username)
		{
			using (var context = _factory.Create())
			{
				// The cross join, filtered on equal group names, works as an inner join from the
				// user's memberships to their groups.
				var roleGroupsForUser = context.UserInRoleGroups
					.SelectMany(item=> context.RoleGroups, (item, rg) => new {item, rg})
					.Where(_ => _.item.UserName == username && (_.item.RoleGroupName == _.rg.RoleGroupName)).Select(_ => _.rg);
				return roleGroupsForUser.ToArray().Cast<IRoleGroup>().ToArray();
			}
		}

		public string[] GetUsersInRoleGroup(string roleGroupName)
		{
			using (var context = _factory.Create())
			{
				return context.UserInRoleGroups.Where(item => item.RoleGroupName == roleGroupName).Select(item => item.UserName).ToArray();
			}
		}

		public bool IsUserInRoleGroup(string username, string roleGroupName)
		{
			// This runs the database query on every call and does not use the role cache.
			return GetRoleGroupsForUser(username).Select(rg => rg.RoleGroupName).Contains(roleGroupName);
		}

		public void AddUsersToRoleGroups(string[] usernames, string[] roleGroupNames)
		{
			// Every user is paired with every group: 2 users and 3 groups give 6 rows, and pairs
			// that already exist are not checked for.
			var userInRoleGroups = usernames.SelectMany(username => roleGroupNames,
				(username, roleGroupName) => new UserInRoleGroup { RoleGroupName = roleGroupName, UserName = username })
				.ToList();

			using (var context = _factory.Create())
			{
				userInRoleGroups.ForEach(c => context.UserInRoleGroups.Add(c));
				context.SaveChanges();
				clearProfileRoleCache();
			}
		}

		public void AddUserToRoles(string username, string[] roles)
		{
			using (var context = _factory.Create())
			{
                // The roles argument is ignored, and the administrator group is added only for a
                // user who is in no group at all.
                if(!context.UserInRoleGroups.Any(x => x.UserName ==  username))
                {
                    context.UserInRoleGroups.Add(new UserInRoleGroup { UserName = username, RoleGroupName = Resources.AdministratorRoleGroup });
                    context.SaveChanges();
                }
			}
		}

		public void DeleteUserToRoles(string username, string[] roles)
		{
			using (var context = _factory.Create())
			{
				// Only the link to the administrator group is removed; the user's other group
				// memberships stay.
				var userInRoleGroups = context.UserInRoleGroups.FirstOrDefault(x => x.UserName == username && x.RoleGroupName == Resources.AdministratorRoleGroup);
                if (userInRoleGroups != null)
				{
				    context.UserInRoleGroups.Remove(userInRoleGroups);
				    context.SaveChanges();				    
				}
			}
		}

		public void RemoveUsersFromRoleGroups(string[] usernames, string[] roleGroupNames)
		{
			using (var context = _factory.Create())
			{
				// A row is removed when its user is in usernames and its group is in
				// roleGroupNames, so every listed user leaves every listed group.
				var userInRoleGroups = context.UserInRoleGroups.Where(
					userInRoleGroup => usernames.Contains(userInRoleGroup.UserName) &&
						roleGroupNames.Contains(userInRoleGroup.RoleGroupName)).ToList();
				userInRoleGroups.ForEach(c => context.UserInRoleGroups.Remove(c));
				context.SaveChanges();
				clearProfileRoleCache();
			}
		}

		/// <summary>
		/// Entries for all users are removed, not just for the affected ones, and
		/// HttpContext.Current must be set or this throws.
		/// </summary>
		private void clearProfileRoleCache()
		{
			var iterator = HttpContext.Current.Cache.GetEnumerator();
			while (iterator.MoveNext())
			{
				if (iterator.Key.ToString().StartsWith("profileRole_"))
				{
					HttpContext.Current.Cache.Remove(iterator.Key.ToString());
				}
			}
		}

		public override string[] GetRolesForUser(string username)
		{
			var cachedRoles = HttpContext.Current.Cache["profileRole_" + username] as string[];
			if (cachedRoles != null)
			{
				var result = cachedRoles as IEnumerable<string>;
				// ToArray hands the caller a new array, so changing it does not alter the cached
				// one.
				return result.ToArray();
			}
		    using (var context = _factory.Create())
		    {
		        // A role reached through several of the user's groups is listed once.
		        var rolesForUser = (from item in context.UserInRoleGroups
		                           from r in context.RoleInRoleGroups
		                           where item.UserName == username && item.RoleGroupName == r.RoleGroupName
		                           select r.RoleName).Distinct();
		        
		        // The query runs twice, once for the cache and once for the return value, and the
		        // five-minute expiry is sliding, so it restarts on each read.
		        HttpContext.Current.Cache.Insert("profileRole_" + username,
		            rolesForUser.ToArray(), null,
		            Cache.NoAbsoluteExpiration,
		            new TimeSpan(0, 5, 0));
		        return rolesForUser.ToArray();
		    }
		}

		public override string[] GetUsersInRole(string roleName)
		{
			using (var context = _factory.Create())
			{
				// No Distinct is applied, so a user in two groups that both list the role appears
				// twice.
				var usersInRole = from item in context.UserInRoleGroups
								  from r in context.RoleInRoleGroups
								  where r.RoleName == roleName && item.RoleGroupName == r.RoleGroupName
								  select item.UserName;
				return usersInRole.ToArray();
			}
		}

		public override bool IsUserInRole(string username, string roleName)
		{
			// Goes through GetRolesForUser and so may answer from a cached list up to five minutes
			// old.
			return GetRolesForUser(username).Contains(roleName);
		}

		public override void AddUsersToRoles(string[] usernames, string[] roleNames)
		{
			// Users reach roles only through group membership, so direct assignment is refused
			// here and in RemoveUsersFromRoles.
			throw new InvalidOperationException();
		}

		public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
		{
			throw new InvalidOperationException();
		}

		public void WindowsAuthorize()
		{
			// The identity of the running Windows account is read, not a forms login.
			WindowsIdentity winIdent = WindowsIdentity.GetCurrent();
			Configuration config = WebConfigurationManager.OpenWebConfiguration("/");
			AuthenticationSection section = (AuthenticationSection)config.GetSection("system.web/authentication");
			// Nothing happens unless the root web.config uses Windows authentication.
			if (section.Mode == AuthenticationMode.Windows)
			{
				using (var cont = new DRAREREX_DBContext(DBSettings.IntellectDB))
				{
					// With no person rows in the rights table, the current Windows user is given
					// the administrator group.
					var countPerson = cont.Database.SqlQuery<int>("select count(*) from OBJ_RIGHTS_PERSON").SingleOrDefault();
					if (countPerson == 0)
					{
						AddUserToRoles(winIdent.Name, new[] { "Administrator".ToString() });
					}
					else
					{
						// The count is for the login's rights rows with this object id at level 0;
						// a count of zero grants the administrator group and any other count
						// removes it.
						var query = @"select count(*) from OBJ_RIGHTS_OBJECT ro
                                       inner join OBJ_RIGHTS_PERSON rp on rp.main_id = ro.main_id
                                       where CONVERT(nvarchar(100), rp.login) = @login and CONVERT(nvarchar(100), ro.id) = 'WEB_REPORT|1' and ro.level = 0";
						// A null login is sent as DBNull.
						countPerson = cont.Database.SqlQuery<int>(query, new SqlParameter("@login", (object)winIdent.Name ?? DBNull.Value)).SingleOrDefault();

						if (countPerson == 0)
						{
							AddUserToRoles(winIdent.Name, new[] { "Administrator".ToString() });
						}
						else
						{
							DeleteUserToRoles(winIdent.Name, new[] { "Administrator".ToString() });
						}
					}	
				}	
			}
		}

		public void InitializeDefaultRoles()
		{
			using (var context = _factory.Create())
			{
				// Checks whether any user, through any group, holds the Administrator role.
				var isUserExists = context.UserInRoleGroups.Join(
					context.RoleInRoleGroups,
					item => item.RoleGroupName, r => r.RoleGroupName,
					(item, r) => new { item, r })
					.Where(_ => _.r.RoleName == "Administrator" && _.item.RoleGroupName == _.r.RoleGroupName)
					.Select(_ => _.item.UserName)
					.Any();

				if (!isUserExists)
				{
					// If the group already exists, its roles are not changed, and the built-in
					// user is added to it as it stands.
					var isRoleGroupExist = context.RoleGroups.Any(i => i.RoleGroupName == Resources.AdministratorRoleGroup);
					if (!isRoleGroupExist)
					{
						context.RoleGroups.Add(new RoleGroup { RoleGroupName = Resources.AdministratorRoleGroup, Description = Resources.AdministratorRoleGroupDescription });
						context.RoleInRoleGroups.Add(new RoleInRoleGroup { RoleGroupName = Resources.AdministratorRoleGroup, RoleName = "Administrator" });
					}
					context.UserInRoleGroups.Add(new UserInRoleGroup { UserName = BuiltinMembershipProvider.BUILTIN_USER.UserName, RoleGroupName = Resources.AdministratorRoleGroup });
					context.SaveChanges();
				}

                //***Анонимный пользователь
			    var isRoleGroupAnonymousExist = context.RoleGroups.Any(g => g.RoleGroupName == Resources.IntellectAnonymousRoleGroup);
                // The anonymous group receives all roles that GetAllRoles returns at creation, and
                // later runs skip this because the group then exists.
                if (!isRoleGroupAnonymousExist)
                {
                    context.RoleGroups.Add(new RoleGroup { RoleGroupName = Resources.IntellectAnonymousRoleGroup, Description = Resources.IntellectAnonymousRoleGroupDescription });
                    foreach (var roleName in GetAllRoles())
                    {
						context.RoleInRoleGroups.Add(new RoleInRoleGroup { RoleGroupName = Resources.IntellectAnonymousRoleGroup, RoleName = roleName });
                    }
					context.UserInRoleGroups.Add(new UserInRoleGroup { UserName = IntellectMembershipProvider.AnonymousUser, RoleGroupName = Resources.IntellectAnonymousRoleGroup });
                    context.SaveChanges();
                    clearProfileRoleCache();
                }
			}
			// Runs after the seeding on every call, whether or not anything was seeded.
			WindowsAuthorize();
		}
	}
}
