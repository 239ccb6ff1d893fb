/*
 * Manages POS event-processing scenarios in the POS database: it saves and deletes function
 * filters, lists and toggles scenarios, triggers server-side regeneration and builds per-scenario
 * report data. Each method opens its own data context inside a using block and keeps no state
 * between calls, so the database is the only thing they share. RegenerateDataForPosTerminal is the
 * heavy path: it clears analysis rows whose check has no number, runs every enabled event scenario
 * on each selected event, then every enabled check scenario on each selected check, and records
 * flagged results. The report methods take the scenario list from
 * GetPosEventProcessingScenarioList and gather data per scenario.
 */
namespace DRAREREX.Intellect.Pos
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Linq;
    using System.Linq;
    using Contracts;
    using DRAREREX.Intellect.DataTypes;
    using DRAREREX.Intellect.Pos;
    using DRAREREX.Intellect.Pos.Data.MsSql;
    using Logging;
    using MoreLinq;
    using DRAREREX.Intellect.Pos.Data;
    using DRAREREX.Intellect.Pos.AnalyzeScenarioTypes;
    using System.Data.SqlClient;

    public partial class PosStorage
    {
        /// <summary>
        /// Saves a filter's name, description and function numbers; the numbers go to the stored
        /// procedure as one comma-separated string, so a list of 3, 7 and 12 is sent as "3,7,12"
        /// and an empty list as an empty string.
        /// </summary>
        public void UpdateFunctionFilter(Guid id, string name, string description, IEnumerable<int> functionList)
        {
            // An empty name is rejected here, before any connection is opened.
            Guard.ArgumentNotNullOrEmpty(name, "name");
            Guard.ArgumentNotNull(functionList, "functionList");
            using (var context = createContext())
            {
                context.sp_UpdateFuncFilter(id, name, description,
                    string.Join(",", functionList.Select(d => d.ToString()).ToArray()));
            }
        }

        public void DeleteFunctionFilter(Guid id)
        {
            using (var context = createContext())
            {
                context.sp_DeleteFuncFilter(id);
            }
        }

        /// <summary>
        /// Reports whether the database has a stored procedure (sysobjects type 'P') named
        /// sp_scenarioList; any exception, such as an unreachable server, yields false rather than
        /// propagating.
        /// </summary>
        public bool IsScenarioProcessingSuported()
        {
            try
            {
                using (var context = createContext())
                {
                    return context.ExecuteQuery<int>(@"SELECT COUNT(*) FROM sysobjects WHERE name = 'sp_scenarioList' AND type = 'P'").Single() != 0;
                }
            }
            catch (Exception exception)
            {
                return false;
            }
        }
            
        /// <summary>
        /// Unlike the check above, this one does not filter on object type, so any object named
        /// fAnalyzeVersion counts; errors again yield false.
        /// </summary>
        public bool IsOnlineScenarioProcessingSuported()
        {
            try
            {
                using (var context = createContext())
                {
                    return context.ExecuteQuery<int>(@"SELECT COUNT(*) FROM sysobjects WHERE name = 'fAnalyzeVersion'").Single() != 0;
                }
            }
            catch (Exception exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lists scenarios, passing showAll to the procedure as 1 or 0; with false, the report
        /// methods below receive whatever subset the procedure returns for 0.
        /// </summary>
        public IEnumerable<IPosEventProcessingScenario> GetPosEventProcessingScenarioList(bool showAll)
        {
            using (var context = createContext())
            {
                // The first ToList reads the procedure result before localization runs in memory;
                // each row is rebuilt with localized Name, Description and Comment, and the Cast
                // requires sp_scenarioListResult to implement IPosEventProcessingScenario or the
                // final ToList throws.
                var result = context.sp_scenarioList(showAll ? 1 : 0)
                    .ToList()
                    .Select(d => new sp_scenarioListResult{Id = d.Id, Name = LocalizationHelper.GetLocalizedName(d.Name), Number = d.Number, Description = LocalizationHelper.GetLocalizedName(d.Description), Comment = LocalizationHelper.GetLocalizedName(d.Comment)})
                        .ToList()
                        .Cast<IPosEventProcessingScenario>()
                        .ToList();

                // The list is fully materialized, so it stays usable after the context is
                // disposed.
                return result;
            }
        }

        public void SetPosEventProcessingScenarioEnabled(Guid id, bool enabled)
        {
            using (var context = createContext())
            {
                // The flag is sent as 1 or 0.
                context.sp_setScenarioEnabled(id, enabled ? 1 : 0);
            }
        }

        public void RegenerateDataForScenario(Guid id)
        {
            using (var context = createContext())
            {
                context.sp_AnalyzeByScenario(id);
            }
        }

        public void RegenerateDataForAllScenarios()
        {
            using (var context = createContext())
            {
                context.sp_AnalyzeAll();
            }
        }

        /// <summary>
        /// Deletes rows from the three analysis tables whose event has no check number; because
        /// both joins are LEFT joins, rows whose event or log master is missing also match and are
        /// deleted.
        /// </summary>
        public void ClearAllScenarioEvents()
        {
            // Uses its own context, so when called from RegenerateDataForPosTerminal it runs on a
            // separate connection from the caller's.
            using (var context = new DRAREREX_DBContext(DBSettings.PosDB))
            {
                string q = @"delete p 
                                            FROM [analyze_check_result] AS p 
                                            LEFT JOIN [Events] e ON p.[event_id] = e.[id]
		                                    LEFT join POS_LOG_MASTER m on m._id = e.pos_log_master_id        
                                            WHERE m.check_number IS NULL";
                context.Database.ExecuteSqlCommand(q);

                q = @"delete p 
                                            FROM [analyze_event_result] AS p 
                                            LEFT JOIN [Events] e ON p.[event_id] = e.[id]
		                                    LEFT join POS_LOG_MASTER m on m._id = e.pos_log_master_id        
                                            WHERE m.check_number IS NULL";
                context.Database.ExecuteSqlCommand(q);

                q = @"delete p 
                                            FROM [analyze_protocol] AS p 
                                            LEFT JOIN [Events] e ON p.[event_id] = e.[id]
		                                    LEFT join POS_LOG_MASTER m on m._id = e.pos_log_master_id        
                                            WHERE m.check_number IS NULL";
                context.Database.ExecuteSqlCommand(q);
            }
        }

        /// <summary>
        /// Builds a fresh parameter pair per call because a SqlParameter may belong to only one
        /// command's collection; reusing one array across the several statements below would throw.
        /// Null values become DBNull so the SQL sees NULL.
        /// </summary>
        private static object[] createTerminalParameters(string posNum, string storeNum)
        {
            return new object[]
            {
                new SqlParameter("posNum", (object)posNum ?? DBNull.Value),
                new SqlParameter("storeNum", (object)storeNum ?? DBNull.Value)
            };
        }

        /// <summary>
        /// Rebuilds analysis results for one terminal in a time window; failures are logged and
        /// swallowed, so the caller gets no exception and processing stops at the first failing
        /// statement.
        /// </summary>
        public void RegenerateDataForPosTerminal(string posNum, string storeNum, DateTime start, DateTime end)
        {
            using (var context = new DRAREREX_DBContext(DBSettings.PosDB))
            {

                // These four values track the scenario and item currently being run so the catch
                // block can say where it stopped; pos stays Guid.Empty during the event phase,
                // which is how the catch tells the two phases apart.
                var eventid = Guid.Empty;
                var pos = Guid.Empty;
                var info = string.Empty;
                var funcNum = 0;
                try
                {
                    //Очищаем все таблицы аналитики
                    ClearAllScenarioEvents();

                    //Извлекаем список событий и считывания для анализа  для указанной кассы
                    string query = @" select distinct e.id as Id, f.FunctionNumber as FunctionNumber 
                                            from Events e
	                                        inner join PosDic p on p.id = e.Pos_id
	                                        inner join StoreDic s on s.id = p.Store_id
                                            INNER JOIN [dbo].[FuncDic] as f ON e.Funct_id = f.id
                                            INNER JOIN dbo.POS_LOG_MASTER m ON m.[_id] = e.pos_log_master_id and m.check_id in
                                          (select distinct top 100 
                                            m.check_id
                                          from dbo.POS_LOG_MASTER m
                                          where m.pos_id = @posNum and m.date_begin between '{0}' and '{1}')
		                                where TimeStamp between '{0}' and '{1}' and p.PosGUID = @posNum and s.StoreGUID = @storeNum";

                    // The dates are inlined in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss),
                    // while the terminal identifiers stay bound as parameters; only events tied to
                    // at most 100 distinct check ids of that terminal in the window are selected.
                    query = string.Format(query, start.ToString("s"), end.ToString("s"));

                    var data = context.Database.SqlQuery<EvtIdAndFunc>(query, createTerminalParameters(posNum, storeNum)).Distinct().ToList();                    

                    Log.Info("Analyze cash register: {0},  get events for analyze: {1}", posNum, data.Count);

                    //Извлекаем список сценариев на события и считывания
                    var evtscen = context.Database.SqlQuery<ScenarioEvent>("SELECT _id as Number, storedproc as StoreProc FROM [dbo].[analyze_event_scenario] WHERE enabled = 1").ToList();                                      

                    //Анализируем события
                    foreach (var item in data)
                    { 
                        foreach (var es in  evtscen)
                        {                          
                            // The procedure name comes from the analyze_event_scenario table and
                            // is formatted into the EXEC text; the event id and function number
                            // are bound, and suspicious is read back as an output parameter.
                            query = string.Format(@"EXEC {0} @event_id, @functionNumber, @suspicious OUTPUT", es.StoreProc);

                            SqlParameter[] dbparams = new SqlParameter[3]
                            {
                              new SqlParameter { Value = item.Id, DbType = DbType.Guid, ParameterName = "event_id"},
                              new SqlParameter { Value = item.FunctionNumber, DbType = DbType.Int32, ParameterName = "functionNumber"},
                              new SqlParameter { Direction = ParameterDirection.Output, DbType = DbType.Int32, ParameterName = "suspicious" }
                            };

                            info = es.StoreProc;
                            eventid = item.Id;
                            funcNum = item.FunctionNumber;
                            context.Database.ExecuteSqlCommand(query, dbparams);
                            // Only an output value of exactly 1 marks the event as flagged; NULL,
                            // 0 or any other value skip recording.
                            if (dbparams[2].Value != null && dbparams[2].Value.ToString() == "1")
                            {
                                Log.Info("Scenario {0} executed successfully, put result in tables analyze_event_result and analyze_protocol", es.StoreProc);
                                // The IF NOT EXISTS guard keys on event_id alone, so once one
                                // scenario flags an event, later scenarios that flag the same
                                // event add no row here.
                                query = string.Format(@"IF NOT EXISTS (SELECT 1 FROM [dbo].[analyze_event_result] WHERE [event_id] = '{1}') 
                                                        BEGIN INSERT INTO [dbo].[analyze_event_result]
				                                        ([scenario_id] ,[event_id], [pos_num], [store_num], [date])
			                                        VALUES
				                                        ({0}, '{1}', @posNum, @storeNum, GETDATE()) END", es.Number, item.Id);

                                context.Database.ExecuteSqlCommand(query, createTerminalParameters(posNum, storeNum));
                                Log.Info("Result successfully putted in table analyze_event_result");

                                // analyze_protocol is guarded the same way and is shared with the
                                // check phase, so an event already recorded there by either phase
                                // is not detailed again.
                                query = string.Format(@"IF NOT EXISTS (SELECT 1 FROM [dbo].[analyze_protocol] WHERE [event_id] = '{1}') 
                                                BEGIN INSERT INTO [dbo].[analyze_protocol]
                                               EXEC sp_analyze_result_details @scenario_id={0}, @event_id = '{1}' END", es.Number, item.Id);

                                context.Database.ExecuteSqlCommand(query);
                                Log.Info("Result successfully putted in analyze_protocol");
                            }
                         }
                    }

                    Log.Info("Analisis of all scenarios from analyze_event_scenario successfully completed");

                    //Извлекаем список чеком для анализа                    
                    query = @"select distinct 
                                                m._id as pos_log_master_id, e.id as EventId 
                                                from [POS_LOG_MASTER] m
		                                        inner join PosDic p on p.PosGUID = m.pos_id
		                                        inner join StoreDic s on s.id = p.Store_id
                                                inner join [Events] e on e.pos_log_master_id = m._id
                                         where m.check_id in (select distinct top 100 
                                                                m.check_id
                                                              from dbo.POS_LOG_MASTER m
                                                              where m.pos_id = @posNum and m.date_begin between '{0}' and '{1}')
		                                and m.date_begin between '{0}' and '{1}' and p.PosGUID = @posNum and s.StoreGUID = @storeNum";

                    query = string.Format(query, start.ToString("s"), end.ToString("s"));

                    // MoreLinq DistinctBy keeps the first row per log master, so each check is
                    // analyzed once, carrying one representative EventId that is used for
                    // recording below.
                    var mstdata = context.Database.SqlQuery<EvtIdAndPM>(query, createTerminalParameters(posNum, storeNum)).DistinctBy(d => d.pos_log_master_id).ToList();                    

                    Log.Info("Continue cash register analisis: {0},  got checks for analisis: {1}", posNum, mstdata.Count);

                    //Извлекаем перечень сценариев для анализа чека
                    var pmsscen = context.Database.SqlQuery<ScenarioEvent>("SELECT _id as Number, storedproc as StoreProc FROM [dbo].[analyze_check_scenario] WHERE enabled = 1").ToList();

                    //Анализируем чеки
                    foreach (var item in mstdata)
                    {                        
                        foreach (var ps in pmsscen)
                        {                            
                            // Check scenarios take only the log master id plus the suspicious
                            // output, so this parameter array has two entries and the output is at
                            // index 1.
                            query = string.Format(@"EXEC {0} @pos_log_master_id, @suspicious OUT", ps.StoreProc);

                            SqlParameter[] dbparams = new SqlParameter[2]
                            {
                              new SqlParameter { Value = item.pos_log_master_id, DbType = DbType.Guid, ParameterName = "pos_log_master_id"},
                              new SqlParameter { Direction = ParameterDirection.Output, DbType = DbType.Int32, ParameterName = "suspicious" }
                            };

                            info = ps.StoreProc;
                            eventid = item.EventId;
                            pos = item.pos_log_master_id;
                            context.Database.ExecuteSqlCommand(query, dbparams);
                            if (dbparams[1].Value != null && dbparams[1].Value.ToString() == "1")
                            {
                                Log.Info("Scenario {0} successfully completed, put result in tables analyze_check_result and analyze_protocol", ps.StoreProc);
                                // Placeholders {0}, {1} and {2} are the scenario number, the log
                                // master id and the event id; the duplicate guard again checks
                                // event_id, not the check id.
                                query = string.Format(@"IF NOT EXISTS (SELECT 1 FROM [dbo].[analyze_check_result] WHERE [event_id] = '{2}') 
                                                        BEGIN INSERT INTO [dbo].[analyze_check_result]
				                                        ([scenario_id] ,[pos_log_master_id], [event_id], [pos_num], [store_num], [date])
			                                        VALUES
				                                        ({0}, '{1}', '{2}', @posNum, @storeNum, GETDATE()) END", ps.Number, item.pos_log_master_id, item.EventId);

                                context.Database.ExecuteSqlCommand(query, createTerminalParameters(posNum, storeNum));
                                Log.Info("Result successfully putted in analyze_check_result");

                                query = string.Format(@"IF NOT EXISTS (SELECT 1 FROM [dbo].[analyze_protocol] WHERE [event_id] = '{1}') 
                                                BEGIN INSERT INTO [dbo].[analyze_protocol]
                                               EXEC sp_analyze_result_details @scenario_id={0}, @event_id = '{1}' END", ps.Number, item.EventId);

                                context.Database.ExecuteSqlCommand(query);
                                Log.Info("Result successfully putted in table analyze_protocol");
                            }
                         }
                    }

                    Log.Info("Analisis of all events successfully completed analyze_check_scenario");
                }
                catch (Exception exc)
                {
                   // pos is non-empty only once the check phase has started, so this picks the
                   // event-form or check-form context line for the log.
                   if (pos == Guid.Empty)
                    {
                        Log.Info("Current scenario: {0} @event_id = {1}  @functionNumber = {2}",info, eventid, funcNum);
                    }
                    else
                    {
                        Log.Info("Current scenario: {0} @pos_log_master_id = {1}", info, pos);
                    }

                    // Only one level of inner exception is included in the message.
                    string message = exc.Message + "\n" + (exc.InnerException != null ? exc.InnerException.Message : "");
                    Log.Error("PosStorage RegenerateDataForPosTerminal: {0}", message);
                }
            }
        }

        /// <summary>
        /// Enumerable.Single throws if the statistics procedure returns zero rows or more than one.
        /// </summary>
        public AnalyzeStats GetAnalyzeStats()
        {
            using (var context = createContext())
            {
                var stats = context.sp_AnalyzeStats();
                return Enumerable.Single(stats).Get();
            }
        }

        /// <summary>
        /// Gathers pivot rows for every listed scenario, or only the one matching scenarioFilter,
        /// then pads scenarios that produced no rows. A scenario with no rows gets one zero-count
        /// row per cashier seen anywhere in the data; for example, if scenario A has rows for
        /// cashiers X and Y and scenario B has none, B gains two rows, B/X and B/Y, with Count 0.
        /// </summary>
        public IEnumerable<ICashierScenarioEventCount> GetEventsByScenarioReportData(DateTime @from, DateTime to, IEnumerable<string> cashiers, IEnumerable<string> poses, Guid? statusFilter, Guid? scenarioFilter)
        {
            var scenarios = GetPosEventProcessingScenarioList(false)
                .Where(d => scenarioFilter.HasValue ? d.Id == scenarioFilter.Value : true)
                .ToList();

            var data = scenarios
                .SelectMany(d => getScenarioPivotReportData(d, from, to, cashiers, poses, statusFilter))
                .ToList();

            // Anonymous types compare by value, so Distinct yields each cashier number and name
            // pair once.
            var cashiersInData = data
                .Select(d => new { d.CashierNumber, d.CashierName })
                .Distinct()
                .ToList();

            scenarios
                .ToList()
                .ForEach(scenario =>
                             {
                                 // If no scenario produced any data, cashiersInData is empty and
                                 // nothing is added, so the result stays empty.
                                 if (!data.Any(d => d.ScenarioId == scenario.Id))
                                 {
                                     cashiersInData
                                         .ForEach(cashier => data.Add(new CashierScenarioEventCount
                                                                          {
                                                                              ScenarioId = scenario.Id,
                                                                              ScenarioName = scenario.Name,
                                                                              CashierName = cashier.CashierName,
                                                                              CashierNumber = cashier.CashierNumber,
                                                                              Count = 0,
                                                                              ElapsedSeconds = 0
                                                                          }));
                                 }

                             });
            return data;
        }

        /// <summary>
        /// Same scenario selection as the report above, but the events are simply concatenated per
        /// scenario with no padding.
        /// </summary>
        public IEnumerable<PosEvent> GetEventsByScenario(DateTime from, DateTime to, string cashierNumList, string posNumList, Guid? statusFilter, Guid? scenarioFilter)
        {
            var scenarios = GetPosEventProcessingScenarioList(false)
                .Where(d => scenarioFilter.HasValue ? d.Id == scenarioFilter.Value : true)
                .ToList();

            var events = scenarios.SelectMany(d => getScenarioPosEvents(d, from, to, cashierNumList, posNumList, statusFilter))
                .ToList();

            return events;
        }

        /// <summary>
        /// Runs sp_scenario for one scenario number; parameters are bound by name, so their order
        /// in the array need not match the call text. A null cashier list, terminal list or status
        /// filter is sent as NULL.
        /// </summary>
        public List<PosEvent> sp_scenario(int number, string cashiers, string poses, DateTime from, DateTime to, Guid? statusFilter)
        {
            using (var context = new DRAREREX_DBContext(_posDBConnectionString))
            {
                string query = @"sp_scenario @Number, @CashierListGUID, @PosListGUID, @from, @to, @statusFilter";

                SqlParameter[] parms = new SqlParameter[6]
                {
                    new SqlParameter { Value = number, DbType = DbType.Int32, ParameterName = "Number"},
                    new SqlParameter { Value = (object)cashiers ?? System.DBNull.Value, DbType = DbType.String, ParameterName = "CashierListGUID"},
                    new SqlParameter { Value = (object)poses ?? System.DBNull.Value, DbType = DbType.String, ParameterName = "PosListGUID"},
                    new SqlParameter { Value = (object)statusFilter ?? System.DBNull.Value, DbType = DbType.Guid, ParameterName = "statusFilter"},
                    new SqlParameter { Value = from, DbType = DbType.DateTime, ParameterName = "from"},
                    new SqlParameter { Value = to, DbType = DbType.DateTime, ParameterName = "to"}
                };

                // The result is read into a list before the context is disposed.
                var data = context.Database.SqlQuery<PosEvent>(query, parms).ToList();                

                return data;
            }
        }


    }
}
