/*
 * Reads and writes POS event data. Raw SQL queries join the event table with its dictionary and
 * check-log tables. Stored-procedure wrappers manage event statuses, status filters and function
 * filters. Report methods fill a template's parameters and pass it to one shared loader. Each
 * method opens its own context or connection in a using block and calls ToList before disposal, so
 * callers get in-memory lists. The status list is cached in PosEventStatusList after its first
 * load, and the scenario-processing check picks the result type or procedure in two methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;
using DRAREREX.Intellect.Pos.Contracts;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Data;
using DRAREREX.Intellect.Pos.Data;
using DRAREREX.Intellect.Pos.Data.MsSql;
using System.Data.Common;
using DRAREREX.Intellect.Pos.Templates;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using System.Data.Linq;
using System.Data.Entity;
using DRAREREX.Intellect.Pos.Types;
using DRAREREX.Intellect.Pos.Models;

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        /// <summary>
        /// The two bounds may come in either order: the earlier becomes the lower bound and the
        /// later the upper one. When t1 is later than t2, rows are sorted newest first. For
        /// example, t1 10:00 and t2 09:00 give from 09:00, to 10:00 and DESC. The terminal number
        /// is formatted straight into the comparison with PosGUID.
        /// </summary>
        public IEnumerable<PosEventFull> GetPosEventsByTerminal(int terminalNumber, DateTime t1, DateTime t2)
        {
            DateTime from = t1 < t2 ? t1 : t2;
            DateTime to = t1 < t2 ? t2 : t1;
            // Equal bounds, or t1 earlier, leave the order empty, which SQL Server treats as
            // ascending.
            string order = t1 > t2 ? "DESC" : "";

            using (var context = createContext())
            {
                // event_type is 'D' when the event links a detail line and 'M' otherwise. The left
                // joins leave check and dictionary columns null when no row matches. The WHERE
                // test on p.PosGUID still drops events without a PosDic row. Dates use the "s"
                // pattern, which keeps whole seconds, and both bounds are inclusive. Placeholder
                // {3} appears twice, so TimeStamp and Fraction are sorted in the same direction.
                var query = context.ExecuteQuery<PosEventFull>(
                   string.Format(@"
                SELECT
                    e.id AS EventID,
	                CASE
                      WHEN e.pos_log_detail_id IS NULL     THEN N'M'
                      WHEN e.pos_log_detail_id IS NOT NULL THEN N'D'
                      ELSE N'?'
                    END AS event_type,
	                p.Store_id,
	                s.StoreGUID,
                    e.Message,
	                e.Pos_id,
	                p.PosGUID,
	                e.[TimeStamp],
	                e.Fraction,
                    e.Funct_id,
                    f.FunctionNumber,
	                e.Cashier_id,
                    c.CashierNumber,
                    m._id,
                    m.check_id,
                    m.check_number,
                    d.item_code,
                    d.item_barcode,
                    d.item_name,
                    d.item_price,
                    d.item_count,
                    d.item_total,
                    m.total,
                    m.agree,
                    m.surrender,
                    m.card_number
                FROM dbo.Events e
                LEFT JOIN dbo.PosDic p ON p.id = e.Pos_id
                LEFT JOIN dbo.StoreDic s ON s.id = p.Store_id
                LEFT JOIN dbo.CashierDic c ON c.id = e.Cashier_id
                LEFT JOIN dbo.FuncDic f ON f.id = e.Funct_id
                LEFT JOIN dbo.POS_LOG_MASTER m ON m.[_id] = e.pos_log_master_id
                LEFT JOIN dbo.POS_LOG_DETAIL d ON d.[_id] = e.pos_log_detail_id 
                WHERE
                    p.PosGUID = '{0}'
                    AND '{1}' <= e.[TimeStamp]
                    AND e.[TimeStamp] <= '{2}'
                ORDER BY 
	                e.[TimeStamp] {3}, e.[Fraction] {3}
            ",
                        terminalNumber,
                        from.ToString("s"),
                        to.ToString("s"),
                        order));

                // ToList runs the query while the context is still open; returning the lazy result
                // would fail after disposal.
                return query.ToList();
            }
        }

        /// <summary>
        /// For each POS and each function whose FunctionNumber is in the given list, returns the
        /// latest event time. Only events inside a one-calendar-month window ending at `to` count,
        /// and both window ends are exclusive. Function numbers are joined into an IN list, so 3
        /// and 17 become "3,17". Rows are grouped by POS and function and sorted newest first.
        /// </summary>
        public IEnumerable<PosEventFull> GetPosLastEventsFiltered(DateTime to, params int[] functionNumbers)
        {
            using (var context = createContext())
            {
                var query = context.ExecuteQuery<PosEventFull>(
                   string.Format(@"
                WITH lastEvents AS (
                SELECT [Funct_id]
                        ,[FunctionNumber]
                        ,[Pos_id]
                        ,[TimeStamp]
                    FROM [Events] join FuncDic
                    on FuncDic.id = [Events].Funct_id
                    where FuncDic.FunctionNumber in ({0})
                    and TimeStamp < '{1}' and TimeStamp > '{2}')
                SELECT pos_id, PosGUID, Funct_id, FunctionNumber, max(TimeStamp) as TimeStamp
                from lastEvents join PosDic on PosDic.id = pos_id
                group by pos_id, Funct_id, PosGUID, FunctionNumber
                order by TimeStamp desc",
                        string.Join(",", functionNumbers),
                        to.ToString("s"),
                        to.AddMonths(-1).ToString("s")));

                return query.ToList();
            }
        }

        /// <summary>
        /// Both results carry sp_scenarioResult. Only the cashier time-list type differs: the Ex2
        /// result when scenario processing is supported, the Ex result otherwise.
        /// </summary>
        public IEnumerable<IPosEventType> GetPosEventTypes()
        {
            if (IsScenarioProcessingSuported())
                return new IPosEventType[]{new PosEventType(typeof(sp_PosCashierTimeListDetailEx2Result), "sp_PosCashierTimeListDetailEx2Result"),
                new PosEventType(typeof(sp_scenarioResult), "sp_scenarioResult")};

            return new IPosEventType[]{new PosEventType(typeof(sp_PosCashierTimeListDetailExResult), "sp_PosCashierTimeListDetailExResult"),
                new PosEventType(typeof(sp_scenarioResult), "sp_scenarioResult")};
        }

        /// <summary>
        /// Loads the template by its TEMPLATE_ID and casts it to the concrete type; a template of
        /// another type throws InvalidCastException. The date parameter is a two-element array
        /// holding from then to. Null filters are stored as null. GetReportData then produces the
        /// data set.
        /// </summary>
        public DataSet GetEventsByPosReportData(DateTime from, DateTime to, IEnumerable<string> posTerminals, Guid? statusFilter, Guid? functionFilter)
        {
            var reportTemplate = (PosTemplate)GetReportTemplate(PosTemplate.TEMPLATE_ID.ToString());
            reportTemplate.ParameterDictionary["PosList"].Value = posTerminals.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new DateTime[] { from, to };
            reportTemplate.ParameterDictionary["StatusFilter"].Value = statusFilter;
            reportTemplate.ParameterDictionary["FunctionFilter"].Value = functionFilter;

            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Same steps as the POS report, but the template takes a CashierList parameter.
        /// </summary>
        public DataSet GetEventsByCashierReportData(DateTime from, DateTime to, IEnumerable<string> cashiers, Guid? statusFilter, Guid? functionFilter)
        {
            var reportTemplate = (CashierTemplate)GetReportTemplate(CashierTemplate.TEMPLATE_ID.ToString());
            reportTemplate.ParameterDictionary["CashierList"].Value = cashiers.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new DateTime[] { from, to };
            reportTemplate.ParameterDictionary["StatusFilter"].Value = statusFilter;
            reportTemplate.ParameterDictionary["FunctionFilter"].Value = functionFilter;

            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Runs sp_getCashierEventList through Entity Framework with named parameters. The cashier
        /// ids go in as one string, unchanged. Null filters become DBNull.Value, so the procedure
        /// receives SQL NULL rather than a missing argument.
        /// </summary>
        public List<CashierEvents> GetEventsByCashierReportData2(DateTime from, DateTime to, string cashiersIds, Guid? statusFilter, Guid? functionFilter)
        {            
            using (var context = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string sql = "sp_getCashierEventList @CashierListNum, @StatusFilter, @FunctionFilter, @from, @to";
                var parameters = new[]
	            {
                    new SqlParameter
                    {
                        // The names omit '@'; SqlParameter accepts this, and each name must match
                        // a placeholder in the sql string above.
                        ParameterName = "CashierListNum",
                        Value = cashiersIds,
                        DbType = DbType.String
                    },
                    new SqlParameter
                    {
                        ParameterName = "StatusFilter",
                        Value = statusFilter ?? (object) DBNull.Value,
                        DbType = DbType.Guid
                    },
                    new SqlParameter
                    {
                        ParameterName = "FunctionFilter",
                        Value = functionFilter ?? (object) DBNull.Value,
                        DbType = DbType.Guid
                    },
                    new SqlParameter
                    {
                        ParameterName = "from",
                        Value = from,
                        DbType = DbType.DateTime
                    },
                    new SqlParameter
                    {
                        ParameterName = "to",
                        Value = to,
                        DbType = DbType.DateTime
                    }
                };

                // SqlQuery is lazy; ToList reads every row before the context is disposed.
                var res = context.Database.SqlQuery<CashierEvents>(sql, parameters).ToList();

                return res;
            }
        }

        /// <summary>
        /// This template has no FunctionFilter parameter, because the functions themselves are
        /// passed as the FunctionList.
        /// </summary>
        public DataSet GetCashierByEventsReportData(DateTime from, DateTime to, IEnumerable<string> functions, Guid? statusFilter)
        {
            var reportTemplate = (EventsTemplate)GetReportTemplate(EventsTemplate.TEMPLATE_ID.ToString());
            reportTemplate.ParameterDictionary["FunctionList"].Value = functions.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new DateTime[] { from, to };
            reportTemplate.ParameterDictionary["StatusFilter"].Value = statusFilter;

            return GetReportData(reportTemplate);
        }
        
        /// <summary>
        /// Unlike the other report methods, this one checks the template for null after the cast. A
        /// missing template therefore fails in Guard rather than on the parameter lookup.
        /// </summary>
        public DataSet GetEventsByPosOperatorReportData(DateTime from, DateTime to, IEnumerable<string> operators, Guid? statusFilter, Guid? functionFilter)
        {
            var reportTemplate = (OperatorPosTemplate)GetReportTemplate(OperatorPosTemplate.TEMPLATE_ID.ToString());

            Guard.ArgumentNotNull(reportTemplate, "reportTemplate");

            reportTemplate.ParameterDictionary["OperatorList"].Value = operators.ToArray();
            reportTemplate.ParameterDictionary["date"].Value = new DateTime[] { from, to };
            reportTemplate.ParameterDictionary["StatusFilter"].Value = statusFilter;
            reportTemplate.ParameterDictionary["FunctionFilter"].Value = functionFilter;

            return GetReportData(reportTemplate);
        }

        /// <summary>
        /// Creates a connection and a data adapter, lets the template fill and return the data set,
        /// and disposes both once GetPreparedData returns. The data set stays valid after disposal
        /// because it holds its rows in memory.
        /// </summary>
        internal DataSet GetReportData(ReportTemplate reportTemplate)
        {
            DataSet dsPosEvents = null;

            using (SqlConnection conn = new SqlConnection(_posDBConnectionString))
            {
                using (SqlDataAdapter da = new SqlDataAdapter())
                {
                    dsPosEvents = reportTemplate.GetPreparedData(conn, da);
                }
            }

            return dsPosEvents;
        }

        /// <summary>
        /// Queries the camera database through _intellectDBConnectionString, not the POS database.
        /// Single quotes in posId are doubled so they stay inside the SQL literal; for example, O'K
        /// becomes O''K. A null posId formats as an empty string.
        /// </summary>
        public List<int> GetLinkedCameras(string posId)
        {
            using (var context = new DbContext(_intellectDBConnectionString))
            {
                string sql = string.Format(SELECT_CAMERAS, posId == null ? null : posId.Replace("'", "''"));
                var res = context.Database.SqlQuery<int>(sql, new object[]{}).ToList();

                return res;
            }
        }

        /// <summary>
        /// ToDictionary throws ArgumentException if a camera id appears twice in the result, or if
        /// it is null.
        /// </summary>
        public Dictionary<string, string> GetCameraToPosDictionary()
        {
            using (var context = new DbContext(_intellectDBConnectionString))
            {
                string sql = SELECT_CAMERAS_AND_POS;
                var res = context.Database.SqlQuery<CameraPos>(sql).ToDictionary(d => d.CameraId, d => d.PosId);

                return res;
            }
        }

        /// <summary>
        /// This map is keyed by PosId, so a POS linked to more than one camera makes ToDictionary
        /// throw.
        /// </summary>
        public Dictionary<string, string> GetPosIdToCameraDictionary()
        {
            using (var context = new DbContext(_intellectDBConnectionString))
            {
                string sql = SELECT_CAMERAS_AND_POS;
                var res = context.Database.SqlQuery<CameraPos>(sql).ToDictionary(d => d.PosId, d => d.CameraId);

                return res;
            }
        }

        /// <summary>
        /// The outputs are preset because the procedure wrapper takes them by ref and writes the
        /// check and cashier values back. The item rows are materialized before the context closes.
        /// </summary>
        public IEnumerable<ICheckItem> GetCheckDetails(string posId, DateTime timeStamp, out int? checkId, out string checkNumber, out string cashierNumber, out string cashierName)
        {
            checkId = null;
            checkNumber = string.Empty;
            cashierNumber = string.Empty;
            cashierName = string.Empty;

            using (var context = createContext())
            {
                var res = context.sp_getPosSubtitles(posId, timeStamp, ref checkId, ref checkNumber, ref cashierNumber, ref cashierName);

                return res.Cast<ICheckItem>().ToList();
            }
        }

        /// <summary>
        /// Looks the check up by its master-log id. Cashier and POS names come back through the ref
        /// arguments in the same way as the other overload.
        /// </summary>
        public IEnumerable<ICheckItem> GetCheckDetails(Guid? posLogMasterId, out string cashierName, out string posName)
        {
            cashierName = string.Empty;
            posName = string.Empty;

            using (var context = createContext())
            {
                var res = context.sp_getPosSubtitlesByCheckID(posLogMasterId, ref cashierName, ref posName);

                return res.Cast<ICheckItem>().ToList();
            }
        }

        /// <summary>
        /// Returns the status history of one event, newest change first. OperatorName is null when
        /// the operator row is missing, because of the left join. Any exception returns an empty
        /// list, so callers cannot tell a failure from an event with no history.
        /// </summary>
        public List<PosEventStatusHistory> GetEventStatusInfo(Guid eventId)
        {
            try
            {
                using (var context = createContext())
                {
                    var query = context.ExecuteQuery<PosEventStatusHistory>(
                        " select EventID, l.StatusID, o.Name as OperatorName, ChangeDateTime, Comment from StatusLog l" +
                        @"                                                       LEFT JOIN dbo.PosOperator o ON o.PosOperatorID= l.PosOperatorID" +
                        @"                                                       where EventID = '" + eventId +
                        @"' order by ChangeDateTime desc"
                        );

                    return query.ToList();
                }
            }
            catch (Exception)
            {
                return new List<PosEventStatusHistory>();
            }
        }

        /// <summary>
        /// Upserts the Description of FuncFilter rows with the given Name: a count of zero inserts
        /// a new row, otherwise every row with that name is updated. The {0} and {1} placeholders
        /// become command parameters in ExecuteQuery and ExecuteCommand. Errors are logged and not
        /// rethrown.
        /// </summary>
        public void UpdateValidatedCheck(string posName, string invalidChecks)
        {
            try
            {

                using (var context = createContext())
                {
                    bool insertFlag = context.ExecuteQuery<int>(@"SELECT COUNT(*) FROM [dbo].[FuncFilter] WHERE Name = {0}", posName).Single() == 0;

                    if (insertFlag)
                    {
                        string sql = @"
                        INSERT INTO [dbo].[FuncFilter] (Name, Description) VALUES ({0},{1})";
                        object[] parameters = new object[] { posName, invalidChecks };
                        context.ExecuteCommand(sql, parameters);
                    }
                    else
                    {
                        string sql = @"
                        UPDATE [dbo].[FuncFilter] SET Description = {1}
                        WHERE Name = {0}";
                        object[] parameters = new object[] { posName, invalidChecks };
                        context.ExecuteCommand(sql, parameters);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "UpdateValidatedCheck from POS database failed");
            }
        }

        /// <summary>
        /// Blanks the Description of every FuncFilter row named in a comma-separated list. Names
        /// containing a comma are split at the comma.
        /// </summary>
        public void ClearValidatedCheck(string terminals)
        {
            using (var context = createContext())
            {

                try
                {
                    // Each item is trimmed. An item wrapped in single quotes loses them and has
                    // its doubled quotes collapsed. For example, " 'A''B', C" yields A'B and C.
                    object[] parameters = terminals
                        .Split(',')
                        .Select(t => t.Trim())
                        .Select(t => t.Length >= 2 && t.StartsWith("'") && t.EndsWith("'")
                            ? t.Substring(1, t.Length - 2).Replace("''", "'")
                            : t)
                        .Cast<object>()
                        .ToArray();
                    // Builds one placeholder per name, such as "{0},{1}", so every name is sent as
                    // a separate parameter in the IN list.
                    string placeholders = string.Join(",", parameters.Select((p, i) => "{" + i + "}").ToArray());
                    string sql = @"
                      UPDATE [dbo].[FuncFilter] SET Description = ''
                      WHERE Name in (" + placeholders + ")";
                    context.ExecuteCommand(sql, parameters);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "ClearValidatedCheck from POS database failed");
                }
                
            }
        }

        /// <summary>
        /// The first call loads the statuses through sp_getStatusList and caches them in
        /// PosEventStatusList; later calls return that cached list. UpdateEventStatus and
        /// CreateEventStatus do not reset the cache, so changes made through them are not seen here
        /// afterwards. IsEnabled is true only when the stored value is 1.
        /// </summary>
        public IEnumerable<IPosEventStatus> GetEventStatusList()
        {
            if (PosEventStatusList == null)
            {

                using (var context = createContext())
                {
                    PosEventStatusList = ((IEnumerable<sp_getStatusListResult>)context.sp_getStatusList())
                        .Select(s => new PosEventStatus()
                        {
                            StatusID = s.StatusID,
                            Name = s.Name,
                            TextColor = s.TextColor,
                            Description = s.Description,
                            BackColor = s.BackColor,
                            IsEnabled = s.IsEnabled == 1
                        })
                        .ToList();
                }
            }
            return PosEventStatusList;
        }

        /// <summary>
        /// The flag is sent to the procedure as 1 or 0.
        /// </summary>
        public void UpdateEventStatus(Guid id, string description, int textColor, int backColor, bool isEnabled)
        {
            using (var context = createContext())
            {
                context.sp_UpdateStatus(id, description, textColor, backColor, isEnabled ? 1 : 0);
            }
        }

        /// <summary>
        /// The procedure writes the new status id into the ref argument; the method returns null if
        /// the procedure does not set it.
        /// </summary>
        public Guid? CreateEventStatus(string name, string description, int textColor, int backColor, bool isEnabled)
        {
            Guid? id = null;
            using (var context = createContext())
            {
                context.sp_AddStatus(
                    name,
                    description,
                    textColor, backColor, isEnabled ? 1 : 0, ref id);
            }

            return id;
        }

        /// <summary>
        /// Resolves the operator by login. If no operator has that login, it is added with
        /// "operator" as the second argument and the list is reloaded. SingleOrDefault throws when
        /// two operators share a login. If the lookup is still empty after adding, reading
        /// PosOperatorID throws NullReferenceException. The status change is then written by
        /// sp_AddStatusLog.
        /// </summary>
        public void SetEventStatus(Guid eventID, string posOperatorLogin, DateTime changeDateTime, Guid statusID, string comment)
        {
            using (var context = new DRAREREX_DBContext(_posDBConnectionString))
            {
                var posOperatorList = GetPosOperators();
                var posOperatorSelected = posOperatorList.SingleOrDefault(s => s.Login == posOperatorLogin);
                if (posOperatorSelected == null)
                {
                    AddPosOperators(posOperatorLogin, "operator");
                    posOperatorList = GetPosOperators();
                    posOperatorSelected = posOperatorList.SingleOrDefault(s => s.Login == posOperatorLogin);
                }

                string sql = @"sp_AddStatusLog @eventId, @posOperatorId, @changeDateTime, @newStatusId, @comment";
                var parameters = new[]
                   {
                        new SqlParameter{ Value = eventID, DbType = DbType.Guid, ParameterName = "eventId" },
                        new SqlParameter{ Value = posOperatorSelected.PosOperatorID, DbType = DbType.Guid, ParameterName = "posOperatorId" },
                        new SqlParameter{ Value = changeDateTime, DbType = DbType.DateTime, ParameterName = "changeDateTime" },
                        new SqlParameter{ Value = statusID, DbType = DbType.Guid, ParameterName = "newStatusId" },
                        new SqlParameter{Value = comment, DbType = DbType.String, ParameterName = "comment"}
                    };
                context.Database.ExecuteSqlCommand(sql, parameters);
            }
        }

        /// <summary>
        /// Uses the Ex procedure when scenario processing is supported. This matches the Ex2 type
        /// that GetPosEventTypes returns in that case.
        /// </summary>
        public IEnumerable<IPosEventStatusLogItem> GetEventStatusLogList(Guid eventID)
        {
            using (var context = createContext())
            {
                if (IsScenarioProcessingSuported())
                {
                    var res = context.sp_getStatusLogListEx(eventID);
                    return res.Cast<IPosEventStatusLogItem>().ToList();
                }
                else
                {
                    var res = context.sp_getStatusLogList(eventID);
                    return res.Cast<IPosEventStatusLogItem>().ToList();
                }
            }
        }

        /// <summary>
        /// Lists every status filter, materialized before the context closes.
        /// </summary>
        public IEnumerable<IPosEventStatusFilter> GetEventStatusFilterList()
        {
            using (var context = createContext())
            {
                var res = context.sp_getStatusFilterList();
                return res.Cast<IPosEventStatusFilter>().ToList();
            }
        }

        /// <summary>
        /// Overload that returns only the statuses belonging to the given filter, read fresh from
        /// the database rather than from the cache.
        /// </summary>
        public IEnumerable<IPosEventStatus> GetEventStatusList(Guid statusFilterID)
        {
            using (var context = createContext())
            {
                var res = context.sp_getStatusListForStatusFilter(statusFilterID);
                return res.Cast<IPosEventStatus>().ToList();
            }
        }

        /// <summary>
        /// Status ids are joined into one comma-separated string, so two GUIDs become "g1,g2" and
        /// an empty list becomes an empty string. The procedure writes the new filter id into the
        /// ref argument. Guard rejects a null or empty name and a null list.
        /// </summary>
        public Guid? CreateEventStatusFilter(string name, string description, IEnumerable<Guid> statusList)
        {
            Guard.ArgumentNotNullOrEmpty(name, "name");
            Guard.ArgumentNotNull(statusList, "statusList");

            Guid? id = null;
            using (var context = createContext())
            {
                context.sp_CreateStatusFilter(name, description, string.Join(",", statusList.Select(s => s.ToString()).ToArray()), ref id);
            }

            return id;
        }

        /// <summary>
        /// Sends the new name, the description and the whole status list, joined as in
        /// CreateEventStatusFilter.
        /// </summary>
        public void UpdateEventStatusFilter(Guid ID, string name, string description, IEnumerable<Guid> statusList)
        {
            Guard.ArgumentNotNullOrEmpty(name, "name");
            Guard.ArgumentNotNull(statusList, "statusList");

            using (var context = createContext())
            {
                context.sp_UpdateStatusFilter(ID, name, description, string.Join(",", statusList.Select(s => s.ToString()).ToArray()));
            }
        }

        /// <summary>
        /// Removes the filter through sp_deleteStatusFilter.
        /// </summary>
        public void DeleteEventStatusFilter(Guid ID)
        {
            using (var context = createContext())
            {
                context.sp_deleteStatusFilter(ID);
            }
        }

        /// <summary>
        /// Lists every function filter, materialized before the context closes.
        /// </summary>
        public IEnumerable<IPosFuncFilter> GetFunctionFilterList()
        {
            using (var context = createContext())
            {
                var res = context.sp_getFuncFilterList();
                return res.Cast<IPosFuncFilter>().ToList();
            }
        }

        /// <summary>
        /// Returns the functions that belong to the given function filter.
        /// </summary>
        public IEnumerable<IFunction> GetFunctionList(Guid filterID)
        {
            using (var context = createContext())
            {
                var res = context.sp_getFuncListForFuncFilter(filterID);
                return res.Cast<IFunction>().ToList();
            }
        }

        /// <summary>
        /// Function numbers are joined with commas, so 3 and 17 become "3,17". The procedure writes
        /// the new filter id into the ref argument, which is returned as null if it is not set.
        /// </summary>
        public Guid? CreateFunctionFilter(string name, string description, IEnumerable<int> functionList)
        {
            Guard.ArgumentNotNullOrEmpty(name, "name");
            Guard.ArgumentNotNull(functionList, "functionList");

            using (var context = createContext())
            {
                Guid? id = null;
                context.sp_CreateFuncFilter(name, description, string.Join(",", functionList.Select(d => d.ToString()).ToArray()), ref id);

                return id;
            }
        }
    }
}
