/*
 * Reads analytics data from the Intellect SQL Server database, opening one Entity Framework
 * container per public call with the stored connection string and command timeout. The lookup
 * methods run raw SQL to get object lists, camera-to-firserver links, linked cameras and
 * single-interval time zones. They log any SqlException and return an empty result. Analytics
 * requests go from MakeRequests or GetMaxValue through prepareRequest, which filters the PROTOCOLS
 * event table by protocol and time criteria and then picks one of three bucketing overloads by
 * resampling type. Queue-overflow events are filtered in SQL and then thinned in memory by a
 * minimum spacing.
 */
namespace DRAREREX.Intellect.Analytics.DataSource
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Objects.SqlClient;
    using System.Data.SqlClient;
    using System.Linq;

    using DRAREREX.Intellect.Analytics.Contract;
    using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
    using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
    using DRAREREX.Intellect.Analytics.Contract.Utils;
    using DRAREREX.Intellect.Analytics.Contract.Mock;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.Utility;
    using LinqKit;

    /// <summary>
    /// This class is used to fetch statistical data from Intellect storage.
    /// </summary>
    public class AnalyticsStorage : IAnalyticsStorage
    {
        /// <summary>
        /// Milliseconds per hour, minute and second, used with the SQL datepart names below to
        /// compute each event's milliseconds since midnight in the average bucketing query.
        /// </summary>
        private const int SECOND_TO_MS = 1000;
        private const int MINUTE_TO_MS = 60000;
        private const int HOUR_TO_MS = 3600000;
        private const string SQL_HOUR = "hour";
        private const string SQL_MINUTE = "minute";
        private const string SQL_SECOND = "second";
        private const string SQL_MILLISECOND = "millisecond";

        /// <summary>
        /// Entity Framework metadata resources (conceptual, storage and mapping) for the
        /// EFOccupancy model, merged into the entity connection string.
        /// </summary>
        private const string METADATA =
            "res://*/EFOccupancy.csdl|res://*/EFOccupancy.ssdl|res://*/EFOccupancy.msl";

        private readonly string _connectionString;
        private readonly int _commandTimeout;

        /// <summary>
        /// Converts the plain ADO.NET connection string into an entity connection string once, so
        /// every call can build a container from it directly.
        /// </summary>
        public AnalyticsStorage(string adoConnectionString, int commandTimeout)
        {
            _commandTimeout = commandTimeout;
            _connectionString = ConnectionStringHelper.MakeEntityConnectionString(adoConnectionString, METADATA);
        }

        /// <summary>
        /// Idempotent batch that creates the view only when it is absent, so it can run on every
        /// GetSimpleTimeZones call. The view turns free-text interval times in forms from "H" to
        /// "HH:MM:SS" into time values by zero-padding them to style 108. A time in any other form
        /// becomes NULL. Only zones with exactly one interval row that never appear as main_id in
        /// OBJ_TIME_ZONE_UNION are listed.
        /// </summary>
        private const string V_SimpleIntellectTimezones =
            @"
            IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[V_SimpleIntellectTimezones]'))
EXEC dbo.sp_executesql @statement = N'-- simple intellect time zones
CREATE VIEW [dbo].[V_SimpleIntellectTimezones]
AS
SELECT 
	tz.[guid] as Id, 
	tz.name as Name, 
	--tzi.time1, 
	CASE
		WHEN tzi.time1 LIKE ''[0-9][0-9]:[0-9][0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, tzi.time1, 108)
		WHEN tzi.time1 LIKE ''[0-9]:[0-9][0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time1,1) + '':'' + RIGHT(tzi.time1,5), 108)
		WHEN tzi.time1 LIKE ''[0-9][0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, LEFT(tzi.time1,2) + '':'' + RIGHT(tzi.time1,2) + '':00'', 108)
		WHEN tzi.time1 LIKE ''[0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time1,1) + '':'' + RIGHT(tzi.time1,2) + '':00'', 108)
		WHEN tzi.time1 LIKE ''[0-9]:[0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time1,1) + '':'' + RIGHT(tzi.time1,1) + '':00'', 108)
		WHEN tzi.time1 LIKE ''[0-2][0-9]'' THEN 
			CONVERT(time, LEFT(tzi.time1,2) + '':00:00'', 108)
		WHEN tzi.time1 LIKE ''[0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time1,1) + '':00:00'', 108)
	END as Time1,
	--tzi.time2, 
	CASE
		WHEN tzi.time2 LIKE ''[0-9][0-9]:[0-9][0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, tzi.time2, 108)
		WHEN tzi.time2 LIKE ''[0-9]:[0-9][0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time2,1) + '':'' + RIGHT(tzi.time2,5), 108)
		WHEN tzi.time2 LIKE ''[0-9][0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, LEFT(tzi.time2,2) + '':'' + RIGHT(tzi.time2,2) + '':00'', 108)
		WHEN tzi.time2 LIKE ''[0-9]:[0-9][0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time2,1) + '':'' + RIGHT(tzi.time2,2) + '':00'', 108)
		WHEN tzi.time2 LIKE ''[0-9]:[0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time2,1) + '':'' + RIGHT(tzi.time2,1) + '':00'', 108)
		WHEN tzi.time2 LIKE ''[0-2][0-9]'' THEN 
			CONVERT(time, LEFT(tzi.time2,2) + '':00:00'', 108)
		WHEN tzi.time2 LIKE ''[0-9]'' THEN 
			CONVERT(time, ''0'' + LEFT(tzi.time2,1) + '':00:00'', 108)
	END as Time2
	--convert(time, tzi.time2) as time2
