/*
 * An archive data source that is also a component, listing its storage sources and whether it is
 * embedded.
 */
using System.Collections.Generic;
using garvito.ngp.BusinessLayer.Archive;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl
{
    public interface INblArchiveDataSource: IArchiveDataSource, IBaseComponent
    {
        IList<StorageSource> Sources { get; }
        bool IsEmbedded { get; }
    }
}
