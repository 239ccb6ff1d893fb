#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.License {

  #region Enums
  /// <summary>
  /// Enumeration of the request execution results: successful/not
  /// </summary>
  public enum Code {
    /// <summary>
    /// Numbering jumps from 7 to 9999 for Other so new specific codes can be added in between
    /// without renumbering.
    /// </summary>
    [pbr::OriginalName("OK")] Ok = 0,
    [pbr::OriginalName("NOT_FOUND")] NotFound = 1,
    [pbr::OriginalName("INVALID")] Invalid = 2,
    [pbr::OriginalName("MISMATCH")] Mismatch = 3,
    [pbr::OriginalName("INACTIVE")] Inactive = 4,
    [pbr::OriginalName("LIMIT_EXCEEDED")] LimitExceeded = 5,
    [pbr::OriginalName("LEASE_EXPIRED")] LeaseExpired = 6,
    [pbr::OriginalName("UNAVAILABLE")] Unavailable = 7,
    [pbr::OriginalName("OTHER")] Other = 9999,
  }

  /// <summary>
  /// Enumeration indicating the current status of the License Service
  /// </summary>
  public enum LicenseServiceStatus {
    /// <summary>
    /// Zero is the proto3 default, so an omitted status reads as unknown rather than OK.
    /// </summary>
    [pbr::OriginalName("LS_Unknown")] LsUnknown = 0,
    [pbr::OriginalName("LS_OK")] LsOk = 1,
    [pbr::OriginalName("LS_NoKey")] LsNoKey = 2,
    [pbr::OriginalName("LS_InvalidKey")] LsInvalidKey = 3,
    /// <summary>
    /// Several statuses parallel the request codes but use different numbers; converting between
    /// them needs an explicit mapping, not a cast.
    /// </summary>
    [pbr::OriginalName("LS_MismatchingKey")] LsMismatchingKey = 4,
    [pbr::OriginalName("LS_Expired")] LsExpired = 5,
    [pbr::OriginalName("LS_DemoInactive")] LsDemoInactive = 6,
    [pbr::OriginalName("LS_DemoExpired")] LsDemoExpired = 7,
    [pbr::OriginalName("LS_DemoActive")] LsDemoActive = 8,
    [pbr::OriginalName("LS_Unavailable")] LsUnavailable = 9,
    /// <summary>
    /// The name 017's licence reads as the service being unavailable (License.IsUnavailable).
    /// </summary>
    [pbr::OriginalName("LS_Unavailable", PreferredAlias = false)] Error = 9,
    [pbr::OriginalName("LS_OK", PreferredAlias = false)] Ok = 1,
    // older contract's name, for its callers (046 ConnectionController.cs)
    [pbr::OriginalName("LS_Part")] Part = 10,
    // The names 094's licence provider reads: no key, and a key that is activated.
    [pbr::OriginalName("LS_NoKey", PreferredAlias = false)] No = 2,
    [pbr::OriginalName("LS_OK", PreferredAlias = false)] Activated = 1,
    // older contract's names, for their callers (094 LicenseBusinessLayerProvider.cs)
    [pbr::OriginalName("LS_NoMoreLicensesOnService")] NoMoreLicensesOnService = 11,
    [pbr::OriginalName("LS_RestrictionMismatch")] RestrictionMismatch = 12,
  }

  #endregion

}

#endregion Designer generated code
