/*
 * Serves analytics requests over face-capture "person not found" protocol records, read through a
 * SQL view that GetSourceDescriptors creates if it is absent. MakeRequests and GetMaxValue each
 * open one entity container per call, and every request goes through the container-taking
 * prepareRequest. That method narrows the view by protocol criteria and time range, then picks one
 * of four prepareRequest overloads by the resampling type. Those overloads produce Sample
 * sequences: one total count, SQL-side bucket averages, a time-weighted in/out occupancy or
 * per-interval event counts. The container is disposed when each public call returns, so each call
 * materializes its results before then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.Analytics.Contract.Utils;
using RequestCriteria = DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
using RequestResampling = DRAREREX.Intellect.Analytics.Contract.RequestResampling;
using LinqKit;

using DRAREREX.Reporting.Utility;
using DRAREREX.Logging;
using DRAREREX.Intellect.Analytics.Contract.Mock;
using System.Collections.Concurrent;
using System.Data.Objects.SqlClient;


namespace DRAREREX.Intellect.Analytics.DataSource
{
    public class AnalyticsStorage_CAM_FACECAPTURE_PERSON_NOT_FOUND : IAnalyticsStorage
    {
        /// <summary>
        /// Unit factors for the time-of-day arithmetic that SqlFunctions turns into SQL in the
        /// AverageDownsampling overload.
        /// </summary>
        private const int SECOND_TO_MS = 1000;
        private const int MINUTE_TO_MS = 60000;
        private const int HOUR_TO_MS = 3600000;

        /// <summary>
        /// DATEPART/DATEADD part names passed to SqlFunctions in the AverageDownsampling overload.
        /// </summary>
        private const string SQL_HOUR = "hour";
        private const string SQL_MINUTE = "minute";
        private const string SQL_SECOND = "second";
        private const string SQL_MILLISECOND = "millisecond";

        /// <summary>
        /// Entity model metadata resources, combined with the ADO connection string in the
        /// constructor.
        /// </summary>
        const string METADATA =
            "res://*/EFOccupancy.csdl|res://*/EFOccupancy.ssdl|res://*/EFOccupancy.msl";

        /// <summary>
        /// The IF NOT EXISTS guard lets this DDL run on every descriptor call without failing once
        /// the view exists. The view relabels FIRSERVER rows as CAM_FACECAPTURE and exposes param0
        /// as objid, so SourceType/SourceId filters match camera ids. Rows with a blank param0 are
        /// excluded. Doubled quotes escape the single quotes inside the N'...' literal.
        /// </summary>
        private const string V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND = @"
            IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND]'))
