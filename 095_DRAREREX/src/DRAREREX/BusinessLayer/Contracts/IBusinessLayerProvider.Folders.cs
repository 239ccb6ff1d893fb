using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Folder;

namespace DRAREREX.BusinessLayer.Contracts;

public partial interface IBusinessLayerProvider
{
    /// <summary>
    /// The folder managers of the older group generation, one for each domain (111 SameCameraController).
    /// </summary>
    IEnumerable<IFolderManager> FolderManagers { get; }
}
