/*
 * Holds one aggregated count row keyed by detector, vehicle type, subtype, lane and event. The
 * Name properties turn the stored codes into localized text through SharpShooterMultiLanguage,
 * reading the instance again on every property get. They fall back to the raw stored value when no
 * case matches.
 */
using System;
using System.Text;
using DRAREREX.Localization;

namespace DRAREREX.Intellect.Auto.Models {
  /// <summary>
  /// Модель данных БД
  /// </summary>
  public class InternalStatistic {
    public string DetectorId { get; set; }

    public string Type { get; set; }
    /// <summary>
    /// Matching is an exact, case-sensitive string compare. For example, "Truck" resolves the
    /// VehicleType_Truck key, while "truck" or an unlisted value such as "Bus" comes back
    /// unchanged. A null Type matches no case, so null is returned.
    /// </summary>
    public string TypeName
      {
        get
        {
          switch (Type)
          {
            case "Light":
              return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleType_Light");
            case "Dump truck":
              return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleType_Dump_truck");
            case "Average":
              return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleType_Average");
            case "Truck":
              return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleType_Truck");
            case "Mega Large":
              return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleType_Mega_Large");
           }
         return Type;
        }
      }

    public string SubType { get; set; }
    /// <summary>
    /// This follows the same pattern as TypeName, with the fallback written as a default case. An
    /// unknown or null SubType is returned as it stands; for example, "Two axle truck" resolves
    /// VehicleSubType_Two_axle_truck.
    /// </summary>
    public string SubTypeName
    {
        get
        {
            switch (SubType)
            {
                case "Car":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Car");
                case "Mini bus":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Mini_bus");
                case "Truck up 5 tons":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Truck_up_5_tons");
                case "Three axle truck":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Three_axle_truck");
                case "Special technique":
                   return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Special_technique");
                case "Small biaxial bus":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Small_biaxial_bus");
                case "Two axle truck":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Two_axle_truck");
                case "Three axle dump truck":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Three_axle_dump_truck");
                case "Mega large bus":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Mega_large_bus");
                case "Two axle dump truck":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "VehicleSubType_Two_axle_dump_truck");
                default:
                    return SubType;
            }
        }
    }

    public string Lane { get; set; }
    /// <summary>
    /// The prefix is read from the "Shared" resource section, not the reporting section. It is
    /// joined to the lane with a single space; for example, a prefix "Lane" and Lane "2" give "Lane
    /// 2". Lane must be non-null when this is read, because ToString is called on it.
    /// </summary>
    public string LaneName
    {
        get
        {
            return String.Format("{0} {1}", SharpShooterMultiLanguage.GetInstance().GetString("Shared", "LanePrefix"), Lane.ToString());
        }
    }

    public string Event { get; set; }
    /// <summary>
    /// Maps the analytic event codes to their StatisticsEvent_ resource keys. Only the eight listed
    /// codes are translated; any other code, or null, is returned as stored.
    /// </summary>
    public string EventName
    {
        get
        {
            switch (Event)
            {
                case "VehicleTransitAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_VehicleTransitAnalytic");
                case "TrafficJamAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_TrafficJamAnalytic");
                case "WrongDirectionAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_WrongDirectionAnalytic");
                case "VehicleStopAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_VehicleStopAnalytic");
                case "RoadAccidentAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_RoadAccidentAnalytic");
                case "OverspeedAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_OverspeedAnalytic");
                case "SpeedDecreaseAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_SpeedDecreaseAnalytic");
                case "LostCargoAnalytic":
                    return SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Auto", "StatisticsEvent_LostCargoAnalytic");
            }
            return Event;
        }
    }

    /// <summary>
    /// This is a plain stored number; nothing in this class derives or checks it.
    /// </summary>
    public int Count { get; set; }

  }
}
