/*
 * A named security object for periodic LDAP synchronization: server name, period in minutes, and
 * an on or off switch.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface ILdapSynchronization :
        ISecurityObject,
        INamedComponent
    {
        string ServerName { get; set; }

        int PeriodMinutes { get; set; }

        bool Enabled { get; set; }
    }
}
