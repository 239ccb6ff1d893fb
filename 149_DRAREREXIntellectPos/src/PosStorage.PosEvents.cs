/*
 * Reads and writes point-of-sale data in SQL Server: cashier dates, operators, function lists and
 * replacements, and event records. Each method opens its own short-lived context, either a
 * PosDataContext from createContext or a DRAREREX_DBContext built from DBSettings.PosDB or
 * _posDBConnectionString. It runs one stored procedure or SQL statement and disposes the context
 * before returning. Reads are turned into lists with ToList inside the using block, so the caller
 * gets a finished list that no longer depends on the connection. The only state kept between calls
 * is the Functions list, which GetFunctions fills once. The event queries share one column list
 * that joins each event to its till, store, cashier, function, receipt header and receipt line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Data.MsSql;

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        /// <summary>
        /// Passes both dates straight to the stored procedure, null values included; this method
        /// does no check on the cashier number or on the order of the hired and fired dates before
        /// the call.
        /// </summary>
        public void UpdateCashier(string cashierNumber, DateTime? hired, DateTime? fired)
        {
            // Each call creates and disposes its own context, so no connection is held open
            // between calls.
            using (PosDataContext db = createContext())
            {
                db.sp_updateCashierDatesByCashierNumber(cashierNumber,hired,fired);
            }
        }

        public IEnumerable<IPosOperator> GetPosOperators()
        {
            using (PosDataContext db = createContext())
            {
                ISingleResult<sp_getPosOperatorListResult> dal = db.sp_getPosOperatorList();
                // The procedure result is a single-use sequence tied to the open context, so
                // ToList must run before the using block disposes it. Cast requires each result
                // row to implement IPosOperator, and a row that does not would throw while the
                // list is built.
                return dal.Cast<IPosOperator>().ToList();
            }
        }

        public void AddPosOperators(string login, string name)
        {
            // Both arguments go through Guard before any context is created, so this check happens
            // ahead of any database work.
            Guard.ArgumentNotNullOrEmpty(login, "login");
            Guard.ArgumentNotNullOrEmpty(name, "name");

            using (PosDataContext db = createContext())
            {
                db.sp_addPosOperator(login, name);
            }
        }

        public IEnumerable<Function> GetFunctions()
        {
            // Functions acts as a cache: the first call loads it and each later call returns the
            // same list without querying. Functions added to the database afterwards are not seen
            // until Functions is set back to null.
            if (Functions == null)
            {
                using (PosDataContext db = createContext())
                {
                    // Rows whose name is null or empty are dropped, and each remaining row is
                    // copied into a new Function with its number and name. ToList runs inside the
                    // using block so the cached list outlives the context.
                    Functions =
                      db.sp_getFuncList()
                        .Where(q => !string.IsNullOrEmpty(q.FunctionName))
                        .Select(s => new Function { FunctionNumber = s.FunctionNumber, FunctionName = s.FunctionName })
                        .ToList();
                }
            }
            return Functions;
        }
      
        /// <summary>
        /// READ, get function replace
        /// </summary>
        public IEnumerable<FunctionReplacement> GetFunctionsReplace()
        {
            // The read happens only when checkAvailablePOS returns true, and in that case
            // updateFunctionDB runs first, before the replacement list is queried.
            if (checkAvailablePOS())
            {
                updateFunctionDB();

                // Uses a DRAREREX_DBContext on DBSettings.PosDB rather than createContext, and
                // SqlQuery maps result columns to FunctionReplacement properties by name.
                using (var cfg = new DRAREREX_DBContext(DBSettings.PosDB))
                {
                    string qSql = "exec sp_getFuncReplaceList";

                    return cfg.Database
                        .SqlQuery<FunctionReplacement>(qSql)
                        .ToList();
                }
            }
            // Callers get null, not an empty list, when the check fails, so they must test for
            // null before enumerating.
            return null;
        }

        /// <summary>
        /// WRITE, set function replace
        /// </summary>
        public void SetFunctionsReplace(int originalFunctionNumber, int replacementFunctionNumber)
        {
            // Writes one pairing of original number to replacement number through the stored
            // procedure; nothing is returned to the caller.
            using (PosDataContext db = createContext())
            {
                db.sp_setFuncReplace(originalFunctionNumber, replacementFunctionNumber);
            }
        }

        /// <summary>
        /// WRITE, set function number for event from analyze_event_scenario table
        /// </summary>
        public void SetFunctionNumberForAnalyzeEvent(int originalFunctionNumber, int replacementFunctionNumber)
        {
            using (var cfg = new DRAREREX_DBContext(DBSettings.PosDB))
            {
                // Every analyze_event_scenario row holding the original number gets the
                // replacement number. The affected-row count from ExecuteSqlCommand is discarded,
                // so the caller cannot tell whether any row matched.
                cfg.Database.ExecuteSqlCommand("update [dbo].[analyze_event_scenario] set function_number=" + replacementFunctionNumber + " where function_number=" + originalFunctionNumber);
            }
        }

        /// <summary>
        /// READ, get POS web events list
        /// </summary>
        public IEnumerable<PosEvent> GetPosEvents(string cashierNumList, string posNumList, string operatorNumList, string functionNumber, DateTime from, DateTime to, Guid? statusFilter)
        {
            // Connects with _posDBConnectionString, unlike the function-replacement methods, which
            // use DBSettings.PosDB.
            using (var cfg = new DRAREREX_DBContext(_posDBConnectionString))
            {
                // The eight placeholders bind to the SqlParameter objects below by name, and their
                // order here is the positional order in which the procedure receives them.
                const string qSql = "sp_PosCashierTimeListDetailEx2 @CashierListGUID, @PosListGUID, @OperatorListGUID, @functionNumberList, @from, @to, @withTime, @statusFilter";

                // A null list becomes SqlString.Null, so the procedure receives SQL NULL, while an
                // empty string is sent as an empty string. The till, operator and function lists
                // below follow the same rule.
                var paramCasNumList = new SqlParameter { Value = cashierNumList == null ? (SqlString)SqlString.Null : (SqlString)cashierNumList, DbType = DbType.String, ParameterName = "CashierListGUID" };
                var paramPosNumList = new SqlParameter { Value = posNumList == null ? (SqlString)SqlString.Null : (SqlString)posNumList, DbType = DbType.String, ParameterName = "PosListGUID" };
                var paramOperList = new SqlParameter { Value = operatorNumList == null ? (SqlString)SqlString.Null : (SqlString)operatorNumList, DbType = DbType.String, ParameterName = "OperatorListGUID" };
                var paramFunctList = new SqlParameter { Value = functionNumber == null ? (SqlString)SqlString.Null : (SqlString)functionNumber, DbType = DbType.String, ParameterName = "functionNumberList" };
                var paramFrom = new SqlParameter { Value = from, DbType = DbType.DateTime, ParameterName = "from" };
                var paramTo = new SqlParameter { Value = to, DbType = DbType.DateTime, ParameterName = "to" };
                // From this method withTime is always sent as 1.
                var paramWithTime = new SqlParameter { Value = 1, DbType = DbType.Int32, ParameterName = "withTime" };
                // A missing status filter is sent as SqlGuid.Null. For example, statusFilter =
                // null gives NULL, while a value gives that Guid.
                var paramStatus = new SqlParameter { Value = statusFilter.HasValue ? (SqlGuid)statusFilter.Value : SqlGuid.Null, DbType = DbType.Guid, ParameterName = "statusFilter" };

                // Columns are mapped to PosEvent by property name, and the list is built before
                // the context is disposed.
                var resultSql = cfg.Database.SqlQuery<PosEvent>(qSql, paramCasNumList, paramPosNumList, paramOperList, paramFunctList, paramFrom, paramTo, paramWithTime, paramStatus).ToList();

                return resultSql;
            }
        }

        /// <summary>
        /// Runs the same procedure with the same parameters as GetPosEvents, but returns
        /// List&lt;PosEvent&gt; and lets statusFilter default to null, so a call with six arguments
        /// sends NULL for the status.
        /// </summary>
        public List<PosEvent> GetPosEventsList(string cashierNumList, string posNumList, string operatorNumList, string functionNumber, DateTime from, DateTime to, Guid? statusFilter = null)
        {
            using (var cfg = new DRAREREX_DBContext(_posDBConnectionString))
            {
                const string qSql = "sp_PosCashierTimeListDetailEx2 @CashierListGUID, @PosListGUID, @OperatorListGUID, @functionNumberList, @from, @to, @withTime, @statusFilter";

                var paramCasNumList = new SqlParameter { Value = cashierNumList == null ? (SqlString)SqlString.Null : (SqlString)cashierNumList, DbType = DbType.String, ParameterName = "CashierListGUID" };
                var paramPosNumList = new SqlParameter { Value = posNumList == null ? (SqlString)SqlString.Null : (SqlString)posNumList, DbType = DbType.String, ParameterName = "PosListGUID" };
                // Unlike the other lists, this operator list also sends an empty string as SQL
                // NULL. The cashier, till and function values send only null as SQL NULL.
                var paramOperList = new SqlParameter { Value = string.IsNullOrEmpty(operatorNumList) ? SqlString.Null : (SqlString)operatorNumList, DbType = DbType.String, ParameterName = "OperatorListGUID" };
                var paramFunctList = new SqlParameter { Value = functionNumber == null ? (SqlString)SqlString.Null : (SqlString)functionNumber, DbType = DbType.String, ParameterName = "functionNumberList" };
                var paramFrom = new SqlParameter { Value = from, DbType = DbType.DateTime, ParameterName = "from" };
                var paramTo = new SqlParameter { Value = to, DbType = DbType.DateTime, ParameterName = "to" };
                var paramWithTime = new SqlParameter { Value = 1, DbType = DbType.Int32, ParameterName = "withTime" };
                var paramStatus = new SqlParameter { Value = statusFilter.HasValue ? (SqlGuid)statusFilter.Value : SqlGuid.Null, DbType = DbType.Guid, ParameterName = "statusFilter" };

                var resultSql = cfg.Database.SqlQuery<PosEvent>(qSql, paramCasNumList, paramPosNumList, paramOperList, paramFunctList, paramFrom, paramTo, paramWithTime, paramStatus).ToList();

                return resultSql;
            }
        }

        /// <summary>
        /// READ, get POS web events list (invert functional filter)
        /// </summary>
        public List<PosEvent> GetPosInvertEvents(string functionNumList, string cashierNumber, DateTime from, DateTime to, Guid? statusFilter)
        {
            // Queries by function list instead of by cashier list, for one cashier, over the same
            // from-to window, and sends no withTime value.
            using (var cfg = new DRAREREX_DBContext(_posDBConnectionString))
            {
                const string qSql = "sp_PosFunctionTimeListDetailEx @FunctionListGUID, @cashierNumber, @from, @to, @statusFilter";

                // string.Format turns a null list into an empty string, so this parameter is never
                // SQL NULL; a non-null list is passed unchanged.
                var paramFuncNumList = new SqlParameter { Value = string.Format("{0}", functionNumList), DbType = DbType.String, ParameterName = "FunctionListGUID" };
                // cashierNumber is assigned without the SqlString.Null mapping used by the other
                // list parameters, so the value the caller passes is set as it is.
                var paramCasNumber = new SqlParameter { Value = cashierNumber, DbType = DbType.String, ParameterName = "cashierNumber" };
                var paramFrom = new SqlParameter { Value = from, DbType = DbType.DateTime, ParameterName = "from" };
                var paramTo = new SqlParameter { Value = to, DbType = DbType.DateTime, ParameterName = "to" };
                var paramStatus = new SqlParameter { Value = statusFilter.HasValue ? (SqlGuid)statusFilter.Value : SqlGuid.Null, DbType = DbType.Guid, ParameterName = "statusFilter" };

                var resultSql = cfg.Database.SqlQuery<PosEvent>(qSql, paramFuncNumList, paramCasNumber, paramFrom, paramTo, paramStatus).ToList();

                return resultSql;
            }
        }

        public int GetPosEventsCount()
        {
            using (PosDataContext db = createContext())
            {
                // Counts every row of dbo.Events, with no filter.
                const string query = "SELECT COUNT(*) FROM dbo.Events";
                // COUNT(*) without GROUP BY always yields exactly one row, so Single does not fail
                // on an empty table; it gets 0.
                int count = db.ExecuteQuery<int>(query).Single();
                return count;
            }
        }

        /// <summary>
        /// GetPosEventsAll
        /// </summary>
        public IEnumerable<PosEventFull> GetPosEventsAll(int offset, int size)
        {
            // OFFSET/FETCH needs the ORDER BY in the query. With offset 200 and size 100, the call
            // skips the first 200 events by TimeStamp and Fraction and returns events 201 to 300.
            // Fraction orders events that share a TimeStamp.
            using (PosDataContext db = createContext())
            {
                // ExecuteQuery turns {0} and {1} into SQL parameters bound to offset and size.
                // event_type is 'M' for an event with no detail row and 'D' when it points at a
                // receipt line. The left joins keep events whose till, store, cashier, function,
                // master or detail row is missing, with those columns returned as NULL.
                var result = db.ExecuteQuery<PosEventFull>(@"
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

                ORDER BY 
	                e.[TimeStamp], e.[Fraction]
                OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY
            ", offset, size);
                // The query runs when ToList enumerates it, which must happen before the context
                // is disposed. An offset past the last row gives an empty list.
                return result.ToList();
            }
        }

        /// <summary>
        /// GetPosEventsByCheckNumber
        /// </summary>
        public IEnumerable<PosEventFull> GetPosEventsByCheckNumber(string terminalNumber, Int32 checkId)
        {
          // Finds the events of one receipt on one till; terminalNumber is compared with
          // PosDic.PosGUID, not with a till id.
          using (PosDataContext db = createContext())
          {
            // The WHERE clause tests p and m columns, so events with no till row or no master row
            // cannot match, and the left joins act like inner joins here. WITH (NOLOCK) reads
            // without taking shared locks, so rows from transactions not yet committed can appear.
            // Rows come newest first.
            var result = db.ExecuteQuery<PosEventFull>(@"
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
                FROM dbo.Events e WITH (NOLOCK)
                LEFT JOIN dbo.PosDic p WITH (NOLOCK) ON p.id = e.Pos_id
                LEFT JOIN dbo.StoreDic s WITH (NOLOCK) ON s.id = p.Store_id
                LEFT JOIN dbo.CashierDic c WITH (NOLOCK) ON c.id = e.Cashier_id
                LEFT JOIN dbo.FuncDic f WITH (NOLOCK) ON f.id = e.Funct_id
                LEFT JOIN dbo.POS_LOG_MASTER m WITH (NOLOCK) ON m.[_id] = e.pos_log_master_id
                LEFT JOIN dbo.POS_LOG_DETAIL d WITH (NOLOCK) ON d.[_id] = e.pos_log_detail_id 
                WHERE
                    p.PosGUID = {0}
                    AND m.check_id = {1}
                ORDER BY 
                    e.[TimeStamp] desc, e.[Fraction] desc
            ", terminalNumber, checkId
            );
            // An unknown till or receipt id gives an empty list.
            return result.ToList();
          }
        }

        /// <summary>
        /// Returns the events of one function number between two times, taken in either direction.
        /// </summary>
        public IEnumerable<PosEventFull> GetPosEventsFiltered(int functionNumber, DateTime t1, DateTime t2)
        {
            // from and to are the earlier and the later of the two times, so the caller may pass
            // them in either order.
            var from = t1 < t2 ? t1 : t2;
            var to = t1 < t2 ? t2 : t1;
            // When t1 is later than t2 the result runs newest first; otherwise it runs oldest
            // first. For example, t1 = 12:00 and t2 = 10:00 give from 10:00, to 12:00 and DESC.
            // Equal times give an empty order word, which SQL reads as ascending.
            var order = t1 > t2 ? "DESC" : "";
            using (PosDataContext db = createContext())
            {
                // string.Format writes the function number, both times and the order word into the
                // text before ExecuteQuery sees it. The "s" format gives yyyy-MM-ddTHH:mm:ss with
                // no fraction of a second, so a to of 12:00:00.500 is sent as 12:00:00, and an
                // event at 12:00:00.300 falls outside the range. Both bounds are inclusive, and
                // the test on f excludes events with no function row.
                var result = db.ExecuteQuery<PosEventFull>(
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
                FROM dbo.Events e WITH (NOLOCK)
                LEFT JOIN dbo.PosDic p WITH (NOLOCK) ON p.id = e.Pos_id
                LEFT JOIN dbo.StoreDic s WITH (NOLOCK) ON s.id = p.Store_id
                LEFT JOIN dbo.CashierDic c WITH (NOLOCK) ON c.id = e.Cashier_id
                LEFT JOIN dbo.FuncDic f WITH (NOLOCK) ON f.id = e.Funct_id
                LEFT JOIN dbo.POS_LOG_MASTER m WITH (NOLOCK) ON m.[_id] = e.pos_log_master_id
                LEFT JOIN dbo.POS_LOG_DETAIL d WITH (NOLOCK) ON d.[_id] = e.pos_log_detail_id 
                WHERE
                    f.FunctionNumber = {0}
                    AND '{1}' <= e.[TimeStamp]
                    AND e.[TimeStamp] <= '{2}'
                ORDER BY 
                    e.[TimeStamp] {3}, e.[Fraction] {3}
            ", functionNumber, from.ToString("s"), to.ToString("s"), order)
                );
                // Returns a finished list; when no events match, the list is empty.
                return result.ToList();
            }
        }

        /// <summary>
        /// Uses the same time window and ordering rules as the overload above, without a function
        /// filter.
        /// </summary>
        public IEnumerable<PosEventFull> GetPosEventsFiltered(DateTime t1, DateTime t2)
        {
            var from = t1 < t2 ? t1 : t2;
            var to = t1 < t2 ? t2 : t1;
            // As above, an order word of DESC fills both ORDER BY slots, so TimeStamp and Fraction
            // always run in the same direction.
            var order = t1 > t2 ? "DESC" : "";
            using (PosDataContext db = createContext())
            {
                // Keeps only events whose master row has a check number, so events with no master
                // row, or with a master row whose check_number is NULL, are left out. The time
                // bounds are written into the text in the same "s" format, with inclusive
                // comparisons.
                var result = db.ExecuteQuery<PosEventFull>(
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
                    '{0}' <= e.[TimeStamp]
                    AND e.[TimeStamp] <= '{1}'
                    AND m.check_number is not NULL
                ORDER BY 
	                e.[TimeStamp] {2}, e.[Fraction] {2}
            ", from.ToString("s"), to.ToString("s"), order)
                );
                // The list is built inside the using block, so the context can be disposed after
                // it.
                return result.ToList();
            }
        }

        /// <summary>
        /// Uses the same window and ordering as the other overloads, limited to one till by its
        /// PosGUID.
        /// </summary>
        public IEnumerable<PosEventFull> GetPosEventsFiltered(DateTime t1, DateTime t2, string posGuid)
        {
            var from = t1 < t2 ? t1 : t2;
            var to = t1 < t2 ? t2 : t1;
            // The order word is chosen from the raw t1 and t2 before any query text is built,
            // exactly as in the other overloads.
            var order = t1 > t2 ? "DESC" : "";
            using (PosDataContext db = createContext())
            {
                // The doubled braces survive string.Format as a single {0}, which ExecuteQuery
                // then binds to posGuid as a SQL parameter; by then the times and order word are
                // already written into the text. For example, after formatting the clause reads
                // p.PosGUID = {0}, and posGuid fills it.
                var result = db.ExecuteQuery<PosEventFull>(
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
                    '{0}' <= e.[TimeStamp]
                    AND e.[TimeStamp] <= '{1}'
                    AND p.PosGUID = {{0}}
                ORDER BY 
	                e.[TimeStamp] {2}, e.[Fraction] {2}
            ", from.ToString("s"), to.ToString("s"), order), posGuid
                );
                // Events whose till row is missing cannot pass the PosGUID test and are left out.
                return result.ToList();
            }
        }
    }
}
