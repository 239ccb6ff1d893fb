/*
 * Extends the plugin role provider with role groups: named groups of role names, each with a
 * description, that users can belong to. Its methods create, update and delete groups, list groups
 * and the roles in them, link users and groups in both directions, and set up default roles.
 */
using System.Collections.Generic;


using DRAREREX.Reporting.Plugin.Security;


using ResourceReportViewer = DRAREREX.Reporting.WebUI.ReportViewerResources.Resources;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Security
{
    public interface IRoleGroupProvider : IPluginRoleProvider
    {
        void CreateRoleGroup(string roleGroupName, string description, IEnumerable<string> roles);
        void UpdateRoleGroup(string roleGroupName, string description, IEnumerable<string> roles);
        bool DeleteRoleGroup(string roleGroupName);

        IRoleGroup[] GetAllRoleGroups();
        IEnumerable<IPluginRole> GetRolesInRoleGroup(string roleGroupName);
        IRoleGroup[] GetRoleGroupsForUser(string username);

        string[] GetUsersInRoleGroup(string roleGroupName);

        bool IsUserInRoleGroup(string username, string roleGroupName);

        void AddUsersToRoleGroups(string[] usernames, string[] roleGroupNames);
        void RemoveUsersFromRoleGroups(string[] usernames, string[] roleGroupNames);

        void InitializeDefaultRoles();
    }
}
