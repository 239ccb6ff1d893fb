/*
 * Reads report data from a SQL Server database and reshapes it for report views. Data contexts
 * built from the normalized connection string fetch object types, objects and events through
 * stored procedures. The protocol, state, operator and person queries use Entity Framework raw SQL
 * against DBSettings.IntellectDB, or ADO.NET commands with a table-valued parameter. The
 * update-journal path fetches rows with getUpdateData and parses each row's old and new parameter
 * strings of the form key<value> into dictionaries. It then either writes readable change text
 * into each row or builds a DataSet with an old and a new column per selected field. Instance
 * state is limited to the connection string set in the constructor and a one-entry cache of events
 * by object type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Data.Linq;
using DRAREREX.Intellect.CommonPluginDataSource.Data.MSSQL;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Logging;
using System.Data;
using System.Data.SqlClient;
using DRAREREX.Intellect.DataTypes;
using System.Threading;
using System.Data.Entity;
using System.Web;
using DRAREREX.Localization;
using DRAREREX.Intellect.CommonPluginDataSource.Common;

namespace DRAREREX.Intellect.CommonPluginDataSource
{
    /// <summary> Storage for access to database
    /// </summary>
    public class CommonReportsStorage : IStorage
    {
        #region Constructor

        /// <summary> Constructor of <see cref="CommonReportsStorage"/>.
        /// </summary>
        /// <param name="connectionString"></param>
        public CommonReportsStorage(string connectionString)
        {
            Guard.ArgumentNotNull(connectionString, "connectionString");
            // The string is parsed first so that the Provider keyword can be
            // removed, because SqlConnectionStringBuilder rejects Provider as an unsupported
            // keyword. Other keywords that SqlClient does not know still make the constructor
            // throw.
            var bd = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            bd.Remove("Provider");
            var bd2 = new SqlConnectionStringBuilder(bd.ConnectionString);
            // The normalized string is used by createDataContext, by the level lookups and by both
            // table-valued report methods. Those methods append their own Connection Timeout
            // keyword, and SqlClient takes the last occurrence of a repeated keyword, so the
            // appended value wins.
            _connectionString = bd2.ConnectionString;
        }

        #endregion

        /// <summary>
        /// Applies the embedded schema script, named by its manifest resource name, and reports
        /// success as a boolean. updateDatabase logs errors instead of throwing them, so callers
        /// must check the result.
        /// </summary>
        public bool UpdateDatabase()
        {
            string scriptName = "DRAREREX.Intellect.CommonPluginDataSource.Data.Scripts.CommonReport.sql";
            return updateDatabase(scriptName);
        }

        /// <summary>
        /// Runs the script batch by batch, because the server does not accept GO itself, and each
        /// batch runs in its own data context. Batches already executed stay applied when a later
        /// one fails; the exception is logged with the script name and false is returned. Example:
        /// "CREATE TABLE t (a int)\nGO\nINSERT t VALUES (1)\n" yields two batches. A GO at the very
        /// start or end of the text has no whitespace on one side, so it is not a separator and
        /// stays inside its batch.
        /// </summary>
        private bool updateDatabase(string scriptName)
        {
            try
            {
                var s = getFromResources(scriptName);

                // Any standalone go in any letter case, with whitespace on both sides, acts as a
                // separator, including one inside a comment or a string literal. The script must
                // therefore avoid that word elsewhere. The surrounding whitespace is consumed with
                // it.
                var parts = Regex.Split(s, @"\s[Gg][Oo]\s");

                for (var i = 0; i < parts.Length; i++)
                {
                    var currentPart = parts[i].Trim();
                    // Leading, trailing or consecutive separators produce empty pieces. These are
                    // logged and skipped, so no blank command is sent.
                    if (String.IsNullOrWhiteSpace(currentPart))
                    {
                        Log.Debug("skip empty");
                        continue;
                    }
                    // Batches share no context: each one is executed and its context disposed
                    // before the next batch starts.
                    using (var db = createDataContext())
                    {
                        db.ExecuteCommand(currentPart);
                    }
                }
                // Reached only when every non-empty batch has executed without an exception.
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "Updates CommonReports database with script {0} failed.", scriptName);
                return false;
            }
        }
        
        #region Private

        /// <summary>
        /// Command timeout in seconds, so 3000 is 50 minutes. It applies to every data context and
        /// to the table-valued report commands.
        /// </summary>
        private readonly static int _defaultCommandTimeoutValue = 3000;
        /// <summary>
        /// Contexts are created with change tracking off, which fits the read-only queries here.
        /// Such a context can still execute commands and queries but cannot submit entity changes.
        /// </summary>
        private readonly static bool _defaultObjectTrackingEnabledValue = false;
                
        /// <summary>
        /// Returns the full text of an embedded resource. When the name is not found,
        /// GetManifestResourceStream returns null and the StreamReader constructor throws. The
        /// error is logged and rethrown to updateDatabase, which turns it into a false result.
        /// </summary>
        private string getFromResources(string resourceName)
        {
            var assembly = GetType().Assembly;
            using (var s = assembly.GetManifestResourceStream(resourceName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(s))
                    {
                        return sr.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error retrieving from Resources. Tried '" + resourceName + "'" + "\r\n");
                    throw;
                }
            }
        }

        /// <summary> Проверка на наличие необходимой колонки.
        /// </summary>
        /// <returns></returns>
        public bool IsAvialablePosOperatorReport()
        {
            // Reports whether dbo.PROTOCOL has an operator_id column by querying the catalog. When
            // no row comes back, FirstOrDefault gives 0 and the method returns false. A query
            // error is logged and also yields false, so callers cannot tell a missing column from
            // a failed check.
            using (DbContext db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    string query = @"SELECT 1 FROM sys.columns 
                                   WHERE Name = N'operator_id'
                                   AND Object_ID = Object_ID(N'dbo.PROTOCOL')";

                    var result = db.Database.SqlQuery<int>(query).FirstOrDefault();
                    return result == 1;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Cannot set report rights to user in common reports!");
                }
                return false;
            }
        }

        /// <summary>
        /// Set once by the constructor. The data contexts, the ADO.NET report commands and the
        /// level and department lookups all read it.
        /// </summary>
        private string _connectionString;
        /// <summary>
        /// The object type whose events _oldEventlist holds. It starts as null.
        /// </summary>
        private string _objectType;
        
        /// <summary> Создание контекста общения с БД.
        /// </summary>
        /// <returns></returns>
        private CommonReportsDataContext createDataContext()
        {
            // Callers wrap the new context in using, so each call gets its own context and
            // releases it.
            return new CommonReportsDataContext(_connectionString) { ObjectTrackingEnabled = _defaultObjectTrackingEnabledValue, CommandTimeout = _defaultCommandTimeoutValue };
        }
                
        /// <summary> Получение типов объекта из БД.
        /// </summary>
        /// <returns>Коллекция типов объектов.</returns>
        public IEnumerable<IIntellectObjectType> GetObjectTypes()
        {
            using (var db = createDataContext())
            {
                // ToList materializes the sorted rows while the context is still open. Sorting by
                // name happens in memory on the procedure's result.
                return db.sp_common_web_report_get_objtypes().OrderBy(t => t.name).ToList();
            }
        }

        /// <summary> Получение объектов заданных типов из БД.
        /// </summary>
        /// <returns>Коллекция объектов.</returns>
        public IEnumerable<IIntellectObject> GetListNamesObjectTypes(List<string> objectTypes)
        {
            // Sends all requested types to the procedure as one comma-joined string, together with
            // the current web user's name. Example: ["CAM", "GRAY"] becomes "CAM,GRAY", and an
            // empty list becomes "". Unlike GetObjectsByType, rows keep the order the procedure
            // returns.
            using (var db = createDataContext())
            {
                // Outside an HTTP request HttpContext.Current is null, so the literal "anonymous"
                // is passed instead of a user name.
                var username = HttpContext.Current != null
                        ? HttpContext.Current.User.Identity.Name
                        : "anonymous";
                return db.sp_common_web_report_get_objnames2(string.Join(",", objectTypes), username).ToList();
            }

        }

        /// <summary>
        /// Same shape as GetObjectTypes but calls the procedure that returns all types; the rows
        /// are sorted by name in memory.
        /// </summary>
        public IEnumerable<IIntellectObjectType> GetAllObjectTypes()
        {
            using (var db = createDataContext())
            {
                return db.sp_common_web_report_get_all_objtypes().OrderBy(t => t.name).ToList();
            }
        }

        /// <summary> Получение типов объекта из БД.
        /// </summary>
        /// <returns>Коллекция типов объектов.</returns>
        public IEnumerable<IIntellectObjectType> GetObjectTypesWhithStates()
        {
            using (var db = createDataContext())
            {
                return db.sp_common_web_report_get_objtypes_whith_states().OrderBy(t => t.name).ToList();
            }
        }

        /// <summary> Получение объектов заданного типа из БД.
        /// </summary>
        /// <returns>Коллекция объектов.</returns>
        public IEnumerable<IIntellectObject> GetObjectsByType(string objectType)
        {
            // Single-type counterpart of GetListNamesObjectTypes with the same user-name fallback;
            // its rows are sorted by name in memory.
            using (var db = createDataContext())
            {
                var username = HttpContext.Current != null
                        ? HttpContext.Current.User.Identity.Name
                        : "anonymous";
                return db.sp_common_web_report_get_objnames(objectType, username).OrderBy(t => t.name).ToList();
            }
        }
        /// <summary>
        /// Passes the type and id unchanged to sp_common_web_report_get_link_cams and returns its
        /// rows unsorted.
        /// </summary>
        public IEnumerable<IIntellectObject> GetLinkedCams(string objectType, string objid)
        {
            using (var db = createDataContext())
            {
                return db.sp_common_web_report_get_link_cams(objectType, objid).ToList();
            }
        }

        /// <summary>
        /// Event list for _objectType. It is replaced only when a different type is requested, so
        /// rows added to the database later stay hidden until the type changes.
        /// </summary>
        private IEnumerable<IEvent> _oldEventlist;

        /// <summary>
        /// One-entry cache: a call with the same type as the previous call returns the same list
        /// instance without a query. Example: "CAM" queries, a second "CAM" reuses the list, and
        /// "GRAY" queries again and replaces both fields. _objectType is updated only after the
        /// query succeeds, so a failed query is retried on the next call. Because _objectType
        /// starts as null, a first call with null returns null.
        /// </summary>
        public IEnumerable<IEvent> GetEventsByType(string objectType)
        {
            if (objectType != _objectType)
            {
                using (var db = createDataContext())
                {
                    // Filters by objtype and orders by Name on the server, then materializes the
                    // rows before the context is disposed.
                    _oldEventlist = (from e in db.EVENTs where e.objtype == objectType orderby e.Name select e).ToList();
                }
                _objectType = objectType;
            }
            return _oldEventlist;

        }

        /// <summary>
        /// Uncached counterpart of GetEventsByType: every call queries all events ordered by Name.
        /// </summary>
        public IEnumerable<IEvent> GetAllEvents()
        {
            IEnumerable<IEvent> eventlist;
            using (var db = createDataContext())
            {
                eventlist = (from e in db.EVENTs orderby e.Name select e).ToList();
            }
            return eventlist;
        }


        #region protocol
        
        /// <summary> Получение данных для отчета Протокол событий.
        /// </summary>
        /// <param name="dateStart">Дата начала.</param>
        /// <param name="dateEnd">Дата конца.</param>
        /// <param name="objects">Коллекция объектов.</param>
        /// <param name="filter">Фильтр.</param>
        /// <param name="filterString">Строка с фильтром.</param>
        /// <returns>Список объектов с данными отчета.</returns>
        public List<ProtocolEventGrid> GetProtocolReportData(DateTime dateStart, DateTime dateEnd, string[] objects, int filter, string filterString, int maxRow)
        {
            // Sends the object ids as one comma-joined string through a parameterized EXEC. EF
            // maps the result columns to ProtocolEventGrid properties by name. The connection
            // comes from DBSettings.IntellectDB, not from _connectionString.
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query = @"exec sp_common_web_protocol_report @objects, @filter, @filterStr, @maxRow, @dateStart, @dateEnd";

                // The names omit the @ prefix. SqlClient adds it, so the names match the @
                // placeholders in the EXEC text.
                SqlParameter[] @params =
                {
                    new SqlParameter { Value = String.Join(",", objects ), DbType = DbType.String, ParameterName = "objects" },
                    new SqlParameter { Value = filter, DbType = DbType.Int32, ParameterName = "filter" },
                    new SqlParameter { Value = filterString, DbType = DbType.String, ParameterName = "filterStr" },
                    new SqlParameter { Value = maxRow, DbType = DbType.Int32, ParameterName = "maxRow" },
                    new SqlParameter { Value = dateStart, DbType = DbType.DateTime, ParameterName = "dateStart" },
                    new SqlParameter { Value = dateEnd, DbType = DbType.DateTime, ParameterName = "dateEnd" },
                };

                return db.Database.SqlQuery<ProtocolEventGrid>(query, @params).ToList();
            }
        }

        /// <summary>
        /// Table-valued overload: each ProtocolReportObject becomes a SqlDataRecord, and all of
        /// them are sent as one structured parameter. A data reader then builds ProtocolEventGrid
        /// objects from the rows. objects is enumerated twice, by Count and by Select, so a
        /// deferred sequence runs twice.
        /// </summary>
        public List<ProtocolEventGrid> GetProtocolReportData(DateTime dateStart, DateTime dateEnd, IEnumerable<ProtocolReportObject> objects, int filter, string filterString, int maxRow)
        {
            // Connection Timeout=3000 gives the login up to 3000 seconds. As the last occurrence
            // of the keyword, it overrides any timeout already in the string.
            using (var connection = new SqlConnection(_connectionString + ";Connection Timeout=3000"))
            { 
                try
                {
                    var rawObjects = new List<Microsoft.SqlServer.Server.SqlDataRecord>();
                    // SqlClient rejects an empty SqlDataRecord enumeration for a table-valued
                    // parameter. An empty input is therefore sent as null instead of an empty
                    // list.
                    if (objects.Count() == 0)
                    {
                        rawObjects = null;
                    }
                    else
                    {
                        // GetDataRecord turns each object into one row of the table type. The
                        // records are built before the connection opens.
                        rawObjects.AddRange(objects.Select(o => o.GetDataRecord()));
                    }

                    connection.Open();

                    var cmd = connection.CreateCommand();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "dbo.sp_common_web_protocol_report_by_objects";
                    cmd.CommandTimeout = _defaultCommandTimeoutValue;
                    // DeriveParameters asks the server for the procedure's parameter list, which
                    // needs the open connection and the StoredProcedure command type set above.
                    // The assignments below index that list by name, so a name the procedure lacks
                    // throws IndexOutOfRangeException.
                    SqlCommandBuilder.DeriveParameters(cmd);

                    cmd.Parameters["@objects"].Value = rawObjects;
                    // TypeName is set after deriving, so the structured parameter is sent with the
                    // two-part name dbo.ProtocolReportObject. The records from GetDataRecord must
                    // match the columns of that table type.
                    cmd.Parameters["@objects"].TypeName = "dbo.ProtocolReportObject"; //This is a UDT created in SQL
                    cmd.Parameters["@filter"].Value = filter;
                    cmd.Parameters["@filterStr"].Value = filterString;
                    cmd.Parameters["@maxRow"].Value = maxRow;
                    cmd.Parameters["@dateStart"].Value = dateStart;
                    cmd.Parameters["@dateEnd"].Value = dateEnd;

                    var result = new List<ProtocolEventGrid>();
                    // Each Read advances one row, and the ProtocolEventGrid constructor reads that
                    // current row, so the list keeps the procedure's row order.
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            result.Add(new ProtocolEventGrid(dr));
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    // The connection is closed before rethrowing. throw; keeps the original stack
                    // trace, and the using block would dispose the connection either way.
                    connection.Close();
                    throw;
                }
            }
        }

        #region ProtocolByDepartment

        /// <summary>
        /// Department variant of the table-valued report. The flow is the same, but it calls a
        /// different procedure, passes the extra departments string and produces
        /// ProtocolByDepartmentEventGrid rows.
        /// </summary>
        public List<ProtocolByDepartmentEventGrid> GetProtocolByDepartmentReportData(DateTime dateStart, DateTime dateEnd, IEnumerable<ProtocolReportObject> objects, int filter, string filterString, int maxRow, string departments)
        {
            using (var connection = new SqlConnection(_connectionString + ";Connection Timeout=3000"))
            {
                try
                {
                    var rawObjects = new List<Microsoft.SqlServer.Server.SqlDataRecord>();
                    // Same rule as the other overload: an empty input is sent as null, not as an
                    // empty record list.
                    if (objects.Count() == 0)
                    {
                        rawObjects = null;
                    }
                    else
                    {
                        rawObjects.AddRange(objects.Select(o => o.GetDataRecord()));
                    }

                    connection.Open();
                    
                    var cmd = connection.CreateCommand();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "dbo.sp_common_web_protocol_by_department_report_by_objects";
                    cmd.CommandTimeout = _defaultCommandTimeoutValue;
                    // The parameter names come from the procedure, so besides the six shared with
                    // the other report it must also declare @departments.
                    SqlCommandBuilder.DeriveParameters(cmd);

                    cmd.Parameters["@objects"].Value = rawObjects;
                    cmd.Parameters["@objects"].TypeName = "dbo.ProtocolReportObject"; //This is a UDT created in SQL
                    cmd.Parameters["@filter"].Value = filter;
                    cmd.Parameters["@filterStr"].Value = filterString;
                    cmd.Parameters["@maxRow"].Value = maxRow;
                    cmd.Parameters["@dateStart"].Value = dateStart;
                    cmd.Parameters["@dateEnd"].Value = dateEnd;
                    // departments is passed through unchanged, so its format is whatever the
                    // procedure expects.
                    cmd.Parameters["@departments"].Value = departments;

                    var result = new List<ProtocolByDepartmentEventGrid>();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            result.Add(new ProtocolByDepartmentEventGrid(dr));
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    connection.Close();
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a typed input parameter. A null value is replaced by an empty string, so a null
        /// argument is sent as empty text rather than left unset.
        /// </summary>
        private SqlParameter createInputParam(string paramName, System.Data.SqlDbType dbType, object objValue)
        {
            SqlParameter currentParam = new SqlParameter(paramName, dbType);
            if (objValue == null)
            {
                objValue = string.Empty;
            }
            currentParam.Value = objValue;
            return currentParam;
        }
        #endregion
        
        /// <summary>
        /// Данные для графического яопрта протокола событий
        /// </summary>
        /// <param name="dateStart"></param>
        /// <param name="dateEnd"></param>
        /// <param name="events"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public List<ObjectEvents> GetGraphicalProtocolReportData(DateTime dateStart, DateTime dateEnd, IEnumerable<string> events, int filter)
        {
            // Event ids are comma-joined into one argument. The dates and filter pass through
            // unchanged, and the rows are materialized before the context closes.
            using (var db = createDataContext())
            {
                return db.sp_common_web_report_get_object_events(String.Join(",", events), dateStart, dateEnd, filter).ToList();
            }
        }

        /// <summary>
        /// Runs the same procedure as GetGraphicalProtocolReportData and converts the rows with
        /// createDataSet, so the table's columns come from the first row's description.
        /// </summary>
        public System.Data.DataSet GetGraphicalDataSet(DateTime dateStart, DateTime dateEnd, IEnumerable<string> events, int filter)
        {
            using (var db = createDataContext())
            {
                return createDataSet(db.sp_common_web_report_get_object_events(String.Join(",", events), dateStart, dateEnd, filter).ToList());
            }
        }

        #region update
        /// <summary>
        /// Декодирование значений пареметров
        /// </summary>
        /// <param name="str"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private string DecodeParam(string objtype, string str, string value, bool isNew)
        {
            string res = string.Empty;
            if (objtype == "RIGHTS")
            {
                if (str.Contains("PERSON.person"))
                {
                    var person = GetIntellectUserById(value);
                    if (isNew)
                    {
                        var addedUser = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "AddedUser");
                        res = string.Format("{0} {1}", addedUser, value);
                    }
                    else
                    {
                        var delUser = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "DeletedUser");
                        res = string.Format("{0} {1}", delUser, value);
                    }
                    if (person != null)
                    {
                        res = string.Format("{0} - {1} {2} {3}", res, person.name, person.surname, person.patronymic);
                    }
                }
            }
            if (res != string.Empty)
            {
                // The leading space and parentheses let callers place the result directly after a
                // value.
                res = string.Format(" ({0})", res);
            }
            return res;
        }
        
        /// <summary>
        /// Splits ParamString at each occurrence of Splitter but keeps the splitter's first
        /// character on each piece, so with "&gt;," every piece ends in its closing '&gt;'.
        /// Example: "a&lt;1&gt;,b&lt;2&gt;," finds "&gt;," at 3 and takes "a&lt;1&gt;", resumes at
        /// 5, finds it at 8 and takes "b&lt;2&gt;", then finds none from 10 and stops. Text after
        /// the last separator is dropped, which is why callers append a comma. A value that
        /// contains the separator is split inside.
        /// </summary>
        private IEnumerable<string> GetParseChange(string ParamString, string Splitter)
        {
            List<string> changeList = new List<string>();
            int nextSplitterBeginIndex = 0;
            int lastSplitterIndex = 0;
            do
            {
                nextSplitterBeginIndex = ParamString.IndexOf(Splitter, lastSplitterIndex);
                // A separator found at index 0 is still added, but the loop condition then ends
                // the loop after that single piece.
                if (nextSplitterBeginIndex >= 0)
                {
                    changeList.Add(ParamString.Substring(lastSplitterIndex, nextSplitterBeginIndex - lastSplitterIndex + 1).Trim());
                    lastSplitterIndex = nextSplitterBeginIndex + Splitter.Length;
                }
            } while (nextSplitterBeginIndex > 0);
            return changeList;
        }

        /// <summary>
        /// Formats each level id as a display string. If a levels_times entry of the form id_time
        /// starts with the same id, the result is "[id]name/time", or "[id]/time" for an unknown
        /// id. Otherwise it is the localized permanent prefix followed by "[id]name" or "[id]".
        /// Example: level 3 named Gate, ids [3, 5] and times [3_7] give ["[3]Gate/7",
        /// "&lt;prefix&gt; [5]"]. Only the first matching time entry is used, and a matching entry
        /// without an underscore throws at parts[1].
        /// </summary>
        private List<string> getFullAccessLevels(List<IntellectObjectInfo> levels, List<string> personLevelIds, List<string> personLevelTimesIds)
        {
            List<string> accessLevels = new List<string>();

            foreach (var levelId in personLevelIds)
            {
                var level = levels.FirstOrDefault(i => i.id == levelId);
                var accessWithTime = default(string);

                foreach(string levelWithTime in personLevelTimesIds) {
                    var parts = levelWithTime.Split('_');

                    if (parts[0] == levelId)
                    {
                        accessWithTime = (level == null
                            ? string.Format("[{0}]/{1}", levelId, parts[1])
                            : string.Format("[{0}]{1}/{2}", levelId, level.name, parts[1])
                        );
                        break;
                    }
                }

                var access = level == null
                    ? string.Format("{0} [{1}]", SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "PermanentAccessLevelPrefix"), levelId)
                    : string.Format("{0} [{1}]{2}", SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "PermanentAccessLevelPrefix"), levelId, level.name);

                accessLevels.Add(accessWithTime == null ? access : accessWithTime);
            }

            return accessLevels;
        }

        /// <summary>
        /// Joins the ids as "[id]name" when the id is in levels and as "[id]" otherwise. Example:
        /// [3, 9] with only 3 known gives "[3]Gate,[9]". An empty list gives an empty string.
        /// </summary>
        private string getPersonLevels(List<IntellectObjectInfo> levels, List<string> personLevelIds)
        {
            return string.Join(",", personLevelIds.Select(e =>
                levels.FirstOrDefault(d => d.id == e) != null
                    ? string.Format("[{0}]{1}", e, levels.FirstOrDefault(d => d.id == e).name)
                    : string.Format("[{0}]", e)).ToList());
        }

        /// <summary>
        /// Rewrites personLevelIds in place, turning each known "id_time" into "[id]name\time", and
        /// returns the entries comma-joined. This uses a backslash where getFullAccessLevels uses a
        /// slash. Unknown ids keep the raw text. Any exception, such as a known id whose entry has
        /// no underscore, discards all the work and returns an empty string. Callers pass lists
        /// built just for this call.
        /// </summary>
        private string getPersonLevelTimes(List<IntellectObjectInfo> levels, List<string> personLevelIds)
        {
            try
            {
                for (var i = 0; i < personLevelIds.Count; i++)
                {
                    string[] pair = personLevelIds[i].Split('_');

                    var level = levels.FirstOrDefault(pl => pl.id == pair[0]);

                    personLevelIds[i] = level == null ? personLevelIds[i] : string.Format("[{0}]{1}\\{2}", pair[0], level.name, pair[1]);
                }
            }
            catch
            {
                return "";
            }

            return string.Join(",", personLevelIds);
        }

        /// <summary>
        /// Appends one segment "&lt;AccessLevels caption&gt; &lt;old&gt; =&gt; &lt;new&gt;;" plus
        /// endStr, listing timed and permanent levels together through getFullAccessLevels. With
        /// parseLevelsInUpdateProtocol, each side lists only entries missing from the other;
        /// without it, both full lists are shown. Example with parsing: old ["[3]Gate/7"] and new
        /// ["[3]Gate/7", "&lt;prefix&gt; [5]"] give "&lt;&gt; =&gt; &lt;&lt;prefix&gt; [5]&gt;".
        /// </summary>
        private string formatPersonFullLevel(string change, List<string> old_level_ids, List<string> old_levels_times, List<string> new_level_ids, List<string> new_levels_times, List<IntellectObjectInfo> personLevels, string endStr, bool parseLevelsInUpdateProtocol)
        {
            List<string> old_levels = getFullAccessLevels(personLevels, old_level_ids, old_levels_times);
            List<string> new_levels = getFullAccessLevels(personLevels, new_level_ids, new_levels_times);
            List<string> change_old = parseLevelsInUpdateProtocol ? old_levels.Where(ol => !new_levels.Any(nl => ol == nl)).ToList() : old_levels;
            List<string> change_new = parseLevelsInUpdateProtocol ? new_levels.Where(nl => !old_levels.Any(ol => ol == nl)).ToList() : new_levels;

            return string.Format("{0}{1} <{2}> => <{3}>;{4}", change, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "AccessLevels"), string.Join(",", change_old), string.Join(",", change_new), endStr);
        }

        /// <summary>
        /// Reads level_id and levels_times from both dictionaries, splitting on commas and dropping
        /// blank entries; a missing key counts as an empty list. Example: level_id "3,5," becomes
        /// [3, 5].
        /// </summary>
        private string getPersonFullLevelChange(string change, Dictionary<string, string> oldParamDic, Dictionary<string, string> newParamsDic,
            List<IntellectObjectInfo> personLevels, string endStr, bool parseLevelsInUpdateProtocol)
        {
            var oldLevels = oldParamDic.Keys.Contains("level_id")
                ? oldParamDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();
            var newLevels = newParamsDic.Keys.Contains("level_id")
                ? newParamsDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();
            var oldTimeLevels = oldParamDic.Keys.Contains("levels_times")
                ? oldParamDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();
            var newTimeLevels = newParamsDic.Keys.Contains("levels_times")
                ? newParamsDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();

            return formatPersonFullLevel(change, oldLevels, oldTimeLevels, newLevels, newTimeLevels, personLevels, endStr, parseLevelsInUpdateProtocol);
        }

        /// <summary>
        /// Permanent-level counterpart of formatPersonFullLevel, shown under the localized
        /// PermanentLevels caption. Passing an empty time list makes every id render with the
        /// permanent prefix.
        /// </summary>
        private string formatPersonPermanentLevel(string change, List<string> old_level_ids, List<string> new_level_ids, List<IntellectObjectInfo> personLevels, string endStr, bool parseLevelsInUpdateProtocol)
        {
            List<string> old_levels = getFullAccessLevels(personLevels, old_level_ids, new List<string>());
            List<string> new_levels = getFullAccessLevels(personLevels, new_level_ids, new List<string>());
            List<string> change_old = parseLevelsInUpdateProtocol ? old_levels.Where(ol => !new_levels.Any(nl => ol == nl)).ToList() : old_levels;
            List<string> change_new = parseLevelsInUpdateProtocol ? new_levels.Where(nl => !old_levels.Any(ol => ol == nl)).ToList() : new_levels;

            return string.Format("{0}{1} <{2}> => <{3}>;{4}", change, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "PermanentLevels"), string.Join(",", change_old), string.Join(",", change_new), endStr);
        }

        /// <summary>
        /// Finds levels without a time limit: the ids in level_id that have no id_time entry in
        /// levels_times. Example: level_id "3,5" with levels_times "3_7" leaves [5]. When neither
        /// side has such a level, change is returned unchanged and no segment is added.
        /// </summary>
        private string getPersonPermanentLevelChange(string change, Dictionary<string, string> oldParamDic, Dictionary<string, string> newParamsDic,
            List<IntellectObjectInfo> personLevels, string endStr, bool parseLevelsInUpdateProtocol)
        {
            var oldLevels = oldParamDic.Keys.Contains("level_id")
                ? oldParamDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();
            var newLevels = newParamsDic.Keys.Contains("level_id")
                ? newParamsDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();
            var oldTimeLevels = oldParamDic.Keys.Contains("levels_times")
                ? oldParamDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();
            var newTimeLevels = newParamsDic.Keys.Contains("levels_times")
                ? newParamsDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                : new List<string>();
            var newLevelTimes_ids = newTimeLevels.Select(e => e.Split('_')[0]).ToList();
            var oldLevelTimes_ids = oldTimeLevels.Select(e => e.Split('_')[0]).ToList();
            var new_levels = newLevels.Where(level => !newLevelTimes_ids.Any(lt => lt == level)).ToList();
            var old_levels = oldLevels.Where(level => !oldLevelTimes_ids.Any(lt => lt == level)).ToList();

            if (new_levels.Count > 0 || old_levels.Count > 0)
            {
                return formatPersonPermanentLevel(change, old_levels, new_levels, personLevels, endStr, parseLevelsInUpdateProtocol);
            }

            return change;
        }

        /// <summary>
        /// Writes "key &lt;removed&gt; =&gt; &lt;added&gt;;" plus endStr. Removed are the old ids
        /// absent from new, added are the new ids absent from old, and getPersonLevels resolves
        /// both. Example: old [3, 5] and new [5, 9], with 9 unknown, give "level_id &lt;[3]Gate&gt;
        /// =&gt; &lt;[9]&gt;;".
        /// </summary>
        private string getPersonLevelsChange(string change, string key, string[] old_levels, string[] new_levels, List<IntellectObjectInfo> personLevels, string endStr)
        {
            List<string> change_old = old_levels.Where(ol => !new_levels.Any(nl => ol == nl)).ToList();
            List<string> change_new = new_levels.Where(nl => !old_levels.Any(ol => ol == nl)).ToList();

            return string.Format("{0}{1} <{2}> => <{3}>;{4}", change, key, getPersonLevels(personLevels, change_old), getPersonLevels(personLevels, change_new), endStr);
        }

        /// <summary>
        /// Same symmetric difference, but over whole id_time entries. Changing only the time of one
        /// level therefore lists its old entry on one side and its new entry on the other, both
        /// resolved by getPersonLevelTimes.
        /// </summary>
        private string getPersonLevelsTimesChange(string change, string key, string[] old_levels, string[] new_levels, List<IntellectObjectInfo> personLevels, string endStr)
        {
            List<string> change_old = old_levels.Where(ol => !new_levels.Any(nl => ol == nl)).ToList();
            List<string> change_new = new_levels.Where(nl => !old_levels.Any(ol => ol == nl)).ToList();

            return string.Format("{0}{1} <{2}> => <{3}>;{4}", change, key, getPersonLevelTimes(personLevels, change_old), getPersonLevelTimes(personLevels, change_new), endStr);
        }

        /// <summary>
        /// Fills each row's chanage with readable change text and returns the same list with
        /// unchanged rows removed. Each row's old_param and new_param, written as
        /// "key&lt;value&gt;,key&lt;value&gt;", are parsed into dictionaries and compared. A
        /// changed key, a new non-empty key or a removed non-empty key each append one segment
        /// ending in ";" and endStr. A row that fails to parse keeps "Parameter string parse error"
        /// and is not removed.
        /// </summary>
        private List<UpdateProtocolData> GetChange(List<UpdateProtocolData> updateProtocol, CommonPluginConfigSettings settings, string endStr)
        {
            var result = new List<UpdateProtocolData>();
            List<IntellectObjectInfo> personLevels = null;
            using (DbContext db = new DbContext(_connectionString))
            {
                // Level names are read through _connectionString, while the report methods use
                // DBSettings.IntellectDB.
                personLevels = db.Database.SqlQuery<IntellectObjectInfo>(@"select name, id from dbo.OBJ_LEVEL").ToList();
            }
            // These pseudo levels let ids "-" and "*" resolve to the localized NoLevel and
            // FullLevel captions in every level formatter.
            personLevels.Add(new IntellectObjectInfo { id = "-", name = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "NoLevel") });
            personLevels.Add(new IntellectObjectInfo { id = "*", name = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "FullLevel") });

            foreach (var obj in updateProtocol)
            {
                string separator = ">,";
                // Each piece must be key<value>, with no angle brackets inside the key or the
                // value. A piece that does not match yields an empty key and value. A second such
                // piece, or any repeated key, makes Dictionary.Add throw, and the catch turns that
                // into the parse error text.
                string pattern = @"^([^\<\>]+)\<([^\<\>]*)\>$";

                obj.chanage = string.Empty;
                try
                {
                    // The appended comma gives the last pair the ">," terminator that
                    // GetParseChange needs. An empty or null parameter string yields no pieces and
                    // an empty dictionary.
                    var oldSplitList = GetParseChange(obj.old_param + ",", separator);
                    var oldParamDic = new Dictionary<string, string>();
                    var newSplitList = GetParseChange(obj.new_param + ",", separator);
                    var newParamsDic = new Dictionary<string, string>();

                    foreach (var t in oldSplitList)
                    {
                        Match match = Regex.Match(t, pattern);
                        oldParamDic.Add(match.Groups[1].Value, match.Groups[2].Value);
                    }

                    foreach (var t in newSplitList)
                    {
                        Match match = Regex.Match(t, pattern);
                        newParamsDic.Add(match.Groups[1].Value, match.Groups[2].Value);
                    }

                    // These flags keep the combined and permanent level segments to at most one
                    // per row, even though either level key can trigger them in either loop.
                    bool wasPersonChange = false;
                    bool wasPersonPermanentLevelChange = false;
                    foreach (var param in newParamsDic) // изменения и новые пар-ры
                    {
                        if (oldParamDic.ContainsKey(param.Key) && oldParamDic[param.Key] != param.Value)
                        {
                            // Permanent-level output does not continue the loop. With
                            // CombineLevelsColumns off, the same key is still reported below as
                            // its own segment.
                            if (settings.AddPermanentLevelsAccessColumn)
                            {
                                if (param.Key == "level_id" || param.Key == "levels_times")
                                {
                                    if (!wasPersonPermanentLevelChange)
                                    {
                                        obj.chanage = getPersonPermanentLevelChange(obj.chanage, oldParamDic, newParamsDic, personLevels, endStr, settings.ParseLevels);
                                    }
                                    wasPersonPermanentLevelChange = true;
                                }
                            }

                            if (settings.CombineLevelsColumns)
                            {
                                if (param.Key == "level_id" || param.Key == "levels_times")
                                {
                                    if (!wasPersonChange)
                                    {
                                        obj.chanage = getPersonFullLevelChange(obj.chanage, oldParamDic, newParamsDic, personLevels, endStr, settings.ParseLevels);
                                    }
                                    wasPersonChange = true;
                                    // continue skips the per-key output, so with
                                    // CombineLevelsColumns on, level keys appear only in the
                                    // combined segment.
                                    continue;
                                }
                            }

                            // With ParseLevels, the level keys list only the ids that differ.
                            // Without it, they fall through to the raw old => new text below.
                            if (param.Key == "level_id" && settings.ParseLevels)
                            {
                                obj.chanage = getPersonLevelsChange(obj.chanage, param.Key, oldParamDic[param.Key].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), param.Value.Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), personLevels, endStr);
                            }
                            else if (param.Key == "levels_times" && settings.ParseLevels)
                            {
                                obj.chanage = getPersonLevelsTimesChange(obj.chanage, param.Key, oldParamDic[param.Key].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), param.Value.Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), personLevels, endStr);
                            }
                            else
                            {
                                // Raw form, for example "name <A> => <B>;" followed by endStr.
                                obj.chanage = string.Format("{0}{1} <{2}> => <{3}>;{4}", obj.chanage, param.Key, oldParamDic[param.Key], param.Value, endStr);
                            }
                        }
                        else if (!String.IsNullOrEmpty(param.Value.ToString()) && !oldParamDic.ContainsKey(param.Key))
                        {
                            if (settings.AddPermanentLevelsAccessColumn)
                            {
                                if (param.Key == "level_id" || param.Key == "levels_times")
                                {
                                    if (!wasPersonPermanentLevelChange)
                                    {
                                        obj.chanage = getPersonPermanentLevelChange(obj.chanage, oldParamDic, newParamsDic, personLevels, endStr, settings.ParseLevels);
                                    }
                                    wasPersonPermanentLevelChange = true;
                                }
                            }

                            if (settings.CombineLevelsColumns)
                            {
                                if (param.Key == "level_id" || param.Key == "levels_times")
                                {
                                    if (!wasPersonChange)
                                    {
                                        obj.chanage = getPersonFullLevelChange(obj.chanage, oldParamDic, newParamsDic, personLevels, endStr, settings.ParseLevels);
                                    }
                                    wasPersonChange = true;
                                    continue;
                                }
                            }

                            if (param.Key == "level_id" && settings.ParseLevels)
                            {
                                // An empty old array makes every new id count as added.
                                obj.chanage = getPersonLevelsChange(obj.chanage, param.Key, new string[] { }, param.Value.Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), personLevels, endStr);
                            }
                            else if (param.Key == "levels_times" && settings.ParseLevels)
                            {
                                obj.chanage = getPersonLevelsTimesChange(obj.chanage, param.Key, new string[] { }, param.Value.Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), personLevels, endStr);
                            }
                            else
                            {
                                // Added keys get the DecodeParam suffix with isNew true, giving
                                // "key <> => <value> (...);" for a decoded key.
                                obj.chanage = string.Format("{0}{1} <> => <{2}>{3};{4}", obj.chanage, param.Key, param.Value, DecodeParam(obj.objtype_original, param.Key, param.Value, true), endStr);
                            }
                        }
                    }

                    foreach (var param in oldParamDic) // удаленные
                    {
                        // Removed key: non-empty in the old parameters and absent from the new. It
                        // mirrors the added case with old and new swapped, and DecodeParam is
                        // called with isNew false.
                        if (!String.IsNullOrEmpty(param.Value.ToString()) && !newParamsDic.ContainsKey(param.Key))
                        {
                            if (settings.AddPermanentLevelsAccessColumn)
                            {
                                if (param.Key == "level_id" || param.Key == "levels_times")
                                {
                                    if (!wasPersonPermanentLevelChange)
                                    {
                                        obj.chanage = getPersonPermanentLevelChange(obj.chanage, oldParamDic, newParamsDic, personLevels, endStr, settings.ParseLevels);
                                    }
                                    wasPersonPermanentLevelChange = true;
                                }
                            }

                            if (settings.CombineLevelsColumns)
                            {
                                if (param.Key == "level_id" || param.Key == "levels_times")
                                {
                                    if (!wasPersonChange)
                                    {
                                        obj.chanage = getPersonFullLevelChange(obj.chanage, oldParamDic, newParamsDic, personLevels, endStr, settings.ParseLevels);
                                    }
                                    wasPersonChange = true;
                                    continue;
                                }
                            }

                            if (param.Key == "level_id" && settings.ParseLevels)
                            {
                                obj.chanage = getPersonLevelsChange(obj.chanage, param.Key, param.Value.ToString().Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), new string[] { }, personLevels, endStr);
                            }
                            else if (param.Key == "levels_times" && settings.ParseLevels)
                            {
                                obj.chanage = getPersonLevelsTimesChange(obj.chanage, param.Key, param.Value.ToString().Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToArray(), new string[] { }, personLevels, endStr);
                            }
                            else
                            {
                                obj.chanage = string.Format("{0}{1} <{2}> => <>{3};{4}", obj.chanage, param.Key, param.Value, DecodeParam(obj.objtype_original, param.Key, param.Value, false), endStr);
                            }
                        }
                    }
                    // Rows with no segment are collected here and removed after the loop, because
                    // removing items inside the foreach would break the enumeration.
                    if (obj.chanage.Length == 0)
                    {
                        result.Add(obj);
                    }
                }
                catch
                {
                    obj.chanage = "Parameter string parse error";
                }
            }
            // Removes the collected rows from the caller's list and returns that same instance, so
            // GetUpdateReportData may ignore the return value.
            result.ForEach(f => updateProtocol.Remove(f));
            return updateProtocol;
        }

        /// <summary>
        /// Builds a DataSet with one table, "Data". It has fixed columns date, objname, objid,
        /// userid and action, plus name_old and name_new columns for each selected column. For each
        /// update row, the parameter strings are parsed as in GetChange and the selected columns
        /// are compared. A row is added only when at least one column changed. When either side has
        /// no parameters, as with creation or deletion rows, every selected column counts as
        /// changed. Rows that fail to parse are skipped and only get the error text in chanage.
        /// </summary>
        private DataSet GetPersonChange(List<CheckListWithDescriptionData> columns, List<UpdateProtocolData> updateProtocol, CommonPluginConfigSettings settings, string endStr)
        {
            var ds = new DataSet();
            var dt = new DataTable("Data");
            var dateCol = new DataColumn("date", typeof(DateTime));
            var objCol = new DataColumn("objname");
            var objidCol = new DataColumn("objid");
            var userCol = new DataColumn("userid");
            var actionCol = new DataColumn("action");
            dt.Columns.AddRange(new DataColumn[] { dateCol, objCol, objidCol, userCol, actionCol });

            List<IntellectObjectInfo> personLevels = null;
            List<IntellectObjectInfo> departments = null;
            // Level and department names are loaded once per call and used to resolve ids in the
            // level and parent_id cells.
            using (DbContext db = new DbContext(_connectionString))
            {
                personLevels = db.Database.SqlQuery<IntellectObjectInfo>(@"select name, id from dbo.OBJ_LEVEL").ToList();
                departments = db.Database.SqlQuery<IntellectObjectInfo>(@"select name, id from dbo.OBJ_DEPARTMENT").ToList();
            }
            personLevels.Add(new IntellectObjectInfo { id = "-", name = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "NoLevel") });
            personLevels.Add(new IntellectObjectInfo { id = "*", name = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "FullLevel") });

            ds.Tables.AddRange(new DataTable[] { dt });

            var setList = new Dictionary<string, DataColumn>();
            // Selected column names must be distinct, because each name adds two DataColumns to
            // the same table and a duplicate name throws. setList maps each suffixed name to its
            // column for filling rows later.
            foreach (var c in columns.Select(c => c.Name).ToList())
            {
                var colOld = new DataColumn(c + "_old");
                var colNew = new DataColumn(c + "_new");
                setList[c + "_old"] = colOld;
                setList[c + "_new"] = colNew;
                dt.Columns.AddRange(new DataColumn[] { colOld, colNew });
            }

            foreach (var upd in updateProtocol)
            {
                string separator = ">,";
                string pattern = @"^([^\<\>]+)\<([^\<\>]*)\>$";

                upd.chanage = string.Empty;
                try
                {
                    var oldSplitList = GetParseChange(upd.old_param + ",", separator);
                    var oldParamDic = new Dictionary<string, string>();
                    var newSplitList = GetParseChange(upd.new_param + ",", separator);
                    var newParamsDic = new Dictionary<string, string>();

                    foreach (var t in oldSplitList)
                    {
                        Match match = Regex.Match(t, pattern);
                        oldParamDic.Add(match.Groups[1].Value, match.Groups[2].Value);
                    }

                    foreach (var t in newSplitList)
                    {
                        Match match = Regex.Match(t, pattern);
                        newParamsDic.Add(match.Groups[1].Value, match.Groups[2].Value);
                    }

                    // paramDictionary collects the name_old and name_new values of changed
                    // columns. A column with no entry is written as empty text later.
                    bool wasChange = false;
                    var paramDictionary = new Dictionary<string, string>();
                    foreach (var c in columns.Select(c => c.Name).ToList())
                    {
                        if (settings.CombineLevelsColumns && c == "access_levels")
                        {
                            // The combined access_levels column is handled here only when one side
                            // is empty or both sides carry both level keys. In any other row it
                            // falls through to the generic comparison below, which looks for a
                            // parameter literally named access_levels.
                            if (oldParamDic.Count == 0 || newParamsDic.Count == 0 || (oldParamDic.ContainsKey("level_id") && newParamsDic.ContainsKey("level_id") && oldParamDic.ContainsKey("levels_times") && newParamsDic.ContainsKey("levels_times")))
                            {
                                var newLevels = newParamsDic.ContainsKey("level_id") ? newParamsDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var oldLevels = oldParamDic.ContainsKey("level_id") ? oldParamDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var oldTimeLevels = oldParamDic.ContainsKey("levels_times") ? oldParamDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var newTimeLevels = newParamsDic.ContainsKey("levels_times") ? newParamsDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                // The two joined lists are concatenated with no separator between
                                // them. The result only tests whether both sides are empty, and in
                                // that case the column is skipped.
                                var oldValue = string.Join(",", oldLevels) + string.Join(",", oldTimeLevels);
                                var newValue = string.Join(",", newLevels) + string.Join(",", newTimeLevels);

                                if (oldValue == "" && newValue == "")
                                    continue;
                                wasChange = true;
                                // The raw strings are stored under access_levels_* keys and
                                // formatted with getFullAccessLevels when the row is filled.
                                paramDictionary["access_levels_level_id_old"] = oldParamDic.ContainsKey("level_id") ? oldParamDic["level_id"] : "";
                                paramDictionary["access_levels_level_id_new"] = newParamsDic.ContainsKey("level_id") ? newParamsDic["level_id"] : "";
                                paramDictionary["access_levels_levels_times_old"] = oldParamDic.ContainsKey("levels_times") ? oldParamDic["levels_times"] : "";
                                paramDictionary["access_levels_levels_times_new"] = newParamsDic.ContainsKey("levels_times") ? newParamsDic["levels_times"] : "";
                                continue;
                            }
                        }

                        if (settings.AddPermanentLevelsAccessColumn && c == "permanent_levels")
                        {
                            if (oldParamDic.Count == 0 || newParamsDic.Count == 0 || (oldParamDic.ContainsKey("level_id") && newParamsDic.ContainsKey("level_id") && oldParamDic.ContainsKey("levels_times") && newParamsDic.ContainsKey("levels_times")))
                            {
                                var newLevels = newParamsDic.ContainsKey("level_id")
                                    ? newParamsDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                                    : new List<string>();
                                var oldLevels = oldParamDic.ContainsKey("level_id")
                                    ? oldParamDic["level_id"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                                    : new List<string>();
                                var oldTimeLevels = oldParamDic.ContainsKey("levels_times")
                                    ? oldParamDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                                    : new List<string>();
                                var newTimeLevels = newParamsDic.ContainsKey("levels_times")
                                    ? newParamsDic["levels_times"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList()
                                    : new List<string>();
                                // As in getPersonPermanentLevelChange, permanent levels are the
                                // ids with no id_time entry. The column is skipped when neither
                                // side has any.
                                var newLevelTimes_ids = newTimeLevels.Select(e => e.Split('_')[0]).ToList();
                                var oldLevelTimes_ids = oldTimeLevels.Select(e => e.Split('_')[0]).ToList();
                                var old_levels = oldLevels.Where(level => !oldLevelTimes_ids.Any(lt => lt == level)).ToList();
                                var new_levels = newLevels.Where(level => !newLevelTimes_ids.Any(lt => lt == level)).ToList();

                                if (old_levels.Count <= 0 && new_levels.Count <= 0)
                                    continue;
                                wasChange = true;
                                paramDictionary["permanent_levels_new"] = string.Join(",", new_levels);
                                paramDictionary["permanent_levels_old"] = string.Join(",", old_levels);
                                continue;
                            }
                        }

                        // Generic change test: the key is on both sides with different values, or
                        // one side has no parameters at all.
                        if ((oldParamDic.ContainsKey(c) && newParamsDic.ContainsKey(c) && newParamsDic[c] != oldParamDic[c]) || oldParamDic.Count == 0 || newParamsDic.Count == 0)
                        {
                            if (c == "level_id" || c == "levels_times")
                            {
                                var newValueList = newParamsDic.ContainsKey(c) ? newParamsDic[c].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var oldValueList = oldParamDic.ContainsKey(c) ? oldParamDic[c].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var newValue = string.Join(",", newValueList);
                                var oldValue = string.Join(",", oldValueList);
                                // Level lists are compared after dropping blank entries, so "3,5,"
                                // and "3,5" count as equal and the column is skipped.
                                if (newValue == oldValue)
                                {
                                    continue;
                                }
                            }

                            wasChange = true;
                            if (oldParamDic.ContainsKey(c))
                            {
                                paramDictionary[c + "_old"] = oldParamDic[c];
                            }

                            if (newParamsDic.ContainsKey(c))
                            {
                                paramDictionary[c + "_new"] = newParamsDic[c];
                            }
                        }
                    }

                    if (wasChange)
                    {
                        var reportRow = dt.NewRow();
                        reportRow[dateCol] = upd.date;
                        // A blank user id is shown as the localized Admin caption.
                        if (upd.userid.Trim() == "")
                        {
                            reportRow[userCol] = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "Admin");
                        }
                        else
                        {
                            reportRow[userCol] = upd.userid;
                        }

                        reportRow[objidCol] = upd.objid;
                        reportRow[objCol] = upd.objname;
                        reportRow[actionCol] = upd.action;

                        foreach (var c in columns.Select(c => c.Name).ToList())
                        {
                            if (c == "parent_id")
                            {
                                // parent_id values are resolved against departments as "name[id]",
                                // the reverse of the "[id]name" order used for levels, and unknown
                                // ids show as "[id]". A missing entry gives an empty cell, while a
                                // stored empty string renders as "[]".
                                var val = paramDictionary.ContainsKey(c + "_old")
                                    ? string.Join(",", paramDictionary[c + "_old"].Split(new char[] { ',' }).Select(e => departments.FirstOrDefault(d => d.id == e) != null ? string.Format("{0}[{1}]", departments.FirstOrDefault(d => d.id == e).name, e) : string.Format("[{0}]", e)).ToList())
                                    : "";
                                reportRow[setList[c + "_old"]] = val;

                                val = paramDictionary.ContainsKey(c + "_new")
                                    ? string.Join(",", paramDictionary[c + "_new"].Split(new char[] { ',' }).Select(e => departments.FirstOrDefault(d => d.id == e) != null ? string.Format("{0}[{1}]", departments.FirstOrDefault(d => d.id == e).name, e) : string.Format("[{0}]", e)).ToList())
                                    : "";
                                reportRow[setList[c + "_new"]] = val;
                            }
                            else if (c == "level_id")
                            {
                                var old_levels = paramDictionary.Keys.Contains(c + "_old") ? paramDictionary[c + "_old"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var new_levels = paramDictionary.Keys.Contains(c + "_new") ? paramDictionary[c + "_new"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                // With ParseLevels, only the ids that differ between old and new
                                // are shown; otherwise both full lists are shown.
                                var change_old = settings.ParseLevels ? old_levels.Where(ol => !new_levels.Any(nl => ol == nl)).ToList() : old_levels;
                                var change_new = settings.ParseLevels ? new_levels.Where(nl => !old_levels.Any(ol => ol == nl)).ToList() : new_levels;

                                var val = getPersonLevels(personLevels, change_old);
                                reportRow[setList[c + "_old"]] = val;

                                val = getPersonLevels(personLevels, change_new);
                                reportRow[setList[c + "_new"]] = val;
                            }
                            else if (c == "levels_times")
                            {
                                var old_levels = paramDictionary.Keys.Contains(c + "_old") ? paramDictionary[c + "_old"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var new_levels = paramDictionary.Keys.Contains(c + "_new") ? paramDictionary[c + "_new"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var change_old = settings.ParseLevels ? old_levels.Where(ol => !new_levels.Any(nl => ol == nl)).ToList() : old_levels;
                                var change_new = settings.ParseLevels ? new_levels.Where(nl => !old_levels.Any(ol => ol == nl)).ToList() : new_levels;

                                // getPersonLevelTimes rewrites change_old and change_new in place.
                                // These lists are built for this cell alone, so the change affects
                                // nothing else.
                                var val = getPersonLevelTimes(personLevels, change_old);
                                reportRow[setList[c + "_old"]] = val;

                                val = getPersonLevelTimes(personLevels, change_new);
                                reportRow[setList[c + "_new"]] = val;
                            }
                            else if (settings.CombineLevelsColumns && c == "access_levels")
                            {
                                // Combined cell: each side becomes getFullAccessLevels strings
                                // joined by ", ", cut down to the difference when ParseLevels is
                                // set.
                                var old_level_ids = paramDictionary.Keys.Contains("access_levels_level_id_old") ? paramDictionary["access_levels_level_id_old"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var new_level_ids = paramDictionary.Keys.Contains("access_levels_level_id_new") ? paramDictionary["access_levels_level_id_new"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var old_levels_times = paramDictionary.Keys.Contains("access_levels_levels_times_old") ? paramDictionary["access_levels_levels_times_old"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var new_levels_times = paramDictionary.Keys.Contains("access_levels_levels_times_new") ? paramDictionary["access_levels_levels_times_new"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var old_levels = getFullAccessLevels(personLevels, old_level_ids, old_levels_times);
                                var new_levels = getFullAccessLevels(personLevels, new_level_ids, new_levels_times);
                                var change_old = settings.ParseLevels ? old_levels.Where(ol => !new_levels.Any(nl => ol == nl)).ToList() : old_levels;
                                var change_new = settings.ParseLevels ? new_levels.Where(nl => !old_levels.Any(ol => ol == nl)).ToList() : new_levels;
                                var val = string.Join(", ", change_old);
                                reportRow[setList[c + "_old"]] = val;

                                val = string.Join(", ", change_new);
                                reportRow[setList[c + "_new"]] = val;
                            }
                            else if (settings.AddPermanentLevelsAccessColumn && c == "permanent_levels")
                            {
                                // The permanent cell lists every stored permanent level on both
                                // sides, with no ParseLevels reduction.
                                var old_level_ids = paramDictionary.Keys.Contains("permanent_levels_old") ? paramDictionary["permanent_levels_old"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var new_level_ids = paramDictionary.Keys.Contains("permanent_levels_new") ? paramDictionary["permanent_levels_new"].Split(',').Where(e => !string.IsNullOrWhiteSpace(e)).ToList() : new List<string>();
                                var old_levels = getFullAccessLevels(personLevels, old_level_ids, new List<string>());
                                var new_levels = getFullAccessLevels(personLevels, new_level_ids, new List<string>());
                                var val = string.Join(", ", old_levels);
                                reportRow[setList[c + "_old"]] = val;

                                val = string.Join(", ", new_levels);
                                reportRow[setList[c + "_new"]] = val;
                            }
                            else
                            {
                                // Any other column shows its raw old and new values. A column that
                                // did not change, in a row that did, stays empty because nothing
                                // was stored for it.
                                string oldVal = paramDictionary.ContainsKey(c + "_old") ? paramDictionary[c + "_old"] : "";
                                string newVal = paramDictionary.ContainsKey(c + "_new") ? paramDictionary[c + "_new"] : "";
                                reportRow[setList[c + "_old"]] = oldVal;
                                reportRow[setList[c + "_new"]] = newVal;
                            }
                        }
                        dt.Rows.Add(reportRow);
                    }
                }
                catch
                {
                    upd.chanage = "Parameter string parse error";
                }
            }
            return ds;
        }

        /// <summary>
        /// Fetches update-journal rows for the period. objects and operators pass through
        /// unchanged, and del and create go to the procedure as flags. Rows are materialized, then
        /// sorted by date in memory; OrderBy is stable, so rows with equal dates keep the
        /// procedure's order.
        /// </summary>
        private List<UpdateProtocolData> getUpdateData(DateTime dateStart, DateTime dateEnd, string objects, string operators, bool del = false, bool create = false)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query = @"exec sp_common_web_report_get_updates @datetime_start, @datetime_end, @object_list, @operators_list, @del, @create";

                SqlParameter[] @params =
                {
                    new SqlParameter { Value = dateStart, DbType = DbType.DateTime, ParameterName = "datetime_start" },
                    new SqlParameter { Value = dateEnd, DbType = DbType.DateTime, ParameterName = "datetime_end" },
                    new SqlParameter { Value = objects, DbType = DbType.String, ParameterName = "object_list" },
                    new SqlParameter { Value = operators, DbType = DbType.String, ParameterName = "operators_list" },
                    new SqlParameter { Value = del, DbType = DbType.Boolean, ParameterName = "del" },
                    new SqlParameter { Value = create, DbType = DbType.Boolean, ParameterName = "create" },
                };

                return db.Database.SqlQuery<UpdateProtocolData>(query, @params).ToList().OrderBy(x => x.date).ToList();
            }
        }
        /// <summary>
        /// Получение данных для отчета Журнал событий.
        /// </summary>
        /// <returns>Список объектов с данными отчета.</returns>
        public List<UpdateProtocolData> GetUpdateReportData(DateTime dateStart, DateTime dateEnd, string objects, string operators, bool del, bool create, CommonPluginConfigSettings settings, string splitter = "")
        {
            var updateProtocol = getUpdateData(dateStart, dateEnd, objects, operators, del, create);
            GetChange(updateProtocol, settings, splitter);
            foreach (var u in updateProtocol)
            {
                var temp = u.chanage.Trim(new char[] { '\n' });
                var tempList = temp.Split(new char[] { '\n' });
                u.Changes = tempList.Select(e => new Change { Value = e }).ToList();
            }
            return updateProtocol;
        }

        /// <summary>
        /// Person variant: it always requests deleted and created records as well, then builds the
        /// per-column DataSet instead of change text.
        /// </summary>
        public DataSet GetUpdatePersonReportData(DateTime dateStart, DateTime dateEnd, string persons, string operators, List<CheckListWithDescriptionData> columns, CommonPluginConfigSettings settings, string splitter = "")
        {
            var personUpdateProtocol = getUpdateData(dateStart, dateEnd, persons, operators, true, true);
            return GetPersonChange(columns, personUpdateProtocol, settings, splitter);
        }

        #endregion

        #region ObjectStates

        /// <summary>
        /// Получение данных для отчета "Отчет по состоянию объекта".
        /// </summary>
        /// <param name="objects"></param>
        /// <returns></returns>
        public List<ObjStateData> GetObjectStatesReportData(string objects)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query = @"exec sp_common_web_report_get_states @object_list";

                SqlParameter[] @params =
                {
                    new SqlParameter { Value = objects, DbType = DbType.String, ParameterName = "object_list" },
                };

                return db.Database.SqlQuery<ObjStateData>(query, @params).ToList();
            }
        }
        #endregion

        #region Person
        /// <summary>
        /// Returns at most one person with this id, or null when none matches. A null id is sent as
        /// an empty string.
        /// </summary>
        public PersonSimple GetIntellectUserById(string id)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string query = @"
                    SELECT TOP 1
                           [id],
                           [name], 
                           [patronymic], 
                           [surname]
                      FROM dbo.[OBJ_PERSON]
                      WHERE id = @id";

                return db.Database.SqlQuery<PersonSimple>(query, new SqlParameter("id", id ?? string.Empty)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the database users sorted by Name, followed by a pseudo user with Id "*" and
        /// Name "Admin". The database rows are materialized before the context closes. Union itself
        /// is deferred and drops any element equal to an earlier one under IPerson's default
        /// equality.
        /// </summary>
        public IEnumerable<IPerson> GetIntellectUsers()
        {
            using (var db = createDataContext())
            {
                return (from e in db.wt2_get_intellect_users() orderby e.Name select e).ToList().Union(new List<IPerson> {new Person {Id="*",Name="Admin"}});
            }
        }
        #endregion

        #region DataSetGenerating
        /// <summary>
        /// Column names and types come from GetColumnsDescription on the first row. For an empty
        /// list they come from default(T) when T is a value type and from new T() otherwise, so an
        /// empty result still yields a table with columns and no rows. Each element's GetData
        /// supplies one row, and its values must follow the same column order.
        /// </summary>
        private DataSet createDataSet<T>(List<T> resultList) where T : IConvertibleToDataRow, new()
        {
            var dataTable = new DataTable("Data");
            dataTable.Columns.AddRange(
                (resultList.Count > 0
                     ? resultList[0]
                     : (default(T) != null ? default(T) : new T())).GetColumnsDescription().Select(
                                desc => new DataColumn(desc.Key, desc.Value)).ToArray());
            resultList.ForEach(
                el => dataTable.Rows.Add(
                          el.GetData()));
            return new DataSet { Tables = { dataTable } };
        }
        #endregion
        /// <summary>
        /// Метод декомпозиции параметров, передаваемый от Отчетов по событиям в SQL-процедуру
        /// </summary>
        /// <param name="events"> Список событий, передаваемых в SQL </param>
        /// <returns> Строку </returns>
        private string createXmlQuery(IEnumerable<SelectedEvent> events)
        {
            XElement result = new XElement("root");
            var eventsGrouped = events.GroupBy(ev => ev.ObjectType);
            XElement objType;
            foreach (var @event in eventsGrouped)
            {
                objType = new XElement("objtype", new XAttribute("name", @event.Key));
                var objIdGrouped = @event.GroupBy(ev => ev.ObjectId);
                foreach (var objId in objIdGrouped)
                {
                    objType.Add(new XElement("objid",
                        new XAttribute("name", objId.Key),
                        objId.Select(ev => new XElement("event", new XAttribute("name", ev.Action)))));
                }
                result.Add(objType);
            }

            return result.ToString(SaveOptions.DisableFormatting);
        }
        #endregion

        #region Реализация IStorageCommonReports

        /// <summary>
        /// Returns the report names stored comma-separated for the login. A missing row, an empty
        /// value or a query error all give an empty list, and errors are only logged. A null
        /// username is looked up as an empty string.
        /// </summary>
        public IEnumerable<string> GetUserReports(string username)
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    string query = "SELECT reports FROM OBJ_COMMON_ACCESS_TO_REPORTS WHERE user_login=@user_login";
                    var reports = db.Database.SqlQuery<string>(query, new SqlParameter("user_login", username ?? string.Empty)).FirstOrDefault();
                    if (!String.IsNullOrEmpty(reports))
                    {
                        return reports.Split(',');
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Cannot set report rights to user in common reports!");
                }
                return new List<string>();
            }
        }

        /// <summary> Сохранение отчетов, к которым пользователю есть доступ.
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    string query = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_COMMON_ACCESS_TO_REPORTS] WHERE user_login=@user_login)
                                        UPDATE [dbo].[OBJ_COMMON_ACCESS_TO_REPORTS] SET reports = @reports WHERE user_login=@user_login
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_COMMON_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@user_login,@reports)";
                    db.Database.ExecuteSqlCommand(query,
                        new SqlParameter("user_login", username ?? string.Empty),
                        new SqlParameter("reports", string.Join(",", reports)));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method " + "PeopleCounterStorage" + "." + "GetUserReports");
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Реализация IStorageGeneralEvents

        /// <summary>
        /// Выборка из БД данных по выбранным операторам в отчет "Обработка событий операторами"
        /// </summary>
        /// <param name="events">формируемая строка из идентификаторов выбранных событий</param>
        /// <param name="start">начало периода</param>
        /// <param name="end">окончание периода</param>
        /// <param name="operatorsIds">массив выбранных операторов</param>
        /// <returns>список EventsByOperator</returns>
        public List<EventsByOperator> GetDataOperatorEvents(string[] events, DateTime start, DateTime end, string[] operatorsIds)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                const string query = @"exec sp_common_web_report_get_object_events_by_operator @events_list, @period_start, @period_end, @operators_list";
                SqlParameter[] sqlParameters =
                {
                    new SqlParameter
                    {
                        Value = String.Join(",", events),
                        DbType = DbType.String,
                        ParameterName = "events_list"
                    },
                    new SqlParameter
                    {
                        Value = start,
                        DbType = DbType.DateTime,
                        ParameterName = "period_start"
                    },
                    new SqlParameter
                    {
                        Value = end,
                        DbType = DbType.DateTime,
                        ParameterName = "period_end"
                    },
                    new SqlParameter
                    {
                        Value = String.Join(",", operatorsIds),
                        DbType = DbType.String,
                        ParameterName = "operators_list"
                    }
                };
                return db.Database.SqlQuery<EventsByOperator>(query, sqlParameters).ToList();
            }
        }

        /// <summary>
        /// Passes the sources comma-joined as the type list of sp_common_web_report_get_objnames3
        /// and maps the rows to ObjectInfo.
        /// </summary>
        public List<ObjectInfo> Get_objnames3(string[] sources)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                const string query = @"exec sp_common_web_report_get_objnames3 @objtype_list";
                SqlParameter[] sqlParameters =
                {
                    new SqlParameter
                    {
                        Value = String.Join(",", sources),
                        DbType = DbType.String,
                        ParameterName = "objtype_list"
                    }
                };
                return db.Database.SqlQuery<ObjectInfo>(query, sqlParameters).ToList();
            }
        }
        #endregion

        #region Реализация IStorageUserAssignment

        /// <summary> Сохранение Общих департаментов, к которым пользователю есть доступ.
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public bool SaveCommonDepartmentsForUser(string username, string[] departments)
        {
            List<string> deps = new List<string>(departments);
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    var query = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] WHERE user_login=@user_login and plugin = @plugin)
                                        UPDATE [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] SET departmentIds = @departmentIds WHERE user_login=@user_login and plugin = @plugin
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] (plugin, user_login, departmentIds) VALUES(@plugin,@user_login,@departmentIds)";
                    db.Database.ExecuteSqlCommand(query,
                        new SqlParameter("plugin", "Common"),
                        new SqlParameter("user_login", username ?? string.Empty),
                        new SqlParameter("departmentIds", String.Join(",", deps)));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method " + "CommonReportsDataSource" + "." + "SaveCommonDepartmentsForUser");
                    return false;
                }
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Row shape for the name and id queries on OBJ_LEVEL and OBJ_DEPARTMENT, whose properties
        /// SqlQuery fills by column name. GetChange and GetPersonChange also create it directly for
        /// the pseudo levels.
        /// </summary>
        internal class IntellectObjectInfo
        {
            public string name { get; set; }
            public string id { get; set; }
        }
    }
}
