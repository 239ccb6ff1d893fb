namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// The LDAP servers of the domain's security configuration, by Sid and by name.
    /// </summary>
    public interface ILdapProvider : ISecurityObjectContainer<ILdap>
    {
    }
}
