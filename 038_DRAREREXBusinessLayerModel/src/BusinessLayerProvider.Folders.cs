using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Folder;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class BusinessLayerProvider
    {
        /// <summary>
        /// None: the domains' group trees are their DomainComponentCollections', and no older folder manager is made.
        /// </summary>
        public IEnumerable<IFolderManager> FolderManagers => Enumerable.Empty<IFolderManager>();
    }
}
