namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
  /// <summary>
  /// Тип владельца контейнера
  /// </summary>
  public enum ContainerOwnerType
  {
    /// <summary>
    /// Сетевое устройство
    /// </summary>
    IpDevice = 0,

    /// <summary>
    /// Камера
    /// </summary>
    Camera,
  }
}
