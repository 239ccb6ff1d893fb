/*
 * Names eight movement directions, with zero left unspecified.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Vmda {

  public enum Direction {
    [pbr::OriginalName("DIRECTION_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("Left")] Left = 1,
    [pbr::OriginalName("Right")] Right = 2,
    [pbr::OriginalName("Up")] Up = 3,
    [pbr::OriginalName("Down")] Down = 4,
    /// <summary>
    /// Diagonals take 5 to 8, after the four straight directions at 1 to 4.
    /// </summary>
    [pbr::OriginalName("LeftUp")] LeftUp = 5,
    [pbr::OriginalName("LeftDown")] LeftDown = 6,
    [pbr::OriginalName("RightUp")] RightUp = 7,
    [pbr::OriginalName("RightDown")] RightDown = 8,
  }

}
