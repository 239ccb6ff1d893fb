namespace DRAREREX.Reporting.Plugin.Security
{
    /// <summary>
    /// Named grouping of plugin roles that can be assigned to users as one unit.
    /// </summary>
    public interface IRoleGroup
    {
        string RoleGroupName { get; }
        string Description { get; }
    }
}
