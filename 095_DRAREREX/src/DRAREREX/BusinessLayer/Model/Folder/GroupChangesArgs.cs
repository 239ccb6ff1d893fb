using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.BusinessLayer.Model.Folder
{
    public enum GroupChange
    {
        GroupAdded,
        GroupRemoved,
        GroupPropertiesChanged,
        GroupStructureChange,
    }

    /// <summary>
    /// The group changes found by one refresh of the group cache, each with the group it concerns.
    /// </summary>
    public class GroupChangesArgs : EventArgs
    {
        public IList<KeyValuePair<GroupChange, Group>> Changes { get; }

        public GroupChangesArgs(IList<KeyValuePair<GroupChange, Group>> changes)
        {
            Changes = changes;
        }
    }
}
