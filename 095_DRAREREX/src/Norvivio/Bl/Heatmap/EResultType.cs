/*
 * Defines the protobuf-mapped enum of request result types under the heatmap namespace, numbered 0
 * to 3, with every name distinct.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Heatmap {

  #region Enums
  /// <summary>
  /// Enumeration for request result types
  /// </summary>
  public enum EResultType {
    /// <summary>
    /// Data is zero, so it is the value an unset proto3 field of this type reads as.
    /// </summary>
    [pbr::OriginalName("RESULT_TYPE_DATA")] ResultTypeData = 0,
    [pbr::OriginalName("RESULT_TYPE_IMAGE")] ResultTypeImage = 1,
    [pbr::OriginalName("RESULT_TYPE_FULL")] ResultTypeFull = 2,
    // older contract's name, for its callers (017 HeatMapServiceProxy.cs)
    [pbr::OriginalName("RESULT_TYPE_COUNT")] Count = 3,
  }

  #endregion

}

#endregion Designer generated code
