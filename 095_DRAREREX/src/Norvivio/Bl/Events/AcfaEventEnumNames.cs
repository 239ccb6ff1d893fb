using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // ACFAEvent's enums of the descriptor (Events.g.cs leaves them to this file), with the names the ACFA device
  // reads: a state starts when it began and stops when it ended; the older contract's state types are numbered
  // after the descriptor's highest value, and the server stand-in never sends them.
  public sealed partial class ACFAEvent
  {
    public static partial class Types
    {
      public enum EEventPhase {
        [pbr::OriginalName("MOMENTARY")] Momentary = 0,
        [pbr::OriginalName("BEGAN")] Began = 1,
        [pbr::OriginalName("ENDED")] Ended = 2,
        [pbr::OriginalName("TECHNICAL")] Technical = 3,
        [pbr::OriginalName("PERIODICAL")] Periodical = 4,
        [pbr::OriginalName("BEGAN", PreferredAlias = false)] Started = 1,
        [pbr::OriginalName("ENDED", PreferredAlias = false)] Stopped = 2,
        // The event board's name (119 AcfaSystemEventFilter) for a finished event
        [pbr::OriginalName("ENDED", PreferredAlias = false)] EventOccureFinish = 2,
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
  }
}
