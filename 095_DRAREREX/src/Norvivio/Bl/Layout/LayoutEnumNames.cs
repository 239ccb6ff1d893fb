using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Layout
{
  // The enum below is that of the descriptor (LayoutManager.g.cs leaves it to this file), with the further
  // names the video frame's drawing area (133 VideoFrameDrawingArea) uses for the same values.
  public sealed partial class VideoParameters
  {
    public static partial class Types
    {
      public enum EAspectRatioType {
        [pbr::OriginalName("DEFAULT")] Default = 0,
        [pbr::OriginalName("RATIO")] Ratio = 1,
        [pbr::OriginalName("FILL")] Fill = 2,
        [pbr::OriginalName("DEFAULT", PreferredAlias = false)] MaintainHomeRatio = 0,
        [pbr::OriginalName("RATIO", PreferredAlias = false)] Keep = 1,
      }
    }
  }
}
