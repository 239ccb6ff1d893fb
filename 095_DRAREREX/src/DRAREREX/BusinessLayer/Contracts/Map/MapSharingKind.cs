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
        NotShare,

        // The names other versions of the map code use for the same kinds.
        Public = Any,
        ByRole = SpecificRoles,
        SharedKindRoles = SpecificRoles,
        Private = NotShare,
        SharedKindNone = NotShare,
        PrivateForCurrentUser = NotShare
    }
}
