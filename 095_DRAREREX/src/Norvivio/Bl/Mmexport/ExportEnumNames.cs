using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Mmexport
{
  // The subtitle entities of the descriptor (Export.g.cs leaves them to this file), with the further entities the
  // export settings of 028 add to every export.
  public sealed partial class SubtitleInfo
  {
    public static partial class Types
    {
      public enum EEntity {
        [pbr::OriginalName("SE_TIMESTAMP")] SeTimestamp = 0,
        [pbr::OriginalName("SE_COMMENT")] SeComment = 1,
        [pbr::OriginalName("SE_BOOKMARK")] SeBookmark = 2,
        [pbr::OriginalName("SE_AUTHOR")] SeAuthor = 3,
        [pbr::OriginalName("SE_CAMERA_ID")] SeCameraId = 4,
        [pbr::OriginalName("SE_CAMERA_NAME")] SeCameraName = 5,
        [pbr::OriginalName("SE_LOCATION")] SeLocation = 6,
        [pbr::OriginalName("SE_STREAM")] SeStream = 7,
        // older contract's name, for its callers (028 ExportUserSettings, QuickExportSettings)
        [pbr::OriginalName("SE_WATERMARK")] Watermark = 8,
        // older contract's name, for its callers (028 LiveExportSettings)
        [pbr::OriginalName("SE_REAL_ESTATE_DATA")] RealEstateData = 9,
      }
    }
  }
}
