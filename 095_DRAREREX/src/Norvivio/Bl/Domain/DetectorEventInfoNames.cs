using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Domain
{
  // The descriptor's EventType (Domain.g.cs leaves it to this file), with the names the detector-event
  // classes use: a two-phase event starts a duration, a periodical one closes it; a one-phase event is the older
  // contract's regular one.
  public sealed partial class DetectorEventInfo
  {
    public static partial class Types
    {
      public enum EventType {
        [pbr::OriginalName("EVENT_TYPE_UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("ONE_PHASE_EVENT_TYPE")] OnePhaseEventType = 1,
        [pbr::OriginalName("TWO_PHASE_EVENT_TYPE")] TwoPhaseEventType = 2,
        [pbr::OriginalName("PERIODICAL_EVENT_TYPE")] PeriodicalEventType = 3,
        [pbr::OriginalName("TWO_PHASE_EVENT_TYPE", PreferredAlias = false)] DurationStart = 2,
        [pbr::OriginalName("PERIODICAL_EVENT_TYPE", PreferredAlias = false)] DurationEnd = 3,
        [pbr::OriginalName("ONE_PHASE_EVENT_TYPE", PreferredAlias = false)] Regular = 1,
        // older contract's name, for its callers (007 DetectorExtensions, 133 EventSourceTreeBuilder, 119 SideToolbarManager):
        // a detector's event that begins and ends, which they match at its start and its end
        [pbr::OriginalName("TWO_PHASE_EVENT_TYPE", PreferredAlias = false)] Internal = 2,
        // The side toolbar's name (119 SideToolbarManager) for a one-phase event
        [pbr::OriginalName("ONE_PHASE_EVENT_TYPE", PreferredAlias = false)] Occasional = 1,
        // older contract's name, for its callers (133 EventSourceTreeBuilder)
        [pbr::OriginalName("MOTION_STATE_EVENT")] MotionStateEvent = 5,
        // older contract's names, for their callers (111 DetectorConfigurationController: a sensor's (ray's) event;
        // RulesContainerOwner: an event whose automatic rule fires when it begins)
        [pbr::OriginalName("RAY")] Ray = 6,
        [pbr::OriginalName("SPIKE")] Spike = 7,
      }
    }
  }
}
