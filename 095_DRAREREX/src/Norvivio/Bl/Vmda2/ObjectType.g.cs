using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
namespace Norvivio.Bl.Vmda2 {

  public enum ObjectType {
    [pbr::OriginalName("OBJECT_TYPE_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("FACE")] Face = 1,
    [pbr::OriginalName("HUMAN")] Human = 2,
    [pbr::OriginalName("GROUP")] Group = 4,
    [pbr::OriginalName("VEHICLE")] Vehicle = 8,
  }

}

#pragma warning restore 1591, 0612, 3021
