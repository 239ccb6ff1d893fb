namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// The roles of the domain's security configuration, by Sid and by name.
    /// </summary>
    public interface IRoleProvider : ISecurityObjectContainer<IRole>
    {
    }
}
