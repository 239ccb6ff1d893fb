/*
 * Picks which way a line crossing counts: both ways, positive or negative.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Vmda {

  public enum CrossDirection {
    [pbr::OriginalName("Both")] Both = 0,
    [pbr::OriginalName("Positive")] Positive = 1,
    [pbr::OriginalName("Negative")] Negative = 2,
  }

}
