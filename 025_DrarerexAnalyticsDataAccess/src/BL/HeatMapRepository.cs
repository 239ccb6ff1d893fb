/*
 * Read-only heat-map queries, each running on its own Storage context from the factory that is
 * disposed before the method returns. Results are materialized lists with the needed related
 * entities loaded eagerly. Zones and detectors come back as entity graphs. The two sample methods
 * filter samples by source id, time range and weekday filter: detector samples are averaged per
 * byte position, zone samples per averaging step.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Drarerex.Analytics.DataAccess.Contract;
using Drarerex.Analytics.DataAccess.Model;
using Drarerex.Analytics.DataAccess.Model.HeatMap;

namespace Drarerex.Analytics.DataAccess.BL
{
    public class HeatMapRepository : IHeatMapRepository
    {
        private IDbContextFactory<Storage> _factory;

        public HeatMapRepository(IDbContextFactory<Storage> factory)
        {
            _factory = factory;
        }

        public IEnumerable<Zone> GetZones()
        {
            using (var storage = _factory.Create())
            {
                // Without proxies or lazy loading, navigations not named in Include stay null
                // rather than loading from the disposed context.
                storage.Configuration.ProxyCreationEnabled = false;
                storage.Configuration.LazyLoadingEnabled = false;

                // Each zone comes with its detector, the detector's region and server, and the
                // parent of each.
                return storage.HeatMapZones.OrderBy(_ => _.Name)
                    .Include(_ => _.HeatMapDetector.Region.Parent)
                    .Include(_ => _.HeatMapDetector.Server.Parent)
                    .ToList();
            }
        }

        public IEnumerable<Detector> GetDetectors()
        {
            using (var storage = _factory.Create())
            {
                storage.Configuration.ProxyCreationEnabled = false;
                storage.Configuration.LazyLoadingEnabled = false;

                var result = storage.HeatMapDetectors.OrderBy(_ => _.Name)
                    .Include(_ => _.Zones)
                    .Include(_ => _.Server.Parent)
                    .Include(_ => _.Region.Parent)
                    .ToList();
                // Snapshots are loaded explicitly, one extra query per detector, after the main
                // list is read.
                result.ForEach(o => storage.Entry(o).Reference(p => p.Snapshot).Load());

                return result;
            }
        }

        /// <summary>
        /// Averages each byte position across matching samples. Example: values [10,20] and [11,25]
        /// give [11,23], since 10.5 and 22.5 round away from zero. No samples give an empty array.
        /// </summary>
        public AverageDetectorSample GetAverageDetectorSample(int sourceId, TimeRange time, WeekDaysFilter filter)
        {
            using (var storage = _factory.Create())
                {
                var samples = storage.HeatMapDetectorSamples.Where(sourceId, time).Where(filter).ToList();
                Trace.Assert(samples.Select(o => o.Value.Length).DefaultIfEmpty(0).Min() ==
                             samples.Select(o => o.Value.Length).DefaultIfEmpty(0).Max(), "All detectors samples should have equal value length.");

                int dimension = samples.Select(o => o.Value.Length).DefaultIfEmpty(0).Max();
                var value = new byte[dimension];
                // Each iteration writes only its own index, so the parallel writes never touch the
                // same element.
                Parallel.For(0, dimension, index =>
                {
                    value[index] = (byte) Math.Round(samples.Average(sample => sample.Value[index]),
                        MidpointRounding.AwayFromZero);
                });

                // The snapshot is looked up by an Id equal to the source id; when none exists
                // Snapshot is null.
                return new AverageDetectorSample
                {
                    Snapshot = storage.HeatMapSnapshots
                        .Where(snapshot => snapshot.Id == sourceId)
                        .Select(snapshot => snapshot.Data).FirstOrDefault(),
                    Value = value
                };
            }
        }

        public IEnumerable<AverageZoneSample> GetZoneSamples(int sourceId, TimeRange time, AveragingStep step, WeekDaysFilter filter)
        {
            using (var storage = _factory.Create())
            {
                var options = AveragingStepOptions.Create(step);
                // Samples are grouped by the step index defined by the averaging options, and the
                // average per group is computed by the query.
                var grouped = storage.HeatMapZoneSamples
                    .Where(sourceId, time)
                    .Where(filter)
                    .GroupBy(options);
                var stepSamples = grouped
                    .Select(stepGroup => new {StepIndex = stepGroup.Key, Value = stepGroup.Average(_ => _.Value)})
                    .OrderBy(_ => _.StepIndex);
                // Materialized first so that MakeTime runs in memory. Averages are rounded away
                // from zero, for example 2.5 becomes 3.
                var result = stepSamples
                    .ToList()
                    .Select(sample => new AverageZoneSample
                    {
                        Value = Math.Round(sample.Value, MidpointRounding.AwayFromZero),
                        Time = options.MakeTime(sample.StepIndex.Value)
                    })
                    .ToList();
                
                return result;
            }
        }
    }
}
