#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Groups {

  #region Enums
  /// <summary>
  /// Enumeration of allowed values of camera modes details.
  /// </summary>
  public enum EViewMode {
    /// <summary>
    /// Default. List of network - i.e., camera resources will not be returned.
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_DEFAULT")] ViewModeDefault = 0,
    /// <summary>
    /// Advanced mode with camera resources.
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_TREE")] ViewModeTree = 1,
  }

  #endregion

}

#endregion Designer generated code
