/*
 * Marks an entry or an exit, with zero left unspecified.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Vmda {

  public enum EnterExit {
    [pbr::OriginalName("ENTEREXIT_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("Enter")] Enter = 1,
    [pbr::OriginalName("Exit")] Exit = 2,
  }
}
