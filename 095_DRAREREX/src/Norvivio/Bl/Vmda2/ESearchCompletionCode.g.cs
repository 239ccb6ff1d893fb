using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
namespace Norvivio.Bl.Vmda2 {

  public enum ESearchCompletionCode {
    [pbr::OriginalName("ESearchCompletionCode_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("Ok")] Ok = 1,
    [pbr::OriginalName("GeneralError")] GeneralError = 2,
    [pbr::OriginalName("ResourceExhousted")] ResourceExhousted = 3,
    [pbr::OriginalName("Timeout")] Timeout = 4,
  }

}

#pragma warning restore 1591, 0612, 3021
