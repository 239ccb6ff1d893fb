/*
 * Marks an object as moving or abandoned, with zero left unspecified.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Vmda {

  public enum ObjectBehaviour {
    [pbr::OriginalName("OBJECT_BEHAVIOUR_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("MOVING")] Moving = 1,
    [pbr::OriginalName("ABANDONED")] Abandoned = 2,
  }

}
