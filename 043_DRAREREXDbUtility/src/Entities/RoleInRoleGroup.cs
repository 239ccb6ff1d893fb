/*
 * Join entity for RoleInRoleGroup, whose composite key is group name then role name, ordered by
 * Column Order, linking each role to its RoleGroup.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DRAREREX.DbUtility.Entities
{
	[Table("RoleInRoleGroup")]
	public class RoleInRoleGroup
	{
		[Column(Order = 0)]
		[Key]
		public string RoleGroupName { get; set; }

		[Column(Order = 1)]
		[Key]
		public string RoleName { get; set; }

		public virtual RoleGroup RoleGroup { get; set; }
	}
}
