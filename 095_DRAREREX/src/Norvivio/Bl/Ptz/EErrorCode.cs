/*
 * Defines a protobuf enum of result codes in which nonzero values name distinct failures, such as
 * an unavailable session or an unsupported command.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Ptz {

  #region Enums
  public enum EErrorCode {
    /// <summary>
    /// Zero is the C# default, so an unset code reads as NotError.
    /// </summary>
    [pbr::OriginalName("NotError")] NotError = 0,
    [pbr::OriginalName("SessionUnavailable")] SessionUnavailable = 1,
    [pbr::OriginalName("GeneralError")] GeneralError = 2,
    [pbr::OriginalName("PresetError")] PresetError = 3,
    [pbr::OriginalName("UnsupportedCommand")] UnsupportedCommand = 4,
  }

  #endregion

}
#endregion Designer generated code
