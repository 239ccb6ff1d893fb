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
    // The permissions tab's names (111 PermissionsConfigurationController, DomainPermissionsTreeBuilder), checked with >=:
    // any rights setup, and rights setup in full
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_DEVICES_RIGHTS_ONLY", PreferredAlias = false)] ActivityRightsSetup = 20,
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_ALL", PreferredAlias = false)] AllowFullDefaultVideoAccess = 30,
    // The permissions tab's name for the right to add and remove users, roles and directories (111 Selected*Controller)
    [pbr::OriginalName("USER_RIGHTS_SETUP_ACCESS_ALL", PreferredAlias = false)] ChangeUserRights = 30,
  }

}
