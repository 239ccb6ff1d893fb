using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Archive
{
  // Enums of the descriptor that ArchiveSupport.g.cs leaves to this file, with the further names 017's archive proxy and archive iterator use.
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

  public sealed partial class GetHistory2Response
  {
    public static partial class Types
    {
      public enum EResult {
        [pbr::OriginalName("FULL")] Full = 0,
        [pbr::OriginalName("PARTIAL")] Partial = 1,
        [pbr::OriginalName("TRY_LATER")] TryLater = 3,
        [pbr::OriginalName("FULL", PreferredAlias = false)] Ok = 0,
        [pbr::OriginalName("PARTIAL", PreferredAlias = false)] Part = 1,
        [pbr::OriginalName("TRY_LATER", PreferredAlias = false)] Busy = 3,
        // older contract's name, for its callers (017 MediaSourceImpl.cs)
        [pbr::OriginalName("EMPTY")] Empty = 4,
      }
    }
  }

  public sealed partial class GetHistory2Request
  {
    public static partial class Types
    {
      public enum EScanMode {
        [pbr::OriginalName("SM_EXACT")] SmExact = 0,
        [pbr::OriginalName("SM_APPROXIMATE")] SmApproximate = 1,
        // The archive query's name for the default (zero) mode (083 QueryArchiveAsyncProcessor).
        [pbr::OriginalName("SM_EXACT", PreferredAlias = false)] Unspecified = 0,
      }
    }
  }
}
