/*
 * Reads queue-length and related object data from the PSIM SQL Server database. Each public method
 * opens and disposes its own DRAREREX_DBContext, so calls can come in any order and share no state
 * beyond the single instance handed out by GetInstance. Object lookups splice a type name into an
 * OBJ_ table name after a character check. Time zones are read through a view that the code
 * creates on demand, and the queue reports count OCCUPANCY_COUNTER rows of PROTOCOL per time
 * bucket. Each query catches SqlException, logs it and returns an empty result instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.Entity;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using System.Data.SqlClient;

using DRAREREX.Intellect.QueueLength.Models;

namespace DRAREREX.Intellect.QueueLength
{
    /// <summary>
    /// Holds no data of its own and can only be obtained through GetInstance, since the constructor
    /// is private.
    /// </summary>
    public class QLStorage
    {
        /// <summary>
        /// Batch that creates V_SimpleIntellectTimezones only when no view of that name exists, so
        /// edits to this text do not reach a database that already has the view. The view keeps
        /// time zones that are not listed in OBJ_TIME_ZONE_UNION and have exactly one interval. It
        /// turns the text columns time1 and time2 into time values by padding short forms, for
        /// example '9:30' becomes '09:30:00' and '7' becomes '07:00:00'. A text matching none of
        /// the patterns yields NULL.
        /// </summary>
        private const string V_SimpleIntellectTimezones = @"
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
        /// Created on the first GetInstance call and returned by every later one.
        /// </summary>
        private static QLStorage _instance;

        private QLStorage()
        {
        }

        public static QLStorage GetInstance()
        {
            if (_instance == null)
            {
                _instance = new QLStorage();
            }
            return _instance;
        }

        /// <summary>
        /// Gatekeeper for values spliced into OBJ_{type} table names, which cannot be passed as SQL
        /// parameters. Null or empty fails, and every character must be a letter, digit or
        /// underscore, so 'CAM' passes while 'CAM;x' or 'CAM ' fails.
        /// </summary>
        private static bool IsValidObjectType(string sourceType)
        {
            return !string.IsNullOrEmpty(sourceType)
                && sourceType.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        /// <summary>
        /// Returns the parent ids of object sourceId in table OBJ_{sourceType}, each as an
        /// IntellectCamera whose Ip is then looked up one camera at a time. An invalid type or a
        /// SqlException logs an error and returns an empty list. A null sourceId is bound as
        /// DBNull, and since comparing with NULL matches no row, the result is empty too.
        /// </summary>
        public List<IntellectCamera> GetLinkedCameras(string sourceId, string sourceType)
        {
            if (!IsValidObjectType(sourceType))
            {
                Log.Error("GetSourceDescriptors({0}) - failed.", sourceType);
                return new List<IntellectCamera>();
            }

            using (var dbContext = new DRAREREX_DBContext(DBSettings.PSIMDB))
            {
                // На данный момент считаем, что у детекторов одна родительская видеокамера
                try
                {
                    // GROUP BY parent_id collapses duplicate rows into one camera per parent; Ip
                    // starts as an empty string and is filled in below.
                    var cameras = dbContext.Database.SqlQuery<IntellectCamera>(string.Format(@"
                    SELECT dbo.OBJ_{0}.parent_id as Id, '' as Ip
                    FROM dbo.OBJ_{0}
                    WHERE dbo.OBJ_{0}.id = @sourceId
                    GROUP BY dbo.OBJ_{0}.parent_id"
                    , sourceType),
                    new SqlParameter("@sourceId", (object)sourceId ?? DBNull.Value)
                    ).ToList();

                    foreach (var camera in cameras)
                    {
                        // One helper call per camera, made after ToList has already read the query
                        // results.
                        camera.Ip = DRAREREX.Reporting.Plugin.Helpers.IntellectCamera.GetIntellectCameraIpAddress2(camera.Id, "");
                    }
                    return cameras.ToList();
                }
                catch (SqlException e)
                {
                    Log.Error(e, "GetSourceDescriptors({0}) - failed.", sourceType);
                    return new List<IntellectCamera>();
                }
            }
        }

        /// <summary>
        /// Creates the view if needed on every call, then reads all its rows; a SqlException from
        /// either step is logged and yields an empty array.
        /// </summary>
        public IEnumerable<SimpleTimeZone> GetSimpleTimeZones()
        {
            using (var dbContext = new DRAREREX_DBContext(DBSettings.PSIMDB))
            {
                try
                {
                    // Has to run before the select below, which would fail on a database that does
                    // not yet have the view.
                    dbContext.Database.ExecuteSqlCommand(V_SimpleIntellectTimezones);

                    var result = dbContext.Database.SqlQuery<SimpleTimeZone>("select * from V_SimpleIntellectTimezones");
                    return result.ToArray();
                }
                catch (SqlException e)
                {
                    Log.Error(e, "GetSimpleTimeZones() - failed.");
                    return new SimpleTimeZone[] {};
                }
            }
        }

        /// <summary>
        /// Lists id and name of every row in OBJ_{sourceType}, mapped by column name onto Source;
        /// an invalid type or a SqlException gives an empty list.
        /// </summary>
        public List<DataTypes.Source> GetSourceDescriptors(string sourceType)
        {
            if (!IsValidObjectType(sourceType))
            {
                Log.Error("GetSourceDescriptors({0}) - failed.", sourceType);
                return new List<DataTypes.Source>();
            }

            using (var dbContext = new DRAREREX_DBContext(DBSettings.PSIMDB))
            {
                try
                {
                    var sources = dbContext.Database.SqlQuery<DataTypes.Source>(string.Format(@"select id, name from OBJ_{0}", sourceType)).ToList();

                    return sources;
                }
                catch (SqlException e)
                {
                    Log.Error(e, "GetSourceDescriptors({0}) - failed.", sourceType);
                    return new List<DataTypes.Source>();
                }
            }
        }
        /// <summary>
        /// Counts OCCUPANCY_COUNTER protocol rows between start and end per counter, date and
        /// bucket of minutesInterval minutes within each hour, then fills Minutes, TimeStart and
        /// TimeEnd on every row. The dates are written into the SQL as ISO 8601 text (format "s").
        /// A minutesInterval of zero makes the server divide by zero, which takes the SqlException
        /// path and returns an empty list.
        /// </summary>
        public List<QueueLengthData> GetData(DateTime start, DateTime end, int minutesInterval)
        {
            using (var dbContext = new DRAREREX_DBContext(DBSettings.PSIMDB))
            {
                try
                {
                    // A bucket's Time is the hour plus the minute rounded down to a multiple of
                    // the interval: with minutesInterval 15, an event at 14:37 lands in the 14:30
                    // bucket. LengthQueue is the number of rows in that bucket.
                    var queueLengthData = dbContext.Database.SqlQuery<QueueLengthData>(String.Format(@"select 
                                                    cast([date] as date) as Date,
                                                    cast(cast(datepart(hour, [date]) as nvarchar) + ':' + cast((DATEPART(minute, [date]) / {2})*{2} as nvarchar) as time) as Time,
                                                    Count(*) AS LengthQueue,
                                                    dt.objid,
                                                    oc.name as DetectorName
                                                    from PROTOCOL dt
                                                    inner join OBJ_OCCUPANCY_COUNTER oc on oc.id = objid
                                                    where objtype = 'OCCUPANCY_COUNTER' and
                                                    [date] >= '{0}' and [date] <= '{1}'
                                                    GROUP BY datepart(day, [date]), datepart(hour, [date]), DATEPART(minute, [date]) / {2}, 
                                                    dt.objid, oc.name, cast([date] as date)
                                                    ORDER BY Date, Time", start.ToString("s"), end.ToString("s"), minutesInterval)).ToList();

                    // The per-name groups hold the same row objects as queueLengthData, so the
                    // values set below appear in the returned list; within a group, rows keep the
                    // SQL order by Date and Time.
                    var detectors = queueLengthData.GroupBy(g => g.DetectorName).ToList();
                    foreach (var detector in detectors.Select(gr => gr.ToList()))
                    {
                        int count = detector.ToArray().Count();
                        for (int i = 0; i < count; i++)
                        {
                            detector[i].Minutes = minutesInterval;
                            detector[i].TimeStart = detector[i].Time;
                            // A row ends where the next row of the same counter on the same date
                            // starts, so gaps without events widen a bucket: 14:30 followed by
                            // 15:15 gives 14:30 to 15:15. For the last row, a date change or an
                            // equal time, the end is Time plus minutesInterval. The TimeSpan
                            // constructor carries overflowing minutes, so 23:45 plus 30 becomes
                            // 1.00:15.
                            if (((i + 1) < count)
                                && (detector[i].Date == detector[i + 1].Date)
                                && (detector[i].TimeStart != detector[i + 1].Time))
                            {
                                detector[i].TimeEnd = detector[i + 1].Time;
                            }
                            else
                            {
                                // edge timespan
                                detector[i].TimeEnd = new TimeSpan(detector[i].Time.Hours, detector[i].Time.Minutes + minutesInterval, 0);
                            }
                            
                        }
                    }

                    return queueLengthData;
                }
                catch (SqlException e)
                {
                    Log.Error(e, "GetSourceDescriptors({0}) - failed.", "List<QueueLengthData> GetData()");
                    return new List<QueueLengthData>();
                }
            }
        }

        /// <summary>
        /// Same bucketing as GetData, but only rows whose user_param_double exceeds limitValue are
        /// counted and the bucket width in the SQL is minutes + 1. At most maxResultCount rows are
        /// returned after the times are filled in.
        /// </summary>
        public List<QueueLengthData> GetQueueLengthLimitOverflowEvents(DateTime from, DateTime to, int limitValue, int minutes, int maxResultCount)
        {
            using (var dbContext = new DRAREREX_DBContext(DBSettings.PSIMDB))
            {
                try
                {
                    // With minutes 4 the divisor is 5, so an event at 10:13 falls in the 10:10
                    // bucket.
                    var queueLengthData =
                        dbContext.Database.SqlQuery<QueueLengthData>(String.Format(
                            @"select 
                                                    cast([date] as date) as Date,
                                                    cast(cast(datepart(hour, [date]) as nvarchar) + ':' + cast((DATEPART(minute, [date]) / {2})*{2} as nvarchar) as time) as Time,
                                                    Count(*) AS LengthQueue,
                                                    dt.objid,
                                                    oc.name as DetectorName
                                                    from PROTOCOL dt
                                                    inner join OBJ_OCCUPANCY_COUNTER oc on oc.id = objid
                                                    where objtype = 'OCCUPANCY_COUNTER' and
                                                    dt.user_param_double > {3} and
                                                    [date] >= '{0}' and [date] <= '{1}'
                                                    GROUP BY datepart(day, [date]), datepart(hour, [date]), DATEPART(minute, [date]) / {2}, 
                                                    dt.objid, oc.name, cast([date] as date)
                                                    ORDER BY Date, Time",
                            from.ToString("s"),
                            to.ToString("s"),
                            (minutes + 1),
                            limitValue));

                    // The raw query is only executed here, by ToArray, so its SqlException is
                    // still caught below. The sort repeats the SQL ORDER BY on the client, and the
                    // grouped lists below share these objects.
                    var sortedData = queueLengthData.OrderBy(o => o.Date).ThenBy(o => o.Time).ToArray();

                    var detectors = sortedData.GroupBy(g => g.DetectorName).ToList();
                    foreach (var detector in detectors.Select(gr => gr.ToList()))
                    {
                        int count = detector.ToArray().Count();
                        for (int i = 0; i < count; i++)
                        {
                            detector[i].TimeStart = detector[i].Time;
                            // End time follows the same rule as in GetData: the next same-day
                            // row's Time, else Time plus minutes.
                            if (((i + 1) < count) 
                                && (detector[i].Date == detector[i + 1].Date)
                                && (detector[i].TimeStart != detector[i + 1].Time))
                            {
                                detector[i].TimeEnd = detector[i + 1].Time;
                            }
                            else
                            {
                                // edge timespan
                                detector[i].TimeEnd = new TimeSpan(detector[i].Time.Hours, detector[i].Time.Minutes + minutes, 0);
                            }
                        }
                    }

                    // Take keeps the first maxResultCount rows by date and time across all
                    // counters; a count of zero or less gives an empty list.
                    return sortedData.Take(maxResultCount).ToList();
                }
                catch (SqlException e)
                {
                    Log.Error(e, "GetSourceDescriptors({0}) - failed.", "List<QueueLengthData> GetData()");
                    return new List<QueueLengthData>();
                }
            }
        }

        /// <summary>
        /// Occupancy events of the chosen counters, counted per counter in buckets of one step (second, minute,
        /// hour or day) laid from the start of the period.
        /// </summary>
        public List<QueueLengthData> GetQueueLengthReportData(DateTime from, DateTime to, IEnumerable<string> sourceIds, StepType stepType)
        {
            // Interval 1 makes each bucket exactly one step long.
            return getStepData(from, to, sourceIds, stepType, 1, null);
        }

        /// <summary>
        /// As GetQueueLengthReportData, with buckets of interval steps.
        /// </summary>
        public List<QueueLengthData> GetAverageQueueLengthReportData(DateTime from, DateTime to, IEnumerable<string> sourceIds, StepType step, int interval)
        {
            return getStepData(from, to, sourceIds, step, interval, null);
        }

        /// <summary>
        /// As GetAverageQueueLengthReportData, counting only events whose value (user_param_double) is above
        /// threshold.
        /// </summary>
        public List<QueueLengthData> GetQueueLengthLimitOverflowReportData(DateTime from, DateTime to, IEnumerable<string> sourceIds, StepType step, int interval, int threshold)
        {
            // The threshold is bound as @threshold and turns on the user_param_double filter in
            // getStepData.
            return getStepData(from, to, sourceIds, step, interval, threshold);
        }

        /// <summary>
        /// Shared worker of the three report methods. Buckets are laid from the from value in steps
        /// of bucketSeconds, and each chosen counter id and the threshold are bound as parameters.
        /// Only buckets that hold at least one event come back as rows, and null or empty sourceIds
        /// returns without touching the database.
        /// </summary>
        private List<QueueLengthData> getStepData(DateTime from, DateTime to, IEnumerable<string> sourceIds, StepType step, int interval, int? threshold)
        {
            var ids = sourceIds == null ? new List<string>() : sourceIds.ToList();
            // No chosen counter, no rows.
            if (ids.Count == 0)
            {
                return new List<QueueLengthData>();
            }

            // Second maps to 1, Hour to 3600, Day to 86400, and any other step value to 60
            // seconds.
            int stepSeconds = step == StepType.Second ? 1 : step == StepType.Hour ? 3600 : step == StepType.Day ? 86400 : 60;
            // An interval of zero or less counts as 1, so Hour with interval 2 gives 7200 seconds
            // and Hour with interval 0 gives 3600.
            int bucketSeconds = stepSeconds * Math.Max(1, interval);

            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@from", from),
                new SqlParameter("@to", to),
                new SqlParameter("@bucket", bucketSeconds)
            };
            // Builds one placeholder @id0, @id1 and so on per id for the IN list, so only names go
            // into the SQL text and the id values travel as parameters.
            var idNames = new List<string>();
            for (int i = 0; i < ids.Count; i++)
            {
                idNames.Add("@id" + i);
                parameters.Add(new SqlParameter("@id" + i, (object)ids[i] ?? DBNull.Value));
            }
            // Stays empty when there is no threshold, so the {0} slot in the query adds nothing.
            string thresholdCondition = string.Empty;
            if (threshold.HasValue)
            {
                thresholdCondition = "and dt.user_param_double > @threshold";
                parameters.Add(new SqlParameter("@threshold", threshold.Value));
            }

            using (var dbContext = new DRAREREX_DBContext(DBSettings.PSIMDB))
            {
                try
                {
                    // Bucket start is from plus whole buckets since from: with from 08:00 and a
                    // 3600-second bucket, an event at 09:59:30 is 7170 seconds in, and 7170 / 3600
                    // = 1, so it counts toward the 09:00 bucket. Buckets therefore align to from,
                    // not to clock hours.
                    var data = dbContext.Database.SqlQuery<QueueLengthData>(String.Format(@"select
                                                    cast(b.start as date) as Date,
                                                    cast(b.start as time) as Time,
                                                    Count(*) AS LengthQueue,
                                                    b.objid as ObjId,
                                                    oc.name as DetectorName
                                                    from (select dt.objid, DATEADD(second, (DATEDIFF(second, @from, dt.[date]) / @bucket) * @bucket, @from) as start
                                                          from PROTOCOL dt
                                                          where dt.objtype = 'OCCUPANCY_COUNTER' and
                                                          dt.[date] >= @from and dt.[date] <= @to {0} and
                                                          dt.objid in ({1})) b
                                                    inner join OBJ_OCCUPANCY_COUNTER oc on oc.id = b.objid
                                                    GROUP BY b.start, b.objid, oc.name
                                                    ORDER BY Date, Time", thresholdCondition, string.Join(", ", idNames)),
                        parameters.Cast<object>().ToArray()).ToList();

                    // Minutes uses integer division, so a bucket shorter than a minute, such as 30
                    // seconds, gives 0. TimeEnd may pass one day: a one-day bucket starting at
                    // 08:00 ends at 1.08:00:00.
                    foreach (var item in data)
                    {
                        item.Minutes = bucketSeconds / 60;
                        item.TimeStart = item.Time;
                        item.TimeEnd = item.Time.Add(TimeSpan.FromSeconds(bucketSeconds));
                    }
                    return data;
                }
                catch (SqlException e)
                {
                    // Logs the requested period and returns an empty list, as the other queries
                    // do.
                    Log.Error(e, "getStepData({0}, {1}) - failed.", from, to);
                    return new List<QueueLengthData>();
                }
            }
        }
    }
}
