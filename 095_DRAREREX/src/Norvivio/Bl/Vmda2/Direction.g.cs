using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
namespace Norvivio.Bl.Vmda2 {

  public enum Direction {
    [pbr::OriginalName("DIRECTION_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("Left")] Left = 1,
    [pbr::OriginalName("Right")] Right = 2,
    [pbr::OriginalName("Up")] Up = 3,
    [pbr::OriginalName("Down")] Down = 4,
    [pbr::OriginalName("LeftUp")] LeftUp = 5,
    [pbr::OriginalName("LeftDown")] LeftDown = 6,
    [pbr::OriginalName("RightUp")] RightUp = 7,
    [pbr::OriginalName("RightDown")] RightDown = 8,
  }

}

#pragma warning restore 1591, 0612, 3021
