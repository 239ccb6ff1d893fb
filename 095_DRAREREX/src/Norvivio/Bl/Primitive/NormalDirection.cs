using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Primitive {

  /// <summary>
  /// Направленность удаления
  /// </summary>
  public enum NormalDirection {

    /// <summary>
    /// Левая сторона
    /// </summary>
    [pbr::OriginalName("Left")] Left = 0,

    /// <summary>
    /// Правая сторона
    /// </summary>
    [pbr::OriginalName("Right")] Right = 1,

    /// <summary>
    /// Двухсторонняя
    /// </summary>
    [pbr::OriginalName("Bidirectional")] Bidirectional = 2,

    // older contract's names, for their callers (111 DetectorRelatedZonesPrimitiveController): no direction between
    // two related zones, and the movement from the zone marked positive to the one marked negative
    [pbr::OriginalName("Undefined")] Undefined = 3,
    [pbr::OriginalName("Positive")] Positive = 4,
    [pbr::OriginalName("Negative")] Negative = 5,
    // The related-zones builder's names (111 DetectorRelatedZonesPrimitiveBuilder) for the two, which it reads
    [pbr::OriginalName("Positive", PreferredAlias = false)] Clockwise = 4,
    [pbr::OriginalName("Negative", PreferredAlias = false)] Counterclockwise = 5,
  }
}
