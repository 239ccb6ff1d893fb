/*
 * Resampling with no settings of its own, exposing two type-name string constants.
 */
namespace DRAREREX.Intellect.Analytics.Contract.RequestResampling
{
    public class LinearInterpolationWithGroupingBySource : Resampling
    {
        public const string TypeOfRoadZone = "RoadZone";
        public const string TypeOfZoneLane = "ZoneLane";
    }
}
