using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // The replication progress states of the descriptor (Events.g.cs leaves the enum to this file), with the names
  // 083's ReplicationProcessAdapter reads.
  public sealed partial class ArchiveReplicationProgressEvent
  {
    public static partial class Types
    {
      public enum State {
        [pbr::OriginalName("BSP_IN_PROGRESS")] BspInProgress = 0,
        [pbr::OriginalName("BSP_FINISHED")] BspFinished = 1,
        [pbr::OriginalName("BSP_TIMEOUT_ERROR")] BspTimeoutError = 2,
        [pbr::OriginalName("BSP_INTERNAL_ERROR")] BspInternalError = 3,
        [pbr::OriginalName("BSP_NO_DATA")] BspNoData = 4,
        [pbr::OriginalName("BSP_INTERNAL_ERROR", PreferredAlias = false)] Error = 3,
        // older contract's names, for their callers (083 ReplicationProcessAdapter)
        [pbr::OriginalName("BSP_UNKNOWN")] Unknown = 5,
        [pbr::OriginalName("BSP_STOPPED")] Stopped = 6,
      }
    }
  }
}
