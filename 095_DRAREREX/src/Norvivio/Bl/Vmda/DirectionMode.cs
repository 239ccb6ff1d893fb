/*
 * Picks a Fast or a Precise direction mode, with zero left unspecified.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Vmda {

  public enum DirectionMode {
    [pbr::OriginalName("DIRECTION_MODE_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("Fast")] Fast = 1,
    [pbr::OriginalName("Precise")] Precise = 2,
  }

}
