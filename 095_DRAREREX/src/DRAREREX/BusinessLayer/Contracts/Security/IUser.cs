/*
 * A user account with roles, an optional LDAP binding, identity and contact fields, connection
 * limits, and lock and must-change-password flags.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Domain;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IUser : ISecurityObject, INamedComponent
    {
        /// <summary>
        /// Read-only. New values are given through SetPassword, which takes plain text.
        /// </summary>
        string Password { get; }

        IReadOnlyCollection<IRole> Roles { get; }

        ILdap Ldap { get; set; }

        string LdapLogin { get; set; }

        string LdapDn { get; set; }

        string Comment { get; set; }

        DateTime CreationDate { get; }

        string Email { get; set; }

        string SocialId { get; set; }

        string CompanyId { get; set; }

        string IpAddress { get; set; }

        long CloudId { get; set; }

        /// <summary>
        /// Both connection limits are nullable, so either can be absent.
        /// </summary>
        uint? MaxWebConnections { get; set; }

        uint? MaxMobileConnections { get; set; }

        bool IsLocked { get; set; }

        bool MustChangePassword { get; set; }

        bool Stripped { get; }

        void SetPassword(string plainPassword);
    }
}
