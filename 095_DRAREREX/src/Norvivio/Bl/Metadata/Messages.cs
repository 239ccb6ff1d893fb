using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Metadata {
	/// <summary>
	/// Тип объекта
	/// </summary>
  public enum ObjectType {
    /// <summary>
    /// Zero is the proto3 default, so a type that is never set reads as Unspecified, not Human.
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_UNSPECIFIED")] Unspecified = 0,
    /// <summary>
    /// человек
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_HUMAN")] Human = 1,
    /// <summary>
    /// группа людей
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_GROUP_OF_HUMANS")] GroupOfHumans = 2,
    /// <summary>
    /// машина
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_VEHICLE")] Vehicle = 3,
    /// <summary>
    /// лицо
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_FACE")] Face = 5,
    /// <summary>
    /// животное
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_ANIMAL")] Animal = 6,
    /// <summary>
    /// собака Спот
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_ROBOT_DOG")] RobotDog = 7,
    /// <summary>
    /// ребенок
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_CHILD")] Child = 17,
    /// <summary>
    /// кошка
    /// </summary>
    [pbr::OriginalName("OBJECT_TYPE_CAT")] Cat = 18,
  }

  /// <summary>
  /// Appeared, Normal and Disappeared mark the first, middle and last packets of one tracked
  /// object; Unspecified means unset.
  /// </summary>
  public enum ObjectState {
    /// <summary>
    /// A zero state has not been set and is not a detector report.
    /// </summary>
    [pbr::OriginalName("OBJECT_STATE_UNSPECIFIED")] Unspecified = 0,
    /// <summary>
    /// детектор возвращает это состояние в первом переданном пакете при обнаружении нового объекта
    /// </summary>
    [pbr::OriginalName("OBJECT_STATE_APPEARED")] Appeared = 1,
    /// <summary>
    /// детектор возвращает это состояние в промежуточных пакетах по обнаружении
    /// </summary>
    [pbr::OriginalName("OBJECT_STATE_NORMAL")] Normal = 2,
    /// <summary>
    /// - детектор возвращает это состояние в последнем переданном пакете при потере объекта
    /// </summary>
    [pbr::OriginalName("OBJECT_STATE_DISAPPEARED")] Disappeared = 3,
  }
}
