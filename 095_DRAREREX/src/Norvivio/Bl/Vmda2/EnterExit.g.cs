using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
namespace Norvivio.Bl.Vmda2 {

  public enum EnterExit {
    [pbr::OriginalName("ENTEREXIT_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("Enter")] Enter = 1,
    [pbr::OriginalName("Exit")] Exit = 2,
  }

}

#pragma warning restore 1591, 0612, 3021
