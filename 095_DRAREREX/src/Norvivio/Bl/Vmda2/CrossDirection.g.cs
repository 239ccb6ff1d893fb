using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
namespace Norvivio.Bl.Vmda2 {

  public enum CrossDirection {
    [pbr::OriginalName("ECD_Both")] EcdBoth = 0,
    [pbr::OriginalName("Positive")] Positive = 1,
    [pbr::OriginalName("Negative")] Negative = 2,
  }

}

#pragma warning restore 1591, 0612, 3021
