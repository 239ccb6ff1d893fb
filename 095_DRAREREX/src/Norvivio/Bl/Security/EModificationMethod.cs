/*
 * Chooses whether a change keeps existing data unchanged or overwrites it.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  public enum EModificationMethod {
    [pbr::OriginalName("MM_KEEP_UNCHANGED")] MmKeepUnchanged = 0,
    [pbr::OriginalName("MM_OVERWRITE_DATA")] MmOverwriteData = 1,
  }

}
