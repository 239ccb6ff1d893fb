/*
 * Declares one operation that builds a default archive from storage part creators.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveCreator
    {
        void CreateDefault(IEnumerable<IArchiveStoragePartCreator> archiveStoragePartCreators);
    }
}
