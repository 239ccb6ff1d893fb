/*
 * Types an object as a face, human, group, vehicle or one of several further kinds, with zero
 * unspecified.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Vmda {

  public enum ObjectType {
    [pbr::OriginalName("OBJECT_TYPE_UNSPECIFIED")] Unspecified = 0,
    [pbr::OriginalName("FACE")] Face = 1,
    [pbr::OriginalName("HUMAN")] Human = 2,
    [pbr::OriginalName("GROUP")] Group = 4,
    [pbr::OriginalName("VEHICLE")] Vehicle = 8,
    // older contract's names, for their callers (073's BaseBasicQueryBuilder)
    [pbr::OriginalName("SmallMovingObject")] SmallMovingObject = 16,
    [pbr::OriginalName("HumanOrCar")] HumanOrCar = 32,
    [pbr::OriginalName("StationarySmallObject")] StationarySmallObject = 64,
    [pbr::OriginalName("Unknown")] Unknown = 128,
  }

}
