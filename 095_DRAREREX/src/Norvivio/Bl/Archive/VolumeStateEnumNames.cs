using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Archive
{
  // The volume state enum of the descriptor (ArchiveSupport.g.cs leaves it to this file), with the further names
  // 053's archive volume editors (ArchiveCloudVolumeEditor, UsedArchiveDomesticVolumeEditor) use for the same values.
  public sealed partial class VolumeState
  {
    public static partial class Types
    {
      public enum EState {
        [pbr::OriginalName("STATE_UNSPECIFIED")] StateUnspecified = 0,
        [pbr::OriginalName("OPENING")] Opening = 1,
        [pbr::OriginalName("FORMATTING")] Formatting = 2,
        [pbr::OriginalName("UNMOUNTED")] Unmounted = 3,
        [pbr::OriginalName("MOUNTED")] Mounted = 4,
        [pbr::OriginalName("ERROR_STATE")] ErrorState = 5,
        [pbr::OriginalName("FILE_ERROR_STATE")] FileErrorState = 6,
        [pbr::OriginalName("IN_MAINTENANCE")] InMaintenance = 7,
        [pbr::OriginalName("OPENING", PreferredAlias = false)] Open = 1,
        [pbr::OriginalName("FORMATTING", PreferredAlias = false)] Format = 2,
        [pbr::OriginalName("FORMATTING", PreferredAlias = false)] Loading = 2,
        [pbr::OriginalName("UNMOUNTED", PreferredAlias = false)] Closed = 3,
        [pbr::OriginalName("UNMOUNTED", PreferredAlias = false)] Unloaded = 3,
        [pbr::OriginalName("MOUNTED", PreferredAlias = false)] Ready = 4,
        [pbr::OriginalName("ERROR_STATE", PreferredAlias = false)] Error = 5,
        [pbr::OriginalName("ERROR_STATE", PreferredAlias = false)] FailOut = 5,
        [pbr::OriginalName("FILE_ERROR_STATE", PreferredAlias = false)] FileError = 6,
        [pbr::OriginalName("IN_MAINTENANCE", PreferredAlias = false)] Maintenance = 7,
        [pbr::OriginalName("MOUNTED", PreferredAlias = false)] Operational = 4,
        // older contract's name, for its callers (017 BaseArchiveVolumeUnitTypeDescriptor: still counts as ready)
        [pbr::OriginalName("FORMATTED_NOT_COMPATIBLE")] FormattedNotCompatible = 8,
      }
    }
  }
}
