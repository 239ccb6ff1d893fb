/*
 * Reads point-of-sale data through short-lived data contexts from createContext(), using stored
 * procedures and raw SQL, and shapes it for reports and settings screens. Scenario reports group
 * matching events by cashier and total their counts and elapsed seconds. Item selection, scenario
 * parameters and per-user event-type property lists are thin wrappers over stored procedures.
 * GetCashiersStatistics joins the per-cashier results of the statistic functions into a DataSet: a
 * ListCashiers table, and a StatisticTable pivot with one row per statistic and one column per
 * cashier number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Data;
using DRAREREX.Intellect.Pos.Data.MsSql;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        #region Scenarios

        private IEnumerable<ICashierScenarioEventCount> getScenarioPivotReportData(IPosEventProcessingScenario scenario, DateTime from, DateTime to, IEnumerable<string> cashiers, IEnumerable<string> poses, Guid? statusFilter)
        {
            using (var context = createContext())
            {
                var posEvents = new List<PosEvent>();
                // Cashier and POS filters are sent as comma-separated text, so ["12","7"] becomes
                // "12,7"; a null filter stays null, while an empty sequence becomes an empty
                // string.
                var cashierNumList = cashiers != null ? String.Join(",", cashiers.ToArray()) : null;
                var posNumList = poses != null ? String.Join(",", poses.ToArray()) : null;
                posEvents = sp_scenario(scenario.Number, cashierNumList, posNumList, from, to, statusFilter).ToList();

                // Groups events by cashier number: CashierName comes from the first event of the
                // group, a null ElapsedSeconds counts as 0, and Count is the event total, so three
                // events with 10, null and 5 seconds give ElapsedSeconds 15 and Count 3.
                var cashierGroups = posEvents.Select(d => new { d.EventID, d.CashierNumber, d.CashierName, d.ElapsedSeconds }).GroupBy(d => d.CashierNumber);
                return cashierGroups.Select(d => new CashierScenarioEventCount
                {
                    ScenarioId = scenario.Id,
                    ScenarioName = scenario.Name,
                    CashierNumber = d.Key,
                    CashierName = d.Select(_ => _.CashierName).First(),
                    ElapsedSeconds = d.Select(_ => _.ElapsedSeconds.HasValue ? _.ElapsedSeconds.Value : 0.0).Sum(),
                    Count = d.Count(),
                }).ToList();
            }
        }

        private IEnumerable<PosEvent> getScenarioPosEvents(IPosEventProcessingScenario scenario, DateTime from, DateTime to, string cashierNumList, string posNumList, Guid? statusFilter)
        {
            using (var context = createContext())
            {
                return sp_scenario(scenario.Number, cashierNumList, posNumList, from, to, statusFilter);
            }
        }

        #endregion

        #region Pos Items list

        public IEnumerable<IPosItem> GetPosItems()
        {
            using (var db = createContext())
            {
                // Rows without an item code are dropped, and ToList reads the results before the
                // context is disposed.
                return db.sp_getPosItemSelectedList().Where(x => x.item_code != null).ToList();
            }
        }

        public void SelectPosItem(string item_code, string item_name)
        {
            using (var db = createContext())
            {
                db.sp_selectPosItem(item_code, item_name);
            }
        }

        public void DeselectPosItem(string item_code, string item_name)
        {
            using (var db = createContext())
            {
                db.sp_deselectPosItem(item_code, item_name);
            }
        }

        #endregion

        #region Scenario params

        public IEnumerable<IScenarioParam> GetScenarioParams()
        {
            using (var db = createContext())
            {
                // The procedure result is read into memory first, then copied into new rows whose
                // ParamName and ScenarioName are swapped for localized names, while Id, ScenarioId
                // and Value stay unchanged.
                var result = db.sp_getScenarioParams().ToList().Select(d => new sp_getScenarioParamsResult
                {
                    Id = d.Id,
                    ParamName = DRAREREX.Intellect.Pos.LocalizationHelper.GetLocalizedName(d.ParamName),
                    ScenarioId = d.ScenarioId,
                    ScenarioName = DRAREREX.Intellect.Pos.LocalizationHelper.GetLocalizedName(d.ScenarioName),
                    Value = d.Value
                }).ToList();

                return result;
            }
        }

        public void SetScenarioParam(Guid id, string value)
        {
            using (var db = createContext())
            {
                db.sp_setScenarioParam(id, value);
            }
        }

        public IEnumerable<IPosEventTypeProperty> GetPosEventTypeProperties(string userName, Guid typeGuid)
        {
            using (var db = createContext())
            {
                return db.getEventTypeProperties(userName, typeGuid).ToList();
            }
        }

        public void SavePosEventTypeProperties(string userName, Guid typeGuid, string[] visibleProperties, string[] hiddenProperties)
        {
            using (var context = createContext())
            {
                // Both arrays are joined with commas into one string each, and String.Join throws
                // on a null array, so callers must pass arrays even when empty.
                context.setEventTypeProperties(userName, typeGuid, String.Join(",", visibleProperties), String.Join(",", hiddenProperties));
            }
        }

        #endregion

        #region Cashiers statistics

        public DataSet GetCashiersStatistics(DateTime from, DateTime to, Guid? status)
        {
            #region Функции подсчета показателей

            // Results of the statistic functions are appended in this fixed order, and that order
            // fixes the cashier column order and the statistic row order below.
            var result = new List<ICashierStatisticsValue>();
            result.AddRange(GetSoldItemsCount(from, to, status));
            result.AddRange(GetWorkTimeDuration(from, to, status));
            result.AddRange(GetCheckCount(from, to, status));
            result.AddRange(GetCheckAnnulatedCount(from, to, status));
            result.AddRange(GetSoldItemsAnnulatedCount(from, to, status));
            result.AddRange(GetMoneySum(from, to, status));
            result.AddRange(GetAverageCheckSum(from, to, status));
            result.AddRange(GetTimePerSoldItem(from, to, status));
            result.AddRange(GetCheckAnnulatedPercent(from, to, status));
            result.AddRange(GetSoldItemsAnnulatedPercent(from, to, status));
            var cashiers = GetCashiers();
            #endregion

            #region Сборка returned from PosStorageGetCashiersStatistics() dataset-а
               
            //ListCashiers

            DataSet dsNew = new DataSet();
            DataTable dtCashier = new DataTable("ListCashiers");
            DataColumn dcCashierId = new DataColumn("CashierNumber");
            DataColumn dcCashierName = new DataColumn("CashierName");
            DataColumn dcHired = new DataColumn("Hired");

            dcCashierId.DataType = typeof(String);
            dcCashierName.DataType = typeof(String);
            dcHired.DataType = typeof(DateTime);

            dtCashier.Columns.AddRange(new DataColumn[] { dcCashierId, dcCashierName, dcHired });

            // Cashier numbers in order of first appearance across all statistics; a cashier with
            // no value in any statistic gets neither a ListCashiers row nor a column.
            var tCashierNumbers = result.Select(d => d.CashierNumber).Distinct().ToList();

            tCashierNumbers.ForEach(row =>
            {
                // Single throws unless exactly one cashier from GetCashiers has this Id, so every
                // cashier number in the results must be known and unique there.
                var ca = cashiers.Single(d => d.Id == row);
                System.Data.DataRow rowCashier = dtCashier.NewRow();
                rowCashier[0] = ca.Id;
                rowCashier[1] = ca.Name;
                rowCashier[2] = ca.Hired;
                dtCashier.Rows.Add(rowCashier);
            });
            dsNew.Tables.Add(dtCashier);

            //StatisticTable

            DataTable dtStat = new DataTable("StatisticTable");
            DataColumn dcId = new DataColumn("Id") { DataType = typeof(int) };
            DataColumn dcFunctionNumber = new DataColumn("FunctionNumber") { DataType = typeof(int) };
            DataColumn dcFunctionName = new DataColumn("FunctionName") { DataType = typeof(string) };

            dtStat.Columns.AddRange(new DataColumn[] { dcId, dcFunctionNumber, dcFunctionName });
            // Each cashier number becomes the name of a string column, which the loop below
            // addresses by that name.
            foreach (string columnName in tCashierNumbers)
            {
                dtStat.Columns.Add(new DataColumn(columnName) { DataType = typeof(string) });
            }
            var tFunctionRows = dsNew.Tables[0].Select().ToList();
            #region Первый шаг обработки этих строк
            {
                // Anonymous types compare by value, so Distinct yields one entry per
                // FunctionNumber and Key pair, and each pair becomes one StatisticTable row
                // numbered from 1.
                var tCash = result.Select(d => new { functionNumber = d.FunctionNumber, name = d.Key }).Distinct().ToList();
                int index = 1;
                foreach (var row in tCash)
                {
                    Func<ICashierStatisticsValue, bool> predicate = d => d.FunctionNumber == row.functionNumber && d.Key == row.name;
                    var selectedRows = result.Where(predicate).OrderBy(x => x.FunctionNumber).ToArray();

                    System.Data.DataRow rowStat = dtStat.NewRow();
                    rowStat["Id"] = index;
                    rowStat["FunctionNumber"] = row.functionNumber;
                    rowStat["FunctionName"] = row.name;
                    foreach (var value in selectedRows)
                    {
                        // Puts the formatted value under the cashier's column; a cashier with no
                        // value for this statistic keeps DBNull in that cell.
                        rowStat[value.CashierNumber] = value.DisplayValue;
                    }

                    dtStat.Rows.Add(rowStat);
                    index++;
                }
                dsNew.Tables.Add(dtStat);
            }
            #endregion
            #endregion

            return dsNew;
        }

        /// <summary>
        /// Hours are the truncated TotalHours, so they can exceed 23, and minutes and seconds are
        /// not zero-padded: 97509 seconds gives "27:5:9".
        /// </summary>
        public static string TimeSpanString(TimeSpan timeSpan)
        {
            var hours = (int)timeSpan.TotalHours;
            var minutes = timeSpan.Minutes;
            var seconds = timeSpan.Seconds;

            return String.Format("{0}:{1}:{2}", hours, minutes, seconds);
        }

        private List<CashierNumberCount> getCashierNumberCountByFunction(DateTime from, DateTime to, int functionNumber, Guid? status)
        {
            using (var context = createContext())
            {
                try
                {
                    // The {n} placeholders are passed to ExecuteQuery as parameters, not spliced
                    // into the text. {3} is only referenced when a status is given. The fourth
                    // argument is still always supplied, as the empty Guid when status is null.
                    // The LEFT JOINs to status tables can repeat an event once per matching status
                    // row, so distinct event ids are counted.
                    var sql =
                    @"
                      SELECT c.CashierNumber, COUNT(DISTINCT e.id) as [Count]
	                    FROM dbo.Events e
	                    INNER JOIN dbo.CashierDic AS c ON e.Cashier_id = c.id
	                    INNER JOIN dbo.[FuncDic] AS f ON e.Funct_id = f.id
                        LEFT JOIN dbo.[StatusLog] AS s ON s.EventID = e.id
                        LEFT JOIN dbo.[StatusFilterStatusDic] AS fs ON fs.StatusID = s.StatusID
	                    WHERE [TimeStamp] >= {0} AND [TimeStamp] <= {1}
		                    AND (f.FunctionNumber = {2})" +
                            (status.HasValue ? " and fs.StatusFilterID = {3} " : "") +
                    @"GROUP BY c.CashierNumber
                        ORDER by c.CashierNumber
                    ";

                   // ExecuteQuery maps result columns to CashierNumberCount members by name, so
                   // the CashierNumber and [Count] aliases must match them.
                   return context.ExecuteQuery<CashierNumberCount>(sql, new object[] { from, to, functionNumber, status.GetValueOrDefault() }).ToList();
                }
                catch (Exception ex)
                {
                    // A failed query is logged and gives an empty list, so that statistic simply
                    // has no values in the report instead of failing it.
                    DRAREREX.Logging.Log.Error(ex, "getCashierNumberCountByFunction from POS database failed");
                    return new List<CashierNumberCount>();
                }
            }
        }

        private List<CashierNumberSum> getCashierNumberSumByFunction(DateTime from, DateTime to, int functionNumber, Guid? status)
        {
            using (var context = createContext())
            {
                try
                {
                    // Only events linked to a POS_LOG_MASTER row are summed. The status filter is
                    // an EXISTS test rather than a join, so an event matching several status rows
                    // adds its total once rather than once per match.
                    var sql = @"
                      SELECT c.CashierNumber, SUM(m.total) as [Sum]
	                    FROM dbo.Events e
	                    INNER JOIN dbo.CashierDic AS c ON e.Cashier_id = c.id
	                    INNER JOIN dbo.[FuncDic] AS f ON e.Funct_id = f.id
                        INNER JOIN dbo.[POS_LOG_MASTER] AS m ON e.pos_log_master_id = m._id
	                    WHERE [TimeStamp] >= {0} AND [TimeStamp] <= {1}
		                    AND (f.FunctionNumber = {2})" +
                            (status.HasValue ? " and EXISTS (SELECT 1 FROM dbo.[StatusLog] AS s INNER JOIN dbo.[StatusFilterStatusDic] AS fs ON fs.StatusID = s.StatusID WHERE s.EventID = e.id AND fs.StatusFilterID = {3}) " : "") +
                    @"GROUP BY c.CashierNumber
                        ORDER by c.CashierNumber
                    ";

                    return context.ExecuteQuery<CashierNumberSum>(sql, new object[] { from, to, functionNumber, status.GetValueOrDefault() }).ToList();
                }
                catch (Exception ex)
                {
                    // On failure the error is logged and an empty list is returned, so the
                    // statistic drops out of the report.
                    DRAREREX.Logging.Log.Error(ex, "getCashierNumberCountByFunction from POS database failed");
                    return new List<CashierNumberSum>();
                }
            }
        }

        public IEnumerable<ICashierStatisticsValue> GetSoldItemsCount(DateTime from, DateTime to, Guid? status)
        {
            // KnownFunctions turns the name into the function number used both in the query filter
            // and as the row's FunctionNumber.
            var numberFunct = KnownFunctions("add_item");
            var cashiers = GetCashiers().ToList();
            var result = getCashierNumberCountByFunction(from, to, numberFunct, status);

            // Value holds the plain count, while DisplayValue uses "n0", which adds the current
            // culture's group separators, such as "1,234" for 1234 in en-US. The Single lookup
            // here is outside any try block, so a cashier number missing from GetCashiers throws
            // to the caller.
            return result.Select(_ => new CashierStatisticsValue()
                {
                    CashierNumber = _.CashierNumber,
                    CashierName = cashiers.Single(__ => __.Id == _.CashierNumber).Name,
                    FunctionNumber = numberFunct,
                    Key = Resources.StatsSoldItemsCount,
                    Value = _.Count.ToString(),
                    DisplayValue = _.Count.ToString("n0")
                }).ToList();
        }

        public IEnumerable<ICashierStatisticsValue> GetWorkTimeDuration(DateTime from, DateTime to, Guid? status)
        {
            var loginFunctionNumber = KnownFunctions("login");
            var logoutFunctionNumber = KnownFunctions("logout");
            var cashiers = GetCashiers().ToList();
            using (var context = createContext())
            {
                try
                {
                    // Login and logout events come back sorted by cashier and then by time, which
                    // the pairing loop below depends on.
                    var sql =
                        @"
                        SELECT [TimeStamp], c.CashierNumber, f.FunctionNumber
	                    FROM dbo.Events e
	                    INNER JOIN dbo.CashierDic AS c ON e.Cashier_id = c.id
	                    INNER JOIN dbo.[FuncDic] AS f ON e.Funct_id = f.id
                        LEFT JOIN dbo.[StatusLog] AS s ON s.EventID = e.id
                        LEFT JOIN dbo.[StatusFilterStatusDic] AS fs ON fs.StatusID = s.StatusID
	                    WHERE [TimeStamp] >= {0} AND [TimeStamp] <= {1}
		                    AND (f.FunctionNumber = {2} OR f.FunctionNumber = {3})" +
                            (status.HasValue ? " and fs.StatusFilterID = {4} " : "") + 
                        @"ORDER by c.CashierNumber, [TimeStamp] ASC";

                    var result = context.ExecuteQuery<TimeStampCashierNumberFunctionNumber>(sql,
                        new object[] { from, to, loginFunctionNumber, logoutFunctionNumber, status.GetValueOrDefault() }).ToList();

                    var cashierNumbers = result.Select(d => d.CashierNumber).Distinct().ToList();
                    DateTime? loginTime = null;
                    String currCashierNumber = String.Empty;
                    var values = new Dictionary<string, double>();

                    // Pairs each logout with the latest earlier login of the same cashier and adds
                    // the gap in seconds to that cashier's total. A second login replaces a
                    // pending one, a logout with no pending login is ignored, and a login still
                    // open at the end adds nothing. Login 09:00, logout 12:30, login 13:00, logout
                    // 17:00 gives 12600 + 14400 = 27000 seconds.
                    foreach (var line in result)
                    {
                        if (String.IsNullOrEmpty(currCashierNumber))
                            currCashierNumber = line.CashierNumber;
                        // A new cashier number clears any pending login, so a session never spans
                        // two cashiers.
                        if (line.CashierNumber != currCashierNumber)
                        {
                            currCashierNumber = line.CashierNumber;
                            loginTime = null;
                        }
                        if (line.FunctionNumber == loginFunctionNumber)
                            loginTime = line.TimeStamp;
                        if (line.FunctionNumber == logoutFunctionNumber && loginTime.HasValue)
                        {
                            var elapsed = line.TimeStamp.Subtract(loginTime.Value);
                            // Clearing the login after use means a repeated logout row, such as
                            // one doubled by the status joins, adds no time.
                            loginTime = null;
                            values[line.CashierNumber] = values.ContainsKey(line.CashierNumber) ? (values[line.CashierNumber] + elapsed.TotalSeconds) : elapsed.TotalSeconds;
                        }
                    }

                   // Only cashiers with at least one complete login and logout pair appear.
                   // FunctionNumber is the login number, and both Value and DisplayValue use
                   // TimeSpanString, so 27000 seconds shows as "7:30:0".
                   return values.Keys.Select(_ => new CashierStatisticsValue()
                        {
                          CashierNumber = _,
                          CashierName = cashiers.Single(__ => __.Id == _).Name,
                          FunctionNumber = loginFunctionNumber,
                          Key = Resources.StatsWorkTimeDuration,
                          Value = TimeSpanString(TimeSpan.FromSeconds(values[_])),
                          DisplayValue = TimeSpanString(TimeSpan.FromSeconds(values[_])),
                        }).ToList();
                }
                catch (Exception ex)
                {
                    // This catch also covers the Single cashier lookup above, so an unknown
                    // cashier number is logged and the method returns no values rather than
                    // throwing.
                    DRAREREX.Logging.Log.Error(ex, "Checking POS database failed");
                    return new CashierStatisticsValue[0];
                }
            }
        }

        #endregion
    }
}