EXEC dbo.sp_executesql @statement = N'-- view for  PROTOCOL where obj = CAM_FACECAPTURE and PERSON_NOT_FOUND
CREATE VIEW [dbo].[V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND]
AS
SELECT COALESCE( CAST((NULL) as nvarchar(max)), N''CAM_FACECAPTURE'') as [objtype]
      , [param0] as [objid]
      ,[action]
      ,[region_id]
      ,[param0]
      ,[param1]
      ,[param2]
      ,[param3]
      ,[user_param_double]
      ,[date]
      ,[time]
      ,[time2]
      ,[owner]
      ,[pk]
 FROM [dbo].[PROTOCOL]
 where [objtype] = N''FIRSERVER'' and [action] = N''PERSON_NOT_FOUND'' and LTRIM(RTRIM([param0])) <> ''''
'
            ";

        /// <summary>
        /// Entity connection string, not the raw ADO string passed to the constructor.
        /// </summary>
        private readonly string _connectionString;
        private readonly int _commandTimeout;

        public AnalyticsStorage_CAM_FACECAPTURE_PERSON_NOT_FOUND(string adoConnectionString, int commandTimeout)
        {
            _commandTimeout = commandTimeout;
            _connectionString = ConnectionStringHelper.MakeEntityConnectionString(adoConnectionString, METADATA);
        }

        /// <summary>
        /// Creates the view if needed, then reads id/name pairs from OBJ_CAM_FACECAPTURE;
        /// sourceType only appears in the log message. A SqlException is logged and yields an empty
        /// array, while other exceptions propagate.
        /// </summary>
        public IEnumerable<ISourceDescriptor> GetSourceDescriptors(string sourceType)
        {
            var container =   new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout };
            IEnumerable<Detector> descriptors;
            try
            {
                container.ExecuteStoreCommand(V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND);
                descriptors = container.ExecuteStoreQuery<Detector>("select id, name from OBJ_CAM_FACECAPTURE");
               
                // ToArray runs the query before the finally block disposes the container.
                return descriptors.ToArray();
            }
            catch (SqlException ex)
            {
                Log.Error(ex, "GetSourceDescriptors({0}) - failed.", sourceType);
                return new Detector[0];
            }
            finally
            {
                if (container != null)
                {
                    container.Dispose();
                }
            }
        }

        /// <summary>
        /// Same pattern as GetSourceDescriptors, but without the view DDL: a SqlException gives an
        /// empty array.
        /// </summary>
        public IEnumerable<ISimpleTimeZone> GetSimpleTimeZones()
        {
            var container =   new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout };

            IEnumerable<SimpleTimeZone> timeZones;
            try
            {
                timeZones = container.ExecuteStoreQuery<SimpleTimeZone>("select * from V_SimpleIntellectTimezones");
                return timeZones.ToArray();
            }
            catch (SqlException ex)
            {
                Log.Error(ex, "GetSimpleTimeZones() - failed.");
                return new SimpleTimeZone[0];
            }
            finally
            {
                if (container != null)
                {
                    container.Dispose();
                }
            }
        }


        /// <summary>
        /// All requests share one container, and ToArray runs every request inside the using block,
        /// before disposal.
        /// </summary>
        public IEnumerable<Response> MakeRequests(IEnumerable<Request> requests)
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
                return requests.Select(rq => doRequest(container, rq)).ToArray();
        }

        /// <summary>
        /// Flattens the samples of all requests. DefaultIfEmpty(0) makes an empty request list, or
        /// requests with no samples, return 0 instead of Max throwing.
        /// </summary>
        public double GetMaxValue( IEnumerable<Request> requests)
        {
            using (var container = new EFOccupancyContainer(_connectionString) { CommandTimeout = _commandTimeout })
                return requests.SelectMany(r => prepareRequest(container, r), (r, s) => s).Select(s => s.Value).DefaultIfEmpty(0).Max();
        }        

        /// <summary>
        /// Aggregate step: ANDs the non-empty fields of one SourceProtocol and ORs that group into
        /// the accumulator. A null entry leaves the accumulator unchanged. An entry with all three
        /// fields empty adds True, so the whole predicate then matches every row.
        /// </summary>
        private Expression<Func<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND, bool>> aggregateSourceProtocol(Expression<Func<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND, bool>> expression, RequestCriteria.SourceProtocol sourceProtocol)
        {
            if (sourceProtocol != null)
            {
                var expr = PredicateBuilder.True<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND>();
                if (!string.IsNullOrEmpty(sourceProtocol.SourceId))
                {
                    expr = expr.And(where => where.objid == sourceProtocol.SourceId);
                }

                if (!string.IsNullOrEmpty(sourceProtocol.SourceType)) {
                    expr = expr.And(where => where.objtype == sourceProtocol.SourceType);
                }

                if (!string.IsNullOrEmpty(sourceProtocol.Action))
                {
                    expr = expr.And(where => where.action == sourceProtocol.Action);
                }

                expression = expression.Or(expr);
            }

            return expression;
        }

        private IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> aggregateProtocolFilter(IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> protocols, RequestCriteria.ProtocolCriterion protocolCriterion)
        {
            if (protocolCriterion != null && protocolCriterion.Protocols != null)
            {
                // OR accumulation starts at False. An empty Protocols list therefore matches no
                // rows, while a null list or criterion applies no filter at all.
                Expression<Func<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND, bool>> protocolsPredicate = PredicateBuilder.False<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND>();
                protocolsPredicate = protocolCriterion.Protocols.Aggregate(protocolsPredicate, aggregateSourceProtocol);
                protocols = protocols.Where(protocolsPredicate);
            }           

            return protocols;
        }

        /// <summary>
        /// Folds every criterion of type T into the query through the aggregator. With no such
        /// criteria, the query is returned unchanged.
        /// </summary>
        private IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> setCriteria<T>(IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> protocols, Request request, Func<IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND>, T, IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND>> aggregator) where T : Criterion
        {
            var criteria = request.GetCriteria<T>();
            if (criteria != null)
            {
                protocols = criteria.Aggregate(protocols, aggregator);
            }

            return protocols;
        }

        /// <summary>
        /// Gives one millisecond before the most recent zero point at or before time. If
        /// GetStartOfDay yields the day's midnight, a 06:00 zero point and time 07:00 give
        /// 05:59:59.999 that day, and time 03:00 gives 05:59:59.999 the previous day.
        /// </summary>
        private static DateTime getPrevZeroPoint(DateTime time, TimeSpan zeroPointMinutes)
        {
            DateTime startOfDay = time.Add(-zeroPointMinutes).GetStartOfDay();
            return startOfDay.Add(zeroPointMinutes).AddMilliseconds(-1);
        }

        /// <summary>
        /// One day after the previous zero point, so 07:00 with a 06:00 zero point gives
        /// 05:59:59.999 the next day.
        /// </summary>
        private static DateTime getNextZeroPoint(DateTime time, TimeSpan zeroPointMinutes)
        {
            return getPrevZeroPoint(time, zeroPointMinutes).AddDays(1);
        }

        private IQueryable<Sample> prepareRequest(EFOccupancyContainer container, Request request)
        {
            IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> protocols = container.V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND;
           
            protocols = setCriteria<RequestCriteria.ProtocolCriterion>(protocols, request, aggregateProtocolFilter);
            var counting = request.Resampling as RequestResampling.DailyInOutCountingAndAverageDownsampling;
            // historyRange is a separate TimeRange used only for the SQL filter. The overloads
            // below receive the request's own criterion, so pulling From back affects which rows
            // are read, not where integration starts.
            RequestCriteria.TimeRange historyRange = request.GetCriterion< RequestCriteria.TimeRange>() != null ? new RequestCriteria.TimeRange(request.GetCriterion<RequestCriteria.TimeRange>()) : null;
            if (counting != null && historyRange != null)
            {
                // Pulling From back to the previous zero point reads the events since the last
                // counter reset. The running in/out counter then starts from its proper value at
                // the requested From.
                var zeroPoint = TimeSpan.FromMinutes(counting.ZeroPointMinute);
                historyRange.From = getPrevZeroPoint(historyRange.From, zeroPoint);
            }

            // Both bounds are inclusive. Without a TimeRange criterion all rows are read.
            if(historyRange != null)
                protocols = protocols.Where(@_ => @_.time >= historyRange.From && @_.time <= historyRange.To);

            // The two streaming overloads walk events in order, so they get the query sorted by
            // time. A null or unrecognised Resampling falls through to the ArgumentException.
            if(request.Resampling is RequestResampling.DailyInOutCountingAndAverageDownsampling)
                return prepareRequest(protocols.OrderBy(p=> p.time), request.GetCriterion<RequestCriteria.TimeRange>(), request.Resampling as RequestResampling.DailyInOutCountingAndAverageDownsampling);
                 
            if (request.Resampling is RequestResampling.ActionCountingAndAverageDownsampling)
                    return prepareRequest(protocols.OrderBy(p=> p.time), request.GetCriterion<RequestCriteria.TimeRange>(), request.Resampling as RequestResampling.ActionCountingAndAverageDownsampling);

            if (request.Resampling is RequestResampling.AverageDownsampling)
                    return prepareRequest(protocols, request.Resampling as RequestResampling.AverageDownsampling);
                
            if (request.Resampling is RequestResampling.WithoutResampling)
                    return prepareRequest(protocols, request.GetCriterion<RequestCriteria.TimeRange>(), request.Resampling as RequestResampling.WithoutResampling);
               
            throw new ArgumentException("invalid type of request.Resampling");
        }

        /// <summary>
        /// Returns no sample for an empty query. Otherwise it returns one sample holding the row
        /// count, stamped one millisecond before range.To, or with the current time when there is
        /// no range.
        /// </summary>
        private IQueryable<Sample> prepareRequest(IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> protocols, RequestCriteria.TimeRange range, RequestResampling.WithoutResampling algorithm)
        {
            var result = new List<Sample>();
            if (!protocols.Any())
            {
                return result.AsQueryable<Sample>();
            }
            
            result.Add(new Sample{
                    Value = protocols.Count(),
                    DateTime = range == null ? DateTime.Now : range.To.AddMilliseconds(-1)
                });

            return result.AsQueryable();
        }

        /// <summary>
        /// Buckets rows in SQL by the start of their interval. The remainder of the milliseconds
        /// since midnight, taken modulo the interval, is subtracted from the time. With a 15-minute
        /// interval (900000 ms), 10:37:12.500 is 38232500 ms, the remainder is 432500, and the
        /// bucket is 10:30:00.000. Each bucket's value is the average of user_param_double, with
        /// null read as 0. The query stays deferred until doRequest materializes it.
        /// </summary>
        private IQueryable<Sample> prepareRequest(IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> protocols,
            RequestResampling.AverageDownsampling algorithm)
        {
            if (algorithm.Interval == TimeSpan.MinValue)
            {
                throw new ArgumentOutOfRangeException("Interval");
            }

            var dailyCounters = protocols.Select(protocol => new
                {
                    Param = protocol.user_param_double ?? 0.0,
                    Timestamp = SqlFunctions.DateAdd(SQL_MILLISECOND,
                        -((SqlFunctions.DatePart(SQL_HOUR, protocol.time)*HOUR_TO_MS +
                           SqlFunctions.DatePart(SQL_MINUTE, protocol.time)*MINUTE_TO_MS +
                           SqlFunctions.DatePart(SQL_SECOND, protocol.time)*SECOND_TO_MS
                           + SqlFunctions.DatePart(SQL_MILLISECOND, protocol.time)) %
                          ((int) algorithm.Interval.TotalMilliseconds)), protocol.time)
                });

            return dailyCounters.GroupBy(r => r.Timestamp)
                    .OrderBy(gr => gr.Key)
                    .Select(gr => new Sample
                                      {
                                          DateTime = gr.Key ?? DateTime.MinValue,
                                          Value = gr.Average(avg => avg.Param),
                                      });
        }

        /// <summary>
        /// Integrates the in/out counter over time: intervalScore sums counter × elapsed ms, and
        /// dividing by the interval length gives the average occupancy per interval. For example, a
        /// counter of 2 for 30 minutes of a 60-minute interval gives 3600000 / 3600000 = 1.0. The
        /// counter resets at every zero point.
        /// </summary>
        private IQueryable<Sample> prepareRequest(IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> protocols,
            RequestCriteria.TimeRange range,
            RequestResampling.DailyInOutCountingAndAverageDownsampling algorithm)
        {
            var zeroPointMinutes = TimeSpan.FromMinutes(algorithm.ZeroPointMinute);
            var result = new List<Sample>();
            if (!protocols.Any())
            {
                return result.AsQueryable();
            }

            var dailyCounter = 0;
            int negativeValueCounter = 0;
            var intervalScore = 0.0;
            // The input is sorted by time, so First is the earliest event.
            var firstTime = protocols.First().time.Value;
            var from = range == null ? firstTime : range.From;
            var zeroPoint = getNextZeroPoint(firstTime, zeroPointMinutes);
            var prevPoint = firstTime.GetStartOfDay().AddMinutes(
                Math.Floor((firstTime - firstTime.GetStartOfDay()).
                               TotalMinutes/algorithm.Interval.TotalMinutes)*
                algorithm.Interval.TotalMinutes).AddMilliseconds(-1);
            // Floors From to the interval grid, subtracts 1 ms and adds one interval. With 15
            // minutes and From 10:37, that gives 10:30, then 10:29:59.999, then 10:44:59.999.
            var intervalEnd = from.GetStartOfDay().AddMinutes(
                Math.Floor((from - from.GetStartOfDay()).
                               TotalMinutes/algorithm.Interval.TotalMinutes)*
                algorithm.Interval.TotalMinutes).AddMilliseconds(-1) + algorithm.Interval;
           
            // Adds counter × elapsed time only for the part after From, clamping prevPoint to
            // From. When pointTime has passed the zero point, it removes the part after the zero
            // point, resets the counter and schedules the next zero point. With save set, it emits
            // the interval's average at intervalEnd and clears the score. prevPoint always
            // advances to pointTime.
            Action<DateTime, bool> integrateAndProcessZeroPoint =
                (pointTime, save) =>
                    {
                        if (pointTime >= from)
                        {
                            if (prevPoint < from) //если начало интервала позже начального времени
                            {
                                prevPoint = from;
                            }
                            intervalScore += dailyCounter*(pointTime - prevPoint).TotalMilliseconds;
                        }

                        if (pointTime >= zeroPoint)
                        {
                            if (pointTime >= from)
                            {
                                intervalScore -= dailyCounter*(pointTime - zeroPoint).TotalMilliseconds;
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

            // Closes every interval ending at or before the event's time before the event is
            // counted, so intervals with no events still emit a sample.
            Action<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> handleClosedIntervals =
                p =>
                    {
                        while (intervalEnd <= p.time)
                        {
                            integrateAndProcessZeroPoint(intervalEnd, true);
                            intervalEnd += algorithm.Interval;
                        } 
                    };
            
            foreach (V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND p in protocols)
            {
                handleClosedIntervals(p);
            
                // Only IN and OUT change the counter. Other actions still advance the integration
                // point.
                switch (p.action)
                {
                    case "IN":
                        dailyCounter++;
                        break;
                    case "OUT":
                        dailyCounter--;
                        if (dailyCounter < 0) // - незаметно, но возможна ситуация, когда до отрезка идёт больше выходов, чем входов - после чего стартовый dailyCounter может быть отрицательным - так не должно быть
                        {
                            dailyCounter = 0;
                            negativeValueCounter++;
                        }
                        break;
                }
                integrateAndProcessZeroPoint(p.time.Value, false);
            }

            // With no range, closing up to intervalEnd emits exactly the interval that is still
            // open. With a range, every interval up to range.To is emitted.
            DateTime last = range == null ? intervalEnd : range.To;
            handleClosedIntervals(new V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND{time = last});
            if (negativeValueCounter > 0)
            Log.Warn("AnalyticStorage: Negative value of people counter detected {0} times",
                     negativeValueCounter);
            return result.AsQueryable();
        }

        /// <summary>
        /// Counts every row per interval, whatever its action. Ceiling puts the first boundary on
        /// the grid: with 15 minutes and From 10:37, it gives 10:45, plus one interval, minus 1 ms,
        /// which is 10:59:59.999. A From exactly at 10:30 gives 10:44:59.999.
        /// </summary>
        private IQueryable<Sample> prepareRequest(IQueryable<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> protocols, 
                RequestCriteria.TimeRange range, 
                RequestResampling.ActionCountingAndAverageDownsampling algorithm)
        {
            var result = new List<Sample>();
            if (!protocols.Any())
            {
                return result.AsQueryable();
            }

            int counter = 0;
            DateTime from = range != null ? range.From : protocols.First().time.Value;

            var intervalEnd = from.GetStartOfDay().
                    AddMinutes(Math.Ceiling((from - from.GetStartOfDay())
                            .TotalMinutes / algorithm.Interval.TotalMinutes) *
                            algorithm.Interval.TotalMinutes)
                        .AddMinutes(algorithm.Interval.TotalMinutes)
                        .AddMilliseconds(-1);
            
            Action<V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND> handleClosedIntervals =
                (p) =>
                {
                    while (intervalEnd <= p.time)
                    {
                        // Each closed interval emits its count, including zero, then restarts
                        // counting.
                        result.Add(new Sample
                        {
                            Value = counter,
                            DateTime =  intervalEnd
                        });
                        counter = 0;

                        intervalEnd += algorithm.Interval;
                    }
                };

            foreach (V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND p in protocols)
            {
                handleClosedIntervals(p);
                // The count is incremented after closing earlier intervals, so the event lands in
                // the interval containing its time.
                counter++;
            }
            
            // The final flush works as in the daily overload: up to range.To, or just the open
            // interval when there is no range.
            DateTime last = range != null ? range.To : intervalEnd;
            handleClosedIntervals(new V_PROTOCOL_CAM_FACECAPTURE_PERSON_NOT_FOUND { time = last });

            return result.AsQueryable();
        }

        /// <summary>
        /// ToArray runs the deferred query while the caller's container is still open.
        /// </summary>
        private Response doRequest(EFOccupancyContainer container, Request request)
        {
            var data = prepareRequest(container, request);

            return new Response
            {
                Request = request,
                Data = data.ToArray()
            };
        }

        /// <summary>
        /// Not supported by this storage, so it always throws.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DRAREREX.Intellect.Analytics.Contract.Sample> GetQueueLengthLimitOverflowEvents(DRAREREX.Intellect.Analytics.Contract.RequestCriteria.SourceProtocol source, System.DateTime from, System.DateTime to, int limitValue, int threshold, int maxResultCount)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.IEnumerable<DRAREREX.Intellect.Analytics.Contract.IntellectCamera> GetLinkedCameras(string sourceId, string sourceType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always returns an empty list.
        /// </summary>
        public System.Collections.Generic.List<DRAREREX.Intellect.Analytics.Contract.Firserver> GetFiservers()
        {
            return new List<Firserver>();
        }
    }
}
