/*
 * Maps a user's membership in a role group, keyed by user name plus role group name.
 */
namespace DRAREREX.DbUtility.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("UserInRoleGroup")]
    public class UserInRoleGroup
    {
        [Column(Order = 0)]
        [Key]
        public string UserName { get; set; }

        /// <summary>
        /// Composite key: a user belongs to each group at most once.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public string RoleGroupName { get; set; }

        public virtual RoleGroup RoleGroup { get; set; }
    }
}
