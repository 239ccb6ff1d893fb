using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Domain
{
  // SearchQuery's field enum of the descriptor (Domain.g.cs leaves it to this file), with the further name 017's
  // camera discovery uses: Name, the decorated name (display id and name, as the lists show a camera).
  public sealed partial class SearchQuery
  {
    public static partial class Types
    {
      public enum SearchField {
        [pbr::OriginalName("DECORATED_NAME")] DecoratedName = 0,
        [pbr::OriginalName("DISPLAY_NAME")] DisplayName = 1,
        [pbr::OriginalName("DISPLAY_ID")] DisplayId = 2,
        [pbr::OriginalName("COMMENT")] Comment = 3,
        [pbr::OriginalName("ACCESS_POINT")] AccessPoint = 4,
        [pbr::OriginalName("DECORATED_NAME", PreferredAlias = false)] Name = 0,
      }
    }
  }
}
