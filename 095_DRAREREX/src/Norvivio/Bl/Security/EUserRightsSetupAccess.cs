using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  /// <summary>
  /// Zero means unspecified; the other values rise by ten from no access to all rights.
  /// </summary>
  public enum EUserRightsSetupAccess {
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_UNSPECIFIED")] UserRightsSetupAccessUnspecified = 0,
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_NO")] UserRightsSetupAccessNo = 10,
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_DEVICES_RIGHTS_ONLY")] UserRightsSetupAccessDevicesRightsOnly = 20,
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_ALL")] UserRightsSetupAccessAll = 30,
    // older contract's name, for its callers (171 SystemToolbarController)
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_ALL", PreferredAlias = false)] FullAccess = 30,
  }

}
