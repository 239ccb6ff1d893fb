using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Tracks host and camera status across connected domains; domain events carry every host of that
  /// domain at once.
  /// </summary>
  public interface IGlobalHostStatusObserver : IDisposable
  {
    event DataEventHandler<IStatusHostContainer> HostRemoved;
    event DataEventHandler<IEnumerable<IStatusHostContainer>> DomainDisconnected;
    event DataEventHandler<IEnumerable<IStatusHostContainer>> DomainConnected;
    event DataEventHandler<HostStatusInfo> HostStatusChanged;
    event DataEventHandler<ICameraStatusInfo> CameraStatusChanged;

    /// <summary>
    /// Both lookups return false when no status is known yet for that host.
    /// </summary>
    bool TryGetCurrentHostStatusInfo(IStatusHostContainer hostContainer, out HostStatusInfo hostStatusInfo);

    bool TryGetCurrentHostStatusInfo(string hostName, out HostStatusInfo hostStatusInfo);

    /// <summary>
    /// Starts watching these hosts (the older host-status board watcher).
    /// </summary>
    void ActivateHostsObservers(IEnumerable<IStatusHostContainer> hostContainers);

    /// <summary>
    /// Tells the host's current status again through HostStatusChanged; fetchUpdatedData asks for it from the server.
    /// </summary>
    void UpdateHostStatus(IStatusHostContainer hostContainer, bool fetchUpdatedData);
  }
}
