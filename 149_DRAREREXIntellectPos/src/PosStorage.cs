/*
 * Prepares and reads POS reporting data through one lazily created instance that holds two
 * connection strings taken from DBSettings at construction. UpdateDatabase first checks through
 * checkAvailablePOS that the reporting table exists in the main database. It then runs embedded
 * SQL scripts in batches and upserts the function translation rows. Read methods open a context
 * from createContext per call, except the script and upsert helpers, which open their own contexts
 * on DBSettings.PosDB. Stores and terminals are cached in static lists after the first load,
 * cashiers are reloaded every call, and report templates are built once per instance and looked up
 * by GUID string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.AnalyzeScenarioTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Data;
using DRAREREX.Intellect.Pos.Data.MsSql;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Intellect.Pos.Templates;
using DRAREREX.Intellect.Pos.Types;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos
{
    public partial class PosStorage
    {
        /// <summary>
        /// Connection string for the main database, used here only by checkAvailablePOS to look for
        /// the reporting table.
        /// </summary>
        private readonly string _intellectDBConnectionString;
        /// <summary>
        /// Connection string for the POS database that createContext passes to every PosDataContext
        /// it builds.
        /// </summary>
        private readonly string _posDBConnectionString;
        /// <summary>
        /// Holds the template list; stays null until the first GetReportTemplates call fills it,
        /// and is reused after that.
        /// </summary>
        private IEnumerable<ReportTemplate> _reportTemplates;
        /// <summary>
        /// The single instance handed out by GetInstance; the constructor is private, so
        /// GetInstance is the only way to get an instance.
        /// </summary>
        private static PosStorage _instance;

        private PosStorage()
        {
            _intellectDBConnectionString = DBSettings.IntellectDB;
            _posDBConnectionString = DBSettings.PosDB;
        }

        public static PosStorage GetInstance()
        {
            // The instance is created on the first call and the same object is returned on every
            // later call.
            return _instance ?? (_instance = new PosStorage());
        }
        /// <summary>
        /// список трансляций
        /// </summary>
        public IEnumerable<IFunctionReplacement> _functionsReplace
        {
            get;
            set;
        }
        /// <summary>
        /// Looks up a translation key and returns its replacement function number, or -1 when no
        /// entry matches. The list is loaded by GetFunctionsReplace on first use only.
        /// SingleOrDefault throws if two entries share the key. For example, if the loaded list
        /// holds the row updateFunctionDB writes for 'login', the result is 1001.
        /// </summary>
        public int KnownFunctions(string key)
        {
            // Loaded once; rows changed in the database afterwards are not seen unless the
            // property is set back to null.
            if (_functionsReplace == null)
            {
                _functionsReplace = GetFunctionsReplace();
            }
            // The key comparison is an exact, case-sensitive string match.
            var r = _functionsReplace.SingleOrDefault(s => s.TranslationKey == key);

            if (r != null)
                return r.ReplacementFunctionNumber;

            return -1;
        }

        /// <summary>
        /// These static lists are shared by every caller. GetStores and GetPosTerminals fill Shops
        /// and PosTerminals only while they are null, but GetCashiers replaces Cashiers on every
        /// call.
        /// </summary>
        public static List<Models.Product> ListProducts { get; set; }
        public static List<Data.Cashier> Cashiers { get; set; }

        public static List<Data.PosTerminal> PosTerminals { get; set; }

        public static List<Data.Store> Shops { get; set; }

        public static List<Contracts.Function> Functions { get; set; }

        public static List<Contracts.PosEventStatus> PosEventStatusList { get; set; }

        public static List<Models.TerminalCashier> TerminalAndCashier { get; set; }

        /// <summary>
        /// Brings the POS database up to date and returns true only if every step succeeds. Each
        /// step runs only while the previous one succeeded, so the first failure stops the rest and
        /// the method returns false. Scripts that ran earlier stay applied. The method also returns
        /// false without touching anything when checkAvailablePOS reports that the reporting table
        /// is missing.
        /// </summary>
        public bool UpdateDatabase()
        {
            if (checkAvailablePOS())
            {
                using (PosDataContext db = createContext())
                {
                    bool isEventTypePropertiesRequired = false;
                    try
                    {
                        // Counts the two stored procedures (type P) and the one table (type U)
                        // that the event type properties script creates.
                        string sqlCheckIsEventTypePropertiesExist = @"SELECT COUNT(*) FROM sysobjects 
                                                                                    WHERE ((name = 'getEventTypeProperties' or name = 'setEventTypeProperties') 
                                                                                          AND type = 'P') 
                                                                                    OR (name = 'EventTypeProperties' and type = 'U')";
                        int count = db.ExecuteQuery<int>(sqlCheckIsEventTypePropertiesExist).Single();

                        // All three objects present gives a count of 3, and the script is skipped.
                        // A count of 1 (for example, only the table exists) means the script must
                        // run.
                        isEventTypePropertiesRequired = (3 != count);
                    }
                    catch (Exception exc)
                    {
                        // A failed check aborts the whole update before any script runs.
                        Log.Error(exc, "Checking POS database failed");
                        return false;
                    }

                    HttpServerUtility httpUtility = HttpContext.Current.Server;
                    string sqlPath = httpUtility.MapPath("~/App_Data/SQL_store_procedure");

                    bool res = true;
                    if (isEventTypePropertiesRequired)
                    {
                        res = updateDatabase("DRAREREX.Intellect.Pos.Data.Scripts.reports-pos-eventtypeproperties.sql", true);
                    }
                    // The x5 script runs only when IsScenarioProcessingSuported returns false, and
                    // only if the previous step succeeded.
                    if (!IsScenarioProcessingSuported())
                    {
                        if (res)
                            res = updateDatabase("DRAREREX.Intellect.Pos.Data.Scripts.reports-pos-x5.sql", true);
                    }
                    if (res)
                    {
                        // The scenario analysis script runs on every update that got this far, so
                        // it is expected to be rerunnable.
                        res = updateDatabase("DRAREREX.Intellect.Pos.Data.Scripts.reports-pos-scenario-analyze_all.sql", true);
                    }
                    if (res)
                    {
                        // The function translation rows are written last, after all schema scripts
                        // have succeeded.
                        res = updateFunctionDB();
                    }
                    return res;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads an embedded resource by its full manifest name, in the form namespace.folder.file.
        /// If no resource has that name, GetManifestResourceStream returns null and the
        /// StreamReader constructor throws. That exception is logged with the name and rethrown to
        /// updateDatabase.
        /// </summary>
        private string getFromResources(string resourceName)
        {
            Assembly execAssembly = GetType().Assembly;
            using (Stream stream = execAssembly.GetManifestResourceStream(resourceName))
                try
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return sr.ReadToEnd();
                    }
                }
                catch (Exception exx)
                {
                    Log.Error(exx, "Error retrieving from Resources. Tried '" + resourceName + "'\r\n");
                    throw;
                }
        }

        /// <summary>
        /// Loads a script, either from embedded resources or from a file under
        /// App_Data/SQL_store_procedure, and executes it batch by batch. It returns false on the
        /// first failure, after logging the script name and the failing batch. Batches already
        /// executed before that failure are not rolled back.
        /// </summary>
        private bool updateDatabase(string scriptName, bool fromRes)
        {
            string sql = "";
            try
            {
                string read = "";
                if (fromRes)
                    read = getFromResources(scriptName);
                else
                {
                    HttpServerUtility httpUtility = HttpContext.Current.Server;
                    string sqlPath = httpUtility.MapPath("~/App_Data/SQL_store_procedure/" + scriptName);
                    FileStream fstream = new FileStream(sqlPath, FileMode.Open);
                    using (StreamReader stream = new StreamReader(fstream))
                        read = stream.ReadToEnd();
                }
                // GO is a batch separator understood by client tools, not a T-SQL statement, so
                // the script is cut on GO in any letter case with whitespace on both sides. For
                // example, "CREATE PROC a AS SELECT 1\nGO\nCREATE PROC b ..." yields two batches.
                string[] sqlProcedures = Regex.Split(read, @"\s[Gg][Oo]\s");
                for (int i = 0, len = sqlProcedures.Length; i < len; ++i)
                {
                    sql = sqlProcedures[i].Trim();
                    // Empty pieces, such as the text between two consecutive GO lines, are skipped
                    // rather than sent to the server.
                    if (string.IsNullOrWhiteSpace(sql))
                    {
                        Log.Debug("skip empty");
                        continue;
                    }
                    // Each batch gets its own context, so each one is sent and committed as a
                    // separate command.
                    using (var db = new DRAREREX_DBContext(DBSettings.PosDB))
                    {
                        db.Database.ExecuteSqlCommand(sql);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Updates database with script {0} failed.", scriptName);
                // sql still holds the batch that failed; it is empty if the failure happened while
                // reading the script.
                Log.Error("Error SQL:\n{0}", sql);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Upserts 15 rows in analyze_function_replace in one command, each keyed by
        /// x5_function_number, with replace_function_number equal to that same number. Running it
        /// again updates titles and translation keys rather than adding duplicates. The titles come
        /// from Resources as parameters {0} to {14}.
        /// </summary>
        public bool updateFunctionDB()
        {
            string sqlReplaceCommand = @" IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2002)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({0}, N'add_item', 2002, 2002)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {0}, translation_key='add_item' WHERE [x5_function_number] = 2002

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2006)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({1}, N'annulate_item', 2006, 2006)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {1}, translation_key='annulate_item' WHERE [x5_function_number] = 2006

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2012)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({2}, N'change_item_discont_in_the_document', 2012, 2012)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {2}, translation_key='change_item_discont_in_the_document' WHERE [x5_function_number] = 2012

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2003)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({3}, N'change_item_count_in_the_document', 2003, 2003)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {3}, translation_key='change_item_count_in_the_document' WHERE [x5_function_number] = 2003

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2009)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({4}, N'change_item_price_in_the_document', 2009, 2009)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {4}, translation_key='change_item_price_in_the_document' WHERE [x5_function_number] = 2009

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=1001)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({5}, N'login', 1001, 1001)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {5}, translation_key='login' WHERE [x5_function_number] = 1001

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=1003)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({6}, N'logout', 1003, 1003)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {6}, translation_key='logout' WHERE [x5_function_number] = 1003

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2000)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({7}, N'start_check', 2000, 2000)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {7}, translation_key='start_check' WHERE [x5_function_number] = 2000

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2001)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({8}, N'end_check', 2001, 2001)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {8}, translation_key='end_check' WHERE [x5_function_number] = 2001

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=6027)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({9}, N'start_program', 6027, 6027)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {9}, translation_key='start_program' WHERE [x5_function_number] = 6027

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2015)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({10}, N'annulate_check', 2015, 2015)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {10}, translation_key='annulate_check' WHERE [x5_function_number] = 2015

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=6019)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({11}, N'info_item', 6019, 6019)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {11}, translation_key='info_item' WHERE [x5_function_number] = 6019

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2004)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({12}, N'add_item_hand', 2004, 2004)
                            ELSE 
                                UPDATE [dbo].[analyze_function_replace] SET [title] = {12}, translation_key='add_item_hand' WHERE [x5_function_number] = 2004

                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2005)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({13}, N'total_check', 2005, 2005)
                            ELSE
	                            UPDATE [dbo].[analyze_function_replace] SET  [title] = {13},[translation_key] = 'total_check' WHERE x5_function_number=2005
                            
                            IF NOT EXISTS (SELECT * FROM [dbo].[analyze_function_replace] WHERE x5_function_number=2016)
	                            INSERT [dbo].[analyze_function_replace] ([title], [translation_key], [replace_function_number], [x5_function_number]) VALUES ({14}, N'opening_cash_drawer', 2016, 2016)
                            ELSE
	                            UPDATE [dbo].[analyze_function_replace] SET  [title] = {14},[translation_key] = 'opening_cash_drawer' WHERE x5_function_number=2016";
            bool result = false;
            try
            {
                using (var db = new DRAREREX_DBContext(DBSettings.PosDB))
                {
                    // The arguments fill {0} to {14} by position and must follow the row order in
                    // the SQL. For example, {0} is the title for 2002 and {5} is the title for
                    // 1001, so reordering either side gives rows the wrong titles.
                    db.Database.ExecuteSqlCommand(sqlReplaceCommand,
                        Resources.replace_function_2002,
                        Resources.replace_function_2006,
                        Resources.replace_function_2012,
                        Resources.replace_function_2003,
                        Resources.replace_function_2009,
                        Resources.replace_function_1001,
                        Resources.replace_function_1003,
                        Resources.replace_function_2000,
                        Resources.replace_function_2001,
                        Resources.replace_function_6027,
                        Resources.replace_function_2015,
                        Resources.replace_function_6019,
                        Resources.replace_function_2004,
                        Resources.replace_function_2005,
                        Resources.replace_function_2016);
                }
                result = true;
            }
            catch (Exception exc)
            {
                // Any database error is logged and reported as false, and UpdateDatabase then
                // returns false as well.
                Log.Error(exc, "POS updateFunctionDB failed");
                return false;
            }
            return result;
        }

        /// <summary>
        /// Reports whether the main database has the OBJ_POS_WEB_REPORT table and keeps the answer
        /// in IsAvailablePOS. Only the first call queries the database; later calls return the
        /// stored value. An exception stores false, so a failed first check is not retried.
        /// </summary>
        public bool checkAvailablePOS()
        {
            if (IsAvailablePOS == null)
                try
                {
                    using (DRAREREX_DBContext contex = new DRAREREX_DBContext(_intellectDBConnectionString))
                    {
                        string sql = @"If EXISTS (SELECT * FROM sys.tables WHERE object_id = OBJECT_ID(N'[dbo].[OBJ_POS_WEB_REPORT]'))
	                                    SELECT 1
                                    ELSE
	                                    SELECT 0
                                    GO";
                        // FirstOrDefault gives 0 if the query returns no row, which counts as
                        // unavailable.
                        int res = contex.Database.SqlQuery<int>(sql).FirstOrDefault();
                        IsAvailablePOS = res == 1;
                        return res == 1;
                    }
                }
                catch (Exception)
                {
                    Log.Error("{0}", "There isn't access to POS reports. Function checkAvailablePOS() returned false");
                    IsAvailablePOS = false;
                    return false;
                }
            return IsAvailablePOS.Value;

        }

        /// <summary>
        /// Builds a new POS context with the class defaults for object tracking and command
        /// timeout; the caller owns and disposes it.
        /// </summary>
        internal PosDataContext createContext()
        {
            return new PosDataContext(_posDBConnectionString) { ObjectTrackingEnabled = _defaultObjectTrackingEnabledValue, CommandTimeout = _defaultCommandTimeoutValue };
        }

        /// <summary>
        /// Builds the five report templates on the first call and returns the same list afterwards.
        /// </summary>
        internal IEnumerable<ReportTemplate> GetReportTemplates()
        {
            if (_reportTemplates == null)
            {
                ReportTemplateFactory templateFactory = new ReportTemplateFactory();
                _reportTemplates = new List<ReportTemplate>()
                {
                    templateFactory.CreateEventsByPosTemplate(),
                    templateFactory.CreateEventsByCashierTemplate(),
                    templateFactory.CreateEventsByPosOperatorTemplate(),
                    templateFactory.CreatePosEventsDetailTemplate(),
                    templateFactory.CreateCashierByEventsTemplate()
                };
            }

            return _reportTemplates;
        }

        internal ReportTemplate GetReportTemplate(string templateId)
        {
            // templateId must be a valid GUID string: null or malformed text makes the Guid
            // constructor throw. A well-formed id that matches no template returns null.
            return GetReportTemplates().FirstOrDefault(report => report.Id == new Guid(templateId));
        }

        /// <summary>
        /// Loads the store list from sp_GetStoreList on the first call only; later calls return the
        /// cached static list, even if stores change in the database.
        /// </summary>
        public IEnumerable<IStore> GetStores()
        {
            if (Shops == null)
                using (PosDataContext dataContext = createContext())
                {
                    Shops = dataContext.sp_GetStoreList()
                        .Select(res => new Data.Store()
                        {
                            Id = res.StoreGUID,
                            Name = res.StoreName
                        }).ToList();
                }
            return Shops;
        }

        /// <summary>
        /// Loads every terminal once through sp_getPosList(null), together with its store, and can
        /// then filter by a comma-separated list of store ids. For example, "A,B" keeps terminals
        /// whose store id is exactly "A" or "B". Spaces are not trimmed, so "A, B" compares against
        /// " B".
        /// </summary>
        public IEnumerable<IPosTerminal> GetPosTerminals(string storeIdList)
        {
            if (PosTerminals == null)
                using (PosDataContext dataContext = createContext())
                {
                    PosTerminals = dataContext.sp_getPosList(null)
                        .Select(res => new Data.PosTerminal()
                        {
                            Id = res.PosGUID,
                            Name = res.PosName,
                            Store = new Data.Store()
                            {
                                Id = res.StoreGUID,
                                Name = res.StoreName,
                            }
                        })
                        .ToList();
                }
            if (!string.IsNullOrEmpty(storeIdList))
                return PosTerminals.Where(q => storeIdList.Split(',').Contains(q.Store.Id));
            return PosTerminals;
        }

        /// <summary>
        /// Получает список POS-терминалов с датой последнего анализа
        /// </summary>
        /// <returns>Список POS-терминалов</returns>
        public IEnumerable<PosTerminalWithDate> GetPosTerminalsWithDateAnalyze()
        {
            // Runs a new query on every call, with no caching.
            using (PosDataContext ctx = createContext())
            {
                // The left join keeps terminals that have no analyze_protocol rows, and their
                // LastDateAnalyze is null. The inner join drops terminals whose Store_id matches
                // no row in StoreDic. The ascending sort places null dates first, as SQL Server
                // sorts them that way.
                IEnumerable<PosTerminalWithDate> res = ctx.ExecuteQuery<PosTerminalWithDate>(@"
                select p.PosGUID as PosNum, p.PosName, s.StoreGUID as StoreNum, max(h.date_begin) as LastDateAnalyze 
                from PosDic p
                left join [analyze_protocol] h on h.pos_name = p.PosName
                inner join StoreDic s on s.id = p.Store_id
                group by p.PosGUID, p.PosName, s.StoreGUID
                order by LastDateAnalyze");
                // The rows are read into a list before the context is disposed, because the query
                // result is read lazily.
                return res.ToList();
            }
        }

        /// <summary>
        /// Обращение в базу за отфильтрованным списком функциональных клавиш
        /// </summary>
        public IEnumerable<PosFuncFilter> GetFilteredChecks(List<string> terminalList)
        {
            // Returns only the function key filters whose Name appears in terminalList. Matching
            // is done in memory after the whole procedure result is read. terminalList must not be
            // null; an empty list gives an empty result.
            using (PosDataContext dataContext = createContext())
            {
                var result = dataContext.sp_getFuncFilterList()
                    .Select(res => new PosFuncFilter()
                    {
                        Name = res.Name,
                        Description = res.Description
                    })
                    .Cast<PosFuncFilter>()
                    .Where(res => terminalList.Contains(res.Name))
                    .ToList();

                // Materialized by ToList above, so the result stays usable after the context is
                // disposed.
                return result;
            }
        }

        /// <summary>
        /// Unlike stores and terminals, cashiers are read from sp_getCashierList on every call, and
        /// the result replaces the static Cashiers list each time.
        /// </summary>
        public IEnumerable<ICashier> GetCashiers()
        {
            using (PosDataContext dataContext = createContext())
            {
                Cashiers = dataContext.sp_getCashierList()
                    .Select(res => new Data.Cashier()
                    {
                        Id = res.CashierNumber,
                        Name = res.CashierName,
                        Hired = res.Hired,
                        Fired = res.Fired
                    })
                    .ToList();
            }
            return Cashiers;
        }
    }
}
