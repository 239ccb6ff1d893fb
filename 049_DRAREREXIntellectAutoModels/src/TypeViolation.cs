/*
 * Thirteen named integer constants with values 0 through 11 and 13, so no member has the value 12;
 * AverageSpeed is 0 here but 1 in EventType.
 */
namespace DRAREREX.Intellect.Auto.Models
{
    public enum TypeViolation
    {
        AverageSpeed = 0,
        RoadCongestion = 1,
        MovementOnOppositeLane = 2,
        VehicleStop = 3,
        RedLight = 4,
        ExitIntoOncomingLane = 5,
        DepartureForStopLine = 6,
        StopOnPedestrianCrossing = 7,
        DrivingOnForbiddingTrafficLight = 8,
        ParkingViolation = 9,
        MarkupViolation = 10,
        Overload = 11,
        TrafficJamDecreased = 13,
    }
}
