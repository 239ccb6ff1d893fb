/*
 * Gives administrators grid views and JSON endpoints for managing users, role groups and the
 * plugin roles inside each group. All provider work goes through RoleGroupProvider, which requires
 * the configured role provider to implement IRoleGroupProvider. Grid pages serialize anonymous
 * rows into a string for the view, while list endpoints return JSON with a member flag per row.
 * The save actions compare the posted selection with current membership and apply only the
 * differences, after refusing any change that would take the built-in user or the Administrator
 * role out of the administrator group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.Script.Serialization;
using DRAREREX.Reporting.Utility;
using DRAREREX.DbUtility;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Reporting.Plugin.Security;

using DRAREREX.Reporting.WebUI.ReportViewer.ViewModels;
using DRAREREX.Reporting.WebUI.ReportViewer.Security;
using DRAREREX.Reporting.WebUI.ReportViewerResources;
using System.Web.Configuration;
using System.Runtime.CompilerServices;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers {
    [AjaxAuthorize(Roles = "Administrator")]
    public class SecurityController : Controller {

		/// <summary>
		/// Read on every use rather than cached; Guard.Verify checks the cast, with that message,
		/// for a role provider without role-group support.
		/// </summary>
		IRoleGroupProvider RoleGroupProvider { 
			get {
				var p = Roles.Provider as IRoleGroupProvider;
				Guard.Verify(p != null, "provider is not derived from IRoleGroupProvider");
				return p;
			} 
		}

		[HttpGet]
		public ActionResult MembershipUsers() {
			var serializer = new JavaScriptSerializer();
			// Each user costs one role-group lookup; Email is filled from the membership Comment
			// field.
			var membershipUsers = Membership.GetAllUsers().Cast<MembershipUser>()
				.Select(membership => new {
					Id = membership.UserName,
					Username = membership.UserName,
					Email = membership.Comment,
					Roles = String.Join("; ", RoleGroupProvider.GetRoleGroupsForUser(membership.UserName).Select(rg => rg.RoleGroupName).ToArray())
				});

			return View(new MembershipUserGrid { Data = serializer.Serialize(membershipUsers) });
		}

		[HttpGet]
		public ActionResult GetRoleGroupsForUser(string username) {
			var selectedRoleGroups = RoleGroupProvider.GetRoleGroupsForUser(username).Select(rg => rg.RoleGroupName);
			// Lists every role group and sets member to true where the user already belongs, so
			// the client can show all groups with the current ones checked.
			var result = (from roleGroup in RoleGroupProvider.GetAllRoleGroups()
						  select new { id = roleGroup.RoleGroupName, name = roleGroup.RoleGroupName, description = roleGroup.Description, member = selectedRoleGroups.Contains(roleGroup.RoleGroupName) });
			return Json(result, JsonRequestBehavior.AllowGet);
		}

		[HttpPost] 
		public ActionResult SaveRoleGroupsForUser(string username, string[] roles) {
			// The built-in user must keep the administrator group in the posted list; otherwise
			// nothing is changed.
			if (username == BuiltinMembershipProvider.BUILTIN_USER_NAME) {
				if (roles == null || !roles.Any(c => c == Resources.AdministratorRoleGroup)) {
					return Json(new { success = false, error = "remove rs from administrator role is forbidden" });
				}
			}

			var currentRoles = RoleGroupProvider.GetRoleGroupsForUser(username).Select(rg => rg.RoleGroupName).ToArray();

            // A null roles array removes every current group and adds none. Example: current {A,
            // B}, posted {B, C} removes A, adds C and leaves B untouched.
            var toRemove = roles == null ? currentRoles : currentRoles.Except(roles).ToArray();
            if (toRemove.Any())
                RoleGroupProvider.RemoveUsersFromRoleGroups(new[] { username }, toRemove);

            var toAdd = roles == null ? new string[0] : roles.Except(currentRoles).ToArray();
            if (toAdd.Any())
                RoleGroupProvider.AddUsersToRoleGroups(new[] { username }, toAdd);
			return Json(true);
		}

		[ActionName("Roles"), HttpGet]
		public ActionResult AllRoles() {
			var serializer = new JavaScriptSerializer();

			// Members holds the group's user names joined with "; ", one provider call per group.
			var gridData = RoleGroupProvider.GetAllRoleGroups()
				.Select(rg => new { Id = rg.RoleGroupName, Name = rg.RoleGroupName, Description = rg.Description, Members = String.Join("; ", RoleGroupProvider.GetUsersInRoleGroup(rg.RoleGroupName)) })
					.ToList();

			return View(new RoleGrid { Data = serializer.Serialize(gridData) });
		}

		public ActionResult GetUsersInRole(string role) {
			var selectedUsers = RoleGroupProvider.GetUsersInRoleGroup(role);
			// The counter advances when the lazy Select is enumerated during JSON serialization,
			// giving ids 0, 1, 2 in Membership's order.
			var index = 0;

			var userRecords = Membership.GetAllUsers()
				.Cast<MembershipUser>()
				.Select(user => new { id = index++, username = user.UserName, name = user.UserName, email = user.Comment, member = selectedUsers.Contains(user.UserName) });

			return Json(userRecords, JsonRequestBehavior.AllowGet);
		}

		[HttpPost] 
		public ActionResult SaveUsersInRole(string role, string[] usernames) {
			// The administrator group must keep the built-in user, mirroring the rule in
			// SaveRoleGroupsForUser.
			if (role == Resources.AdministratorRoleGroup) {
				if (usernames == null || !usernames.Any(c => c == BuiltinMembershipProvider.BUILTIN_USER_NAME)) {
					return Json(new { success = false, error = "remove rs from administrator role is forbidden" });
				}
			}

			var currentUsers = RoleGroupProvider.GetUsersInRoleGroup(role);

            // Same difference as for a user's groups with the sides swapped; null usernames
            // empties the group.
            var toRemove = usernames == null ? currentUsers : currentUsers.Except(usernames).ToArray();
            if (toRemove.Any())
				RoleGroupProvider.RemoveUsersFromRoleGroups(toRemove, new[] {role});

            var toAdd = usernames == null ? new string[0] : usernames.Except(currentUsers).ToArray();
            if (toAdd.Any())
				RoleGroupProvider.AddUsersToRoleGroups(toAdd, new[] { role });

			return Json(true);
		}

		[HttpGet]
		public ActionResult RoleGroups() {
			var serializer = new JavaScriptSerializer();

			var gridData = RoleGroupProvider.GetAllRoleGroups()
				.Select(rg => new { Id = rg.RoleGroupName, Name = rg.RoleGroupName, Description = rg.Description, Roles = RoleGroupProvider.GetRolesInRoleGroup(rg.RoleGroupName).Select(r => r.DisplayName).ToArray() });

			// Casting to object selects the View(string, object) overload; a plain string would be
			// taken as a master page name.
			return View("RoleGroups", (object)serializer.Serialize(gridData));
		}

		[HttpGet]
		public ActionResult RoleList(string roleGroup) {
			var allRoles = RoleGroupProvider.GetAllPluginRoles();
			// Membership is matched on Name while the row shows DisplayName.
			var selectedRoles = RoleGroupProvider.GetRolesInRoleGroup(roleGroup).Select(r => r.Name);

			var result = allRoles.Select(role => new {
				id = role.Name,
				member = selectedRoles.Contains(role.Name),
				name = role.DisplayName,
				description = role.Description
			});

			return Json(result, JsonRequestBehavior.AllowGet);
		}

		[HttpPost]
        public ActionResult CreateRoleGroup(string name, string description, IEnumerable<string> roleList) {
			try {
				// Provider exceptions are logged and their message returned as the error text; on
				// success the name serves as the group's id.
				RoleGroupProvider.CreateRoleGroup(name, description, roleList);
			} catch(Exception e) {
                Logging.Log.Error(String.Format("CreateRoleGroup failed: {0}", e.Message));
				return Json(new { success = false, error = e.Message });
			}

			return Json(new { success = true, id = name });
		}

		[HttpPost]
        public ActionResult UpdateRoleGroup(string id, string name, string description, IEnumerable<string> roleList) {
			try {
				// Renaming is refused: id is the stored group name and must equal the posted name.
				if (id != name) {
					return Json(new { success = false, error = "changing name is forbidden" });
				}

				if (id == Resources.AdministratorRoleGroup) {
					// The administrator group must keep the role named Administrator, the role
					// ScheduleController's isAdmin checks.
					if (!roleList.Any(c => c == "Administrator")) {
						return Json(new { success = false, error = "remove administrator role is forbidden" });
					}
				}

				RoleGroupProvider.UpdateRoleGroup(name, description, roleList);
			} catch(Exception e) {
                Logging.Log.Error(String.Format("UpdateRoleGroup failed: {0}", e.Message));
				return Json(new { success = false, error = e.Message });
			}
			return Json(new { success = true });
		}

		[HttpPost]
        public ActionResult DeleteRoleGroup(string id) {
			try {
				// The administrator group cannot be deleted; any other id goes straight to the
				// provider.
				if (id == Resources.AdministratorRoleGroup) {
					return Json(new { success = false, error = "Can't delete builtin role" });
				}
				RoleGroupProvider.DeleteRoleGroup(id);
			} catch (Exception e) {
                Logging.Log.Error(String.Format("DeleteRoleGroup failed: {0}", e.Message));
				return Json(new { success = false, error = e.Message });
			}
			return Json(new { success = true });
		}

    }
}
