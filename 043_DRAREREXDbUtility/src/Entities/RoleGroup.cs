/*
 * Entity for the RoleGroup table, keyed by its group name string. It implements IRoleGroup and
 * navigates to the users and roles assigned to the group.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DRAREREX.Reporting.Plugin.Security;

namespace DRAREREX.DbUtility.Entities
{
	[Table("RoleGroup")]
	public class RoleGroup : IRoleGroup
	{
		[Key]
		public string RoleGroupName { get; set; }

		public string Description { get; set; }

		public virtual ICollection<UserInRoleGroup> UserInRoleGroups { get; set; }

		public virtual ICollection<RoleInRoleGroup> RoleInRoleGroups { get; set; }
	}
}
