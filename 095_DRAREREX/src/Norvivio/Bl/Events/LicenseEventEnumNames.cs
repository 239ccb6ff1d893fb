using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
  // The enums below are those of the descriptor (Events.g.cs leaves them to this file), with the further
  // names the connection controller (046) uses.
  public sealed partial class LicenseServiceEvent
  {
    public enum ValueOneofCase {
      None = 0,
      Status = 10,
      RestrictionsUpdated = 11,
      ExpiresSoon = 12,
      // older contract's name, for its callers (046 ConnectionController.cs)
      AnyInactive = 13,
    }

    public static partial class Types
    {
      public enum EStatus {
        [pbr::OriginalName("LS_OK")] LsOk = 0,
        [pbr::OriginalName("LS_NoKey")] LsNoKey = 1,
        [pbr::OriginalName("LS_InvalidKey")] LsInvalidKey = 2,
        [pbr::OriginalName("LS_MismatchingKey")] LsMismatchingKey = 3,
        [pbr::OriginalName("LS_Expired")] LsExpired = 4,
        [pbr::OriginalName("LS_DemoActive")] LsDemoActive = 5,
        [pbr::OriginalName("LS_DemoInactive")] LsDemoInactive = 6,
        [pbr::OriginalName("LS_DemoExpired")] LsDemoExpired = 7,
        [pbr::OriginalName("LS_Unavailable")] LsUnavailable = 8,
        [pbr::OriginalName("LS_Expired", PreferredAlias = false)] LicenseExpired = 4,
        [pbr::OriginalName("LS_DemoExpired", PreferredAlias = false)] DemoExpired = 7,
      }
    }
  }
}