FROM 
	[dbo].[OBJ_TIME_ZONE] as tz
JOIN 
	[dbo].[OBJ_TIME_ZONE_INTERVAL] as tzi on tz.id = tzi.main_id
WHERE 
	tzi.main_id not in (SELECT DISTINCT [main_id] FROM [dbo].[OBJ_TIME_ZONE_UNION])
	and tz.id in (	SELECT 
						main_id 
					FROM 
						(SELECT main_id, count(*) as c FROM [dbo].[OBJ_TIME_ZONE_INTERVAL] group by main_id) as cc
					WHERE cc.c = 1)
'
            ";

        /// <summary>
        /// Builds the bracketed table name by prefixing OBJ_ and doubling any "]", so the type
        /// cannot close the bracket early; for example "CAM" gives "[OBJ_CAM]" and null gives
        /// "[OBJ_]".
        /// </summary>
        private static string objectTable(string sourceType)
        {
            return "[OBJ_" + (sourceType ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Returns id and name of every row in the object table for the given type.
        /// </summary>
        public IEnumerable<ISourceDescriptor> GetSourceDescriptors(string sourceType)
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
            {
                try
                {
                    // ToArray runs the query while the container is still open; a lazy result
                    // would be enumerated after disposal.
                    return container.ExecuteStoreQuery<Detector>(
                        string.Format("select id, name from {0}", objectTable(sourceType))).ToArray();
                }
                catch (SqlException sqle)
                {
                    Log.Error(sqle, "GetSourceDescriptors({0}) - failed.", sourceType);
                    return new Detector[0];
                }
            }
        }

        
        /// <summary>
        /// Lists one row per camera, face capture detector, firserver channel and firserver chain,
        /// found by inner joins, so cameras without a complete chain are left out.
        /// </summary>
        public List<Firserver> GetFiservers()
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
            {
                try
                {
                    return container.ExecuteStoreQuery<Firserver>(
                        @"select cam.id as CameraId, 
                                                           cam.name as Camera, 
                                                           facecapture.name as Detector, 
                                                           firserverChannel.name as Channel, 
                                                           firserver.id as Id,
                                                           firserver.name as Name
                                                    from OBJ_CAM cam
                                                    inner join OBJ_CAM_FACECAPTURE facecapture on facecapture.parent_id = cam.id
                                                    inner join OBJ_FIRSERVER_CHANNEL firserverChannel on firserverChannel.face_capture = facecapture.id
                                                    inner join OBJ_FIRSERVER firserver on firserver.id = firserverChannel.parent_id").ToList();
                }
                catch (SqlException sqle)
                {
                    Log.Error(sqle, "GetFiservers({0}) - failed.");
                    return new List<Firserver>();
                }
            }
        }
        
        /// <summary>
        /// Makes sure the view exists and then reads it, so the first call on a database also
        /// creates the view.
        /// </summary>
        public IEnumerable<ISimpleTimeZone> GetSimpleTimeZones()
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
            {
                try
                {
                    container.ExecuteStoreCommand(V_SimpleIntellectTimezones);

                    return container.ExecuteStoreQuery<SimpleTimeZone>("select * from V_SimpleIntellectTimezones").ToArray();
                }
                catch (SqlException sqle)
                {
                    Log.Error(sqle, "GetSimpleTimeZones() - failed.");
                    return new SimpleTimeZone[0];
                }
            }
        }

        /// <summary>
        /// All requests share one container. ToArray forces every request to run before the using
        /// block disposes it. Exceptions, such as an unknown resampling type, are not caught here.
        /// </summary>
        public IEnumerable<Response> MakeRequests(IEnumerable<Request> requests)
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
            {
                return requests.Select(rq => doRequest(container, rq)).ToArray();
            }
        }
        
        /// <summary>
        /// Flattens the samples of all requests and takes the largest value. DefaultIfEmpty makes
        /// the result 0 when no request yields a sample.
        /// </summary>
        public double GetMaxValue(IEnumerable<Request> requests)
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
            {
                return requests.SelectMany(r => prepareRequest(container, r), (r, s) => s).Select(s => s.Value).DefaultIfEmpty(0).Max();
            }
        }

        /// <summary>
        /// Returns protocol events whose user_param_double reaches limitValue within [from, to],
        /// ordered by time. When threshold is non-zero, events closer than threshold minutes to the
        /// previously kept event are dropped. At most maxResultCount results are returned.
        /// </summary>
        public IEnumerable<Sample> GetQueueLengthLimitOverflowEvents(
            SourceProtocol source, DateTime from, DateTime to, int limitValue, int threshold, int maxResultCount)
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
            {
                IQueryable<PROTOCOL> result = container.PROTOCOLS;

                // Each source field narrows the query only when it is non-empty; an empty field
                // matches any value.
                if (!string.IsNullOrEmpty(source.SourceId))
                {
                    result = result.Where(_ => _.objid == source.SourceId);
                }

                if (!string.IsNullOrEmpty(source.SourceType))
                {
                    result = result.Where(_ => _.objtype == source.SourceType);
                }

                if (!string.IsNullOrEmpty(source.Action))
                {
                    result = result.Where(_ => _.action == source.Action);
                }

                result = result
                    .Where(_ => _.time.HasValue && _.time >= from && _.time <= to)
                    .Where(_ => _.user_param_double >= limitValue)
                    .OrderBy(_ => _.time);

                // Materialized inside the using block so the in-memory thinning below runs after
                // the query has finished.
                var query = result
                    .Select(_ => new Sample
                    {
                        DateTime = _.time ?? DateTime.MinValue,
                        Value = _.user_param_double ?? 0
                    })
                    .ToList();

                // A zero threshold means no spacing, so the first maxResultCount events are
                // returned unthinned.
                if (threshold == 0)
                {
                    return query.Take(maxResultCount);
                }

                // last starts at DateTime.MinValue, so the first event is always kept.
                var last = DateTime.MinValue;
                var timespan = TimeSpan.FromMinutes(threshold);
                var spacedSamples = new List<Sample>();

                query.ForEach(
                    s =>
                    {
                        // For example, with threshold 5 and events at 10:00, 10:03, 10:05 and
                        // 10:09, the kept events are 10:00 and 10:05. An event exactly threshold
                        // minutes after the last kept one is kept.
                        if (last.Add(timespan) > s.DateTime)
                        {
                            return;
                        }

                        last = s.DateTime;
                        spacedSamples.Add(s);
                    });

                return spacedSamples.Take(maxResultCount);
            }
        }
        
        /// <summary>
        /// Folding step for Aggregate. It ANDs the non-empty fields of one SourceProtocol and ORs
        /// that clause into the accumulated predicate. Null entries are skipped. An entry with all
        /// fields empty adds True, which makes the whole predicate match every row.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<PROTOCOL, bool>> aggregateSourceProtocol(
            System.Linq.Expressions.Expression<Func<PROTOCOL, bool>> expression,
            SourceProtocol sourceProtocol)
        {
            if (sourceProtocol != null)
            {
                var sp = PredicateBuilder.True<PROTOCOL>();

                if (!string.IsNullOrEmpty(sourceProtocol.SourceId))
                {
                    sp = sp.And(where => where.objid == sourceProtocol.SourceId);
                }

                if (!string.IsNullOrEmpty(sourceProtocol.SourceType))
                {
                    sp = sp.And(where => where.objtype == sourceProtocol.SourceType);
                }

                if (!string.IsNullOrEmpty(sourceProtocol.Action))
                {
                    sp = sp.And(where => where.action == sourceProtocol.Action);
                }

                expression = expression.Or(sp);
            }

            return expression;
        }

        /// <summary>
        /// Without a criterion or protocol list, no filter is added. An empty list leaves the
        /// initial False predicate, so no rows match.
        /// </summary>
        private IQueryable<PROTOCOL> aggregateProtocolFilter(IQueryable<PROTOCOL> protocols, ProtocolCriterion protocolCriterion)
        {
            if (protocolCriterion != null && protocolCriterion.Protocols != null)
            {
                // Starting from False makes the fold a pure disjunction of the per-source clauses.
                System.Linq.Expressions.Expression<Func<PROTOCOL, bool>> expression = PredicateBuilder.False<PROTOCOL>();
                expression = protocolCriterion.Protocols.Aggregate(expression, aggregateSourceProtocol);
                protocols = protocols.Where(expression);
            }

            return protocols;
        }

        /// <summary>
        /// Applies every criterion of type T on the request in turn. Each one adds its own Where,
        /// so several criteria combine with AND.
        /// </summary>
        private IQueryable<PROTOCOL> setCriteria<T>(IQueryable<PROTOCOL> protocols, Request request, Func<IQueryable<PROTOCOL>, T, IQueryable<PROTOCOL>> aggregator)
            where T : Criterion
        {
            var criteria = request.GetCriteria<T>();
            if (criteria != null)
            {
                protocols = criteria.Aggregate(protocols, aggregator);
            }

            return protocols;
        }

        /// <summary>
        /// Returns the millisecond before the last daily zero point at or before time. Assuming
        /// GetStartOfDay gives midnight, with a 06:00 zero point, day-2 03:00 shifts to day-1
        /// 21:00, then to day-1 00:00, and gives day-1 05:59:59.999. Day-2 08:00 gives day-2
        /// 05:59:59.999.
        /// </summary>
        private static DateTime getPrevZeroPoint(DateTime time, TimeSpan zeroPointMinutes)
        {
            var timeBeforeZeroPoint = time.Add(-zeroPointMinutes);
            return timeBeforeZeroPoint.GetStartOfDay().Add(zeroPointMinutes).AddMilliseconds(-1);
        }

        /// <summary>
        /// The same boundary one day later, which is the next reset after time.
        /// </summary>
        private static DateTime getNextZeroPoint(DateTime time, TimeSpan zeroPointMinutes)
        {
            return getPrevZeroPoint(time, zeroPointMinutes).AddDays(1);
        }

        /// <summary>
        /// Builds the sample query for one request. The protocol criteria are applied, then an
        /// inclusive time window, and then the work passes to the overload that matches the
        /// resampling type. The first type check that matches wins.
        /// </summary>
        private IQueryable<Sample> prepareRequest(EFOccupancyContainer container, Request request)
        {
            IQueryable<PROTOCOL> protocols = container.PROTOCOLS;

            protocols = setCriteria<ProtocolCriterion>(protocols, request, aggregateProtocolFilter);
            var downsampling = request.Resampling as DailyInOutCountingAndAverageDownsampling;
            // The TimeRange is copied so that widening From below does not change the criterion
            // held by the request.
            var historyRange = request.GetCriterion<TimeRange>() != null ? new TimeRange(request.GetCriterion<TimeRange>()) : null;
            // For daily in/out counting, the window starts at the previous zero point. That way
            // the events since the last counter reset are read and the occupancy at the requested
            // From is correct.
            if (downsampling != null && historyRange != null)
            {
                var zeroPointMinutes = TimeSpan.FromMinutes(downsampling.ZeroPointMinute);
                historyRange.From = getPrevZeroPoint(historyRange.From, zeroPointMinutes);
            }

            if (historyRange != null)
            {
                protocols = protocols.Where(_ => _.time >= historyRange.From && _.time <= historyRange.To);
            }

            // The time-ordered query goes to the bucketing overloads, which walk events in
            // sequence. They receive the request's own, unwidened range as the output boundary.
            if (request.Resampling is DailyInOutCountingAndAverageDownsampling)
            {
                return prepareRequest(
                    protocols.OrderBy(p => p.time),
                    request.GetCriterion<TimeRange>(),
                    request.Resampling as DailyInOutCountingAndAverageDownsampling);
            }

            if (request.Resampling is ActionCountingAndAverageDownsampling)
            {
                return prepareRequest(
                    protocols.OrderBy(p => p.time),
                    request.GetCriterion<TimeRange>(),
                    request.Resampling as ActionCountingAndAverageDownsampling);
            }

            if (request.Resampling is AverageDownsampling)
            {
                return prepareRequest(
                    protocols,
                    request.Resampling as AverageDownsampling);
            }

            // Also reached when Resampling is null, because no type check matches null.
            throw new ArgumentException("invalid type of request.Resampling");
        }


        /// <summary>
        /// Groups events into interval buckets inside SQL and averages user_param_double per
        /// bucket, with null read as 0. Buckets are ordered by start time. The query is deferred
        /// and runs when the caller enumerates it.
        /// </summary>
        private IQueryable<Sample> prepareRequest(IQueryable<PROTOCOL> protocols, AverageDownsampling algorithm)
        {
            if (algorithm.Interval == TimeSpan.MinValue)
            {
                throw new ArgumentOutOfRangeException("Interval");
            }

            // The bucket start is the event time minus its milliseconds since midnight modulo the
            // interval. With a 15-minute interval (900000 ms), 10:07:30.250 is 36450250 ms, the
            // remainder is 450250, and the bucket start is 10:00:00. Buckets restart at every
            // midnight.
            var result = protocols
                .Select(protocol => new
                    {
                        Param = (double)(protocol.user_param_double != null ? protocol.user_param_double : 0),
                        Timestamp = (DateTime?)SqlFunctions.DateAdd(SQL_MILLISECOND,
                              -(((SqlFunctions.DatePart(SQL_HOUR, protocol.time) * HOUR_TO_MS) +
                              (SqlFunctions.DatePart(SQL_MINUTE, protocol.time) * MINUTE_TO_MS) +
                              (SqlFunctions.DatePart(SQL_SECOND, protocol.time) * SECOND_TO_MS) +
                                SqlFunctions.DatePart(SQL_MILLISECOND, protocol.time)) %
                                    (int)(algorithm.Interval.TotalMilliseconds)), protocol.time)
                    })
                .GroupBy(r => r.Timestamp)
                .OrderBy(gr => gr.Key)
                .Select(gr => new Sample
                {
                    Value = gr.Average(avg => avg.Param),
                    DateTime = gr.Key ?? DateTime.MinValue
                });

            return result;
        }

        /// <summary>
        /// Returns the time-weighted average of a running IN/OUT count per interval. The count
        /// resets to zero at each daily zero point. Events must arrive ordered by time. Each sample
        /// is stamped at the last millisecond of its interval.
        /// </summary>
        private IQueryable<Sample> prepareRequest(IQueryable<PROTOCOL> protocols, TimeRange range, DailyInOutCountingAndAverageDownsampling algorithm)
        {
            var zeroPointMinutes = TimeSpan.FromMinutes(algorithm.ZeroPointMinute);

            var result = new List<Sample>();

            if (!protocols.Any())
            {
                return result.AsQueryable();
            }

            // dailyCounter is the current count of IN minus OUT, and intervalScore accumulates
            // count times elapsed milliseconds within the current interval.
            var dailyCounter = 0;

            var intervalScore = 0.0;

            var first = protocols.First().time;
            var from = first.Value;

            if (range != null)
            {
                from = range.From;
            }

            // First reset after the earliest event; with a 06:00 zero point and a first event at
            // 03:00 this is 05:59:59.999 the same day.
            var zeroPoint = getNextZeroPoint(first.Value, zeroPointMinutes);
            // Interval boundary at or before the first event, aligned from midnight, minus 1 ms;
            // for a 60-minute interval and a first event at 03:20 this is 02:59:59.999.
            var prevPoint = first.Value.GetStartOfDay() +
                TimeSpan.FromMinutes(Math.Floor((first.Value - first.Value.GetStartOfDay()).TotalMinutes / algorithm.Interval.TotalMinutes) * algorithm.Interval.TotalMinutes);
            prevPoint = prevPoint.AddMilliseconds(-1);
            // End of the interval that contains from, for example 08:59:59.999 for from 08:10 and
            // a 60-minute interval. This is the timestamp of the first sample.
            var intervalEnd = from.GetStartOfDay() +
                              TimeSpan.FromMinutes(Math.Floor((from - from.GetStartOfDay()).TotalMinutes / algorithm.Interval.TotalMinutes) * algorithm.Interval.TotalMinutes) + algorithm.Interval;

            intervalEnd = intervalEnd.AddMilliseconds(-1);
            // Integrates the count from prevPoint to pointTime, counting only time at or after
            // from. When a zero point is crossed, the part after it is taken back and the count is
            // cleared. With save set, it emits the average for the interval ending at intervalEnd.
            // For example, a count of 2 for 30 minutes and then 4 for 30 minutes scores 10.8e6,
            // which divided by 3.6e6 ms gives 3.
            Action<DateTime, bool> integrateAndProcessZeroPoint = (pointTime, save) =>
                {
                    if (pointTime >= from)
                    {
                        if (prevPoint < from)
                        {
                            prevPoint = from;
                        }

                        intervalScore += dailyCounter * (pointTime - prevPoint).TotalMilliseconds;
                    }

                    if (pointTime >= zeroPoint)
                    {
                        if (pointTime >= from)
                        {
                            // The count was in effect only up to the reset, so time past zeroPoint
                            // must not add to the score.
                            intervalScore -= dailyCounter * (pointTime - zeroPoint).TotalMilliseconds;
                        }

                        dailyCounter = 0;

                        zeroPoint = getNextZeroPoint(pointTime, zeroPointMinutes);
                    }

                    if (save)
                    {
                        result.Add(new Sample
                            {
                                Value = intervalScore / algorithm.Interval.TotalMilliseconds,
                                DateTime = intervalEnd
                            });
                        intervalScore = 0;
                    }

                    prevPoint = pointTime;
                };
            var negativeCounters = 0;

            // Closes every interval that ends at or before the event, so stretches with no events
            // still produce samples carrying the unchanged count.
            Action<PROTOCOL> processPoint = p =>
                {
                    while (intervalEnd <= p.time)
                    {
                        integrateAndProcessZeroPoint(intervalEnd, true);
                        intervalEnd += algorithm.Interval;
                    }
                };

            // Events before from, which come from the widened window, only move the counter and
            // the resets. No interval has ended yet, and integration skips them.
            foreach (var p in protocols)
            {
                processPoint(p);
                integrateAndProcessZeroPoint(p.time.Value, false);

                switch (p.action)
                {
                    case "IN":
                        dailyCounter++;
                        break;
                    // An OUT that would take the count below zero is clamped to zero and counted
                    // for the warning below.
                    case "OUT":
                        dailyCounter--;

                        if (dailyCounter < 0)
                        {
                            dailyCounter = 0;
                            negativeCounters++;
                        }

                        break;
                }
            }

            // The last event closes the intervals up to range.To, or without a range exactly the
            // current interval. A partial interval at the end is not emitted.
            var last = range != null ? range.To : intervalEnd;
            processPoint(new PROTOCOL { time = last });

            if (negativeCounters > 0)
            {
                Log.Warn("AnalyticStorage: Negative value of people counter detected {0} times", negativeCounters);
            }

            return result.AsQueryable();
        }

        /// <summary>
        /// Counts events per interval, aligned from midnight. Each count is stamped at the last
        /// millisecond of its interval. Buckets with no events give 0, and a partial final sample
        /// is emitted at range.To.
        /// </summary>
        private IQueryable<Sample> prepareRequest(IQueryable<PROTOCOL> protocols, TimeRange range, ActionCountingAndAverageDownsampling algorithm)
        {
            var result = new List<Sample>();

            if (!protocols.Any())
            {
                return result.AsQueryable();
            }

            var counter = 0;

            var from = range != null
                ? range.From
                : protocols.First().time.Value;

            // True when from lies exactly on an interval boundary. Ceiling would then not advance
            // it, so one interval is added.
            var isAlignmentToZeroPointRequired =
                (from - from.GetStartOfDay()).TotalMinutes % algorithm.Interval.TotalMinutes == 0;

            // End of the interval containing from; for 15-minute intervals, from 10:07 and from
            // 10:00 both give 10:14:59.999.
            var point = (from.GetStartOfDay() + TimeSpan.FromMinutes(
                    Math.Ceiling(
                    (from - from.GetStartOfDay()).TotalMinutes / algorithm.Interval.TotalMinutes) *
                    algorithm.Interval.TotalMinutes) +
                    TimeSpan.FromMinutes(isAlignmentToZeroPointRequired ? algorithm.Interval.TotalMinutes : 0))
                .AddMilliseconds(-1);

            var to = range != null ? range.To : point;

            // Relies on time order: events before from are skipped, and the first event after to
            // ends the scan.
            foreach (var p in protocols)
            {
                if (p.time < from)
                {
                    continue;
                }

                if (p.time > to)
                {
                    break;
                }

                // An event at or past the current bucket end first flushes that bucket and any
                // empty ones before it.
                while (p.time >= point)
                {
                    result.Add(new Sample
                    {
                        Value = counter,
                        DateTime = point
                    });
                    counter = 0;
                    point += algorithm.Interval;
                }

                counter++;
            }

            // Flushes the pending count and then zero-count buckets whose end is not later than
            // to.
            while (point <= to)
            {
                result.Add(new Sample
                {
                    Value = counter,
                    DateTime = point
                });
                counter = 0;
                point += algorithm.Interval;
            }

            // When to falls inside the next interval, the events after the last full bucket are
            // reported at to. For example, with to 10:20 and point 10:29:59.999, the count since
            // 10:14:59.999 is stamped 10:20.
            if (to < point && to > point - algorithm.Interval)
            {
                result.Add(new Sample
                {
                    Value = counter,
                    DateTime = to
                });
            }

            return result.AsQueryable();
        }

        /// <summary>
        /// ToArray runs the sample query while the shared container is still open and pairs the
        /// results with their request.
        /// </summary>
        private Response doRequest(EFOccupancyContainer container, Request request)
        {
            return new Response
                {
                    Request = request,
                    Data = prepareRequest(container, request).ToArray()
                };
        }
		
		/// <summary>
		/// Returns the distinct parent_id values of the object with the given id in the table for
		/// sourceType, as cameras. Each camera's Ip is then filled in one by one through the helper
		/// call.
		/// </summary>
		public IEnumerable<IntellectCamera> GetLinkedCameras(string sourceId, string sourceType)
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
            {
                IEnumerable<IntellectCamera> cameras;
                try
                {
                    // sourceId is passed as a SQL parameter, with null sent as DBNull. Only the
                    // table name is put into the text, through objectTable.
                    cameras = container.ExecuteStoreQuery<IntellectCamera>(String.Format(@"
                    SELECT dbo.{0}.parent_id as Id, '' as Ip
                    FROM dbo.{0}
                    WHERE dbo.{0}.id = @sourceId
                    GROUP BY dbo.{0}.parent_id", objectTable(sourceType)),
                        new SqlParameter("sourceId", (object)sourceId ?? DBNull.Value)).ToList();
                    foreach (var cam in cameras)
                    {
                        cam.Ip = DRAREREX.Reporting.Plugin.Helpers.IntellectCamera.GetIntellectCameraIpAddress2(cam.Id, "");
                    }

                    return cameras.ToList();
                }
                catch (SqlException sqle)
                {
                    Log.Error(sqle, "GetSourceDescriptors({0}) - failed.", sourceType);
                    return new IntellectCamera[0];
                }
            }
        }
    }
}
