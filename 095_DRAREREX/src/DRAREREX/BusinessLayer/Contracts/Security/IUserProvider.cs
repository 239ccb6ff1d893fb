namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// The users of the domain's security configuration, by Sid and by name.
    /// </summary>
    public interface IUserProvider : ISecurityObjectContainer<IUser>
    {
    }
}
