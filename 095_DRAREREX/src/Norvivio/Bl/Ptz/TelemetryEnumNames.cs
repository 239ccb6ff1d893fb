using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Ptz
{
  // The enums of the descriptor (Telemetry.g.cs leaves them to this file), with the further names 017's
  // TelemetryImpl uses: Success for NotError, and TimedOut, an answer it retries after a pause.
  public sealed partial class PresetCollectionResponse
  {
    public static partial class Types
    {
      public enum EErrorCode {
        [pbr::OriginalName("NotError")] NotError = 0,
        [pbr::OriginalName("XDeviceBusyError")] XdeviceBusyError = 1,
        [pbr::OriginalName("NotError", PreferredAlias = false)] Success = 0,
        // older contract's name, for its callers (017 TelemetryImpl.cs)
        [pbr::OriginalName("TimedOut")] TimedOut = 2,
      }
    }
  }

  public sealed partial class GetToursResponse
  {
    public static partial class Types
    {
      public enum EErrorCode {
        [pbr::OriginalName("NotError")] NotError = 0,
        [pbr::OriginalName("XDeviceBusyError")] XdeviceBusyError = 1,
        [pbr::OriginalName("NotError", PreferredAlias = false)] Success = 0,
        // older contract's name, for its callers (017 TelemetryImpl.cs)
        [pbr::OriginalName("TimedOut")] TimedOut = 2,
      }
    }
  }
}
