using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Folder;

public partial interface IFolder
{
  /// <summary>
  /// The cameras the folder itself holds, and whether it or one of its folders holds any of the given cameras (the
  /// older folder managers' folders; 111 SameCameraController).
  /// </summary>
  IEnumerable<ICameraAdapter> Cameras { get; }

  bool ContainsAny(IEnumerable<ICamera> cameras);
}
