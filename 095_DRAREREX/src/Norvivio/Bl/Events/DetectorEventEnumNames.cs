using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // DetectorEvent's AlertState as the descriptor has it (Events.g.cs leaves it to this file), with the
  // names the event-board filters use.
  public sealed partial class DetectorEvent
  {
    public static partial class Types
    {
      public enum AlertState {
        [pbr::OriginalName("HAPPENED")] Happened = 0,
        [pbr::OriginalName("BEGAN")] Began = 1,
        [pbr::OriginalName("ENDED")] Ended = 2,
        [pbr::OriginalName("SPECIFIED")] Specified = 3,
        // The detector filters' names (119 DetectorSystemEventFilter): a signal began or ended, a user-specified event
        [pbr::OriginalName("BEGAN", PreferredAlias = false)] SignalOn = 1,
        [pbr::OriginalName("ENDED", PreferredAlias = false)] SignalOff = 2,
        [pbr::OriginalName("SPECIFIED", PreferredAlias = false)] UserDetectorEvent = 3,
        // older contract's names, for their callers (119 DetectorSystemEventFilter.cs, RealtimeRecognizerEventFilter.cs)
        [pbr::OriginalName("IGNORED_SIGNAL_ON")] IgnoredSignalOn = 4,
        [pbr::OriginalName("UNDEFINED")] Undefined = 5,
        [pbr::OriginalName("ONE")] One = 6,
      }
    }
  }
}
