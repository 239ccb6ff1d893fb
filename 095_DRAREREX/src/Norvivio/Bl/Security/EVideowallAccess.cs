using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  /// <summary>
  /// Zero is the protobuf default, so an unset field reads as unspecified rather than forbid.
  /// </summary>
  public enum EVideowallAccess {
    [pbr::OriginalName("VIDEOWALL_ACCESS_UNSPECIFIED")] VideowallAccessUnspecified = 0,
    [pbr::OriginalName("VIDEOWALL_ACCESS_FORBID")] VideowallAccessForbid = 10,
    [pbr::OriginalName("VIDEOWALL_ACCESS_FULL")] VideowallAccessFull = 20,
    /// <summary>The name the objects-permissions provider compares against.</summary>
    [pbr::OriginalName("VIDEOWALL_ACCESS_FULL", PreferredAlias = false)] Full = 20,
    // The permissions tab's name (111 DomainPermissionsTreeBuilder) for a new role's default: the full level
    [pbr::OriginalName("VIDEOWALL_ACCESS_FULL", PreferredAlias = false)] Allow = 20,
  }

}
