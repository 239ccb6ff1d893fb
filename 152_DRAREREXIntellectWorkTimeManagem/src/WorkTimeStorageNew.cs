/*
 * Reads and writes work-time report data in the database named by DBSettings.IntellectDB, through
 * one shared WorkTimeStorageNew instance. Every data method opens its own context or connection,
 * runs one raw SQL query or stored-procedure call, maps the rows to model types by column name,
 * and disposes the connection before returning. Per-user department and report access lists are
 * stored as single comma-joined strings and split back into lists when read. Most report methods
 * pass values as named SqlParameter objects. A few build SQL text with string.Format and route
 * literal values through EscapeSqlString and JoinQuoted. Two methods reshape pass records in
 * memory: one into separate enter and exit rows, the other by flagging each person's rows and
 * dropping their first one.
 */
namespace DRAREREX.Intellect.WorkTimeManagement
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Entity;
    using System.Data.SqlClient;
    using System.Linq;

    using DRAREREX.Intellect.CommonPluginDataSource.Common;
    using DRAREREX.Intellect.DataTypes;
    using DRAREREX.Intellect.DataTypes.TableModels;
    using DRAREREX.Intellect.WorkTimeManagement.Models;
    using DRAREREX.Localization;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.SharedFunctionality;

    using Department = DRAREREX.Intellect.DataTypes.TableModels.Department;

    /// <summary>
    /// Keeps no state besides the shared instance; every data method creates and disposes its own
    /// database context or connection, so calls share no open connection or transaction.
    /// </summary>
    public class WorkTimeStorageNew
    {
        /// <summary>
        /// Created on the first GetInstance call and kept from then on; nothing in this class
        /// resets or replaces it.
        /// </summary>
        private static WorkTimeStorageNew _instance;

        /// <summary>
        /// Private so that instances can only be obtained through GetInstance.
        /// </summary>
        private WorkTimeStorageNew()
        {
        }

        /// <summary>
        /// Получение экземпляра класса.
        /// </summary>
        /// <returns>
        /// <see cref="WorkTimeStorageNew"/>.
        /// </returns>
        public static WorkTimeStorageNew GetInstance()
        {
            // Lazy creation: the first call builds the object and every later call returns that
            // same reference.
            if (_instance == null)
            {
                _instance = new WorkTimeStorageNew();
            }

            return _instance;
        }

        /// <summary>
        /// Экранирование строки для вставки в строковый литерал SQL.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            // Doubles every single quote so the value can sit between quotes in SQL text; for
            // example O'Neil becomes O''Neil. A null input returns null, which string
            // concatenation and string.Join then treat as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Объединение значений в список строковых литералов SQL (без внешних кавычек).
        /// </summary>
        private static string JoinQuoted(IEnumerable<string> values)
        {
            // Escapes each value and joins them with the ',' separator, leaving the outermost
            // opening and closing quote to the caller's template. Example: a and b'c give
            // a','b''c, which inside ('{0}') becomes ('a','b''c'). An empty sequence gives an
            // empty string, so the caller's list becomes (''), one empty literal; a null sequence
            // throws ArgumentNullException from Select.
            return string.Join("','", values.Select(EscapeSqlString));
        }

        /// <summary>
        /// Проверка доступности wt-отчетов
        /// </summary>
        /// <returns>True - wt-отчеты доступны; False - wt-отчеты не доступны</returns>
        public bool CheckAvailableWT()
        {
            // Any failure, such as an unreachable server or a bad connection string, is logged and
            // turns into a false result instead of an exception.
            try
            {
                using (var sqlConnection = new SqlConnection())
                {
                    sqlConnection.ConnectionString = DBSettings.IntellectDB;
                    sqlConnection.Open();
                    // OBJECT_ID resolves only when a dbo.REGION_ENTER_EXIT object exists, so this
                    // query returns one row when the table is present and none otherwise;
                    // GetCountPersonsCome reads that table.
                    var command = new SqlCommand("SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[REGION_ENTER_EXIT]')", sqlConnection);
                    // Only the presence of a row matters; its columns are never read.
                    if (command.ExecuteReader().HasRows)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("{0}", ex.Message);
            }

            // Reached both when the table is missing and after a logged exception, so callers
            // cannot tell the two cases apart.
            return false;
        }

        /// <summary>
        /// Поулчить id департаментов к которым есть доступ
        /// </summary>
        /// <param name="username">Имя пользователя на которого проверяется доступ</param>
        /// <returns>id департаментов к которым есть доступ</returns>
        public List<string> GetAvailableWTDepartmentsIds(string username = null)
        {
            // A null username means the current web user; outside an HTTP request the login falls
            // back to anonymous, which the check below treats as unrestricted.
            if (username == null)
            {
                username = System.Web.HttpContext.Current != null ? System.Web.HttpContext.Current.User.Identity.Name : "anonymous";
            }

            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    // The logins rs and anonymous bypass the access table and receive every
                    // department id; every other login is limited to its stored list.
                    if ((username == "rs") || (username == "anonymous"))
                    {
                        return db.Database.SqlQuery<string>("SELECT id FROM obj_department").ToList();
                    }

                    // The access table keeps one comma-separated string of department ids per
                    // login, matched here through a named parameter.
                    var sql = "SELECT departments_id FROM OBJ_WT_USERS_ACCESS_TO_DEPARTMENTS WHERE user_login=@user_login";
                    // SingleOrDefault gives null when the login has no row and throws when it has
                    // more than one; that exception is caught below and yields an empty list.
                    var departs = db.Database.SqlQuery<string>(sql, new SqlParameter { Value = username, DbType = DbType.String, ParameterName = "user_login" }).SingleOrDefault();

                    if (departs != null)
                    {
                        // Example: a stored value d1,d2 splits into d1 and d2. Nothing is trimmed,
                        // so spaces around commas stay part of the ids, and an empty stored string
                        // yields a list holding one empty id.
                        var collection = departs.Split(',');
                        return collection.Select(s => s).ToList();
                    }

                    // A login without a stored row has access to no departments.
                    return new List<string>();
                }
                catch (Exception ex)
                {
                    // Any query failure is logged and reported as no access, the same result as a
                    // missing row.
                    Log.Error(ex, "Exception in method WorkTimeStorageNew.GetAvailableWTDepartmentsForUser");
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Returns every department with no access filtering and no exception handling, so database
        /// errors reach the caller. The column aliases match the Department properties that
        /// SqlQuery fills by name.
        /// </summary>
        public List<Department> GetDepartments()
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                var sql = "SELECT id as Id, name, Owner_id FROM obj_department";
                return db.Database.SqlQuery<Department>(sql).ToList();
            }
        }

        /// <summary>
        /// Поулчить департаменты к которым есть доступ
        /// </summary>
        /// <param name="username">Имя пользователя на которого проверяется доступ</param>
        /// <returns>Департаменты к которым есть доступ</returns>
        public List<Department> GetAvailableWTDepartments(string username = null)
        {
            // Same fallback as GetAvailableWTDepartmentsIds: outside an HTTP request the login
            // becomes anonymous and gets every department.
            if (username == null)
            {
                username = System.Web.HttpContext.Current != null ? System.Web.HttpContext.Current.User.Identity.Name : "anonymous";
            }

            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    // Unrestricted logins get full Department rows in one query, with the same
                    // column list used for restricted logins below.
                    if ((username == "rs") || (username == "anonymous"))
                    {
                        return db.Database.SqlQuery<Department>("SELECT id as Id, name, Owner_id FROM obj_department").ToList();
                    }

                    var sql = "SELECT departments_id FROM OBJ_WT_USERS_ACCESS_TO_DEPARTMENTS WHERE user_login=@user_login";
                    // Reads the same comma-separated id string as GetAvailableWTDepartmentsIds;
                    // zero rows give null, and more than one row throws into the catch block.
                    var departs = db.Database.SqlQuery<string>(sql, new SqlParameter { Value = username, DbType = DbType.String, ParameterName = "user_login" }).SingleOrDefault();
                    var collection = departs.Split(',');
                    var items = collection.Select(s => s).ToList();
                    // The ids are spliced into the IN list as quoted literals through JoinQuoted;
                    // for d1 and d2 the clause becomes id in ('d1','d2'). Ids that match no
                    // department simply produce no row.
                    string sql2 = string.Format("SELECT id as Id, name, Owner_id FROM obj_department WHERE id in ('{0}')", JoinQuoted(items));

                    if (departs != null)
                    {
                        return db.Database.SqlQuery<Department>(sql2).ToList();
                    }

                    return new List<Department>();
                }
                catch (Exception ex)
                {
                    // Query failures are logged and yield an empty list, the same as a user with
                    // no access.
                    Log.Error(ex, "Exception in method WorkTimeStorageNew.GetAvailableWTDepartments");
                    return new List<Department>();
                }
            }
        }

        /// <summary>
        /// Сохранение id департаментов к которым разрешен доступ для пользователя
        /// </summary>
        /// <param name="username">Логин пользователя</param>
        /// <param name="departments">Id департаментов к которым разрешен доступ</param>
        /// <returns>Результат сохранения</returns>
        public bool SaveWTDepartmentsForUser(string username, string[] departments)
        {
            // Copying the array throws ArgumentNullException for a null argument before the try
            // block, so that case is raised to the caller rather than turned into false.
            var departments_ = new List<string>(departments);
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    // Upsert keyed on the login and the plugin name: an existing row for that pair
                    // has its id string replaced, otherwise a new row is inserted. The stored list
                    // is overwritten, never merged.
                    var sql = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] WHERE user_login=@user_login and plugin = @plugin)
                                        UPDATE [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] SET departmentIds = @department_ids WHERE user_login=@user_login and plugin = @plugin
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_ACCESS_TO_DEPARTMENTS] (plugin, user_login, departmentIds) VALUES(@plugin,@user_login,@department_ids)";
                    // The plugin value is fixed to WorkTime, a null login is stored as an empty
                    // string, and the ids are comma-joined, so d1 and d2 become d1,d2; an empty
                    // array stores an empty string.
                    db.Database.ExecuteSqlCommand(
                        sql,
                        new SqlParameter { Value = "WorkTime", DbType = DbType.String, ParameterName = "plugin" },
                        new SqlParameter { Value = username ?? string.Empty, DbType = DbType.String, ParameterName = "user_login" },
                        new SqlParameter { Value = string.Join(",", departments_), DbType = DbType.String, ParameterName = "department_ids" });
                }
                catch (Exception ex)
                {
                    // Any database error is logged and reported as false; nothing is rethrown.
                    Log.Error(ex, "Exception in method WorkTimeStorageNew.SaveWTDepartmentsForUser");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Поулчить отчеты к которым есть доступ
        /// </summary>
        /// <param name="username">Имя пользователя на которого проверяется доступ</param>
        /// <returns>Отчеты к которым есть доступ</returns>
        public List<string> GetAvailableReportsForUser(string username)
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    // Reports use the same layout as department lists: one comma-separated string
                    // per login.
                    var sql = "SELECT reports FROM OBJ_WT_USERS_ACCESS_TO_REPORTS WHERE user_login=@user_login";
                    // A null login is matched as an empty string, the same value
                    // SaveReportsForUser stores for a null login; more than one row throws and is
                    // caught below.
                    var reports = db.Database.SqlQuery<string>(sql, new SqlParameter { Value = username ?? string.Empty, DbType = DbType.String, ParameterName = "user_login" }).SingleOrDefault();

                    if (reports != null)
                    {
                        // Example: a stored value r1,r2 gives r1 and r2; an empty stored string
                        // gives one empty entry.
                        return reports.Split(',').ToList();
                    }

                    // No stored row means no reports are allowed.
                    return new List<string>();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method WorkTimeStorageNew.GetAvailableReportsForUser");
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Сохранение отчетов к которым разрешен доступ для пользователя
        /// </summary>
        /// <param name="username">Логин пользователя</param>
        /// <param name="reports">Отчеты к которым разрешен доступ</param>
        /// <returns>Результат сохранения</returns>
        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    // Upsert keyed on the login alone: the existing reports string is replaced, or
                    // a new row is inserted.
                    var sql = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_WT_USERS_ACCESS_TO_REPORTS] WHERE user_login=@user_login)
                                        UPDATE [dbo].[OBJ_WT_USERS_ACCESS_TO_REPORTS] SET reports = @reports WHERE user_login=@user_login
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_WT_USERS_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@user_login,@reports)";
                    // A null reports array makes string.Join throw ArgumentNullException inside
                    // the try, so that case is logged and returns false.
                    db.Database.ExecuteSqlCommand(
                        sql,
                        new SqlParameter { Value = username ?? string.Empty, DbType = DbType.String, ParameterName = "user_login" },
                        new SqlParameter { Value = string.Join(",", reports), DbType = DbType.String, ParameterName = "reports" });
                }
                catch (Exception ex)
                {
                    // Failures are logged and reported as false instead of being rethrown.
                    Log.Error(ex, "Exception in method WorkTimeStorageNew.SaveReportsForUser");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Метод поиска сотрудников с количеством пришедших.
        /// </summary>
        /// <returns>
        /// Список <see cref="CountPersons"/>.
        /// </returns>
        public List<CountPersons> GetCountPersonsCome(DateTime startDate, DateTime endDate, TimeSpan startTime, TimeSpan endTime, string region_id, string[] departmentsIds, string countByFieldName)
        {
            // Counts, per department, day and value of a chosen person column, how many distinct
            // people from the given departments were inside the given region during a daily window
            // from startTime to endTime. The window repeats each day from startDate onward. There
            // is no try block, so query errors reach the caller.
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // The dates CTE yields one row per day holding that day's window, and adds another
                // day while the current start is no later than endDate minus one day. Example:
                // startDate day 1, window 08:00 to 18:00, endDate day 3 at 23:59 gives windows on
                // days 1, 2 and 3. With endDate at day 3 00:00 the last window is day 2, because
                // day 2 08:00 is later than day 2 00:00.
                string sql =
                    @"	with dates(start_time, end_time) as -- все даты за период
                                (
	                                select cast('{0}'as datetime) as start_time,
		                                cast('{1}'as datetime) as end_time
	                                union all
	                                select dateadd(day, 1, start_time) as start_time, dateadd(day, 1, end_time) as end_time from dates where start_time <= dateadd(day, -1, '{2}')
                                )
                                select distinct department.name as DepartmentName, department.id as DepartmentId, count(distinct res.id) as 'Count', 
                                                                       cast(datetime_in as date) as 'Date', res.field as CountByField
		                                                        from 
	                                (select  pers.id, 
			                                pers.{5} as field,
			                                reg.datetime_in as datetime_in, 
                                            IsNull(reg.datetime_out, dates.end_time) as datetime_out,
			                                dates.start_time,
			                                dates.end_time
			                                from dates
			                                inner join REGION_ENTER_EXIT reg on cast(reg.datetime_in as date) = cast(dates.start_time as date)
			                                inner join OBJ_PERSON pers on pers.id = reg.person_id
			                                where pers.parent_id in ('{3}')
					                              and reg.region_id = '{4}'
                                ) res
                                inner join OBJ_PERSON pers on pers.id = res.id
                                inner join OBJ_DEPARTMENT department on pers.parent_id = department.id
                                where (cast(res.datetime_in as datetime) <= res.start_time and cast(res.datetime_out as datetime) >= res.start_time)
		                                or    (cast(res.datetime_in as datetime) <= res.end_time and cast(res.datetime_out as datetime) >= res.end_time)
		                                or    (cast(res.datetime_in as datetime) <= res.end_time and cast(res.datetime_out as datetime) >= res.start_time)
	                                group by department.id, department.name, cast(datetime_in as date), res.field
                                option (maxrecursion 0)";

                // Fills the placeholders. {0} and {1} are the first day's window start and end in
                // the sortable s format, {2} is endDate, {3} the quoted department list, {4} the
                // escaped region id and {5} the grouping column. The column name is bracketed with
                // any ] doubled, so Position becomes [Position] and a null name becomes [].
                var querySql = string.Format(
                    sql,
                    (startDate.Date + startTime).ToString("s"),
                    (startDate.Date + endTime).ToString("s"),
                    endDate.ToString("s"),
                    JoinQuoted(departmentsIds),
                    EscapeSqlString(region_id),
                    "[" + (countByFieldName ?? string.Empty).Replace("]", "]]") + "]");

                // Each stay is paired with the day its entry falls on, and a stay with no exit
                // counts as ending at that day's window end. The OR conditions keep stays
                // overlapping the window. count(distinct res.id) counts a person once per group
                // even with several stays. option (maxrecursion 0) lifts SQL Server's default
                // limit of 100 recursion levels, so periods beyond 100 days still work.
                List<CountPersons> results = db.Database.SqlQuery<CountPersons>(querySql).ToList();

                return results;
            }
        }

        /// <summary>
        /// Получение основных данных от "General report" (по умолчанию) и "General report by field" (если указан countByField).
        /// </summary>
        /// <param name="date">
        /// Дата.
        /// </param>
        /// <param name="minutes">
        /// Количество минут на опоздание.
        /// </param>
        /// <param name="region_id">
        /// Id региона.
        /// </param>
        /// <param name="departmentsIds">
        /// Id департаментов.
        /// </param>
        /// <param name="compressed">
        /// Сжатие
        /// </param>
        /// <param name="countByField">
        /// Счетчик по полю
        /// </param>
        /// <returns>
        /// Основные данные по отчету.
        /// </returns>
        public List<GeneralReportData> GetGeneralReportData(DateTime date, int minutes, string region_id, string[] departmentsIds, bool compressed, string scheduleId, bool countByField)
        {
            // Like the other report methods, this has no try block, so query failures reach the
            // caller.
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                string sql = "exec {0} @region_id, @current_date, @department_list, @schedule_id, @compressed, @minutes";
                // countByField selects wt2_get_general_report2 instead of wt2_get_general_report;
                // only the procedure name is formatted into the text, and both procedures receive
                // the same six parameters.
                sql = string.Format(sql, countByField ? "wt2_get_general_report2" : "wt2_get_general_report");

                // The parameters are bound by name, so their order here need not match the exec
                // list. Departments are sent as one comma-joined string, compressed as a byte, and
                // a null scheduleId as DBNull.
                var parameters = new[]
                    {
                        new SqlParameter { Value = region_id, DbType = DbType.String, ParameterName = "region_id" },
                        new SqlParameter { Value = date, DbType = DbType.DateTime, ParameterName = "current_date" },
                        new SqlParameter { Value = string.Join(",", departmentsIds), DbType = DbType.String, ParameterName = "department_list" },
                        new SqlParameter { Value = compressed, DbType = DbType.Byte, ParameterName = "compressed" },
                        new SqlParameter { Value = (object)scheduleId ?? DBNull.Value, DbType = DbType.String, ParameterName = "schedule_id" },
                        new SqlParameter { Value = minutes, DbType = DbType.Int32, ParameterName = "minutes" }
                    };

                return db.Database.SqlQuery<GeneralReportData>(sql, parameters).ToList();
            }
        }

        /// <summary>
        /// Получение данных отчета "Проход сотрудника по объектам".
        /// </summary>
        /// <param name="personId">
        /// Id сотрудника.
        /// </param>
        /// <param name="startDate">
        /// Дата начала периода.
        /// </param>
        /// <param name="endDate">
        /// Дата конца периода.
        /// </param>
        /// <param name="objid">
        /// Id объекта.
        /// </param>
        /// <param name="objtype">
        /// Тип объекта.
        /// </param>
        /// <param name="eventAction">
        /// Действие события
        /// </param>
        /// <param name="areaId">
        /// Id территории
        /// </param>
        /// <param name="page">
        /// Номер страницы
        /// </param>
        /// <param name="pageSize">
        /// Размер страницы
        /// </param>
        /// <returns>
        /// Данные отчета.
        /// </returns>
        public List<EmployeeWalkwayData> GetEmployeeWalkwayData(string personId, DateTime startDate, DateTime endDate, string objid, string objtype, string eventAction, string areaId, int page, int pageSize)
        {
            // Each optional filter ends with and, so any combination can be placed before the date
            // condition; a null argument leaves its filter out. personId may hold several
            // comma-separated ids, so p1,p2 becomes param1 in ('p1','p2') and.
            var personIdFilter = personId == null ? "" : " param1 in ('" + JoinQuoted(personId.Split(',')) + "') and";
            var objIdFilter = objid == null ? "" : " objid = '" + EscapeSqlString(objid) + "' and";
            var objTypeFilter = objtype == null ? "" : " objtype = '" + EscapeSqlString(objtype) + "' and";
            var actionFilter = eventAction == null ? "" : " p.action = '" + EscapeSqlString(eventAction) + "' and";
            // The area filter tests the area_id of the person row from OBJ_PERSON, not a column of
            // the protocol record.
            var areaFilter = areaId == null ? "" : " op.area_id = '" + EscapeSqlString(areaId) + "' and";

            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Direction is taken from the first v_DEFAULT_ACTION row for the event's action.
                // distinct collapses identical output rows, which the join to v_DEFAULT_ACTION can
                // produce when one action has several rows there.
                var sql = @" SELECT distinct [param1] as PersonId,
                                [objid] as ObjId,
                                [date] as DateTime, param0 as Temperature,
                                (select top 1 direction from v_DEFAULT_ACTION where action = p.action) as Direction, 
                                objtype as Objtype 

                                FROM [dbo].[PROTOCOL] p
                                INNER JOIN [dbo].[v_DEFAULT_ACTION] da on p.action = da.action
                                INNER JOIN [dbo].[OBJ_PERSON] op ON p.param1 = op.id
                                where " + personIdFilter + objIdFilter + objTypeFilter + actionFilter + areaFilter +
                          @" date between '{0}' and '{1}'                               
                                 order by date desc";

                // The period bounds go into the between clause in the sortable s format; between
                // includes both ends.
                var querySql = string.Format(sql, startDate.ToString("s"), endDate.ToString("s"), objid);

                List<EmployeeWalkwayData> results;
                // A non-positive page size or a negative page number turns paging off and returns
                // every matching row; page numbers start at zero.
                if (pageSize <= 0 || page < 0)
                {
                    results = db.Database.SqlQuery<EmployeeWalkwayData>(querySql).ToList();
                }
                else
                {
                    try
                    {
                        // Example: page 2 with pageSize 50 appends OFFSET 100 ROWS FETCH NEXT 50
                        // ROWS ONLY. OFFSET needs an ORDER BY, which the query already ends with.
                        var pagination = string.Format("OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", page * pageSize, pageSize);
                        results = db.Database.SqlQuery<EmployeeWalkwayData>(string.Format("{0} {1}", querySql, pagination))
                            .ToList();
                    }
                    catch
                    {
                        // If the OFFSET query fails for any reason, every matching row is read and
                        // the same page is cut out in memory. This gives the same rows at the cost
                        // of loading the full result.
                        results = db.Database.SqlQuery<EmployeeWalkwayData>(querySql).Skip(pageSize * page).Take(pageSize)
                            .ToList();
                    }
                }

                return results;
            }
        }

        /// <summary>
        /// Вспомогательный метод для заполнения выпадающего списка
        /// </summary>
        /// <param name="sources">
        /// The sources.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<ObjectInfo> Get_objnames2(string[] sources)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // The procedure receives the object types as one comma-joined string, plus the
                // current web login, or anonymous outside a request.
                var sql = "exec sp_common_web_report_get_objnames2 @objtype_list, @username";
                var username = System.Web.HttpContext.Current != null ? System.Web.HttpContext.Current.User.Identity.Name : "anonymous";
                var parameters = new[]
                    {
                        new SqlParameter
                            {
                                Value = string.Join(",", sources),
                                DbType = DbType.String,
                                ParameterName = "objtype_list"
                            },
                        new SqlParameter
                            {
                                Value = username,
                                DbType = DbType.String,
                                ParameterName = "username"
                            }
                    };

                List<ObjectInfo> results = db.Database.SqlQuery<ObjectInfo>(sql, parameters).ToList();

                return results;
            }
        }

        /// <summary>
        /// Main data of "Arrival report"
        /// </summary>
        /// <param name="startDate">
        /// The start Date.
        /// </param>
        /// <param name="endDate">
        /// The end Date.
        /// </param>
        /// <param name="personIds">
        /// The person Ids.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<ArrivalReportData> GetArrivalReportData(DateTime startDate, DateTime endDate, string[] personIds)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // The person ids are sent as one comma-joined string; an empty array sends an
                // empty string, and a null array throws ArgumentNullException before the query
                // runs.
                var sql = "exec wt2_get_arrival_leaving_withLate @person_list, @date_start, @date_end";
                var parameters = new[]
                    {
                        new SqlParameter { Value = string.Join(",", personIds), DbType = DbType.String, ParameterName = "person_list" },
                        new SqlParameter { Value = startDate, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = endDate, DbType = DbType.DateTime, ParameterName = "date_end" }
                    };

                List<ArrivalReportData> results = db.Database.SqlQuery<ArrivalReportData>(sql, parameters).ToList();

                return results;
            }
        }

        /// <summary>
        /// Main data of "Arrival extended report"
        /// </summary>
        /// <param name="startDate">
        /// The start Date.
        /// </param>
        /// <param name="endDate">
        /// The end Date.
        /// </param>
        /// <param name="personIds">
        /// The person Ids.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<ArrivalExtendedReportData> GetArrivalExtendedReportData(DateTime startDate, DateTime endDate, string[] personIds)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Same parameters as GetArrivalReportData, sent to the extended procedure instead.
                var sql = "exec wt2_get_arrival_leaving_extended_withLate @person_list, @date_start, @date_end";
                var parameters = new[]
                    {
                        new SqlParameter { Value = string.Join(",", personIds), DbType = DbType.String, ParameterName = "person_list" },
                        new SqlParameter { Value = startDate, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = endDate, DbType = DbType.DateTime, ParameterName = "date_end" }
                    };

                List<ArrivalExtendedReportData> results = db.Database.SqlQuery<ArrivalExtendedReportData>(sql, parameters).ToList();

                return results;
            }
        }

        /// <summary>
        /// Main data of "Arrival/presence with zone view report"
        /// </summary>
        /// <param name="startDate">
        /// The start Date.
        /// </param>
        /// <param name="endDate">
        /// The end Date.
        /// </param>
        /// <param name="personIds">
        /// The person Ids.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<ArrivalPresenceWithZoneReportData> GetArrivalPresenceWithZoneReportData(DateTime startDate, DateTime endDate, string[] personIds)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Same comma-joined person list and date bounds as the other arrival reports, sent
                // to the presence-with-zone procedure.
                var sql = "exec wt2_get_arrival_leaving_presence_with_zone_list @person_list, @date_start, @date_end";
                var parameters = new[]
                    {
                        new SqlParameter { Value = string.Join(",", personIds), DbType = DbType.String, ParameterName = "person_list" },
                        new SqlParameter { Value = startDate, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = endDate, DbType = DbType.DateTime, ParameterName = "date_end" }
                    };

                List<ArrivalPresenceWithZoneReportData> results = db.Database.SqlQuery<ArrivalPresenceWithZoneReportData>(sql, parameters).ToList();

                return results;
            }
        }

        /// <summary>
        /// Получение подробного отчета.
        /// </summary>
        /// <param name="region">
        /// Регион.
        /// </param>
        /// <param name="current">
        /// current.
        /// </param>
        /// <param name="departments">
        /// Департамент
        /// </param>
        /// <param name="compressed">
        /// compressed
        /// </param>
        /// <returns>
        /// Подробный отчет. GeneralDetailData.
        /// </returns>
        public List<GeneralDetailData> GetGeneralDetailedReportData(string region, DateTime current, IEnumerable<string> departments, bool compressed, string scheduleId)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql =
                    "exec wt2_get_general_report_detailed @region_id, @current_date, @department_list, @compressed, " +
                        "@schedule_id";
                // Same parameter handling as GetGeneralReportData minus the minutes value; a null
                // scheduleId is sent as DBNull.
                var parameters =
                    new[]
                        {
                            new SqlParameter { Value = region, DbType = DbType.String, ParameterName = "region_id" },
                            new SqlParameter { Value = current, DbType = DbType.DateTime, ParameterName = "current_date" },
                            new SqlParameter { Value = string.Join(",", departments), DbType = DbType.String, ParameterName = "department_list" },
                            new SqlParameter { Value = compressed, DbType = DbType.Byte, ParameterName = "compressed" },
                            new SqlParameter { Value = (object)scheduleId ?? DBNull.Value, DbType = DbType.String, ParameterName = "schedule_id" }
                        };

                List<GeneralDetailData> results = db.Database.SqlQuery<GeneralDetailData>(sql, parameters).ToList();

                return results;
            }
        }

        /// <summary>
        /// Main data of "Simplified summary report"
        /// </summary>
        /// <param name="persons">
        /// The person Ids.
        /// </param>
        /// <param name="from">
        /// The start Date.
        /// </param>
        /// <param name="to">
        /// The end Date.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<SimplifiedReportData> GetSummarySimplifiedReportData(IEnumerable<string> persons, DateTime from, DateTime to)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Persons are joined into one comma-separated string; a null sequence throws
                // ArgumentNullException before the query runs.
                var sql = "exec wt2_summary_simplified_report @person_list, @date_start, @date_end";
                var parameters = new[]
                    {
                        new SqlParameter { Value = string.Join(",", persons), DbType = DbType.String, ParameterName = "person_list" },
                        new SqlParameter { Value = from, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = to, DbType = DbType.DateTime, ParameterName = "date_end" },
                    };

                List<SimplifiedReportData> results = db.Database.SqlQuery<SimplifiedReportData>(sql, parameters).ToList();

                return results;
            }
        }

        /// <summary>
        /// Получение регионов.
        /// </summary>
        /// <returns>
        /// Главная информация о регионах.
        /// </returns>
        public IEnumerable<RegionWithParent> GetRegions()
        {
            var regions = new List<RegionWithParent>();
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"select [id] as Id, [name] as Name, parent_id as ParentId
                                            from [dbo].[OBJ_REGION]";
                // The empty list created above is replaced by the query result; rows come back
                // flat, with ParentId left for the caller to link.
                regions = db.Database.SqlQuery<RegionWithParent>(sql).ToList();
            }

            return regions;
        }

        /// <summary>
        /// Получение зон доступа.
        /// </summary>
        /// <returns>
        /// Главная информация о зонах доступа.
        /// </returns>
        public IEnumerable<AreaZone> GetZones()
        {
            var objectZones = new List<AreaZone>();
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"select [id] as Id, [name] as Name, parent_id as ParentId
                                            from [dbo].[OBJ_Zone] ";
                // Zones come back flat, like regions, with ParentId as the only link between rows.
                objectZones = db.Database.SqlQuery<AreaZone>(sql).ToList();
            }

            return objectZones;
        }

        /// <summary>
        /// Полоучение общего по карте за день
        /// </summary>
        /// <param name="dateStart">Дата начала периода</param>
        /// <param name="zone_list">Зоны</param>
        /// <returns>Отчет</returns>
        public List<GeneralZonePassData> GetCardByDateReport(DateTime dateStart, string zone_list)
        {
            // The external regions are read again on every call and sent comma-joined; the zone
            // list string is passed through unchanged.
            var externalRegions = SharedFunctions.ReadExternalRegions();
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"exec wt2_get_card_by_date_report @date_start, @external_regions, @zone_list";

                var parameters = new[]
                    {
                        new SqlParameter { Value = dateStart, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = string.Join(",", externalRegions), DbType = DbType.String, ParameterName = "external_regions" },
                        new SqlParameter { Value = zone_list, DbType = DbType.String, ParameterName = "zone_list" }
                    };
                List<GeneralZonePassData> results = db.Database.SqlQuery<GeneralZonePassData>(sql, parameters).ToList();
                return results;
            }
        }

        /// <summary>
        /// Получение общего по карте за указанный период для одного или группы человек
        /// </summary>
        /// <param name="person_list"></param>
        /// <param name="dateStart"></param>
        /// <param name="dateEnd"></param>
        /// <param name="zone_list"></param>
        /// <returns></returns>
        public List<GeneralZonePassData> GetCardByPersonAndPeriodReport(string person_list, DateTime dateStart, DateTime dateEnd, string zone_list)
        {
            // Like GetCardByDateReport, with an added period end and person list; person_list and
            // zone_list are passed through as given.
            var externalRegions = SharedFunctions.ReadExternalRegions();
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"exec wt2_get_card_by_person_and_period_report @person_list, @date_start, @date_end, @external_regions, @zone_list";

                var parameters = new[]
                    {
                        new SqlParameter { Value = person_list, DbType = DbType.String, ParameterName = "person_list" },
                        new SqlParameter { Value = dateStart, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = dateEnd, DbType = DbType.DateTime, ParameterName = "date_end" },
                        new SqlParameter { Value = string.Join(",", externalRegions), DbType = DbType.String, ParameterName = "external_regions" },
                        new SqlParameter { Value = zone_list, DbType = DbType.String, ParameterName = "zone_list" }
                    };
                List<GeneralZonePassData> results = db.Database.SqlQuery<GeneralZonePassData>(sql, parameters).ToList();
                return results;
            }
        }

        /// <summary>
        /// Получение оперативный по личностям
        /// </summary>
        /// <param name="dateStart">Дата начала периода</param>
        /// <param name="dateEnd">Дата конца периода</param>
        /// <param name="zone_list">Список зон</param>
        /// <returns>Оперативный по личностям</returns>
        public List<GeneralZonePassData> GetOperativeByPersonReport(DateTime dateStart, DateTime dateEnd, string zone_list)
        {
            // External regions are read per call and joined with commas, as in the other zone
            // reports.
            var externalRegions = SharedFunctions.ReadExternalRegions();
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"exec wt2_get_general_operative_by_person_report @date_start, @date_end, @external_regions, @zone_list";

                var parameters = new[]
                    {
                        new SqlParameter { Value = dateStart, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = dateEnd, DbType = DbType.DateTime, ParameterName = "date_end" },
                        new SqlParameter { Value = string.Join(",", externalRegions), DbType = DbType.String, ParameterName = "external_regions" },
                        new SqlParameter { Value = zone_list, DbType = DbType.String, ParameterName = "zone_list" }
                    };
                List<GeneralZonePassData> results = db.Database.SqlQuery<GeneralZonePassData>(sql, parameters).ToList();
                return results;
            }
        }

        /// <summary>
        /// Получение Общего оперативного по точке доступа
        /// </summary>
        /// <param name="dateStart">Дата начала периода</param>
        /// <param name="dateEnd">Дата конца периода</param>
        /// <param name="zone_list">Список зон</param>
        /// <param name="readers_list">Список ридеров</param>
        /// <returns>Общий оперативный по точке доступа</returns>
        public List<GeneralZonePassData> GetGeneralOperativeByAccessPointReport(DateTime dateStart, DateTime dateEnd, string zone_list, string readers_list)
        {
            // Same handling as GetOperativeByPersonReport, with the readers list passed through
            // unchanged as an extra parameter.
            var externalRegions = SharedFunctions.ReadExternalRegions();
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"exec wt2_get_general_operative_by_access_point_report @date_start, @date_end, @external_regions, @zone_list, @readers_list";

                var parameters = new[]
                    {
                        new SqlParameter { Value = dateStart, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = dateEnd, DbType = DbType.DateTime, ParameterName = "date_end" },
                        new SqlParameter { Value = string.Join(",", externalRegions), DbType = DbType.String, ParameterName = "external_regions" },
                        new SqlParameter { Value = zone_list, DbType = DbType.String, ParameterName = "zone_list" },
                        new SqlParameter { Value = readers_list, DbType = DbType.String, ParameterName = "readers_list" }
                    };
                List<GeneralZonePassData> results = db.Database.SqlQuery<GeneralZonePassData>(sql, parameters).ToList();
                return results;
            }
        }

        /// <summary>
        /// Получение ошибок в зоне
        /// </summary>
        /// <param name="dateStart">Дата начала периода</param>
        /// <param name="dateEnd">Дата конца периода</param>
        /// <param name="zone_list">Список зон</param>
        /// <returns>Ошибки в зоне</returns>
        public List<ErrorsInZoneData> GetErrorsInZoneReport(DateTime dateStart, DateTime dateEnd, string zone_list)
        {
            // External regions are read per call and sent comma-joined together with the period
            // and the zone list.
            var externalRegions = SharedFunctions.ReadExternalRegions();
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = @"exec wt2_get_errors_in_zone_report @date_start, @date_end, @external_regions, @zone_list";

                var parameters = new[]
                    {
                        new SqlParameter { Value = dateStart, DbType = DbType.DateTime, ParameterName = "date_start" },
                        new SqlParameter { Value = dateEnd, DbType = DbType.DateTime, ParameterName = "date_end" },
                        new SqlParameter { Value = string.Join(",", externalRegions), DbType = DbType.String, ParameterName = "external_regions" },
                        new SqlParameter { Value = zone_list, DbType = DbType.String, ParameterName = "zone_list" }
                    };
                List<ErrorsInZoneData> results = db.Database.SqlQuery<ErrorsInZoneData>(sql, parameters).ToList();
                return results;
            }
        }

        /// <summary>
        /// Main data of "Report by have intake and departure"
        /// </summary>
        /// <param name="personsOrDep">
        /// The person Ids.
        /// </param>
        /// <param name="start">
        /// The start Date.
        /// </param>
        /// <param name="end">
        /// The end Date.
        /// </param>
        /// <param name="uniquePass">
        /// The unique pass.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<ReportByInAndOut> GetReportByInAndOutData(string[] personsOrDep, DateTime start, DateTime end, bool uniquePass)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                // Both in/out report methods call wt2_get_about_person with the same parameters
                // and differ only in how the rows are reshaped afterwards.
                var sql = "exec wt2_get_about_person @person_list, @date_start, @date_end";
                var parameters = new[]
                                     {
                                         new SqlParameter
                                             {
                                                 Value = string.Join(",", personsOrDep),
                                                 DbType = DbType.String,
                                                 ParameterName = "person_list"
                                             },
                                         new SqlParameter { Value = start, DbType = DbType.DateTime, ParameterName = "date_start" },
                                         new SqlParameter { Value = end, DbType = DbType.DateTime, ParameterName = "date_end" }
                                     };

                // Distinct runs in memory on the read rows and uses AboutPersonPass's own
                // equality.
                List<AboutPersonPass> passes = db.Database.SqlQuery<AboutPersonPass>(sql, parameters).Distinct().ToList();

                var result = new List<ReportByInAndOut>();
                // The direction labels are looked up once from the AccessManager/AboutUsers
                // resources and reused for every row.
                var ent = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager/AboutUsers", "Enter");
                var exit = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager/AboutUsers", "Exit");

                foreach (var p in passes)
                {
                    var dateEnter = p.HasCome;
                    // Only visits entered between start and end, both inclusive, produce rows;
                    // each such visit yields an enter row and, unless skipped below, an exit row.
                    if (dateEnter >= start && dateEnter <= end)
                    {
                        var enterCome = new ReportByInAndOut
                                            {
                                                PersonID = p.PersonID,
                                                PassPoint = p.PassPointOnEnter,
                                                Scantime = p.HasCome,
                                                DirectionPass = ent,
                                                RegionName = p.Region
                                            };
                        result.Add(enterCome);

                        if (uniquePass)
                        {
                            // With uniquePass, the exit row is dropped when it used the same point
                            // as the person's next entry, so leaving and re-entering through one
                            // point leaves only the enter rows.
                            if ((p.NextPassPointOnEnter != null) && (p.PassPointOnExit == p.NextPassPointOnEnter))
                            {
                                continue;
                            }
                        }

                        // An exit row is added when the exit time is no later than end or is
                        // missing; a visit still open gets an exit row with a null Scantime. The
                        // HasValue check is needed because comparing a null time with end gives
                        // false.
                        if (p.HasLeft <= end || (!p.HasLeft.HasValue))
                        {
                            var exitCome = new ReportByInAndOut
                                               {
                                                   PersonID = p.PersonID,
                                                   PassPoint = p.PassPointOnExit,
                                                   Scantime = p.HasLeft,
                                                   DirectionPass = exit,
                                                   RegionName = p.Region
                                               };
                            result.Add(exitCome);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Main data of "Report by have intake and departure"
        /// </summary>
        /// <param name="personsOrDep">
        /// The person Ids.
        /// </param>
        /// <param name="start">
        /// The start Date.
        /// </param>
        /// <param name="end">
        /// The end Date.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<AboutPersonPassFull> GetReportByInAndOutDataFull(string[] personsOrDep, DateTime start, DateTime end)
        {
            using (var db = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                var sql = "exec wt2_get_about_person @person_list, @date_start, @date_end";
                var parameters = new[]
                                     {
                                         new SqlParameter
                                             {
                                                 Value = string.Join(",", personsOrDep),
                                                 DbType = DbType.String,
                                                 ParameterName = "person_list"
                                             },
                                         new SqlParameter { Value = start, DbType = DbType.DateTime, ParameterName = "date_start" },
                                         new SqlParameter { Value = end, DbType = DbType.DateTime, ParameterName = "date_end" }
                                     };

                // Rows are read into a list because the loop below removes items from it.
                List<AboutPersonPassFull> passes = db.Database.SqlQuery<AboutPersonPassFull>(sql, parameters).Distinct().ToList();

                // GroupBy builds all groups when enumeration begins, so removing rows from passes
                // inside the loop does not disturb the iteration.
                foreach (var personGrouping in passes.GroupBy(p => p.PersonID))
                {
                    bool exitEnter = false;
                    // Only each person's first row, in the order the procedure returned them,
                    // decides the flag.
                    var firstRow = personGrouping.First();
                    // Example: with start at 08:00, a person whose first row entered at 07:50 is
                    // flagged and loses that row, while a person whose first row entered at 09:00
                    // keeps all rows unflagged.
                    if (firstRow.HasCome < start)
                    {
                        exitEnter = true;
                    }

                    // The flag is set on every row of the person, including the rows that remain
                    // in the result.
                    foreach (var p in personGrouping)
                    {
                        p.IsExitEnter = exitEnter;
                    }

                    if (exitEnter)
                    {
                        // Only the first row of a flagged person is removed; their later rows stay
                        // in the list with IsExitEnter set.
                        passes.Remove(firstRow);
                    }
                }

                // The returned list keeps the procedure's row order, minus the removed first rows.
                return passes;
            }
        }
    }
}
