/*
 * Answers ASP.NET role queries from an OLE DB database, opening a new connection for each lookup
 * and turning rights rows into role names through IntellectRights. Initialize, or the
 * connection-string constructor, must set the connection string before any query runs.
 * GetRolesForUser and IsUserIntellectAdmin share one per-user query that is filtered by the
 * adminOnly flag. GetAllRoles and RoleExists share a query over every person's rights. Nothing is
 * cached, so each call reads the database again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Web.Security;

namespace DRAREREX.Reporting.Security.Intellect
{
	public class IntellectRoleProvider : RoleProvider
	{
		/// <summary>
		/// Id of the extra row that the per-user query adds when a user's rights allow
		/// configuration; IsUserIntellectAdmin looks for it.
		/// </summary>
		private const string INTELLECT_ADMIN_ROLE = "ALLOW_INTELLECT_USERS";
		private string _connectionString;

		public IntellectRoleProvider() { }
		public IntellectRoleProvider(string connectionString)
		{
			_connectionString = connectionString;
		}

		public override void Initialize(string name, NameValueCollection config)
		{
			// Falls back to the IntellectDB connection string entry when the provider config names
			// none.
			if (!config.AllKeys.Contains("connectionStringName"))
				config["connectionStringName"] = "IntellectDB";

			var connectionStringName = config["connectionStringName"];
			// A name missing from the connectionStrings section makes the indexer return null, so
			// this line throws before base.Initialize runs.
			_connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;

			base.Initialize(name, config);
		}

		private IList<string> getIntellectObjectRights(string username)
		{
			return getIntellectObjectRights(username, false);
		}

		private IList<string> getIntellectObjectRights(string username, bool adminOnly)
		{
			// The first branch lists the rights objects linked to the login. The second adds one
			// admin row at level 2 for each rights row whose allow_config has bit 16 set or is 0.
			// For example, 18 & 16 = 16 matches, while 2 & 16 = 0 does not.
			var comandText = string.Format(@"
                        SELECT    OBJ_RIGHTS_OBJECT.id, OBJ_RIGHTS_OBJECT.level, OBJ_RIGHTS_OBJECT.guid
                        FROM      OBJ_PERSON INNER JOIN
                                  OBJ_RIGHTS_PERSON ON OBJ_PERSON.id = CAST(OBJ_RIGHTS_PERSON.person AS NVARCHAR(100)) INNER JOIN
                                  OBJ_RIGHTS_OBJECT ON OBJ_RIGHTS_PERSON.main_id = OBJ_RIGHTS_OBJECT.main_id
                        WHERE     (CONVERT(nvarchar(100), OBJ_RIGHTS_PERSON.login) = ?)
                        UNION ALL
                        SELECT '{0}', '2', NULL
                        FROM      OBJ_PERSON INNER JOIN
                                  OBJ_RIGHTS_PERSON ON CONVERT(nvarchar(100), OBJ_PERSON.id) = CONVERT(nvarchar(100), OBJ_RIGHTS_PERSON.person) INNER JOIN
                                  OBJ_RIGHTS ON CONVERT(nvarchar(100), OBJ_RIGHTS_PERSON.main_id) = CONVERT(nvarchar(100), OBJ_RIGHTS.id)
                        WHERE    ((OBJ_RIGHTS.allow_config & 16 <> 0) OR (OBJ_RIGHTS.allow_config = 0))AND(CONVERT(nvarchar(100), OBJ_RIGHTS_PERSON.login) = ?)
                        ", INTELLECT_ADMIN_ROLE);

			var command = new OleDbCommand(comandText);
			// OLE DB binds ? markers by position, not by name, so the login is added twice in
			// order, once for each branch; null becomes an empty string.
			command.Parameters.AddWithValue("login1", username ?? string.Empty);
			command.Parameters.AddWithValue("login2", username ?? string.Empty);
			using (var conn = new OleDbConnection(_connectionString))
			{
				command.Connection = conn;
				conn.Open();
				using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
				{
					// ToList reads every row while the reader is still open, because disposing it
					// closes the connection through CloseConnection; the guid column is ignored.
					var rights = reader.Cast<System.Data.IDataRecord>()
						.Select(d => new IntellectRights() { id = d.GetString(0), level = d.GetInt32(1) })
						.ToList();
					// IsUserIntellectAdmin uses the IsAdmin filter, while GetRolesForUser uses
					// IsUser.
					return rights.Where(r => adminOnly ? r.IsAdmin : r.IsUser)
						.Select(r => r.Name)
						.ToList();
				}
			}
		}

		private IList<string> getAllIntellectObjectRights()
		{
			string comandText = @"
                        SELECT     OBJ_RIGHTS_OBJECT.id
                        FROM       OBJ_RIGHTS_PERSON INNER JOIN
                            OBJ_RIGHTS_OBJECT ON OBJ_RIGHTS_PERSON.main_id = OBJ_RIGHTS_OBJECT.main_id";
			var command = new OleDbCommand(comandText);
			using (var conn = new OleDbConnection(_connectionString))
			{
				command.Connection = conn;
				conn.Open();
				using (var reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection))
				{
					var ids = reader.Cast<System.Data.IDataRecord>()
						.Select(d => d.GetString(0))
						.ToList();
					// Ids from every person's rights objects are turned into names; duplicates are
					// merged, and null or empty names are dropped.
					return ids.Select(r => IntellectRights.IdToName(r))
						.Distinct()
						.Where(s => !String.IsNullOrEmpty(s))
						.ToList();
				}
			}
		}

		public override string[] GetRolesForUser(string username)
		{
			return getIntellectObjectRights(username).ToArray();
		}

		#region Unused methods

		public override void AddUsersToRoles(string[] usernames, string[] roleNames)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Always returns a fixed value and ignores assignments.
		/// </summary>
		public override string ApplicationName
		{
			get
			{
				return "/intl";
			}
			set { }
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

		public override string[] GetAllRoles()
		{
			return getAllIntellectObjectRights().ToArray();
		}

		public override string[] GetUsersInRole(string roleName)
		{
			throw new NotImplementedException();
		}

		public override bool IsUserInRole(string username, string roleName)
		{
			return GetRolesForUser(username).Contains(roleName);
		}

		public bool IsUserIntellectAdmin(string username)
		{
			// True when the admin-filtered names include the admin role id supplied by the query's
			// second branch.
			return getIntellectObjectRights(username, true).ToArray()
				.Contains(INTELLECT_ADMIN_ROLE);
		}

		public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
		{
			throw new NotImplementedException();
		}

		public override bool RoleExists(string roleName)
		{
			// Reads every role from the database again on each call.
			return GetAllRoles().Contains(roleName);
		}

		#endregion
	}
}
