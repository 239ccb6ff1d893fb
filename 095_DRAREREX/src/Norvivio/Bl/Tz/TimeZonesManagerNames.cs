using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Tz
{
  // ListTimeZonesRequest's view enum of the descriptor (TimeZonesManager.g.cs leaves it to this file), with the
  // further name 017's time-zone proxy uses: Details, the full view.
  public sealed partial class ListTimeZonesRequest
  {
    public static partial class Types
    {
      public enum EViewMode {
        [pbr::OriginalName("VIEW_MODE_STRIPPED")] ViewModeStripped = 0,
        [pbr::OriginalName("VIEW_MODE_FULL")] ViewModeFull = 1,
        [pbr::OriginalName("VIEW_MODE_FULL", PreferredAlias = false)] Details = 1,
      }
    }
  }
}
