namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Responsible for tracking changes made in group membership.
    /// </summary>
    public interface IGroupMembershipChanges
    {
        /// <summary>
        /// Gets a value indicating whether there are any changes made in group membership.
        /// </summary>
        bool HasMembershipChanges { get; }
    }
}
