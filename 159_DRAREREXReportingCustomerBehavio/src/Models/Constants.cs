using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
  public static class Constants
  {
    public class PeopleCounter
    {
      // Протокол, по которому получаем источник пассажиропотока
      public const string SourceProtocolSourceType = "PEOPLE_COUNTER";
      /// <summary>
      /// Null means no action filter is applied for this source type.
      /// </summary>
      public const string SourceProtocolAction = null;
    }

    public class QueueLength
    {
      // Протокол, по которому получаем источник длины очереди
      public const string SourceProtocolSourceType = "OCCUPANCY_COUNTER";
      /// <summary>
      /// Queue length is read from occupancy counters through the OCCUPANCY action.
      /// </summary>
      public const string SourceProtocolAction = "OCCUPANCY";
    }
  }
}
