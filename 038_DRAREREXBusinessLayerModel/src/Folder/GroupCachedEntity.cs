using System.Collections.Generic;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.BusinessLayer.Model.Folder
{
    /// <summary>
    /// A group of the groups manager's tree as the group cache keeps it: its subgroups, the names of its cameras and its
    /// parent (null for the root).
    /// </summary>
    public class GroupCachedEntity
    {
        public GroupCachedEntity(Group group)
        {
            Group = group;
        }

        public Group Group { get; }

        public GroupCachedEntity Parent { get; set; }

        public List<GroupCachedEntity> Groups { get; } = new List<GroupCachedEntity>();

        public List<string> Cameras { get; } = new List<string>();
    }
}
