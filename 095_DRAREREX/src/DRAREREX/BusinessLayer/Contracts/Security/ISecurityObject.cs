/*
 * Base for security objects: a named component with a Guid Sid and a string Uid.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Domain;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface ISecurityObject : INamedComponent
    {
        Guid Sid { get; }

        string Uid { get; }
    }
}
