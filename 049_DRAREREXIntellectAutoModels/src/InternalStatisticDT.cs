namespace DRAREREX.Intellect.Auto.Models {
  /// <summary>
  /// One lane's counters for one vehicle class, read from the traffic detector's own protocol
  /// (TrafficStorage.GetDetectorStaticticDT); GroupType is the class's size group. The three names
  /// are left empty for the report to fill.
  /// </summary>
  public class InternalStatisticDT : Statistic {
    public int LaneId { get; set; }

    public VehicleClass Class { get; set; }

    public VehicleSize GroupType { get; set; }

    public string LaneName { get; set; }

    public string GroupName { get; set; }

    public string ClassName { get; set; }
  }
}
