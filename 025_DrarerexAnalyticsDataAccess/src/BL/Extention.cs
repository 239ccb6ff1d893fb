using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Drarerex.Analytics.DataContract;
using Drarerex.Analytics.DataAccess.Model;
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using HeatMapModel = Drarerex.Analytics.DataAccess.Model.HeatMap;

namespace Drarerex.Analytics.DataAccess.BL
{
    using DataContract.HeatMap;
    using Drarerex.Analytics.DataAccess.Contract;

    static class Extention
    {

        /// <summary>
        /// Isolate entities from entity context
        /// </summary>
        /// <param name="context">DbContext that contains entity</param>
        /// <param name="entity">Entity instance that need to be isolatesd</param>
        public static void Detach(this DbContext context, object entity)
        {
            ((IObjectContextAdapter)context).ObjectContext.Detach(entity);
        }

        /// <summary>
        /// Detach entiity detector and all associated entities from it
        /// </summary>
        /// <param name="context">ObjectContent that contains Detector</param>
        /// <param name="detector">Detector that need to be detached from DbContext</param>
        public static void DetachDetector(this DbContext context, HeatMapModel.Detector detector)
        {
            // Zones, snapshot, region, parent region and server are detached before the detector
            // itself, so no loaded related entity stays tracked by the context.
            if (detector.Zones != null)
                detector.Zones.ToList().ForEach(o => Detach(context, o));
            if (detector.Snapshot != null)
                Detach(context, detector.Snapshot);
            if (detector.Region != null)
            {
                // Only one level of region parent is detached; ancestors above it stay attached.
                if (detector.Region.Parent != null)
                {
                    Detach(context, detector.Region.Parent);
                }
                Detach(context, detector.Region);
            }
            if (detector.Server != null)
                Detach(context, detector.Server);
            Detach(context, detector);
        }

        /// <summary>
        /// Edit zone if it exists, otherwise create new Zone
        /// </summary>
        /// <param name="set">Collection that contains Zone entity</param>
        /// <param name="src">Zone data contract</param>
        /// <param name="time">Modified date</param>
        public static void AddOrUpdate(this ICollection<Drarerex.Analytics.DataAccess.Model.HeatMap.Zone> set, Drarerex.Analytics.DataContract.HeatMap.Zone src, DateTimeOffset time)
        {
            // SingleOrDefault throws if the collection holds two zones with the same Uid.
            var entity = set.SingleOrDefault(o => o.Uid == src.Uid);

            // A new zone is added to the collection and filled in by the steps below.
            if (entity == null)
            {
                entity = new Model.HeatMap.Zone { Uid = src.Uid };
                set.Add(entity);
            }
            else if (entity.ModifiedDate > time)
                // postgres keeps date and time
                return;

            // Deleted is copied both ways here, so an incoming record can restore a zone.
            // Directories and detectors only ever set the flag.
            entity.IsDeleted = src.Deleted;
            entity.ModifiedDate = time.UtcDateTime;

            // An empty name or a null polygon leaves the stored value as it is.
            if (!string.IsNullOrEmpty(src.Name))
                entity.Name = src.Name;
            if (src.Polygon != null)
                entity.PolygonPoints = src.Polygon;
        }

        /// <summary>
        /// Edit directory if it exists, otherwise create new directory
        /// </summary>
        /// <param name="set">DbSet that contains Directory entity</param>
        /// <param name="parent">Parent directory that is owner of Directory entity</param>
        /// <param name="src">Directory data contract</param>
        /// <param name="time">Modified date</param>
        public static void AddOrUpdate(this DbSet<Model.Directory> set, DataContract.Directory parent, DataContract.Directory src, DateTimeOffset time)
        {
            // A null directory contract is ignored, so callers can pass optional server or region
            // records.
            if (src == null) return;

            var dir = set.SingleOrDefault(o => o.Uid == src.Uid);

            // A stored ModifiedDate later than the incoming time means the record is stale and is
            // skipped. Equal times are still applied.
            if (dir == null)
                dir = set.Add(new Model.Directory { Uid = src.Uid });
            else if(dir.ModifiedDate > time.UtcDateTime)
                return;

            if (!string.IsNullOrEmpty(src.Name))
                dir.Name = src.Name;
            if (src.Deleted)
                dir.IsDeleted = src.Deleted;
            // A null parent keeps the current Parent_Uid and never clears it.
            if (parent != null)
                dir.Parent_Uid = parent.Uid;

            dir.ModifiedDate = time.UtcDateTime;
        }

