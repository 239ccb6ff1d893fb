/*
 * Read access to heat-map zones and detectors and to their averages. It returns one averaged
 * detector sample per source, time range and weekday filter, or a series of zone samples for each
 * averaging step.
 */
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using System.Collections.Generic;

namespace Drarerex.Analytics.DataAccess.Contract
{
    public interface IHeatMapRepository
    {
        IEnumerable<Zone> GetZones();

        IEnumerable<Detector> GetDetectors();

        AverageDetectorSample GetAverageDetectorSample(
            int sourceId,
            TimeRange time,
            WeekDaysFilter filter);

        IEnumerable<AverageZoneSample> GetZoneSamples(
            int sourceId,
            TimeRange time,
            AveragingStep step,
            WeekDaysFilter filter);
    }
}
