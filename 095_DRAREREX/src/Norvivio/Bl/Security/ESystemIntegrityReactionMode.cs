/*
 * Lists the reactions to an integrity problem, from a warning shown only to admins up to stopping
 * non-vital services. Zero means undefined.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  public enum ESystemIntegrityReactionMode {
    [pbr::OriginalName("SIRM_UNDEFINED")] SirmUndefined = 0,
    [pbr::OriginalName("SIRM_SHOW_WARNING_TO_ADMIN_ONLY")] SirmShowWarningToAdminOnly = 1,
    [pbr::OriginalName("SIRM_SHOW_WARNING_TO_ALL_USERS")] SirmShowWarningToAllUsers = 2,
    [pbr::OriginalName("SIRM_DISABLE_UI_FOR_NON_ADMIN_USERS")] SirmDisableUiForNonAdminUsers = 3,
    [pbr::OriginalName("SIRM_STOP_NON_VITAL_SERVICES")] SirmStopNonVitalServices = 4,
  }

}
