using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Config
{
  // Enums of the descriptor that DynamicParametersService.g.cs leaves to this file, with the further names 017's dynamic-parameters proxy and builder use (Retry: still in progress, ask again).
  public sealed partial class AcquireDynamicParametersResponse
  {
    public static partial class Types
    {
      public enum EStatus {
        [pbr::OriginalName("DONE")] Done = 0,
        [pbr::OriginalName("IN_PROGRESS")] InProgress = 1,
        [pbr::OriginalName("FAILED")] Failed = 2,
        [pbr::OriginalName("DONE", PreferredAlias = false)] Success = 0,
        [pbr::OriginalName("FAILED", PreferredAlias = false)] Error = 2,
        [pbr::OriginalName("IN_PROGRESS", PreferredAlias = false)] Retry = 1,
        // older contract's name, for its callers (017 DynamicParametersServiceProxy.cs: a cancelled call)
        [pbr::OriginalName("UNKNOWN")] Unknown = 3,
      }
    }
  }

  public sealed partial class AcquireDeviceAdditionalDataResponse
  {
    public static partial class Types
    {
      public enum EStatus {
        [pbr::OriginalName("DONE")] Done = 0,
        [pbr::OriginalName("FAILED")] Failed = 1,
        [pbr::OriginalName("DONE", PreferredAlias = false)] Accessible = 0,
        [pbr::OriginalName("FAILED", PreferredAlias = false)] Error = 1,
      }
    }
  }
}
