namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// The LDAP synchronizations of the domain's security configuration, by Sid and by name.
    /// </summary>
    public interface ILdapSynchronizationProvider : ISecurityObjectContainer<ILdapSynchronization>
    {
    }
}
