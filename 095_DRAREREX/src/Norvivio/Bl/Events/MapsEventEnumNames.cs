using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // The enum of the descriptor (Events.g.cs leaves it to this file), with the further names 038's MapManager uses.
  public sealed partial class MapsChangedEvent
  {
    public static partial class Types
    {
      public enum ChangeAction {
        [pbr::OriginalName("CHANGE_ACTION_UNSPECIFIED")] Unspecified = 0,
        [pbr::OriginalName("CHANGED")] Changed = 1,
        [pbr::OriginalName("REMOVED")] Removed = 2,
        [pbr::OriginalName("IMAGE")] Image = 3,
        [pbr::OriginalName("ORDER")] Order = 4,
        [pbr::OriginalName("MARKERS")] Markers = 5,
        [pbr::OriginalName("CHANGED", PreferredAlias = false)] Create = 1,
        [pbr::OriginalName("REMOVED", PreferredAlias = false)] Remove = 2,
        // older contract's name, for its callers (038 MapManager)
        [pbr::OriginalName("SHARE")] Share = 6,
      }
    }
  }
}
