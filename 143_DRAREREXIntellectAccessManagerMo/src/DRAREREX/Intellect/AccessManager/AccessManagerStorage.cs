/*
 * Wraps the access manager's SQL Server reads and writes behind one lazily created instance. Each
 * method opens its own context on the DBSettings.IntellectDB connection, runs raw SQL or a stored
 * procedure, materializes the rows with ToList and disposes the context, so calls share no
 * connection or state. Per-user department and report grants are stored as comma-joined id
 * strings. The get methods split those strings, and the save methods upsert one row per login with
 * IF EXISTS … UPDATE ELSE INSERT. The grant methods log errors and return an empty list or false,
 * while the other queries let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.DataTypes;
using System.Data.Entity;
using System.Web;
using DRAREREX.Logging;
using System.Data.SqlClient;
using System.Data;
using DRAREREX.Intellect.AccessManager.Models;
using System.Diagnostics;

namespace DRAREREX.Intellect.AccessManager
{
    /// <summary>
    /// Хранилоще (репозиторий) для доступных подразделений
    /// </summary>
    public class AccessManagerStorage
    {
        #region PRIVATE VARIABLE

        /// <summary>
        /// Экземпляр хранилища (синглтон)
        /// </summary>
        private static AccessManagerStorage _instance;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Приватный конструктор
        /// </summary>
        private AccessManagerStorage()
        {
        }

        #endregion

        #region PUBLIC FUNCTIONS

        /// <summary>
        /// Возвращает экземпляр хранилища (синглтон)
        /// </summary>
        /// <returns></returns>
        public static AccessManagerStorage GetInstance()
        {
            // Created on the first call and reused afterwards. The check is not synchronized, but
            // the class has no instance fields, so any instance behaves the same.
            if (_instance == null)
            {
                _instance = new AccessManagerStorage();
            }

            return _instance;
        }

        /// <summary>
        /// Возвращает подразделения 
        /// </summary>
        /// <returns></returns>
        public List<Department> GetDepartments()
        {
            // A plain DbContext is enough because only raw SQL is run. Rows map to Department by
            // column name, which is why id is aliased to Id.
            using (var ctx = new DbContext(DBSettings.IntellectDB))
            {
                string sql = "SELECT id as Id, name, Owner_id FROM obj_department";
                return ctx.Database.SqlQuery<Department>(sql).ToList();
            }
        }

        public int GetTotalCountPersons()
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Casting a null finished_at still yields null, so only persons without an end
                // date are counted. COUNT(*) always returns one row, so SingleOrDefault returns
                // the count and never the default.
                string sql = "SELECT COUNT(*) FROM obj_person where cast (finished_at as date) is null";
                return ctx.Database.SqlQuery<int>(sql).SingleOrDefault();
            }
        }

        /// <summary>
        /// Возвращает список id подразделений из OBJ_AM_USERS_ACCESS_TO_DEPARTMENTS
        /// </summary>
        /// <returns></returns>
        public List<string> GetAvailableAMDepartmentsIds(string username = null)
        {
            // Without an explicit login, the current HTTP user is used. Outside a request there is
            // no HttpContext, and the login falls back to "anonymous".
            if (username == null)
            {
                username = HttpContext.Current != null ? HttpContext.Current.User.Identity.Name : "anonymous";
            }
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    // These two logins bypass the grant table and get every department id. A call
                    // made outside a request with no username therefore returns all departments.
                    if (username == "rs" || username == "anonymous")
                    {
                        return ctx.Database.SqlQuery<string>("SELECT id FROM obj_department").ToList();
                    }
                    var query = "SELECT departments_id FROM OBJ_AM_USERS_ACCESS_TO_DEPARTMENTS WHERE user_login=@user_login";
                    // SingleOrDefault returns null when the login has no row and throws when it
                    // has several. A throw is caught below and turns into an empty list.
                    var departmentsIdsString = ctx.Database.SqlQuery<string>(query, new SqlParameter("user_login", username ?? string.Empty)).SingleOrDefault();
                    if (departmentsIdsString != null)
                    {
                        // Ids are not trimmed or checked. "12,15" gives ["12","15"], "12, 15"
                        // gives ["12"," 15"], and an empty stored string gives one empty id [""].
                        var ids = departmentsIdsString.Split(',');
                        return ids.Select(s => s).ToList();
                    }
                    else
                    {
                        return new List<string>();
                    }
                }
                catch(Exception ex)
                {
                    // Failure and "no grants" both reach the caller as an empty list, so a caller
                    // cannot tell them apart.
                    Log.Error(ex, "Exception in method AccessManagerStorage.GetAvailableAMDepartmentsForUser");
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Возвращает подразделения из OBJ_AM_USERS_ACCESS_TO_DEPARTMENTS
        /// </summary>
        /// <returns></returns>
        public List<Department> GetAvailableAMDepartments(string username = null)
        {
            if (username == null) 
            {
                // Same login resolution as GetAvailableAMDepartmentsIds: an explicit username
                // wins, then the HTTP user, then "anonymous".
                username = HttpContext.Current != null ? HttpContext.Current.User.Identity.Name : "anonymous";
            }
            using (var ctx = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    // "rs" and "anonymous" receive every department row, with the same columns as
                    // GetDepartments.
                    if (username == "rs" || username == "anonymous")
                    {
                        return ctx.Database.SqlQuery<Department>("SELECT id as Id, name, Owner_id FROM obj_department").ToList();
                    }
                    var query = "SELECT departments_id FROM OBJ_AM_USERS_ACCESS_TO_DEPARTMENTS WHERE user_login=@user_login";
                    var departmentsIdsString = ctx.Database.SqlQuery<string>(query, new SqlParameter("user_login", username ?? string.Empty)).SingleOrDefault();
                    // Unlike the id-only variant, a blank or whitespace-only grant string yields
                    // no departments rather than a lookup for an empty id.
                    if (departmentsIdsString != null && !string.IsNullOrEmpty(departmentsIdsString.Trim())) 
                    {
                        var ids = departmentsIdsString.Split(',');
                        var departmentsIds = ids.Select(s => s).ToList();
                        // The ids are spliced into the SQL text, not passed as parameters.
                        // JoinForSql doubles single quotes, so ["12","O'B"] becomes id in
                        // ('12','O''B').
                        var sql = string.Format("SELECT id as Id, name, Owner_id FROM obj_department WHERE id in ('{0}')", JoinForSql(departmentsIds));
                        return ctx.Database.SqlQuery<Department>(sql).ToList();
                    }
                    else
                    {
                        return new List<Department>();
                    }
                }
                catch(Exception ex)
                {
                    // Any failure, including duplicate grant rows for one login, is logged and
                    // ends as an empty list.
                    Log.Error(ex, "Exception in method AccessManagerStorage.GetAvailableAMDepartments");
                    return new List<Department>();
                }
            }
        }

        /// <summary>
        /// Сохраняет данные доступных подразделений для пользователя в OBJ_ACCESS_TO_DEPARTMENTS
        /// </summary>
        /// <param name="username">Логин пользователя</param>
        /// <param name="departments">Коллекция id подразделений</param>
        /// <returns></returns>
        public bool SaveAMDepartmentsForUser(string username, string[] departments)
        {
            // Copying the array throws ArgumentNullException for a null departments argument. This
            // happens before the try, so that case reaches the caller instead of returning false.
            var ids = new List<string>(departments);
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    // The row is keyed by login plus plugin, and plugin is always "AccessManager"
                    // here. Other plugins' rows for the same login stay untouched.
                    var query =
                        @"IF EXISTS (SELECT * FROM [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] WHERE user_login=@user_login and plugin = @plugin)
                                        UPDATE [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] SET departmentIds = @department_ids WHERE user_login=@user_login and plugin = @plugin
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] (plugin, user_login, departmentIds) VALUES(@plugin,@user_login,@department_ids)";
                    // Ids are stored comma-joined: ["12","15"] becomes "12,15", and an empty array
                    // stores an empty string rather than deleting the row.
                    ctx.Database.ExecuteSqlCommand(query,
                        new SqlParameter("plugin", "AccessManager"),
                        new SqlParameter("user_login", username ?? string.Empty),
                        new SqlParameter("department_ids", string.Join(",", ids)));
                }
                catch(Exception ex)
                {
                    Log.Error(ex, "Exception in method AccessManagerStorage.SaveAMDepartmentsForUser");
                    return false;
                }
                // True only means the command ran without an exception. The number of affected
                // rows is not checked.
                return true;
            }
        }

        /// <summary>
        /// No login is treated specially here. A null username looks up the empty login, and a
        /// stored empty string gives [""].
        /// </summary>
        public List<String> GetAvailableReportsForUser(string username)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    string query = "SELECT reports FROM OBJ_AM_USERS_ACCESS_TO_REPORTS WHERE user_login=@user_login";
                    var reportsString = ctx.Database.SqlQuery<string>(query, new SqlParameter("user_login", username ?? string.Empty)).SingleOrDefault();
                    if (reportsString != null)
                        return reportsString.Split(',').ToList();
                    else return new List<string>();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method AccessManagerStorage.GetAvailableReportsForUser");
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// A null reports array makes string.Join throw inside the try, so it is logged and
        /// reported as false.
        /// </summary>
        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    // The upsert is keyed by login alone, so saving replaces the whole report list
                    // for that user.
                    var query =
                        @"IF EXISTS (SELECT * FROM [dbo].[OBJ_AM_USERS_ACCESS_TO_REPORTS] WHERE user_login=@user_login)
                                        UPDATE [dbo].[OBJ_AM_USERS_ACCESS_TO_REPORTS] SET reports = @reports WHERE user_login=@user_login
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_AM_USERS_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@user_login,@reports)";
                    ctx.Database.ExecuteSqlCommand(query,
                        new SqlParameter("user_login", username ?? string.Empty),
                        new SqlParameter("reports", string.Join(",", reports)));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method AccessManagerStorage.SaveReportsForUser");
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Получает данные для отчёта "сотрудники, прошедшие через которые-то из определённых точек доступа"
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="personsIds"></param>
        /// <returns></returns>
        public List<ProtocolData> GetProtocolDataForFLPass(DateTime startDate, DateTime endDate, string[] personsIds)
        {
            // The query groups by person and calendar day, giving each person's earliest and
            // latest matching event per day. Only actions listed in v_DEFAULT_ACTION are
            // considered.
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var query =
                    @"select param1, min(date) as MinDate, max(date) as MaxDate
                                from PROTOCOL p
                                where action in (select action from [dbo].[v_DEFAULT_ACTION])
                                and  p.date between @start and @end
                                group by param1, cast(date as date)";
                // Both bounds drop fractional seconds, so 10:15:30.750 becomes 10:15:30. BETWEEN
                // includes both ends.
                var qResults = ctx.Database.SqlQuery<ProtocolData>(query,
                    new SqlParameter { Value = TruncateToSeconds(startDate), DbType = DbType.DateTime, ParameterName = "start" },
                    new SqlParameter { Value = TruncateToSeconds(endDate), DbType = DbType.DateTime, ParameterName = "end" }).ToList();
                // The person filter runs in memory after every person's rows for the range are
                // loaded. A null personsIds throws here, after the query has already run.
                return qResults.Where(p => personsIds.Contains(p.Param1)).ToList();
            }
        }

        public List<AccessLevelsUsersData> GetAccessLevelsUsersReportData(IEnumerable<string> personsIds, IEnumerable<string> access, bool noReaders)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // List arguments go to the procedure as single comma-joined strings, and noReaders
                // goes as a bit. A null sequence makes string.Join throw.
                string q = @"exec wt2_get_access_levels_users @person_list, @access_list, @no_readers";
                var parameters = new[] {
                    new SqlParameter {Value = string.Join(",", personsIds), DbType = DbType.String, ParameterName = "person_list"},
                    new SqlParameter { Value = string.Join(",", access), DbType = DbType.String, ParameterName = "access_list" },
                    new SqlParameter { Value = noReaders, DbType = DbType.Boolean, ParameterName = "no_readers" }
                    };
                // SqlQuery is deferred. ToList must run inside the using block, because
                // enumerating after the context is disposed would fail.
                var qResult = ctx.Database.SqlQuery<AccessLevelsUsersData>(q, parameters);
                return qResult.ToList();
            }
        }

        public List<WhereAreWalkingPersonReportData> GetWhereAreWalkingPersonReportData(DateTime startDate, DateTime endDate, string[] readers, string[] personsIds, bool showLastPass, bool showFirstPass, int page, int pageSize, int sorts)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Paging and sort order are applied by the procedure. This method passes page,
                // pageSize and sorts through unchanged.
                string q = @"exec wt2_get_where_are_walking_person @personList, @readersList, @dateStart, @dateEnd, @showLastPass, @showFirstPass, @page, @pageSize, @sorts";
                var parameters = new[] {
                    new SqlParameter {Value = string.Join(",", personsIds), DbType = DbType.String, ParameterName = "personList"},
                    new SqlParameter { Value = readers == null ? (object)DBNull.Value : string.Join(",", readers), DbType = DbType.String, ParameterName = "readersList" },
                    new SqlParameter { Value = startDate, DbType = DbType.DateTime, ParameterName = "dateStart" },
                    new SqlParameter { Value = endDate, DbType = DbType.DateTime, ParameterName = "dateEnd" },
                    new SqlParameter { Value = showLastPass, DbType = DbType.Byte, ParameterName = "showLastPass" },
                    new SqlParameter { Value = showFirstPass, DbType = DbType.Byte, ParameterName = "showFirstPass" },
                    new SqlParameter { Value = page, DbType = DbType.Int32, ParameterName = "page" },
                    new SqlParameter { Value = pageSize, DbType = DbType.Int32, ParameterName = "pageSize" },
                    new SqlParameter { Value = sorts, DbType = DbType.Int16, ParameterName = "sorts" }
                    };
                // The timing covers both query execution and materialization by ToList. It is
                // logged in milliseconds.
                var sw = Stopwatch.StartNew();
                var qResult = ctx.Database.SqlQuery<WhereAreWalkingPersonReportData>(q, parameters);
                var list = qResult.ToList();
                sw.Stop();
                Log.Info("GetWhereAreWalkingPersonReportData() sql elapsed: " + sw.ElapsedMilliseconds);
                return list;
            }
        }

        public int GetWhereAreWalkingPersonReportDataCount(DateTime startDate, DateTime endDate, string[] readers, string[] personsIds, bool showLastPass, bool showFirstPass)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Takes the same filters as GetWhereAreWalkingPersonReportData but no paging, so a
                // caller can pair the two to compute the number of pages.
                string q = @"exec wt2_get_where_are_walking_person_count @personList, @readersList, @dateStart, @dateEnd, @showLastPass, @showFirstPass";
                var parameters = new[] {
                    new SqlParameter {Value = string.Join(",", personsIds), DbType = DbType.String, ParameterName = "personList"},
                    new SqlParameter { Value = readers == null ? (object)DBNull.Value : string.Join(",", readers), DbType = DbType.String, ParameterName = "readersList" },
                    new SqlParameter { Value = startDate, DbType = DbType.DateTime, ParameterName = "dateStart" },
                    new SqlParameter { Value = endDate, DbType = DbType.DateTime, ParameterName = "dateEnd" },
                    new SqlParameter { Value = showLastPass, DbType = DbType.Byte, ParameterName = "showLastPass" },
                    new SqlParameter { Value = showFirstPass, DbType = DbType.Byte, ParameterName = "showFirstPass" }
                    };
                var sw = Stopwatch.StartNew();
                var qResult = ctx.Database.SqlQuery<int>(q, parameters);
                // First throws InvalidOperationException if the procedure returns no row. The
                // query only runs when First enumerates it, so the stopwatch covers it.
                var f = qResult.First();
                sw.Stop();
                Log.Info("GetWhereAreWalkingPersonReportDataCount() sql elapsed: " + sw.ElapsedMilliseconds);
                return f;
            }
        }

        public List<UsersOfReadersData> GetUsersOfaccessLevelsReportData(string[] readers, string[] persons)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Both arrays are comma-joined, so a null readers or persons argument throws
                // before any SQL runs.
                string q = @"exec wt2_get_users_of_readers @readers_list, @person_list";
                var parameters = new[] {
                    new SqlParameter {Value = string.Join(",", readers), DbType = DbType.String, ParameterName = "readers_list"},
                    new SqlParameter { Value = string.Join(",", persons), DbType = DbType.String, ParameterName = "person_list" },
                    };
                var qResult = ctx.Database.SqlQuery<UsersOfReadersData>(q, parameters);
                return qResult.ToList();
            }
        }
        // old
        public List<UsersOfReadersData_old> GetUsersOfaccessLevelsReportData_old(string[] readers, string[] persons)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Calls a different procedure than GetUsersOfaccessLevelsReportData and maps to
                // UsersOfReadersData_old, with otherwise identical arguments.
                string q = @"exec wt2_get_users_of_access_readers @readers_list, @person_list";
                var parameters = new[] { 
                    new SqlParameter {Value = string.Join(",", readers), DbType = DbType.String, ParameterName = "readers_list"},
                    new SqlParameter { Value = string.Join(",", persons), DbType = DbType.String, ParameterName = "person_list" },
                    };
                var qResult = ctx.Database.SqlQuery<UsersOfReadersData_old>(q, parameters);
                return qResult.ToList();
            }
        }

        /// <summary>
        /// Получает данные для отчёта "прошедшие субъекты по типам прохода"
        /// </summary>
        /// <param name="persons"></param>
        /// <param name="passkind"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<PasskindReportData> GetPasskindReportData(string[] persons, string[] passkind, DateTime start, DateTime end)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Pass kinds are joined with ";" while persons use ",", so the two lists use
                // different separators.
                string q = @"exec wt_get_PersonnelPasskind2 @person_list, @passkind_list, @date_start, @date_end";
                var parameters = new[] { 
                    new SqlParameter {Value = string.Join(",", persons), DbType = DbType.String, ParameterName = "person_list"},
                    new SqlParameter { Value = (object)string.Join(";", passkind) ?? DBNull.Value, DbType = DbType.String, ParameterName = "passkind_list" },
                    new SqlParameter { Value = start, DbType = DbType.DateTime, ParameterName = "date_start" },
                    new SqlParameter { Value = end, DbType = DbType.DateTime, ParameterName = "date_end" },
                    };
                var qResult = ctx.Database.SqlQuery<PasskindReportData>(q, parameters);
                return qResult.ToList();
            }
        }
        #region Отчёт о перемещении объектов СКУД по точкам прохода
        public List<PointPass> GetPointPass()
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Takes no parameters and returns the procedure's full result mapped to PointPass.
                string q = @"exec wt2_get_pointpass";
                return ctx.Database.SqlQuery<PointPass>(q).ToList();
            }
        }

        public List<PointPassReportData> GetPointPassReportData(string[] passPointIds, string[] personIds, DateTime start, DateTime end)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Each pass point id must be an access point name and a pass type joined by "|",
                // such as "Gate|1", to match the concatenation in the WHERE clause. Type 1 is
                // labelled "in" and any other type "out", and the date and time columns are added
                // to give one timestamp.
                string q = @"select rp.person_id as PersonID,
	                                        (rp.date_pass + rp.time_pass) as DateTimePass,
	                                        rp.access_point_name as PassPoint,
	                                        case when rp.type_pass = 1 then 'in' else 'out' end as Direction
                                         from region_pass rp
                                         where rp.access_point_name + '|' + cast(rp.type_pass as nvarchar(10)) in ('" + JoinForSql(passPointIds) + @"') and
                                         rp.date_pass between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + @"'
                                          and rp.person_id in ('" + JoinForSql(personIds) + "')";

                // All values are spliced into the SQL text. Pass points and persons go through
                // JoinForSql, and the dates come from fixed formats.
                return ctx.Database.SqlQuery<PointPassReportData>(q).ToList();
            }
        }
        #endregion
        #region Отчёт о зафиксированных нарушениях
        public List<ObjectLink> GetObjectLink(string[] objects)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Returns the links of every object whose type is in the list. Types are
                // quote-doubled by JoinForSql and spliced between the outer quotes.
                string q = @" select objtype as objectType, ObjId, main_id as LinkId from [dbo].[OBJ_LINK_OBJECTS]
                                           where objtype in ('" + JoinForSql(objects) + @"')";
                return ctx.Database.SqlQuery<ObjectLink>(q).ToList();
            }
        }
        public List<ShortObjectLink> GetShortObjectLink(string[] objects)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Objects are matched on the composite "type:id" string, so each entry must look
                // like "TYPE:7". The same composite is returned as objectType.
                string q = @" select  (objtype + ':' + ObjId) as  objectType, main_id as LinkId from [dbo].[OBJ_LINK_OBJECTS]
                                           where (objtype + ':' + ObjId) in ('" + JoinForSql(objects) + @"')";
                return ctx.Database.SqlQuery<ShortObjectLink>(q).ToList();
            }
        }
        #endregion

        /// <summary>
        /// Получает информацию о статусах пользователей
        /// </summary>
        /// <param name="current">Дата на которую получать статусы</param>
        /// <returns>Список вхождения субьектов в группы</returns>
        public List<StatusUser> GetStatusesUsers(DateTime current)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // The procedure receives the date unchanged, including its time part.
                string q = @"exec wt2_get_persons_status @date";
                var parameters = new[] { 
                    new SqlParameter {Value = current, DbType = DbType.DateTime, ParameterName = "date"},
                    };
                var qResult = ctx.Database.SqlQuery<StatusUser>(q, parameters);
                return qResult.ToList();
            }
        }

        public List<NoCommeEmployees> GetNoCommeEmployeesData(string[] persons, int countDays, DateTime date)
        {
            using (var ctx = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Returns persons whose latest default-action event is at or before date minus
                // countDays. Persons with no such event at all produce no row, because grouping
                // only sees existing events.
                string q = @"select table1.PersonID, table1.lastdate,
                                        (select top 1 objtype+':'+objid from PROTOCOL where table1.PersonID = param1 and date = table1.lastdate and action in (select action from v_DEFAULT_ACTION)) as LastPointPass
                                        from (select distinct prot.param1 as PersonID, max(prot.date) as lastdate
                                        from PROTOCOL prot
                                        where prot.action in (select action from v_DEFAULT_ACTION)
                                        and prot.param1 in ('" + JoinForSql(persons) + @"')
                                        group by prot.param1
                                        having max(prot.date) <= '" + date.AddDays(-countDays).ToString("s") + "') table1";

                return ctx.Database.SqlQuery<NoCommeEmployees>(q).ToList();
            }
        }
        #endregion

        /// <summary>
        /// Склеивает значения для списка IN, экранируя кавычки
        /// </summary>
        private static string JoinForSql(IEnumerable<string> values)
        {
            // Nulls become empty strings and single quotes are doubled. The values are then joined
            // with "','", and the caller adds the outer quotes: ["a","b'c"] gives a','b''c, which
            // becomes ('a','b''c'). An empty input gives (''), which matches only empty values.
            return string.Join("','", values.Select(v => (v ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>
        /// Отбрасывает доли секунды
        /// </summary>
        private static DateTime TruncateToSeconds(DateTime value)
        {
            // Subtracting the remainder of ticks modulo TicksPerSecond removes fractional seconds
            // and keeps the original DateTimeKind. For example, 12:00:05.999 becomes 12:00:05.
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
        }
    }
}
