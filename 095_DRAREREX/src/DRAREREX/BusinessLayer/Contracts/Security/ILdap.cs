/*
 * Settings for one LDAP server: connection (server, port, base DN, login, password, SSL), search
 * mode and filters, attribute names, groups, and roles for new users.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Domain;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface ILdap : ISecurityObject, INamedComponent
    {
        string ServerName { get; set; }

        int Port { get; set; }

        string BaseDn { get; set; }

        string Login { get; set; }

        string Password { get; set; }

        bool UseSsl { get; set; }

        LDAPServer.Types.SearchMode SearchMode { get; set; }

        string SearchFilter { get; set; }

        string GroupSearchFilter { get; set; }

        string UserNameAttribute { get; set; }

        string DnAttribute { get; set; }

        /// <summary>
        /// Read-only here. ILdapTypeDescriptor exposes the same Guid list as settable.
        /// </summary>
        IReadOnlyCollection<System.Guid> RolesAssignmentsForNewUsers { get; }

        IList<LDAPServer.Types.Group> Groups { get; set; }
    }
}
