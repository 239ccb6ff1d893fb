/*
 * Answers yes (20) or no (10) to unrestricted access, so an unset zero field differs from an
 * explicit No.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  public enum EUnrestrictedAccess {
    [pbr::OriginalName("UNRESTRICTED_ACCESS_UNSPECIFIED")] UnrestrictedAccessUnspecified = 0,
    [pbr::OriginalName("UNRESTRICTED_ACCESS_NO")] UnrestrictedAccessNo = 10,
    [pbr::OriginalName("UNRESTRICTED_ACCESS_YES")] UnrestrictedAccessYes = 20,
  }

}