        /// <summary>
        /// Remove the latest snapshot and create new one
        /// </summary>
        /// <param name="set">DbSet that contains Snapshot entity</param>
        /// <param name="src">Snapshot data itself</param>
        /// <param name="detector">Owner Detector entity</param>
        public static void AddOrUpdate(this DbSet<HeatMapModel.Snapshot> set, byte[] src, HeatMapModel.Detector detector)
        {
            // all saved snapshots will not be removed
            if (src == null)
                return;

            // remove latest snashop
            var del = detector.Id == 0 ? null : set.FirstOrDefault(_ => _.Id == detector.Id);
            // The old snapshot is looked up by the detector's Id, so the snapshot key follows the
            // detector key. Id 0 means the detector is not saved yet and has nothing to remove.
            if (del != null)
                set.Remove(del);

            // The new snapshot is linked to the detector before it is added, so both are saved
            // together.
            detector.Snapshot = new HeatMapModel.Snapshot { Data = src };
            set.Add(detector.Snapshot);
        }

        /// <summary>
        /// Add new Detector entitty or edit existing
        /// </summary>
        /// <param name="set">DbSet with Detectors</param>
        /// <param name="server">Detector server</param>
        /// <param name="region">Detector region</param>
        /// <param name="src">Serialized detector entity</param>
        /// <param name="time">New modification datetime</param>
        /// <returns></returns>
        public static HeatMapModel.Detector AddOrUpdate(
            this DbSet<HeatMapModel.Detector> set,
            DataContract.Directory server,
            DataContract.Directory region,
            DataContract.HeatMap.Detector src,
            DateTimeOffset time)
        {
            if (src == null)
                return null;

            // Zones are loaded eagerly so that the zone AddOrUpdate can match existing zones in
            // memory.
            var dtr = set.Include(_ => _.Zones).FirstOrDefault(_ => _.Uid == src.Uid);

            if (dtr == null)
            {
                // A new detector starts with an empty Zones list, so the zone updates never see
                // null.
                dtr = set.Add(new HeatMapModel.Detector
                {
                    Uid = src.Uid,
                    Zones = new List<HeatMapModel.Zone>()
                });
            }
            else if (dtr.ModifiedDate > time)
                // postgres keeps date and time
                return dtr;

            if (!string.IsNullOrEmpty(src.Name))
                dtr.Name = src.Name;
            // A region or server that IsEmpty clears the link. A null argument leaves it
            // unchanged.
            if (region != null) dtr.Region_Uid = region.IsEmpty() ? null : (Guid?) region.Uid;
            if (server != null) dtr.Server_Uid = server.IsEmpty() ? null : (Guid?) server.Uid;
            if (src.Deleted)
                dtr.IsDeleted = src.Deleted;

            dtr.ModifiedDate = time.UtcDateTime;

            // A stale record still returns the stored detector, so callers can go on with zones
            // and snapshot.
            return dtr;
        }

        /// <summary>
        /// Select samples only for indicate sourceId and TimeRange
        /// </summary>
        /// <typeparam name="T">Type certain Sample descendant</typeparam>
        /// <param name="samples">Source of Samples</param>
        /// <param name="sourceId">Source id of Samples</param>
        /// <param name="time">Time range need to be fetched</param>
        /// <returns>Samples fetched</returns>
        public static IQueryable<T> Where<T> (this IQueryable<T> samples, int sourceId, TimeRange time)
            where T : Sample
        {
            // Both ends of the time range are inclusive.
            return samples.Where(sample => sample.Source_Id == sourceId && sample.Time >= time.From && sample.Time <= time.To);
        }

