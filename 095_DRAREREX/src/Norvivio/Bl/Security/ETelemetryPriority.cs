/*
 * Ranks telemetry priority, with a smaller number ranking higher: Highest is 100 and Lowest is
 * 500, and zero stays unspecified.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security {

  public enum ETelemetryPriority {
    [pbr::OriginalName("TELEMETRY_PRIORITY_UNSPECIFIED")] TelemetryPriorityUnspecified = 0,
    [pbr::OriginalName("TELEMETRY_PRIORITY_HIGHEST")] TelemetryPriorityHighest = 100,
    [pbr::OriginalName("TELEMETRY_PRIORITY_HIGH")] TelemetryPriorityHigh = 200,
    [pbr::OriginalName("TELEMETRY_PRIORITY_NORMAL")] TelemetryPriorityNormal = 300,
    [pbr::OriginalName("TELEMETRY_PRIORITY_LOW")] TelemetryPriorityLow = 400,
    [pbr::OriginalName("TELEMETRY_PRIORITY_LOWEST")] TelemetryPriorityLowest = 500,
    /// <summary>
    /// NoAccess stands apart at 1000, above every ranked level, so a comparison by number puts it
    /// last.
    /// </summary>
    [pbr::OriginalName("TELEMETRY_PRIORITY_NO_ACCESS")] TelemetryPriorityNoAccess = 1000,
    // The permissions tab's name (111 DomainPermissionsTreeBuilder) for a new role's default telemetry priority
    [pbr::OriginalName("TELEMETRY_PRIORITY_LOW", PreferredAlias = false)] Low = 400,
  }

}
