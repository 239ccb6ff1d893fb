/*
 * Reads POS reporting data with raw SQL through DRAREREX_DBContext instances that are created and
 * disposed inside each method, and reads and writes per-user report access lists in the Intellect
 * database. Several queries are assembled with String.Format: dates are inlined in the sortable
 * "s" form, while id lists go through AddInParameters, which appends SqlParameter objects to a
 * list passed to the final SqlQuery. GetDataByWeightProduct loads _functionsReplace on first use
 * and GetTerminalAndCashier keeps its result in TerminalAndCashier, so both carry state across
 * calls. Report access is stored as one comma-joined string per login, written by
 * SaveReportsForUser and split back by GetUserReports.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Diagnostics;


using DRAREREX.Reporting.Plugin;
using DRAREREX.Logging;

using DRAREREX.Intellect.DataTypes;
using System.Linq.Expressions;

using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Intellect.Pos.Types;
using MoreLinq;

using System.Linq.Dynamic.Core;

using DRAREREX.Intellect.Pos.Templates;

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        static readonly int _defaultCommandTimeoutValue = 3000;
        static readonly bool _defaultObjectTrackingEnabledValue = false;
        
        /// <summary>
        /// Public static and nullable, so one value is shared by every PosStorage instance and it
        /// stays null until some code assigns it.
        /// </summary>
        public static bool? IsAvailablePOS = null;

        /// <summary>
        /// Result row pairing a cashier number with a count; DebuggerDisplay shows both values when
        /// inspecting instances in the debugger.
        /// </summary>
        [DebuggerDisplay("CashierNumber={CashierNumber} Count={Count}")]
        class CashierNumberCount
        {
            public string CashierNumber { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// Same shape as CashierNumberCount but with a double Sum, so summed amounts keep their
        /// fractional part.
        /// </summary>
        [DebuggerDisplay("CashierNumber={CashierNumber} Sum={Sum}")]
        class CashierNumberSum
        {
            public string CashierNumber { get; set; }
            public double Sum { get; set; }
        }

        /// <summary>
        /// Row holding an event timestamp with its cashier and function numbers; public setters let
        /// it be filled by property name.
        /// </summary>
        [DebuggerDisplay("TimeStamp={TimeStamp} CashierNumber={CashierNumber} FunctionNumber={FunctionNumber}")]
        class TimeStampCashierNumberFunctionNumber
        {
            public DateTime TimeStamp { get; set; }
            public string CashierNumber { get; set; }
            public int FunctionNumber { get; set; }
        }

        /// <summary>
        /// Template with one {0} slot for the POS id matched against OBJ_POS_CAM_TITLE.main_id;
        /// returns the parent_id of each linked camera title, cast to int.
        /// </summary>
        private static string SELECT_CAMERAS =
                        "select cast(parent_id as int) as parent_id from dbo.OBJ_CAM_TITLE, dbo.OBJ_POS_CAM_TITLE where dbo.OBJ_POS_CAM_TITLE.main_id = '{0}' AND dbo.OBJ_CAM_TITLE.id = dbo.OBJ_POS_CAM_TITLE.cam_title_id";

        /// <summary>
        /// Unfiltered form: lists every POS id with the parent_id of each camera title linked to
        /// it, one row per link.
        /// </summary>
        private static string SELECT_CAMERAS_AND_POS =
                        @"
                        select OBJ_POS_CAM_TITLE.main_id as PosId, parent_id as CameraId from dbo.OBJ_CAM_TITLE, dbo.OBJ_POS_CAM_TITLE 
                        where dbo.OBJ_CAM_TITLE.id = dbo.OBJ_POS_CAM_TITLE.cam_title_id
                    ";

        private static string AddInParameters(string prefix, string[] values, List<object> parameters)
        {
            var list = values.Length == 0 ? new[] { String.Empty } : values;
            var names = new List<string>();
            for (int n = 0; n < list.Length; n++)
            {
                var name = "@" + prefix + n;
                names.Add(name);
                parameters.Add(new SqlParameter(name, list[n] ?? String.Empty));
            }
            return String.Join(",", names);
        }

        /// <summary>
        /// Returns per-day totals of weighed items, meaning rows whose item_count text contains a
        /// decimal point, for the given terminals, with item_count inside range and a check number
        /// present. Rows are grouped by terminal, day and item; STRING_AGG lists the contributing
        /// check ids and cashier numbers, and TotalPrice uses item_total * item_count only where
        /// item_price is null.
        /// </summary>
        public List<ReportByWeightData> GetDataByWeightProduct(DoubleRange range, string[] posIds, DateTime start, DateTime end)
        {

            using (var db = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string query = @"SELECT DISTINCT 
                                            STRING_AGG(check_id, ', ') as CheckIds,
                                            STRING_AGG(cashier_number, ', ')  as CashierNumbers,
                                            [pos_log_master].[pos_id] as PosId,
			                                [PosDic].PosName as PosTerminal,
                                            cast([pos_log_master].[date_begin] as date) AS DateTime,
			                                item_name as ProductName,
                                            item_code as ProductCode,
                                            SUM(case when item_price is null then item_total * item_count else item_total end) as TotalPrice,
			                                SUM(item_count) as TotalWieght
                                FROM POS_LOG_MASTER,POS_LOG_DETAIL, PosDic
                                WHERE (cast([pos_log_master].[date_begin] as date) BETWEEN '{0}' AND '{1}' )
                                AND[pos_log_master].[pos_id] = [pos_log_detail].[pos_id]
                                AND [pos_log_master].[check_id] = [pos_log_detail].[id]
                                AND [PosDic].PosGUID = [POS_LOG_MASTER].pos_id
                                AND [PosDic].PosGUID in ({2})
                                AND (CHARINDEX('.',CAST([pos_log_detail].[item_count]  AS VARCHAR(20))) > 0)
                                AND item_count BETWEEN {3} AND {4}
                                AND [pos_log_detail].FunctionNumber = {5}
                                AND [pos_log_master].[check_number] is not null
                                group by [pos_log_master].[pos_id], [PosDic].PosName, cast([pos_log_master].[date_begin] as date), 
                                item_name, item_code";

                // The replacement table is read once and kept in _functionsReplace for later
                // calls.
                if (_functionsReplace == null)
                {                    
                    _functionsReplace = GetFunctionsReplace();
                }

                // Takes the ReplacementFunctionNumber of the one replacement whose
                // OriginalFunctionNumber is 2002 and uses it as the FunctionNumber filter;
                // SingleOrDefault throws if several entries match.
                var addition = _functionsReplace.SingleOrDefault(f => f.OriginalFunctionNumber == 2002).ReplacementFunctionNumber;               

                var parameters = new List<object>();
                // Only the terminal ids travel as SqlParameters; their generated names fill the
                // {2} slot, and the list is passed to SqlQuery below.
                var posIdNames = AddInParameters("posId", posIds, parameters);
                
                // Dates are inlined in the sortable "s" form, and range bounds have commas turned
                // into points so a culture with a decimal comma still yields a SQL number, e.g.
                // 2,5 becomes 2.5.
                query = String.Format(query, start.ToString("s"), end.ToString("s"), 
                    posIdNames, range.StartValue.ToString().Replace(',', '.'), 
                    range.EndValue.ToString().Replace(',', '.'), addition);

                return db.Database.SqlQuery<ReportByWeightData>(query, parameters.ToArray()).ToList();
            }

        }

        /// <summary>
        /// Lists replication runs whose StartTime lies between start and end inclusive, with Source
        /// shown as "Server / Source"; the dates are inlined and no SqlParameters are used.
        /// </summary>
        public List<ReplicationData> GetReplicationData(DateTime start, DateTime end)
        {
            using (var db = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string query = @"SELECT
                                Server + ' / ' + Source as Source,
                                StartTime,
                                FinishTime,
                                EventCount,
                                MasterCount,
                                DetailCount,
                                [Message],
                                Error
                               FROM dbo.[Replication]
                               WHERE StartTime >= '{0}' and StartTime <= '{1}'";

                query = String.Format(query, start.ToString("s"), end.ToString("s"));

                return db.Database.SqlQuery<ReplicationData>(query).ToList();
            }
        }

        /// <summary>
        /// Counts analyzed events per scenario, store name and terminal name, reading the table
        /// through the explicit pos database prefix. The filter is added only when both posId and
        /// storeId are given; if either is null, every row is counted.
        /// </summary>
        public List<HistoryAnalyzeData> GetHistoryAnalyzeData(string posId = null, string storeId = null)
        {
            using (var db = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string query = @"	SELECT
                              [scenario_name] as ScenarioName
                              ,[store_name] as StoreName
                              ,[pos_name] as PosName
                              ,count([event_id]) as CountEvents
                          FROM [pos].[dbo].[analyze_protocol]
                          inner join dbo.Events e on e.id = event_id
                          inner join POS_LOG_MASTER m on m._id = e.pos_log_master_id
                          {0}
                          group by scenario_name, store_name, pos_name";

                var parameters = new List<object>();
                // Matching is on the name columns pos_name and store_name, with both values bound
                // as parameters rather than inlined.
                if (posId != null && storeId != null)
                {
                    query = String.Format(query, " WHERE pos_name = @posId and store_name = @storeId ");
                    parameters.Add(new SqlParameter("@posId", posId));
                    parameters.Add(new SqlParameter("@storeId", storeId));
                }
                else
                {
                    // Formatting with an empty string removes the {0} slot, leaving the query
                    // unfiltered.
                    query = String.Format(query, "");
                }

                return db.Database.SqlQuery<HistoryAnalyzeData>(query, parameters.ToArray()).ToList();
            }
        }

        /// <summary>
        /// Counts analyzed events with date_begin between start and end inclusive, per scenario,
        /// terminal, cashier and status filter name. The left joins keep events that have no
        /// status, giving a null StatusFilterName, and an event that joins to several status log or
        /// filter rows is counted once per joined row.
        /// </summary>
        public List<HistoryAnalyzeDataFull> GetHistoryAnalyzeDataWithStatuses(string[] items,int scenario_id, DateTime start, DateTime end,string groupBy)
        {
            using (var db = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string query = @"SELECT 
                              p.[pos_name] as PosName 
                              ,ps.PosGUID as PosNumber                           
                              ,p.scenario_id as ScenarioId
                              ,p.[scenario_name] as ScenarioName	                          
	                          ,p.cashier_number as CashierNumber
	                          ,p.cashier_name as CashierName
                              ,sf.[Name] as StatusFilterName
                              ,count(p.[event_id]) as CountEvents	                          
                          FROM [dbo].[analyze_protocol] p
                          inner join dbo.Events e on e.id = event_id
                          inner join POS_LOG_MASTER m on m._id = e.pos_log_master_id
                          inner join PosDic ps on ps.id = e.Pos_id
                          left join StatusLog s on s.EventID = event_id
                          left join StatusFilterStatusDic sfd on sfd.StatusID = s.StatusID
                          left join StatusFilter sf on sf.StatusFilterID = sfd.StatusFilterID
                          {0}
                          group by scenario_name, pos_name, p.cashier_number, p.scenario_id, p.cashier_name, sf.[Name], ps.PosGUID";


                String where = String.Format(@"WHERE (p.date_begin between '{0}' AND '{1}')",start.ToString("s"),end.ToString("s"));
                var parameters = new List<object>();

                // groupBy decides what items holds: "GroupByCashiers" filters cashier numbers,
                // "GroupByTerminals" filters terminal GUIDs, and any other value adds no item
                // filter and leaves items unused.
                if (groupBy == "GroupByCashiers")
                {
                    where += String.Format(@" AND p.cashier_number in ({0})", AddInParameters("item", items, parameters));
                }
                else if (groupBy == "GroupByTerminals")
                {
                    where += String.Format(@" AND ps.PosGUID in ({0})", AddInParameters("item", items, parameters));
                }

                // -1 means all scenarios; any other value is inlined as an equality filter on
                // scenario_id.
                if (scenario_id != -1)
                {
                    where += String.Format(" AND p.scenario_id = {0} ", scenario_id);
                }

                // The assembled WHERE fills {0}, just before the GROUP BY.
                query = String.Format(query, where);

                return db.Database.SqlQuery<HistoryAnalyzeDataFull>(query, parameters.ToArray()).ToList();
            }
        }

        /// <summary>
        /// Returns the latest date_begin in analyze_protocol for the given terminal and store
        /// names. MAX over no matching rows yields NULL, so the result is null when that pair has
        /// never been analyzed; null arguments are sent as empty strings.
        /// </summary>
        public DateTime? GetDateLastAnalyzePV(string posNum, string storeNum)
        {
            using (var db = new DRAREREX_DBContext(_posDBConnectionString))
            {
                String query = @"SELECT Max(date_begin) FROM [analyze_protocol] WHERE [pos_name]=@posNum and [store_name]=@storeNum";
                return db.Database.SqlQuery<DateTime?>(query,
                    new SqlParameter("@posNum", posNum ?? String.Empty),
                    new SqlParameter("@storeNum", storeNum ?? String.Empty)).SingleOrDefault();
            }
        }

        /// <summary>
        /// Returns distinct terminal/cashier pairs seen in events over the past month, ordered by
        /// terminal GUID. The first call queries and stores the list in TerminalAndCashier; later
        /// calls return that same list without re-reading, even when it is empty, so newer pairs
        /// appear only after TerminalAndCashier is set back to null.
        /// </summary>
        public List<TerminalCashier> GetTerminalAndCashier()
        {
            if (TerminalAndCashier == null)
            {
                using (var db = new DRAREREX_DBContext(_posDBConnectionString))
                {
                    // The window reaches one calendar month back from end; the upper bound reads
                    // DateTime.Now again, a moment after end.
                    var end = DateTime.Now;
                    var start = end.AddMonths(-1);

                    String query = @"	select distinct p.PosGUID as PosNum, c.CashierNumber as CashierNum, p.PosName, c.CashierName
                                from [Events] e
	                            inner join PosDic p on p.id = e.Pos_id
	                            inner join CashierDic c on c.id = e.Cashier_id
	                            where e.TimeStamp between '{0}' and '{1}'
	                            order by p.PosGUID";

                    var result = db.Database.SqlQuery<TerminalCashier>(String.Format(query, start.ToString("s"), DateTime.Now.ToString("s"))).ToList();
                    TerminalAndCashier = result;
                    return result;
                }
            }
            else
            {
                return TerminalAndCashier;
            }
        }

        #region Работаем с логинами

        /// <summary>
        /// Reads the comma-separated report list stored for a login in the Intellect database and
        /// splits it into names, using only the first matching row. A missing row, an empty value,
        /// or any exception, which is logged, gives an empty list.
        /// </summary>
        public IEnumerable<string>GetUserReports(string username)
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    var query = @"SELECT reports FROM OBJ_POS_ACCESS_TO_REPORTS WHERE user_login=@username";
                    var results = db.Database.SqlQuery<string>(query, new SqlParameter("@username", username ?? String.Empty)).FirstOrDefault();
                    if (!String.IsNullOrEmpty(results))
                    {
                        // Split keeps empty entries, so a stored value such as "a,,b" yields three
                        // items, one of them empty.
                        return results.Split(',');
                    }
                }
                catch(Exception ex)
                {
                    Log.Error(ex, "Cannot set report rights to user in Pos!");
                }                
            }
            return new List<string>();
        }

        /// <summary>
        /// Stores reports for a login as one comma-joined string, updating the existing row or
        /// inserting a new one in a single batch. Returns true on success; any exception, including
        /// a null reports array rejected by String.Join, is logged and returns false.
        /// </summary>
        public Boolean SaveReportsForUser(string username, string[] reports)
        {
            using (var db = new DbContext(DBSettings.IntellectDB))
            {
                try
                {
                    var query = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_POS_ACCESS_TO_REPORTS] WHERE user_login=@username)
                                        UPDATE [dbo].[OBJ_POS_ACCESS_TO_REPORTS] SET reports = @reports WHERE user_login=@username
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_POS_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@username,@reports)";
                                        
                    db.Database.ExecuteSqlCommand(query,
                        new SqlParameter("@username", username ?? String.Empty),
                        new SqlParameter("@reports", String.Join(",", reports)));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception in method PosStorage.GetUserReports");
                    return false;
                }
            }
            return true;

        }

        #endregion Работаем с логинами

    }
}
