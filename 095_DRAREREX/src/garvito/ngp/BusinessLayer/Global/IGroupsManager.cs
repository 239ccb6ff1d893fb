using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer.Global
{
    /// <summary>
    /// The domain's camera groups as the groups manager keeps them: a snapshot of the group tree and the cameras of a
    /// group.
    /// </summary>
    public interface IGroupsManager
    {
        ISnapshot<Group> MakeSnapshot();

        /// <summary>
        /// Names of the cameras in the group.
        /// </summary>
        IEnumerable<string> Objects(Group group);
    }
}
