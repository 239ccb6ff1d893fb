/*
 * Bundles the inputs for exporting one channel: the camera adapter, its archive sources, an
 * optional microphone, live and instant-export flags, and a snapshot image, with no logic of its
 * own.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Controllers
{
  internal class ExportChannelRequestData
  {
    public ICameraAdapter Camera { get; set; }
    public IArchiveDataSource[] Archives { get; set; }
    public IMicrophone Microphone { get; set; }
    public bool IsLiveChannel { get; set; }
    public bool IsInstantExport { get; set; }
    public Image SnapshotImage { get; set; }
  }
}
