namespace Norvivio.Bl.Groups
{
    public sealed partial class ChangeGroupsRequest
    {
        /// <summary>
        /// True when the request adds, changes and removes no group, so there is nothing to send.
        /// </summary>
        public bool IsEmpty => AddedGroups.Count == 0 && ChangedGroupsInfo.Count == 0 && RemovedGroups.Count == 0;
    }

    public sealed partial class SetObjectsMembershipRequest
    {
        /// <summary>
        /// True when the request adds and removes no membership, so there is nothing to send.
        /// </summary>
        public bool IsEmpty => AddedObjects.Count == 0 && RemovedObjects.Count == 0;
    }
}
