using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  /// <summary>
  /// Values step by ten; the protobuf zero value is unspecified, so an unset field never reads as
  /// forbid.
  /// </summary>
  public enum EPluginAccess {
    [pbr::OriginalName("PLUGIN_ACCESS_UNSPECIFIED")] PluginAccessUnspecified = 0,
    [pbr::OriginalName("PLUGIN_ACCESS_FORBID")] PluginAccessForbid = 10,
    [pbr::OriginalName("PLUGIN_ACCESS_READ")] PluginAccessRead = 20,
    /// <summary>The name the permission factory gives a listed plug-in at least.</summary>
    [pbr::OriginalName("PLUGIN_ACCESS_READ", PreferredAlias = false)] View = 20,
    [pbr::OriginalName("PLUGIN_ACCESS_WRITE")] PluginAccessWrite = 30,
    // The permissions tab's name (111 DomainPermissionsTreeBuilder) for a new role's default: the full level
    [pbr::OriginalName("PLUGIN_ACCESS_WRITE", PreferredAlias = false)] Allow = 30,
    // The devices tab's name (111 PluginConfigurableObject) for the right to change a plug-in's settings
    [pbr::OriginalName("PLUGIN_ACCESS_WRITE", PreferredAlias = false)] Edit = 30,
  }

}
