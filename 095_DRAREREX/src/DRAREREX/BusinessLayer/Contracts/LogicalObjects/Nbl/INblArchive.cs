/*
 * Extends IArchive with a readable access level and a Changed event that subscribers can handle.
 */
using Norvivio.Bl.Security;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl
{
    public interface INblArchive : IArchive
    {
        EArchiveAccess Access { get; }

        event EventHandler Changed;
    }
}