        public static IQueryable<T> Where<T>(this IQueryable<T> samples, WeekDaysFilter filter)
            where T : Sample
        {
            switch (filter)
            {
                case WeekDaysFilter.Workdays:
                    // DiffDays from FirstMonday mod 7 gives 0 for Monday through 6 for Sunday, so
                    // 0..4 are workdays. Example: a sample 9 days after FirstMonday gives 9 % 7 =
                    // 2, a Wednesday. This holds only for samples on or after FirstMonday.
                    return samples.
                        Where(_ => (EntityFunctions.DiffDays(AveragingStepOptions.FirstMonday, _.Time) % 7) <= 4);
                case WeekDaysFilter.Weekend:
                    // Remainders 5 and 6 are Saturday and Sunday.
                    return samples.
                        Where(_ => (EntityFunctions.DiffDays(AveragingStepOptions.FirstMonday, _.Time) % 7) > 4);
            }

            // Any other filter value returns the query unfiltered.
            return samples;
        }


        /// <summary>
        /// Each case builds its own lambda because EntityFunctions methods must appear directly in
        /// the expression to be translated to SQL.
        /// </summary>
        public static IQueryable<IGrouping<int?, ZoneSample>> GroupBy(this IQueryable<ZoneSample> samples, AveragingStepOptions options)
        {
            switch (options.DiffFunction)
            {
                case DiffFunction.UseDiffMinutes:
                    // The step key is whole minutes since AlignmentDate, integer-divided by
                    // AveregeDivisor. Example: with a divisor of 15, minutes 0..14 fall in step 0
                    // and 15..29 in step 1. A zero divisor fails when the query runs.
                    return samples
                        .Select(sample => new { sample, stepKey = EntityFunctions.DiffMinutes((DateTime?)options.AlignmentDate, (DateTime?)sample.Time) / options.AveregeDivisor })
                        .GroupBy(h => h.stepKey, h => h.sample)
                        .Select(gsample => gsample);
                case DiffFunction.UseDiffHours:
                    return samples
                        .Select(sample => new { sample, stepKey = EntityFunctions.DiffHours((DateTime?)options.AlignmentDate, (DateTime?)sample.Time) / options.AveregeDivisor })
                        .GroupBy(h => h.stepKey, h => h.sample)
                        .Select(gsample => gsample);
                case DiffFunction.UseDiffDays:
                    return samples
                       .Select(sample => new { sample, stepKey = EntityFunctions.DiffDays((DateTime?)options.AlignmentDate, (DateTime?)sample.Time) / options.AveregeDivisor })
                       .GroupBy(h => h.stepKey, h => h.sample)
                       .Select(gsample => gsample);
                case DiffFunction.UseDiffMonth:
                    return samples
                        .Select(sample => new { sample, stepKey = EntityFunctions.DiffMonths((DateTime?)options.AlignmentDate, (DateTime?)sample.Time) / options.AveregeDivisor })
                        .GroupBy(h => h.stepKey, h => h.sample)
                        .Select(gsample => gsample);
                case DiffFunction.UseDiffYears:
                    return samples
                        .Select(sample => new { sample, stepKey = EntityFunctions.DiffYears((DateTime?)options.AlignmentDate, (DateTime?)sample.Time) / options.AveregeDivisor })
                        .GroupBy(h => h.stepKey, h => h.sample)
                        .Select(gsample => gsample);

                default:
                    // Unknown DiffFunction values are rejected here rather than left to return an
                    // ungrouped query.
                    throw new ArgumentException(string.Format("{0} not supported.", options.DiffFunction.ToString()));
            }
        }

        public static int GetSourceId<T>(this DbSet<T> set, Guid uid)
            where T : Source
        {
            // Returns 0 when no source has this Uid.
            return set.Where(source => source.Uid == uid).Select(source => source.Id).FirstOrDefault();
        }

    }
}
