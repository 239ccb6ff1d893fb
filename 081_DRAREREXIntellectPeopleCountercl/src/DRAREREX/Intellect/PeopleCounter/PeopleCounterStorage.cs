/*
 * Reads and writes people-counter data in the Intellect SQL Server database through Entity
 * Framework raw SQL, using one shared instance created on first request. Report methods pull
 * PROTOCOL event rows that fall inside a date range and a daily time window, then
 * prepareListSamples1 or prepareListSamples2 group them into consecutive intervals per source,
 * with names taken from the matching OBJ_<type> table. Other members run stored procedures for
 * summary and movement reports, store per-user report and department rights as comma-joined
 * strings, list cameras and face servers, and apply an embedded SQL script. Each method opens its
 * own context and fully reads its results before that context is disposed. Shared helpers turn
 * list values into numbered SqlParameters rather than putting them into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.PeopleCounter.Models;
using DRAREREX.Intellect.AccessManager.Models;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Logging;
using DRAREREX.Intellect.PeopleCounter.classes;

namespace DRAREREX.Intellect.PeopleCounter
{
    public class PeopleCounterStorage
    {
        /// <summary>
        /// Shared instance, created on the first GetInstance call and then reused by every later
        /// caller.
        /// </summary>
        private static PeopleCounterStorage _instance;
        /// <summary>
        /// Connection string read once, when the instance is constructed; some methods below read
        /// DBSettings.IntellectDB again on each call instead of using this field.
        /// </summary>
        private string intellectConetionSting = DBSettings.IntellectDB;

        /// <summary>
        /// Private so that instances only come from GetInstance.
        /// </summary>
        private PeopleCounterStorage()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static PeopleCounterStorage GetInstance()
        {
            if (_instance == null)
            {
                _instance = new PeopleCounterStorage();
            }

            return _instance;
        }

        /// <summary>
        /// Runs the SQL script embedded in this assembly, batch by batch, and returns false instead
        /// of throwing when any step fails.
        /// </summary>
        public bool UpdateDatabase()
        {
            const string CapturedRes = @"DRAREREX.Intellect.PeopleCounter.Scripts.PeopleCounterScripts.sql";
            try
            {
                var script = "";
                Assembly assembly = GetType().Assembly;
                // GetManifestResourceStream returns null when the name does not match a resource;
                // the StreamReader constructor then throws ArgumentNullException, which the inner
                // catch logs and turns into false.
                using (Stream res = assembly.GetManifestResourceStream(CapturedRes))
                {
                    try
                    {
                        using (var reader = new StreamReader(res))
                        {
                            script = reader.ReadToEnd();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Usually, only means the embedded resource was not found, 
                        // which occurs if your filename is wrong, or the build action on the file is wrong. 
                        Log.Error(ex, "Error retrieving from Resources. Tried '" + CapturedRes + "'\r\n");
                        return false;
                    }
                }

                // Splits the script on a GO separator surrounded by whitespace, matched in any
                // letter case, because GO is a batch marker for client tools and not a T-SQL
                // statement. For example, "CREATE ...\nGO\nALTER ..." becomes two batches.
                var statements = Regex.Split(script, @"\s[Gg][Oo]\s");
                for (int i = 0, count = statements.Length; i < count; i++)
                {
                    string statementToExecute = statements[i].Trim();

                    // Trailing or doubled separators leave blank pieces, and these are skipped
                    // rather than sent to the server.
                    if (string.IsNullOrWhiteSpace(statementToExecute))
                    {
                        Log.Debug("skip empty");
                        continue;
                    }

                    // Each batch runs on its own new context. If one batch throws, the outer catch
                    // returns false, the batches after it are not run, and the batches already run
                    // stay applied.
                    using (var ctx = new DRAREREX_DBContext(intellectConetionSting))
                    {
                        ctx.Database.ExecuteSqlCommand(statementToExecute);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Updates PeopleCounter database with script {0} failed.", CapturedRes);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Upserts the department list of one user for the "PeopleCounter" plugin, stored as a
        /// single comma-joined string.
        /// </summary>
        public bool SavePCDepartmentsForUser(string username, string[] departments)
        {
            // departments is copied before the try, so a null array throws to the caller instead
            // of returning false.
            List<string> departmentIds = new List<string>(departments);
            using (DbContext context = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    // The IF EXISTS check picks UPDATE or INSERT, keyed on both user_login and
                    // plugin, so each user has at most one row per plugin written by this method.
                    const string query = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] WHERE user_login=@user_login and plugin = @plugin)
                                        UPDATE [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] SET departmentIds = @departmentIds WHERE user_login=@user_login and plugin = @plugin
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] (plugin, user_login, departmentIds) VALUES(@plugin,@user_login,@departmentIds)";

                    context.Database.ExecuteSqlCommand(query,
                        new SqlParameter("plugin", "PeopleCounter"),
                        new SqlParameter("user_login", username ?? string.Empty),
                        new SqlParameter("departmentIds", string.Join(",", departmentIds)));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method PeopleCounter.SavePCDepartmentsForUser");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Returns the report ids saved by SaveReportsForUser, split back out of their comma-joined
        /// form; for example "a,b" gives ["a","b"].
        /// </summary>
        public IEnumerable<string> GetUserReports(string username)
        {
            using (DbContext context = new DbContext(intellectConetionSting))
            {
                try
                {
                    const string query = @"SELECT reports FROM OBJ_PEOPLECOUNTER_ACCESS_TO_REPORTS WHERE user_login=@user_login";
                    // Only the first matching row is read. When no row exists, FirstOrDefault
                    // gives null and the method falls through to the empty list.
                    string reports = context.Database.SqlQuery<string>(query, new SqlParameter("user_login", username ?? string.Empty))
                        .FirstOrDefault();
                    if (!string.IsNullOrEmpty(reports))
                    {
                        return reports.Split(',');
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Cannot set report rights to user in People Counter!");
                }
                // Reached when there is no row, the stored value is empty, or the query failed, so
                // callers always get a non-null sequence.
                return new List<string>();
            }
        }

        /// <summary>
        /// Upserts one comma-joined reports value per login. Ids must not contain commas, because
        /// GetUserReports splits on them when reading the value back.
        /// </summary>
        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (DbContext context = new DbContext(intellectConetionSting))
            {
                try
                {
                    const string query = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_PEOPLECOUNTER_ACCESS_TO_REPORTS] WHERE user_login=@user_login)
                                        UPDATE [dbo].[OBJ_PEOPLECOUNTER_ACCESS_TO_REPORTS] SET reports = @reports WHERE user_login=@user_login
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_PEOPLECOUNTER_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@user_login,@reports)";

                    context.Database.ExecuteSqlCommand(query,
                        new SqlParameter("user_login", username ?? string.Empty),
                        new SqlParameter("reports", string.Join(",", reports)));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method PeopleCounterStorage.GetUserReports");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Lists id, name and region of every object in table OBJ_&lt;sourceType&gt;, or an empty
        /// list if validation or the query fails.
        /// </summary>
        public virtual List<SourceWithRegion> GetSourceDescriptorsWithRegion(string sourceType)
        {
            try
            {
                using (DbContext context = new DbContext(intellectConetionSting))
                {
                    string query = @"select id, name, region_id as [RegionId] from OBJ_{0}";
                    // A table name cannot be passed as a parameter, so it is formatted into the
                    // text only after CheckSourceType has limited it to word characters. The
                    // ArgumentException raised for a bad type is caught below and gives an empty
                    // list.
                    return context.Database.SqlQuery<SourceWithRegion>(string.Format(query, CheckSourceType(sourceType))).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception in method GetSourceDescriptors");
                return new List<SourceWithRegion>();
            }
        }

        /// <summary>
        /// Same lookup without the region column. It supplies the names and the set of known ids
        /// that the sample builders use to drop unknown sources.
        /// </summary>
        public virtual List<Source> GetSourceDescriptors(string sourceType)
        {
            try
            {
                using (DbContext context = new DbContext(intellectConetionSting))
                {
                    string query = @"select id, name from OBJ_{0}";
                    return context.Database.SqlQuery<Source>(string.Format(query, CheckSourceType(sourceType))).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception in method GetSourceDescriptors");
                return new List<Source>();
            }
        }


        /// <summary>
        /// Counts PROTOCOL events of one object type for the given ids, optionally limited to some
        /// actions, per interval of timeStep. The date part must lie in startDate..endDate and the
        /// time-of-day part must lie in the daily window, both inclusive. Exceptions are not caught
        /// here.
        /// </summary>
        public List<Sample1> GetDataForSource(string sourceType, string[] sourceIds,
            AveragingStep timeStep, DateTime startDate, DateTime endDate, TimeRange time,
            string[] action = null)
        {
            List<Sample1> sampleList;
            using (DbContext ctx = new DbContext(intellectConetionSting))
            {
                const string query = @"select objtype as Source, objid as SourceId, action as Action, date as Date from PROTOCOL 
                                          where objtype = @sourceType and objid in ({0}) and 
                                         (CONVERT(date, [date]) >= @startDate and CONVERT(date, [date]) <= @endDate) and (CONVERT(time, [date]) >= @timeBegin and CONVERT(time, [date]) <= @timeEnd)";
                List<SqlParameter> parameters = CreatePeriodParameters(sourceType, startDate, endDate, time);
                // The five period parameters are added first, so the id parameters start at index
                // 5; ids ["1","2"] become "@id5,@id6". An empty id array becomes "''", which only
                // matches rows whose objid is an empty string.
                string strQuery = string.Format(query, AddListParameters(parameters, "id", sourceIds));

                if (action != null)
                {
                   // Action parameter names continue the same counter, for example "@action7"
                   // after two ids, so they never collide with the id names.
                   strQuery += string.Format(" and action in ({0})", AddListParameters(parameters, "action", action));
                }

                List<ProtocolInfo> result = ctx.Database.SqlQuery<ProtocolInfo>(strQuery, parameters.ToArray())
                    .ToList();
                sampleList = prepareListSamples1(sourceType, sourceIds, result, timeStep, startDate, endDate);
            }
            return sampleList;
        }

        /// <summary>
        /// Counts face-capture detector events per source and per action, using only
        /// PERSON_NOT_FOUND and FACE_DETECTED rows whose param0 is not blank.
        /// </summary>
        public List<Sample2> GetDataByFaceCaptureReport(string sourceType, string[] sourceIds, 
            AveragingStep step, DateTime startDate, DateTime endDate, TimeRange time)
        {
            List<Sample2> sampleList;
            using (DbContext ctx = new DbContext(intellectConetionSting))
            {
                const string query = @"select objtype as Source, objid as SourceId, action as Action, date as Date from PROTOCOL
                                          where objtype = @sourceType and [objid] in ({0}) and [action] in (N'PERSON_NOT_FOUND', N'FACE_DETECTED') and LTRIM(RTRIM([param0])) <> '' and
                                         (CONVERT(date, [date]) >= @startDate and CONVERT(date, [date]) <= @endDate) and (CONVERT(time, [date]) >= @timeBegin and CONVERT(time, [date]) <= @timeEnd)";
                List<SqlParameter> parameters = CreatePeriodParameters(sourceType, startDate, endDate, time);
                string strQuery = string.Format(query, AddListParameters(parameters, "id", sourceIds));

                List<ProtocolInfo> result = ctx.Database.SqlQuery<ProtocolInfo>(strQuery, parameters.ToArray())
                    .ToList();
                // Builds the "sourceId|ACTION" keys that prepareListSamples2 expects, two per
                // source, for example "5|PERSON_NOT_FOUND" and "5|FACE_DETECTED", so each source
                // gets separate counts for both actions.
                List<string> sourceAction = new List<string>();
                foreach (string sourceId in sourceIds)
                {
                    sourceAction.Add(sourceId + "|PERSON_NOT_FOUND");
                    sourceAction.Add(sourceId + "|FACE_DETECTED");
                }
                sampleList = prepareListSamples2(sourceType, sourceAction.ToArray(), result, step, startDate, endDate);
            }
            return sampleList;
        }

        /// <summary>
        /// Counts face-server recognition results per camera. The camera id is read from param2 and
        /// not from objid, and sourceType only decides which descriptor table supplies the names.
        /// </summary>
        public List<Sample1> GetDataByFaceCameraReport(string sourceType, string[] sourceIds, AveragingStep timeStep, DateTime startDate, DateTime endDate, TimeRange time)
        {
            List<Sample1> sampleList;
            using (DbContext ctx = new DbContext(intellectConetionSting))
            {
                // Rows whose param2 is empty are also fetched, because their camera id may still
                // be found in param1 by the loop below.
                const string query = @"select objtype as Source, LTRIM(RTRIM(param2)) as SourceId, param1 as Param1, action as Action, date as Date from PROTOCOL 
                                          where [objtype] = N'FIRSERVER' and [action] in ('PERSON_NOT_FOUND','FIND_PERSON') and 
                                          (LTRIM(RTRIM([param2])) in ({0}) or param2 = '') and 
                                         (CONVERT(date, [date]) >= @startDate and CONVERT(date, [date]) <= @endDate) and (CONVERT(time, [date]) >= @timeBegin and CONVERT(time, [date]) <= @timeEnd)";
                List<SqlParameter> parameters = CreatePeriodParameters(sourceType, startDate, endDate, time);
                string strQuery = string.Format(query, AddListParameters(parameters, "id", sourceIds));

                List<ProtocolInfo> result = ctx.Database.SqlQuery<ProtocolInfo>(strQuery, parameters.ToArray())
                    .ToList();

                // The pattern accepts an optional single space on each side of '='. For example
                // "cam_id = 12" matches; splitting the match on '=' gives " 12", which is trimmed
                // to "12".
                const string camPattern = @"(cam_id\s?=\s?\d+)";
                foreach (ProtocolInfo info in result)
                {
                    if (string.IsNullOrEmpty(info.SourceId))
                    {
                        Match match = Regex.Match(info.Param1 ?? string.Empty, camPattern, RegexOptions.IgnoreCase);
                        if (match.Success)
                        {
                            info.SourceId = match.Value.Split('=')[1].Trim();
                        }
                    }
                }
                // Rows whose id came from param1 are filtered again here against the requested
                // ids. Rows with no camera id, or with an id that was not requested, are left out.
                sampleList = prepareListSamples1(sourceType, sourceIds, result.Where(q => sourceIds.Contains(q.SourceId)).ToList(), timeStep, startDate, endDate);
            }
            return sampleList;
        }
        /// <summary>
        /// Runs a stored procedure for the face counter summary report. Camera and person ids are
        /// passed as comma-joined strings and errors reach the caller.
        /// </summary>
        public List<FaceCounterSummaryReportData> GetDataByFaceCounterSummaryReport(string[] sourceIds, string[] personIds, 
            int border, DateTime startDate, DateTime endDate)
        {
            using (DbContext ctx = new DbContext(intellectConetionSting))
            {
                string sqlCommand = "exec wt2_get_face_counter_summary_report @startDate, @endDate, @cameras_list, @persons_list, @startHour";
                
                var parameters = new[]{
                        new SqlParameter() {Value = startDate, DbType = System.Data.DbType.DateTime, ParameterName = "startDate"},
                        new SqlParameter() {Value = endDate, DbType = System.Data.DbType.DateTime, ParameterName = "endDate"},
                        new SqlParameter() {Value = string.Join(",", sourceIds),DbType = System.Data.DbType.String, ParameterName = "cameras_list"},
                        new SqlParameter() {Value = string.Join(",", personIds), DbType = System.Data.DbType.String, ParameterName = "persons_list"},
                        new SqlParameter(){Value = string.Format("{0:D2}", border), DbType = System.Data.DbType.String, ParameterName = "startHour"}
                    };

                List<FaceCounterSummaryReportData> reportData =
                    ctx.Database.SqlQuery<FaceCounterSummaryReportData>(sqlCommand, parameters).ToList();
                return reportData;
            }
        }

        /// <summary>
        /// Counts events for explicit (source, action) pairs. Each entry must have the form
        /// "sourceId|action", because the text after the first '|' is read as the action and a
        /// missing '|' throws IndexOutOfRangeException.
        /// </summary>
        public List<Sample2> GetDataForByActionCounterReport(string sourceType, string[] sourceAndAction,
        AveragingStep timeStep, DateTime startDate, DateTime endDate, TimeRange time)
        {
            List<Sample2> sampleList;
            using (DbContext ctx = new DbContext(intellectConetionSting))
            {
                const string query = @"select objtype as Source, objid as SourceId, action as Action, date as Date from PROTOCOL 
                                          where objtype = @sourceType and 
                                         (CONVERT(date, [date]) >= @startDate and CONVERT(date, [date]) <= @endDate) and (CONVERT(time, [date]) >= @timeBegin and CONVERT(time, [date]) <= @timeEnd)";
                List<SqlParameter> parameters = CreatePeriodParameters(sourceType, startDate, endDate, time);
                string strQuery = query;
                // The clause is added directly after the closing parenthesis of the time filter,
                // which is still valid SQL. The array must hold at least one entry, or the clause
                // stays "and ()", which SQL Server rejects.
                strQuery += "and (";

                for (int i = 0; i < sourceAndAction.Length; i++)
                {
                    var item = sourceAndAction[i].Split('|');
                    string sourceId = item[0];
                    string action = item[1];
                    // Each pair adds its own numbered parameters. For example ["3|IN","4|OUT"]
                    // produces "(objid = @objid0 and action = @action0) OR (objid = @objid1 and
                    // action = @action1)". The names objid0 and action0 do not clash with the
                    // period parameters.
                    strQuery += string.Format(" (objid = @objid{0} and action = @action{0}) ", i);
                    parameters.Add(new SqlParameter("objid" + i, sourceId));
                    parameters.Add(new SqlParameter("action" + i, action));
                    if (i + 1 != sourceAndAction.Length)
                    {
                        strQuery += "OR";
                    }
                }

                strQuery += ")";
                List<ProtocolInfo> result = ctx.Database.SqlQuery<ProtocolInfo>(strQuery, parameters.ToArray())
                    .ToList();
                // The same composite strings are passed on, so every sample keeps the action it
                // was counted for.
                sampleList = prepareListSamples2(sourceType, sourceAndAction, result, timeStep, startDate, endDate);
            }
            return sampleList;
        }

        /// <summary>
        /// For each interval and each known source, adds the IN and OUT events and divides the
        /// total by the step length in minutes from GetCountTotalMinutes. Unlike
        /// prepareListSamples1, it also emits samples whose count is zero.
        /// </summary>
        public List<Sample1> GetDataForByAverageActionCounterReport(string sourceType, string[] sourceIds,
        AveragingStep timeStep, DateTime startDate, DateTime endDate, TimeRange time)
        {
            List<Sample1> sampleList = new List<Sample1>();
            using (DbContext ctx = new DbContext(intellectConetionSting))
            {
                const string query = @"select objtype as Source, objid as SourceId, action as Action, date as Date from PROTOCOL 
                                          where objtype = @sourceType and objid in ({0}) and action in ('IN','OUT') and
                                         (CONVERT(date, [date]) >= @startDate and CONVERT(date, [date]) <= @endDate) and (CONVERT(time, [date]) >= @timeBegin and CONVERT(time, [date]) <= @timeEnd)";
                List<SqlParameter> parameters = CreatePeriodParameters(sourceType, startDate, endDate, time);
                string strQuery = string.Format(query, AddListParameters(parameters, "id", sourceIds));

                List<ProtocolInfo> result = ctx.Database.SqlQuery<ProtocolInfo>(strQuery, parameters.ToArray())
                    .ToList();

                // Used to resolve names and to skip requested ids that have no row in
                // OBJ_<sourceType>.
                List<Source> sources = GetSourceDescriptors(sourceType);

                // Intervals are laid side by side from startDate, each advanced by timeStep.AddTo.
                // The last one may reach past endDate and is then shortened in the sample's
                // EndDate.
                for (DateTime intervalStart = startDate; intervalStart < endDate;)
                {
                    DateTime intervalEnd = timeStep.AddTo(intervalStart);
                    foreach (string sourceId in sourceIds)
                    {
                        // SingleOrDefault throws InvalidOperationException if two descriptors
                        // share the same id.
                        Source source = sources.SingleOrDefault(x => x.Id == sourceId);
                        if (source != null)
                        {
                            // Both bounds are inclusive, matching the filter used in
                            // prepareListSamples1 and prepareListSamples2.
                            int strCount =
                                result.Where(
                                    x =>
                                        x.Date >= intervalStart
                                        && x.Date <= intervalEnd
                                        && x.SourceId == source.Id
                                        && x.Action == "IN").Count();

                            int endCount =
                                result.Where(
                                    x =>
                                        x.Date >= intervalStart
                                        && x.Date <= intervalEnd
                                        && x.SourceId == source.Id
                                        && x.Action == "OUT").Count();

                            sampleList.Add(new Sample1
                            {
                                StartDate = intervalStart,
                                EndDate = intervalEnd > endDate ? endDate : intervalEnd.AddMinutes(-1),
                                Value = (strCount + endCount) / timeStep.GetCountTotalMinutes(),
                                SourceId = source.Id,
                                SourceName = source.Name
                            });
                        }
                    }
                    intervalStart = intervalEnd;
                }
            }
            return sampleList;
        }

        /// <summary>
        /// Lists cameras with their face-capture detector and face server, adding the channel name
        /// only when the channel table has rows. Only SqlException is caught.
        /// </summary>
        public List<Firserver> GetFiservers()
        {
            using (DbContext ctx = new DbContext(intellectConetionSting))
            {
                try
                {
                    const string sqlInfoquery = @"SELECT COUNT(*) FROM OBJ_FIRSERVER_CHANNEL";
                    // Only the row count is used; it decides which of the two query shapes below
                    // is run.
                    int executeChannel = ctx.Database.SqlQuery<int>(sqlInfoquery).SingleOrDefault();

                    string query = @"select cam.id as CameraId, 
                                                           cam.name as Camera, 
                                                           facecapture.name as Detector, 
                                                           firserver.id as Id,
                                                           {0}
                                                           firserver.name as Name
                                                    from OBJ_CAM cam
                                                    inner join OBJ_CAM_FACECAPTURE facecapture on facecapture.parent_id = cam.id
                                                    {1}
                                                    inner join OBJ_FIRSERVER firserver on firserver.id = facecapture.firserver";

                    if (executeChannel > 0)
                    {
                        // Fills {0} with an extra column and {1} with an extra inner join. With
                        // the join, only detectors that have a channel row are returned.
                        query = String.Format(query, @"firserverChannel.name as Channel,", @"inner join OBJ_FIRSERVER_CHANNEL firserverChannel on firserverChannel.face_capture = facecapture.id");
                    }
                    else
                    {
                        // Both placeholders are emptied, leaving a three-table join without a
                        // Channel column.
                        query = String.Format(query, "", "");
                    }

                    List<Firserver> fil = ctx.Database.SqlQuery<Firserver>(query).ToList();
                    return fil;
                }
                catch (SqlException exception)
                {
                    Log.Error(exception, "GetFiservers({0}) - failed.", exception.Message);
                    return new List<Firserver>();
                }
            }
        }

        /// <summary>
        /// Returns whether the OBJ_FIRSERVER user table exists. The query yields the string 'True'
        /// or 'False', which Convert.ToBoolean turns into a bool.
        /// </summary>
        public bool IsInstallFace()
        {
            using (DbContext context = new DbContext(intellectConetionSting))
            {

                try
                {
                    const string query = @"IF (EXISTS(SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[dbo].[OBJ_FIRSERVER]') AND xtype in (N'U')))
                                                        select 'True'
                                                    else
                                                        select 'False'";
                    bool answer =
                        Convert.ToBoolean(context.Database.SqlQuery<String>(query).Single());
                    return answer;
                }
                catch (SqlException exception)
                {
                    Log.Error(exception, "GetFiservers({0}) - failed.", exception.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Groups rows into consecutive timeStep intervals for every requested id that exists in
        /// OBJ_&lt;sourceType&gt;, and adds a sample only when the count is above zero. Output is
        /// ordered by interval first, then by the order of sourceIds.
        /// </summary>
        private List<Sample1> prepareListSamples1(string sourceType, string[] sourceIds, List<ProtocolInfo> data, AveragingStep timeStep, DateTime startDate, DateTime endDate)
        {
            List<Sample1> sampleList = new List<Sample1>();
            List<Source> sources = GetSourceDescriptors(sourceType);
            for (DateTime intervalStart = startDate; intervalStart < endDate;)
            {
                DateTime intervalEnd = timeStep.AddTo(intervalStart);
                for (int i = 0; i < sourceIds.Length; i++)
                {
                    Source source = sources.SingleOrDefault(x => x.Id == sourceIds[i]);
                    if (source != null)
                    {
                        List<ProtocolInfo> personPerTimeStep =
                            data.Where(x => x.Date >= intervalStart && x.Date <= intervalEnd && x.SourceId == source.Id).ToList();

                        int value = personPerTimeStep.Count();
                        if (value > 0)
                        {
                            sampleList.Add(new Sample1
                            {
                                StartDate = intervalStart,
                                EndDate = intervalEnd > endDate ? endDate : intervalEnd.AddMinutes(-1),
                                Value = value,
                                SourceId = source.Id,
                                SourceName = source.Name
                            });
                        }
                    }
                }

                intervalStart = intervalEnd;
            }
            return sampleList;
        }

        /// <summary>
        /// Works like prepareListSamples1, but each key is "sourceId|action", so the count per
        /// interval is further limited to one action and the sample records that action.
        /// </summary>
        private List<Sample2> prepareListSamples2(string sourceType, string[] sourceAndAction,
           List<ProtocolInfo> data, AveragingStep timeStep, DateTime startDate, DateTime endDate)
        {
            List<Sample2> sampleList = new List<Sample2>();
            List<Source> sources = GetSourceDescriptors(sourceType);
            var intervalStart = startDate;
            while (intervalStart < endDate)
            {
                DateTime intervalEnd = timeStep.AddTo(intervalStart);

                for (int x = 0; x < sourceAndAction.Length; x++)
                {
                    // Only the first two pieces of the split are used; an entry without '|' throws
                    // IndexOutOfRangeException.
                    var item = sourceAndAction[x].Split('|');
                    string sourceId = item[0];
                    string actionName = item[1];
                    Source source = sources.SingleOrDefault(s => s.Id == sourceId);
                    if (source != null)
                    {
                        var personPerTimeStep = data.Where(
                            p => p.Date >= intervalStart && p.Date <= intervalEnd && p.SourceId == source.Id && p.Action == actionName).ToList();
                        int value = personPerTimeStep.Count;
                        if (value > 0)
                        {
                            sampleList.Add(new Sample2
                            {
                                StartDate = intervalStart,
                                EndDate = intervalEnd > endDate ? endDate : intervalEnd.AddMinutes(-1),
                                Value = value,
                                SourceId = source.Id,
                                SourceName = source.Name,
                                Action = actionName
                            });
                        }
                    }
                }
                intervalStart = intervalEnd;
            }
            return sampleList;
        }

        /// <summary>
        /// Runs a stored procedure listing access-control readers. ToList reads all rows before the
        /// context is disposed at the end of the using block.
        /// </summary>
        public IEnumerable<ReadersOfAccess> GetReaders()
        {
            using (DbContext dbCtx = new DbContext(intellectConetionSting))
            {
                const string sqlCommand = "exec wt2_get_readers_of_access";
                return dbCtx.Database.SqlQuery<ReadersOfAccess>(sqlCommand).ToList();
            }
        }

        /// <summary>
        /// Runs a stored procedure that returns where the given persons passed readers within the
        /// date range, with both the first-pass and last-pass options set to 1.
        /// </summary>
        public List<WhereAreWalkingPersonReportData> GetWhereAreWalkingPersonReportData(DateTime startDate, DateTime endDate, 
            string[] readers, string[] personsIds)
        {
            using (DRAREREX_DBContext dbCtx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                const string sqlCommand = "exec wt2_get_where_are_walking_person @person_list, @readers_list, @date_start, @date_end, @showLastPass, @showFirstPass";
                
                var parameters = new[]{
                        new SqlParameter() {Value = string.Join(",", personsIds), DbType = System.Data.DbType.String, ParameterName = "person_list"},
                        new SqlParameter() {Value = readers  != null ? string.Join(",",readers) : (object) DBNull.Value, DbType = System.Data.DbType.String, ParameterName = "readers_list"},
                        new SqlParameter() {Value = startDate, DbType = System.Data.DbType.DateTime, ParameterName = "date_start"},
                        new SqlParameter() {Value = endDate, DbType = System.Data.DbType.DateTime, ParameterName = "date_end"},
                        new SqlParameter() {Value = 1, DbType = System.Data.DbType.Byte, ParameterName = "showLastPass"},
                        new SqlParameter() {Value = 1, DbType = System.Data.DbType.Byte, ParameterName = "showFirstPass"}
                    };

                List<WhereAreWalkingPersonReportData> reportData = dbCtx.Database.SqlQuery<WhereAreWalkingPersonReportData>(sqlCommand, parameters).ToList();
                return reportData;
            }
        }

        public List<ObjectLink> GetObjectLink(string[] objects)
        {
            using (DRAREREX_DBContext dbCtx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var parameters = new List<SqlParameter>();
                string sqlCommand = @" select objtype as objectType, ObjId, main_id as LinkId from [dbo].[OBJ_LINK_OBJECTS]
                                           where objtype in (" + AddListParameters(parameters, "obj", objects) + ")";

                List<ObjectLink> objectLinks = dbCtx.Database.SqlQuery<ObjectLink>(sqlCommand, parameters.ToArray()).ToList();

                return objectLinks;
            }
        }

        /// <summary>
        /// Matches on the joined "objtype:ObjId" key, so each value in objects must use that form,
        /// for example "CAM:1".
        /// </summary>
        public List<ShortObjectLink> GetShortObjectLink(string[] objects)
        {
            using (DRAREREX_DBContext dbCtx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var parameters = new List<SqlParameter>();
                string sqlCommand = @" select  (objtype + ':' + ObjId) as  objectType, main_id as LinkId from [dbo].[OBJ_LINK_OBJECTS]
                                           where (objtype + ':' + ObjId) in (" + AddListParameters(parameters, "obj", objects) + ")";

                List<ShortObjectLink> objectLinks = dbCtx.Database.SqlQuery<ShortObjectLink>(sqlCommand, parameters.ToArray()).ToList();

                return objectLinks;
            }
        }

        /// <summary>
        /// Returns every row of obj_department with its id, name and Owner_id.
        /// </summary>
        public List<Department> GetDepartments()
        {
            using (var dbContext = new DbContext(DBSettings.IntellectDB))
            {
                string departmentsQuery = @"SELECT id as Id, name, Owner_id FROM obj_department";
                return dbContext.Database.SqlQuery<Department>(departmentsQuery).ToList();
            }
        }

        /// <summary>
        /// Accepts only non-null strings made entirely of word characters (letters, digits,
        /// underscore), because the value is placed into a table name. For example
        /// "CAM_FACECAPTURE" passes and "CAM X" throws ArgumentException.
        /// </summary>
        private static string CheckSourceType(string sourceType)
        {
            if (sourceType == null || !Regex.IsMatch(sourceType, @"^\w+$"))
            {
                throw new ArgumentException("Invalid source type.", "sourceType");
            }
            return sourceType;
        }

        /// <summary>
        /// Always returns the same five parameters in the same order, which is why
        /// AddListParameters numbers later list parameters starting at 5.
        /// </summary>
        private static List<SqlParameter> CreatePeriodParameters(string sourceType, DateTime startDate, DateTime endDate, TimeRange time)
        {
            return new List<SqlParameter>
            {
                new SqlParameter("sourceType", sourceType ?? string.Empty),
                new SqlParameter("startDate", startDate.ToString("s")),
                new SqlParameter("endDate", endDate.ToString("s")),
                new SqlParameter("timeBegin", time.TimeBegin.ToString()),
                new SqlParameter("timeEnd", time.TimeEnd.ToString())
            };
        }

        private static string AddListParameters(List<SqlParameter> parameters, string prefix, IEnumerable<string> values)
        {
            var names = new List<string>();
            foreach (string value in values)
            {
                // The name is numbered from the current size of the whole list, so names stay
                // unique even when several prefixes share one list.
                string name = prefix + parameters.Count;
                parameters.Add(new SqlParameter(name, value ?? string.Empty));
                names.Add("@" + name);
            }
            // With no values it returns a quoted empty string instead of nothing, because "in ()"
            // is not valid SQL.
            return names.Count > 0 ? string.Join(",", names) : "''";
        }
    }
}
