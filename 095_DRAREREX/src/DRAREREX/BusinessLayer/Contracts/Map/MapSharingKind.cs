namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Says who a map is shared with; SpecificRoles is the only value that needs a role list to
    /// mean anything.
    /// </summary>
    public enum MapSharingKind
    {
        Any,
        SpecificRoles,
        NotShare
    }
}
