namespace DRAREREX.Intellect.Auto.Models {
  /// <summary>
  /// Список участков
  /// </summary>
  public class RoadZone {
    /// <summary>
    /// Device identifier of the zone as kept by Intellect; the lowercase name property matches the
    /// source field name.
    /// </summary>
    public string IntellectDeviceID { get; set; }
    public string name { get; set; }
  }
}
