namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using System;
    using Norvivio.Bl.Groups;
    using DynamicData;

    /// <summary>
    /// Responsible for changes in group membership.
    /// </summary>
    public interface IGroupMembership : IGroupMembershipChanges
    {
        /// <summary>
        /// Gets changes that are made with group membership.
        /// </summary>
        IObservable<Change<string>> MembershipChanged { get; }

        /// <summary>
        /// Gets changes that are made with group membership.
        /// </summary>
        IObservable<IChangeSet<string>> GroupsChanged { get; }

        /// <summary>
        /// Gets source of request to save changes in group membership collection.
        /// </summary>
        IObservable<SetObjectsMembershipRequest> SaveMembershipChangesRequested { get; }

        /// <summary>
        /// Adds group id to collection.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        void AddGroup(string groupId);

        /// <summary>
        /// Removes group id from collection.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        void RemoveGroup(string groupId);

        /// <summary>
        /// Reverts all group membership changes made to this moment.
        /// </summary>
        void RevertGroupMembershipChanges();
    }
}
