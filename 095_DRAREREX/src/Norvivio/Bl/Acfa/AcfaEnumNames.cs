using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Acfa
{
  // Enums of the descriptor (AcfaService.g.cs leaves them to this file), with the older contract's names the
  // ACFA device reads, numbered after the descriptor's highest value; the server stand-in never sends them.
  public sealed partial class ListUnitsStatesRequest
  {
    public static partial class Types
    {
      public enum EStatesMode {
        [pbr::OriginalName("SM_ALL")] SmAll = 0,
        [pbr::OriginalName("SM_CURRENT")] SmCurrent = 1,
        // older contract's name, for its callers (131 AcfaDevice)
        [pbr::OriginalName("SM_ONLY_VISUALIZED")] OnlyVisualized = 2,
      }
    }
  }

  public sealed partial class State
  {
    public static partial class Types
    {
      public enum EStateType {
        [pbr::OriginalName("ST_NORMAL")] StNormal = 0,
        [pbr::OriginalName("ST_WARNING")] StWarning = 1,
        [pbr::OriginalName("ST_ALARM")] StAlarm = 2,
        [pbr::OriginalName("ST_FAILURE")] StFailure = 3,
        // older contract's names, for its callers (131 AcfaDevice)
        [pbr::OriginalName("ST_CRITICAL")] Critical = 4,
        [pbr::OriginalName("ST_MAJOR")] Major = 5,
        [pbr::OriginalName("ST_MINOR")] Minor = 6,
        [pbr::OriginalName("ST_UNDEFINED")] Undefined = 7,
      }
    }
  }
}
