/*
 * Builds traffic queries: it filters records by source identifiers and time range, then averages
 * them into fixed time buckets, and pads in-memory sample sequences so every expected time point
 * or road zone has an entry. The IQueryable methods chain onto each other and run as a database
 * query, where SqlFunctions does the date arithmetic. The two snap methods work on sequences
 * already loaded into memory. Where a bucket, time point or zone has no vehicles, the sample uses
 * speed 60 and zero for count, density and occupancy.
 */
namespace DRAREREX.Intellect.Analytics.Traffic
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects.SqlClient;
    using System.Linq;

    using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
    using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
    using DRAREREX.Intellect.DataTypes;
    using TimeRange = DRAREREX.Intellect.Analytics.Contract.RequestCriteria.TimeRange;

    /// <summary>
    /// Представляет класс расширений реализующих специфическую логию для доступа к информации о трафике
    /// </summary>
    internal static class TrafficExtention
    {
        /// <summary>
        /// These factors convert seconds and minutes to milliseconds; HOUR_TO_MS is 3,600,000.
        /// </summary>
        private const int SECOND_TO_MS = 1000;
        private const int MINUTE_TO_MS = 60 * SECOND_TO_MS;
        private const int HOUR_TO_MS = 60 * MINUTE_TO_MS;

        /// <summary>
        /// Epoch used as the origin for bucket alignment, so buckets start at whole multiples of
        /// the interval counted from this instant.
        /// </summary>
        private static readonly DateTime START = new DateTime(1970, 01, 01);
        /// <summary>
        /// Фильтрация выборки з учетом параметров критерия запроса
        /// </summary>
        /// <param name="data">Контекст доступа к записям</param>
        /// <param name="criterion">Параметры критерия запроса</param>
        /// <param name="withRoadZone">Признак, сообщающий использовать в обработке зоны дороги</param>
        /// <returns>Выборка</returns>
        public static IQueryable<TrafficData> WhereMatch(this IQueryable<TrafficData> data, ProtocolCriterion criterion, bool withRoadZone)
        {
            // A null criterion leaves the query unfiltered.
            if (criterion != null)
            {
                // Protocols with an empty source id are skipped, and a non-GUID string makes the
                // Guid constructor throw. ToList runs this straight away, so the error comes
                // before any database work.
                var sourceGuids = criterion.Protocols
                    .Where(p => !string.IsNullOrEmpty(p.SourceId))
                    .Select(p => new Guid(p.SourceId))
                    .ToList();

                // If no usable ids remain, no filter is applied and every record passes, not none.
                if (sourceGuids.Any())
                {
                    if (withRoadZone)
                    {
                        // A record matches when its lane id, or the road zone of its zone lane,
                        // equals any of the given ids.
                        data = data.Where(d => sourceGuids.Any(id => id == d.LaneID.Value || d.ZoneLane.RoadZoneID == id));
                    }
                    else
                    {
                        // Without road zones, only the lane id is compared, so a road zone id
                        // never matches here.
                        data = data.Where(d => sourceGuids.Contains(d.LaneID.Value));
                    }
                }
            }

            return data;
        }

        public static IQueryable<TrafficData> WhereBetween(this IQueryable<TrafficData> data, DateTime from_, DateTime to)
        {
            // Both bounds are inclusive, so a record stamped exactly at `to` is kept.
            return data.Where(d => d.DataTime >= from_ && d.DataTime <= to);
        }

        public static IQueryable<TrafficData> WhereBetween(this IQueryable<TrafficData> data, TimeRange range)
        {
            // A null range means no time limit.
            if (range == null)
            {
                return data;
            }

            return data.WhereBetween(range.From, range.To);
        }

        public static IQueryable<TrafficSample> AverageDownsampling(this IQueryable<TrafficData> data, AverageDownsampling algorithm)
        {
            Guard.ArgumentNotNull(algorithm, "algorithm");

            // Each record is floored to the start of its bucket. The count of milliseconds since
            // START is whole seconds times 1000 plus the millisecond part, and its remainder
            // modulo the interval is subtracted from DataTime. For example, with a 5-minute
            // interval (300000 ms), 10:07:30.250 has offset 150250 ms and maps to 10:05:00.000.
            // Records are then grouped by bucket start. Count is the sum of VehicleQty. Speed,
            // density and occupancy are averages weighted by VehicleQty: speeds 50 with qty 10 and
            // 80 with qty 30 give (500 + 2400) / 40 = 72.5.
            return data
                .Select(d => new
                                 {
                                     d = d,
                                     t =
                                 SqlFunctions.DateAdd(
                                     "millisecond",
                                     -((((long)SqlFunctions.DateDiff("second", START, d.DataTime)) * SECOND_TO_MS + SqlFunctions.DatePart("millisecond", d.DataTime)) % ((long)algorithm.Interval.TotalMilliseconds)),
                                     d.DataTime)
                                 })
                .GroupBy(item => item.t, item => item.d)
                .Select(intervalData => new
                                            {
                                                intervalData = intervalData,
                                                count =
                                            intervalData.Sum(v => v.VehicleQty)
                                            })
                .Select(interval => new TrafficSample
                                                           {
                                                               DateTime = interval.intervalData.Key.Value,
                                                               Speed =
                                                                   (interval.count != 0d)
                                                                       ? interval.intervalData.Sum(v => v.AvSpeed * v.VehicleQty) / interval.count
                                                                       : 60d,
                                                               Count = interval.count,
                                                               Density =
                                                                   (interval.count != 0d)
                                                                       ? interval.intervalData.Sum(v => v.Dencity * v.VehicleQty) / interval.count
                                                                       : 0d,
                                                               Occupancy =
                                                                   (interval.count != 0d)
                                                                       ? interval.intervalData.Sum(v => v.Occupancy * v.VehicleQty) / interval.count
                                                                       : 0d
                                                           });
        }

        /// <summary>
        /// Преобразование последовательности данных о трафике к последовательности координированной с временной шкалой
        /// </summary>
        /// <param name="data">Исходная последовательность</param>
        /// <param name="timeRange">Диапазон</param>
        /// <param name="interval">Интервал</param>
        /// <returns>Последовательность</returns>
        public static IEnumerable<TrafficSample> SnapToTimeline(this IEnumerable<TrafficSample> data, TimeRange timeRange, TimeSpan interval)
        {
            // The grid runs from From in interval steps and includes both ends when the span
            // divides evenly. From 10:00 to 11:00 at 15 minutes gives 60 / 15 + 1 = 5 points,
            // 10:00 through 11:00. If To is off the grid, the last point falls before To.
            var intervalSnap = Enumerable
                .Range(0, (int)((timeRange.To - timeRange.From).TotalSeconds / interval.TotalSeconds) + 1)
                .Select(i => timeRange.From.AddSeconds(interval.TotalSeconds * i))
                .ToArray();

            // A sample joins a grid point only when its DateTime is exactly equal. Samples between
            // points are dropped, and several samples at one point are all emitted. A point with
            // no sample gets a default sample stamped with that point. Output follows grid order,
            // so downsampled buckets line up only if From is itself a bucket boundary.
            return intervalSnap.GroupJoin(data, time => time, d => d.DateTime, (time, j) => new { time, j }).SelectMany(d =>
                                                             d.j
                                                                 .DefaultIfEmpty(new TrafficSample
                                                                                     {
                                                                                         DateTime = d.time,
                                                                                         Speed = 60,
                                                                                         Count = 0,
                                                                                         Density = 0,
                                                                                         Occupancy = 0
                                                                                     }),
                                                             (d, r) => r);
                                                                  }

        /// <summary>
        /// Сопоставление данных о трафике ид источника с незаполненными значениями
        /// </summary>
        /// <param name="data">Данные</param>
        /// <param name="roadZoneIds">Идентификаторы источников</param>
        /// <param name="time">Дата и время</param>
        /// <returns>Последовательность</returns>
        public static IEnumerable<TrafficSample> SnapToSourceIds(this IEnumerable<TrafficSample> data, IEnumerable<Guid> roadZoneIds, DateTime time)
        {
            // This pads by zone instead of by time. Output follows the order of roadZoneIds, and a
            // repeated id repeats its samples. Samples whose RoadZoneId is not listed are dropped,
            // and each zone with no sample gets a default stamped with the given time.
            return roadZoneIds
                .GroupJoin(data, id => id, d => d.RoadZoneId, (id, j) => new { id, j })
                .SelectMany(
                    d =>
                    d.j
                     .DefaultIfEmpty(new TrafficSample
                     {
                         RoadZoneId = d.id,
                         DateTime = time,
                         Speed = 60,
                         Count = 0,
                         Density = 0,
                         Occupancy = 0
                     }),
                    (d, r) => r);
        }
    }
}
