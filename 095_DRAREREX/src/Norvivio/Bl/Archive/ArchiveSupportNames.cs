using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Archive
{
  // Enums of the descriptor that ArchiveSupport.g.cs leaves to this file, with the further names 017's archive proxy uses.
  public sealed partial class ResizeResponse
  {
    public static partial class Types
    {
      public enum EStatusCode {
        [pbr::OriginalName("DONE")] Done = 0,
        [pbr::OriginalName("OPERATION_IN_PROGRESS")] OperationInProgress = 1,
        [pbr::OriginalName("NO_SPACE")] NoSpace = 2,
        [pbr::OriginalName("NOT_SUPPORTED")] NotSupported = 3,
        [pbr::OriginalName("TRY_LATER")] TryLater = 4,
        [pbr::OriginalName("OPERATION_IN_PROGRESS", PreferredAlias = false)] InProgress = 1,
      }
    }
  }
}
