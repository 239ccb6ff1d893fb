/*
 * Eleven named integer constants numbered 0 through 10 with no gaps; RedLight through
 * MarkupViolation have the same names and values as in TypeViolation.
 */
namespace DRAREREX.Intellect.Auto.Models
{
    public enum EventType
    {
        uneasy = 0,
        AverageSpeed = 1,
        found_in_external_database = 2,
        marked_by_operator_as_alarming = 3,
        RedLight = 4,
        ExitIntoOncomingLane = 5,
        DepartureForStopLine = 6,
        StopOnPedestrianCrossing = 7,
        DrivingOnForbiddingTrafficLight = 8,
        ParkingViolation = 9,
        MarkupViolation = 10,
    }
}
