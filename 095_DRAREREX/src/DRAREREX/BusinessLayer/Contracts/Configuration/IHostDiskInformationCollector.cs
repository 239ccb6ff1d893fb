/*
 * Lists archive-storage part creators for a host and offers a Refresh call next to
 * CollectInformation.
 */
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IHostDiskInformationCollector
    {
        IEnumerable<IArchiveStoragePartCreator> CollectInformation();
        void Refresh();
    }
}
