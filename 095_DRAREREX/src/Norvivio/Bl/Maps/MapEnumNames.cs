using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Maps
{
  // The enum of the descriptor (MapService.g.cs leaves it to this file), with the further names 038's MapManager uses.
  public sealed partial class ChangeInfo
  {
    public static partial class Types
    {
      public enum EEntity {
        [pbr::OriginalName("UNKNOWN")] Unknown = 0,
        [pbr::OriginalName("MAP")] Map = 1,
        [pbr::OriginalName("IMAGE")] Image = 2,
        [pbr::OriginalName("MARKERS")] Markers = 3,
        [pbr::OriginalName("ORDER")] Order = 4,
        [pbr::OriginalName("IMAGE", PreferredAlias = false)] MapImage = 2,
        // older contract's name, for its callers (038 MapManager)
        [pbr::OriginalName("MAP_SHARING")] MapSharing = 5,
      }
    }
  }
}
