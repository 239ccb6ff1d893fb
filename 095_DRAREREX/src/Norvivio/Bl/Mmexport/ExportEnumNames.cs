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
        // The export options builder's names (083 ExportOptionsBuilder): the date and time is the timestamp; the
        // system information is an older contract's entity.
        [pbr::OriginalName("SE_TIMESTAMP", PreferredAlias = false)] DateTime = 0,
        [pbr::OriginalName("SE_SYSTEM_INFO")] SystemInfo = 10,
        // older contract's names, for their callers (053 QuickExportSettingsEditor.cs: the entry every subtitle list
        // starts with, and the event source titles)
        [pbr::OriginalName("SE_NONE")] None = 11,
        [pbr::OriginalName("SE_ADD_EVENT_SOURCE_TITLES")] AddEventSourceTitles = 12,
      }

      public enum EMethod {
        [pbr::OriginalName("SM_NONE")] SmNone = 0,
        [pbr::OriginalName("SM_SOFT")] SmSoft = 1,
        [pbr::OriginalName("SM_HARD")] SmHard = 2,
        // The export options builder's name (083 ExportOptionsBuilder) for subtitles burnt into the picture
        [pbr::OriginalName("SM_HARD", PreferredAlias = false)] AlwaysOn = 2,
      }
    }
  }

  public sealed partial class StreamType
  {
    public static partial class Types
    {
      public enum EFormat {
        [pbr::OriginalName("DEFAULT")] Default = 0,
        [pbr::OriginalName("MKV")] Mkv = 1,
        [pbr::OriginalName("AVI")] Avi = 2,
        [pbr::OriginalName("EXE")] Exe = 3,
        [pbr::OriginalName("MP4")] Mp4 = 4,
        // older contract's name, for its callers (083 ExportOptionsBuilder: the AXV format)
        [pbr::OriginalName("NATIVE")] Native = 5,
      }
    }
  }
}
