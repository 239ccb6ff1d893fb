/*
 * A named security role with supervisor roles, global permissions, time zone and comment. Clone
 * returns an IRole.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Domain;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IRole : ISecurityObject, INamedComponent
    {
        /// <summary>
        /// Each supervisor is stored as a Guid, alongside a read-only property of type IRole.
        /// </summary>
        Guid SupervisorId { get; set; }

        IRole Supervisor { get; }

        Guid SupervisorForExportId { get; set; }

        IRole SupervisorForExport { get; }

        bool IsUnrestricted { get; }

        GlobalPermissions GlobalPermissions { get; set; }

        string TimeZone { get; set; }

        string Comment { get; set; }

        bool Stripped { get; }

        IRole Clone();
    }
}
