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
  }
}
