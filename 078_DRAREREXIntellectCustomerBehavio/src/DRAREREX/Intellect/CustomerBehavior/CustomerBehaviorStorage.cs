/*
 * Provides the database access for customer behavior: it runs an embedded SQL setup script, stores
 * each user's list of reports, and reads heat-map detector configurations and samples. Every
 * method opens its own DRAREREX_DBContext and disposes it before returning, so no connection is
 * shared between calls; the only shared state is the single object handed out by GetInstance.
 * Report access uses the IntellectDB settings, while detector and zone data come from the Heatmap
 * settings. UpdateDatabase, GetUserReports, SaveReportsForUser and GetDetectors2 log failures and
 * return false, an empty list or a partial list, but GetAverageDetectorSample and GetZoneSamples
 * let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.CustomerBehavior.Models;
using System.Data.Entity.Core.Objects;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;
using DRAREREX.Logging;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Diagnostics;


namespace DRAREREX.Intellect.CustomerBehavior
{
    public class CustomerBehaviorStorage
    {
        static CustomerBehaviorStorage _instance;

        private CustomerBehaviorStorage()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards; because
        /// the constructor is private, this is the only way to get one.
        /// </summary>
        public static CustomerBehaviorStorage GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CustomerBehaviorStorage();
            }
            return _instance;
        }

        public bool UpdateDatabase()
        {
            // Manifest resource name of the embedded script; if no resource has this name the
            // stream is null, the StreamReader constructor throws, and the inner catch logs and
            // returns false.
            string scripttoExecute = "DRAREREX.Intellect.CustomerBehavior.Scripts.CustomerBehaviorScripts.sql";
            try
            {
                string script = "";
                var assembly = GetType().Assembly;
                using (var stream = assembly.GetManifestResourceStream(scripttoExecute))
                {
                    try
                    {

                        //get text from resource, convert to string

                        using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                        {
                            script = reader.ReadToEnd();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Error retrieving from Resources. Tried '" + scripttoExecute + "'\r\n");
                        return false;
                    }
                }

                // split script on GO command

                IEnumerable<string> commandStrings = Regex.Split(script, @"\s[Gg][Oo]\s");
                // The split breaks the script only where GO, in any letter case, has a whitespace
                // character on both sides, and those characters are consumed; for example
                // "A\nGO\nB" yields "A" and "B". GO is a batch separator for client tools, not
                // T-SQL, so each batch is sent on its own.
                foreach (string commandString in commandStrings)
                {
                    // Whitespace-only pieces, such as the text after a final GO, are skipped
                    // rather than executed.
                    if (commandString.Trim() == "")
                        Log.Debug("skip empty");
                    else
                    {
                        // A fresh context is made for each batch; if a batch fails, the outer
                        // catch returns false, earlier batches stay applied and later ones never
                        // run.
                        using (var configContext = new DRAREREX_DBContext(DBSettings.IntellectDB))
                        {
                            configContext.Database.ExecuteSqlCommand(commandString.Trim());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Updates CustomerBehavior database" +
                    " with script {0} failed.", scripttoExecute);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Reads the comma-separated reports column for the login, with a null username queried as
        /// an empty string. FirstOrDefault yields null when there is no row, so no row, an empty
        /// value or a query error all end in an empty list.
        /// </summary>
        public IEnumerable<string> GetUserReports(string username)
        {
            using (var dbContext = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {

                    string query = @"SELECT reports FROM OBJ_CB_ACCESS_TO_REPORTS WHERE user_login=@p0";
                    var report = dbContext.Database.SqlQuery<string>(query, username ?? string.Empty).FirstOrDefault();
                    if (!string.IsNullOrEmpty(report))
                    {
                        // For example "a,b" gives ["a", "b"]; parts are not trimmed, so "a, b"
                        // gives "a" and " b".
                        var reports = report.Split(',');
                        return reports;

                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Cannot set report rights to user in customer behavior!");
                }

                return new List<string>();
            }


        }

        /// <summary>
        /// One statement updates the user's row if it exists and inserts it otherwise, storing the
        /// reports joined by commas: {"a","b"} becomes "a,b" and an empty array becomes "". A null
        /// array makes string.Join throw inside the try, which logs and returns false.
        /// </summary>
        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (var dbContext = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {

                    string query = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_CB_ACCESS_TO_REPORTS] WHERE user_login=@p0)
                                        UPDATE [dbo].[OBJ_CB_ACCESS_TO_REPORTS] SET reports = @p1 WHERE user_login=@p0
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_CB_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@p0,@p1)";
                    dbContext.Database.ExecuteSqlCommand(query, username ?? string.Empty, string.Join(",", reports));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method CustomerBehavior.GetUserReports");
                    return false;
                }

                return true;
            }


        }

        /// <summary>
        /// Loads every detector row: Json is deserialized into a DetectorConfig and the Base64
        /// Value becomes its Snapshot bytes. Each zone gets its parent's area, region and detector
        /// names copied onto it. On an exception the error is logged and the detectors built before
        /// the failure are returned.
        /// </summary>
        public List<DetectorConfig> GetDetectors2()
        {
            List<DetectorConfig> result = new List<DetectorConfig>();
            var request = "";
            using (var dbContext = new DRAREREX_DBContext(DBSettings.Heatmap))
            {
                try
                {
                    request = @"SELECT [Json], [Value] FROM HEAT_ZONE_DATA_CONF";
                    var allDetectors = dbContext.Database.SqlQuery<DetectorData>(request).ToList();
                    var js = new JavaScriptSerializer();
                    foreach (var detector in allDetectors)
                    {
                        var detectorConfig = js.Deserialize<DetectorConfig>(detector.Json);
                        if (detectorConfig.Source.Zones != null)
                        {
                            for (int i = 0, count = detectorConfig.Source.Zones.Length; i < count; i++)
                            {
                                detectorConfig.Source.Zones[i].Area = detectorConfig.Area.Name;
                                detectorConfig.Source.Zones[i].Region = detectorConfig.Region.Name;
                                detectorConfig.Source.Zones[i].DetectorName = detectorConfig.Source.Name;
                            }
                        }
                        detectorConfig.Snapshot = Convert.FromBase64String(detector.Value);
                        result.Add(detectorConfig);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Cannot execute SQL request: {0}", request);
                }
            }
            return result;


        }
        /// <summary>
        /// Builds one averaged byte array for a detector over a time range: each byte position is
        /// averaged across all matching samples.
        /// </summary>
        public AverageDetectorSample GetAverageDetectorSample(DetectorConfig detector, DateTime start,
            DateTime end, WeekDaysFilter filter)
        {
            using (var dbContext = new DRAREREX_DBContext(DBSettings.Heatmap))
            {
                var request = @"select Time as 'DateTime', Value as ValueBase64, h.SourceUid as DetectorGuid from HEAT_ZONE_DATA h
                               where Time between @p0 and @p1 and h.SourceUid=@p2 and type='Detector'";
                // Bounds are sent in the sortable yyyy-MM-ddTHH:mm:ss form, and the detector's
                // source Uid is matched as a string.
                var samples = dbContext.Database.SqlQuery<DetectorSample>(
                    request, start.ToString("s"), end.ToString("s"),
                        detector.Source.Uid.ToString()).ToList();

                // AnyDay matches no case, so all fetched samples are kept.
                switch (filter)
                {
                    case WeekDaysFilter.Weekend:
                        samples =
                            samples.Where(
                                d => d.DateTime.DayOfWeek == DayOfWeek.Saturday || d.DateTime.DayOfWeek == DayOfWeek.Sunday)
                                .ToList();
                        break;
                    case WeekDaysFilter.Workdays:
                        samples =
                            samples.Where(
                                d => d.DateTime.DayOfWeek != DayOfWeek.Saturday && d.DateTime.DayOfWeek != DayOfWeek.Sunday)
                                .ToList();
                        break;
                }

                // The longest sample length sets the result size; with no samples it is 0, so the
                // result is an empty array and the parallel loop does nothing.
                int valueLen = samples.Select(d => d.Value.Length).DefaultIfEmpty(0).Max();
                // Checks that the shortest sample is as long as the longest, because the loop
                // below reads the same index from every sample.
                Trace.Assert(samples.Select(d => d.Value.Length).DefaultIfEmpty(0).Min() == valueLen,
                    "All detectors samples should have equal value length.");

                byte[] averageValue = new byte[valueLen];

                // Each iteration writes only its own index, so no locking is needed. For example,
                // bytes 10 and 11 at one index average 10.5, which rounds away from zero to 11.
                Parallel.For(0, valueLen, index =>
                {
                    averageValue[index] =
                        (byte)Math.Round(samples.Average(sample => sample.Value[index]), MidpointRounding.AwayFromZero);
                });

                // The snapshot is taken from the passed-in detector config, not from the queried
                // samples.
                return new AverageDetectorSample
                {
                    Snapshot = detector.Snapshot,
                    Value = averageValue,
                    From = start,
                    To = end,
                };
            }
        }
        /// <summary>
        /// Returns average zone values per time step, ordered by step index.
        /// </summary>
        public IEnumerable<AverageZoneSample> GetZoneSamples(string zoneGuid, DateTime start, DateTime end, AveragingStep step, WeekDaysFilter filter)
        {
            using (var dbContext = new DRAREREX_DBContext(DBSettings.Heatmap))
            {
                var options = AveragingStepOptions.Create(step);
                // The CASE turns any Value that cannot be converted to int into '0', so
                // Convert.ToInt32 below does not fail on such rows.
                var request = @"select Time as 'DateTime', CASE WHEN TRY_CONVERT(int, convert( varchar(max),[Value])) IS NULL   
                                THEN '0' 
                                ELSE [Value] end as 'Value', h.SourceUid as DetectorGuid from HEAT_ZONE_DATA h
                               where Time between @p0 and @p1 and h.SourceUid=@p2 and type='Zone'";
                var samples = dbContext.Database.SqlQuery<ZoneSample>(
                    request, start.ToString("s"), end.ToString("s"), zoneGuid ?? string.Empty).ToList();

                // Samples are grouped by the step key from options and each group's integer values
                // are averaged; for example 3 and 4 in one step give 3.5.
                var samples2 = samples.GroupBy(options).Select(
                    stepGroup => new { StepIndex = stepGroup.Key, Value = stepGroup.Average(d => Convert.ToInt32(d.Value)) })
                    .OrderBy(d => d.StepIndex).ToList();

                // Averages are rounded away from zero, so 3.5 becomes 4 and 2.5 becomes 3;
                // MakeTime receives the absolute value of the step index.
                return samples2.Select(sample => new AverageZoneSample { Value = Math.Round(sample.Value, MidpointRounding.AwayFromZero), Time = options.MakeTime(Math.Abs(sample.StepIndex)) }).ToList();
            }

        }
    }
}
