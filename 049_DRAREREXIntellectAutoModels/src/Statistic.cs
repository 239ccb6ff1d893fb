/*
 * Abstract base for traffic totals and averages. The constructor sets all seven values to 0, so
 * every derived instance starts with each counter at zero.
 */
namespace DRAREREX.Intellect.Auto.Models {
  public abstract class Statistic {

    public Statistic() {
      Count = 0;
      AverageSpeed = 0;
      OppositeTrafficCount = 0;
      OverspeedCount = 0;
      StopsCount = 0;
      AverageOccupancy = 0;
      JamCount = 0;
    }

    public int Count { get; set; }

    public long AverageSpeed { get; set; }

    public int OppositeTrafficCount { get; set; }

    public int OverspeedCount { get; set; }

    public int StopsCount { get; set; }

    public int AverageOccupancy { get; set; }
    
    public int JamCount { get; set; }
  }
}
