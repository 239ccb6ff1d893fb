/*
 * Serves the administrator pages of the general settings section: database update scripts, cache
 * refresh, shared list and tree view options, video player settings and the POS function table.
 * The constructor takes the storages and probes once whether the Auto, POS and work-time modules
 * are available. DBUpdate uses those flags to extend the list of script names, and the page then
 * posts each name to Update. Update maps the name to a script file and a connection string and
 * runs the script batch by batch through updateDatabase. Each settings action creates a
 * GeneralConfigurationManager, changes one value and saves it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

using DRAREREX.Reporting.WebUI.ReportViewer.Code;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Licensing;
using DRAREREX.Reporting.Utility;
using DRAREREX.Localization;
using DRAREREX.Reporting.SharedFunctionality;

using DRAREREX.Intellect.Pos;
using DRAREREX.Reporting.WebUI.ReportViewer.ViewModels;

using DRAREREX.Logging;
using DRAREREX.DbUtility;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Intellect.CustomerBehavior;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using System.IO;
using System.Data.Entity;
using DRAREREX.Intellect.DataTypes;
using System.Text.RegularExpressions;

using DRAREREX.Intellect.PeopleCounter;
using DRAREREX.Intellect.Auto;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers
{
    /// <summary>
    /// Контроллер для отображения страниц "Общие" раздела "Дополнительные параметры" в Конфигураторе
    /// </summary>
    [AjaxAuthorize(AllowRoles = new string[] { "Administrator" })]
    [DRAREREX.Reporting.Plugin.Licensing.License(IntellectName = "WEB_REPORT")]
    public class GeneralController : Controller
    {
        IStorage _commonStorage;
        
        PosStorage _posStorage;
        IWorkTimeStorage _wtStorage;
        PeopleCounterStorage _pcStorage;
        CustomerBehaviorStorage _cbStorage;

        // These fields are static, yet every constructor call reassigns them, so each controller
        // instance sees the result of the latest availability probe.
        private static bool _checkAvailableAUTO = false;
        private static bool _checkAvailablePOS = false;
        private static bool _checkAvailableWT = false;

        // Base script names, each one a case that Update recognises. DBUpdate appends the optional
        // module names.
        private List<string> solutions;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="wtStorage">хранилище учета рабочего времени</param>
        /// <param name="commonStorage">хранилище общих отчетов</param>
        public GeneralController(IWorkTimeStorage wtStorage, IStorage commonStorage)
        {
            _commonStorage = commonStorage;
            
            _posStorage = PosStorage.GetInstance();
            _wtStorage = wtStorage;
            _pcStorage = PeopleCounterStorage.GetInstance();
            _cbStorage = CustomerBehaviorStorage.GetInstance();

            // Each probe runs whenever a controller instance is built, before any action runs.
            _checkAvailableWT = WorkTimeStorageNew.GetInstance().CheckAvailableWT();
            _checkAvailablePOS = _posStorage.checkAvailablePOS();
            _checkAvailableAUTO = TrafficStorage.GetInstance().checkAvailableAUTO();

            solutions = new List<string> { "CustomerBehaviorReports", "PeopleCounterReports", "CommonReports", "Intellect", "QueueLengthReports", "AMScripts"};
        }

        /// <summary>
        /// Текст для вкладки "Обновления БД"
        /// </summary>
        public ActionResult DBUpdate()
        {
            // Optional modules are offered only when their probe succeeded, and the resulting
            // names become the view's model.
            if (_checkAvailableAUTO)
            {
                solutions.Add("AutoReports");
            }
            if (_checkAvailablePOS)
            {
                solutions.Add("POSReports");
            }
            if (_checkAvailableWT)
            {
                solutions.Add("WTReports");
            }
            
            return View(solutions);
        }
        public ActionResult SharedSettings()
        {
            // Loads the current shared settings for the view to display.
            GeneralConfigurationManager confManager = new GeneralConfigurationManager();

            return View(confManager);
        }
        /// <summary>
        /// Отображение страницы с пояснением порядка выполнения импорта данных в таблицы коммерческих отчетов
        /// </summary>
        public ActionResult ImportData()
        {
            ///Чтение из таблицы CodFuntion (Data Stonage DB) информации об установленных значениях и отображение на странице
            _posStorage.checkDB();

            return View();
        }
        /// <summary>
        /// Обновление кэша имен пользователей Интелекта и имен отделов Ротатива
        /// </summary>
        /// <returns>true в случае удачного обновления, false в противном случае</returns>
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult CacheUpdate(string sol)
        {
            bool result = false;

            result = PersonsAndDepartments.GetInstance().Update();
            // With short-circuit &&, CommonObjects is initialised only after the person cache
            // update succeeds. A first load that fails throws, and is reported as a failed update.
            try
            {
                result = result && CommonObjects.GetInstance().init();
            }
            catch (InvalidOperationException)
            {
                result = false;
            }

            // Error is sent whatever the outcome, so the client must check Result before showing
            // it. sol is echoed back so the page can match the reply to its request.
            return Json(new 
            {
                Result = result, 
                Error = SharpShooterMultiLanguage.GetInstance().GetString("Messages", "ErrorUpdateCacheUsers"), 
                solutions = sol
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Метод, отображающий страницу со списком настроек для плеера (настройки есть в таблице SystemParameters)
        /// </summary>
        /// <returns>страница</returns>
        public ActionResult VideoPlayerSettingsAction()
        {
            // The stored password is never sent to the page, so the form starts with an empty
            // password field.
            VideoPlayerSettingsData data = new VideoPlayerSettingsData
            {
                Host = VideoPlayerSettings.Host,
                UserName = VideoPlayerSettings.Login,
                Port = VideoPlayerSettings.Port,
                UserPassword = string.Empty
            };

            return View("VideoPlayerSettings", data);
        }

        /// <summary>
        /// Сохранение настроек плеера
        /// </summary>
        [HttpPost]
        public ActionResult VideoPlayerSettingsAction(VideoPlayerSettingsData data)
        {
            // Saves the posted values, including the password field as typed, then shows the same
            // data again.
            VideoPlayerSettings.Update(data.Host, data.UserName, data.UserPassword, data.Port);

            return View("VideoPlayerSettings", data);
        }

        /// <summary>
        /// Метод, возвращающий список функций для тегов(их свойства) из таблицы CodFunction Data Stonage DB
        /// </summary>
        /// <returns>коллекция функций</returns>
        [System.Web.Mvc.HttpGet]
        public JsonResult GetFunctions()
        {
            // GET is allowed explicitly so that the page can load the list with a plain AJAX
            // request.
            return Json(_posStorage.GetPosFunction(), JsonRequestBehavior.AllowGet);
        }

        public JsonResult SaveCodWordFunction(int numberFunction, string codWord)
        {
            // The page reads the storage's own result from Result.
            return Json(new {Result = _posStorage.SavePosFunction(numberFunction, codWord)}, JsonRequestBehavior.AllowGet);
        }
        [HttpPost]
        public ActionResult CommonListViewVariants(int number)
        {
            // Each of these three actions creates a fresh manager, changes one value and saves it,
            // so the other shared settings keep their stored values. Result is true whenever Save
            // returns without throwing.
            GeneralConfigurationManager confManager = new GeneralConfigurationManager();
            confManager.ListViewNumber = number;
            confManager.Save();

            return Json(new { Result = true});
        }

        [HttpPost]
        public ActionResult CommonDepartmentTreeVariants(int number)
        {
            GeneralConfigurationManager confManager = new GeneralConfigurationManager();
            confManager.DepartmentTreeNumber = number;
            confManager.Save();

            return Json(new { Result = true });

        }

        [HttpPost]
        public ActionResult ShowACRObjectsInAccessReports(bool value)
        {
            GeneralConfigurationManager confManager = new GeneralConfigurationManager();
            confManager.ShowACRObjectsInAccessReports = value;
            confManager.Save();

            return Json(new { Result = true });
        }

        /// <summary>
        /// Обновление базы данных со всеми необходимыми старыми хранимыми процедурами и триггерами
        /// </summary>
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Update(string sol)
        {
            // An unknown name matches no case and returns Result false with an empty Error.
            bool result = false;
            string error = string.Empty;

            Log.Debug("Update Database " + sol);

            switch (sol)
            {
                case "CommonReports":
                    result = updateDatabase("CommonReport.sql", DBSettings.IntellectDB);
                    error = !result ? ReportViewerResources.Resources.ErrorUpdateCommonScripts : string.Empty;
                    break;
                case "WTReports":
                    result = updateDatabase("WTReports.sql", DBSettings.IntellectDB);
                    error = !result ? ReportViewerResources.Resources.ErrorUpdateWTReports : string.Empty;
                    break;
                case "AMScripts":
                    result = updateDatabase("AMScripts.sql", DBSettings.IntellectDB);
                    error = !result ? ReportViewerResources.Resources.ErrorUpdateWTReports : string.Empty;
                    break;
                case "POSReports":
                    // The storage's own update runs first. If it returns false, the short-circuit
                    // && skips pos.sql, and either failure reports the same error text.
                    result = _posStorage.UpdateDatabase();

                    result = result && updateDatabase("pos.sql", DBSettings.PosDB);

                    error = !result ? ReportViewerResources.Resources.ErrorUpdatePosScripts : string.Empty;
                    break;  
                case "AutoReports":
                    // The Auto scripts run against their own database, as do the POS ones. Every
                    // other case uses the Intellect database.
                    result = updateDatabase("AutoScripts.sql", DBSettings.IprexDB);
                    error = !result ? ReportViewerResources.Resources.ErrorUpdateAutoReports : string.Empty;
                    break;
                case "CustomerBehaviorReports":
                    result = updateDatabase("CustomerBehaviorScripts.sql", DBSettings.IntellectDB);
                    error = !result ? SharpShooterMultiLanguage.GetInstance().GetString("Messages", "ErrorUpdateCbReports") : string.Empty;
                    break;
                case "PeopleCounterReports":
                    result = updateDatabase("PeopleCounterScripts.sql", DBSettings.IntellectDB);
                    error = !result ? SharpShooterMultiLanguage.GetInstance().GetString("Messages", "ErrorUpdatePcReports") : string.Empty;
                    break;
                case "Intellect":
                    result = updateDatabase("intellect.sql", DBSettings.IntellectDB);
                    error = !result ? SharpShooterMultiLanguage.GetInstance().GetString("Messages", "ErrorUpdateSQL") : string.Empty;
                    break;
                case "QueueLengthReports":
                    result = updateDatabase("QueueLength.sql", DBSettings.IntellectDB);
                    error = !result ? SharpShooterMultiLanguage.GetInstance().GetString("Messages", "ErrorUpdateQLSQL") : string.Empty;
                    break;
                default:
                    break;
            }

            return Json(new
            {
                Result = result,
                Error = error,
                solutions = sol
            }, JsonRequestBehavior.AllowGet);
        }

        // Reads a script from App_Data/SQL_store_procedure and runs it batch by batch, returning
        // false at the first failure. This method opens no transaction, so batches executed before
        // a failure stay applied.
        private bool updateDatabase(string scriptName, string connection)
        {
            // Declared outside the try so that the catch can log the batch that failed.
            string command = "";

            try
            {
                string query = "";

                // FileMode.Open throws if the script is missing, which lands in the catch and
                // returns false. Disposing the StreamReader also closes this stream.
                FileStream fs = new FileStream(Server.MapPath("~/App_Data/SQL_store_procedure/" + scriptName), FileMode.Open);

                using (StreamReader sr = new StreamReader(fs))
                {
                    query = sr.ReadToEnd();
                }

                // GO separates batches and is not SQL itself. The text is split on any GO word, in
                // any case, with whitespace on both sides. For example, "CREATE PROCEDURE a
                // ...\r\nGO\r\nCREATE TRIGGER b ..." gives two batches. A GO at the very start or
                // end of the text, without whitespace around it, stays inside a batch.
                var queries = Regex.Split(query, "\\s[Gg][Oo]\\s");

                for (int i = 0, j = queries.Length; i < j; i++)
                {
                    command = queries[i].Trim();

                    // Split can leave empty or blank pieces, for example after a final GO followed
                    // by a newline, and these are skipped.
                    if (string.IsNullOrWhiteSpace(command))
                    {
                        Log.Debug("skip empty");
                    }
                    else
                    {
                        // A new context per batch. Each batch is sent as one command, as CREATE
                        // PROCEDURE and CREATE TRIGGER must begin their own batch in SQL Server.
                        using (DRAREREX_DBContext db = new DRAREREX_DBContext(connection))
                        {
                            // Выполнение всех хранимых процедур и триггеров 
                            ((DbContext)db).Database.ExecuteSqlCommand(command);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the script name and then the text of the batch that failed.
                Log.Error(e, "Updates database with script {0} failed.", scriptName);
                Log.Error("Error SQL:\n{0}", command);
                return false;
            }

            return true;
        }
    }
}
