/*
 * Administrator settings pages and their AJAX endpoints for a point-of-sale reporting site: event
 * status filters, event statuses, operators, function filters and replacements, cashiers, layout,
 * scenario parameters and violation analysis, item selection, event detail columns and per-user
 * report rights. GET actions gather rows from the storage object held in _storage, from membership
 * or from configuration. They hand the rows to views as JSON strings, which client-side grids then
 * parse. POST actions call one storage mutation and answer with a small JSON object whose success
 * flag, and msg or message text, tells the page what happened. The static lock guards the shared
 * analyzer-running flag in PVAnalizerConfig, which GetCurrentAnalyzeTerminal reports on while a
 * terminal is being reanalysed.
 */
using DRAREREX.Intellect.Pos;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.Script.Serialization;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Utility;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.ViewModels;
using Newtonsoft.Json;
using MoreLinq;

namespace DRAREREX.Reporting.Pos.Controllers
{
    [AjaxAuthorize(AllowRoles = new[] { "Administrator" })]
    [HandleError]
    public class SettingsController : Controller
    {
        // Storage facade fetched from PosStorage.GetInstance() in the constructor; nearly every
        // action reads or writes through it, so behaviour on empty or duplicate data is largely
        // decided there.
        private PosStorage _storage;

        // Static, so one lock object is shared by every controller instance and request; it
        // serialises the writes to PVAnalizerConfig.IsRunanalyze in RegenerateDataForPosTerminal.
        private static object locker = new object();

        public SettingsController()
        {
            _storage = PosStorage.GetInstance();
        }

        #region Create


        /// <summary>
        /// Создание фильтра
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="statusList"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Create(string name, string description, IEnumerable<Guid> statusList)
        {
            // Declared outside the try so the success path can return the id; ToString on a Guid?
            // without a value gives an empty string, so a null id reaches the client as "".
            Guid? createdid;
            try
            {
                createdid = _storage.CreateEventStatusFilter(name, description, statusList);
            }
            catch (SqlException ex)
            {
                // Only SqlException is turned into a JSON failure here; any other exception type
                // leaves the action and goes to the HandleError handling.
                Log.Error(string.Format("CreateEventStatusFilter failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }

            return Json(new { success = true, id = createdid.ToString() });
        }
        #endregion

        #region StatusFilters

        /// <summary>
        /// Статусы фильтров событий
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult StatusFilters()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "StatusFilterSettings");

            var jsSerializer = new JavaScriptSerializer();
            // Each filter is reduced to id, localized name and description before serialization,
            // so the view gets a ready JSON string and not the entity objects.
            var data = jsSerializer.Serialize(_storage.GetEventStatusFilterList()
                .Select(f => new { id = f.StatusFilterID, name = f.GetLocalizedName(), desc = f.Description })
                .ToArray());

            return View(new EventStatusFilterGrid {Data = data});
        }

        /// <summary>
        /// Статусы событий
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult StatusList(Guid? id)
        {
            // A missing id is passed to storage as Guid.Empty; whatever list storage returns for
            // that value sets the initial check marks, for example when the page edits a filter
            // that has not been saved yet.
            var statusList = _storage.GetEventStatusList(id.HasValue ? id.Value : Guid.Empty).Select(s => s.StatusID).ToArray();

            // Every known status is returned, and flag marks whether it belongs to the chosen
            // filter; Contains scans the id array once per status. Colours are sent as raw
            // integers here, unlike the hex strings built in Statuses.
            var records = _storage.GetEventStatusList()
                .Select(st => new
                    {
                        flag = statusList.Contains(st.StatusID),
                        id = st.StatusID,
                        enabled = st.IsEnabled,
                        name = st.GetLocalizedName(),
                        desc = st.Description,
                        backColor = st.BackColor,
                        textColor = st.TextColor
                    })
                .ToArray();
            // AllowGet is required because MVC's Json result refuses to answer GET requests by
            // default.
            return Json(records, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult Update(Guid id, string name, string description, IEnumerable<Guid> statusList)
        {
            try
            {
                // Name, description and the submitted status set are handed over together; how an
                // absent statusList is stored is left to storage.
                _storage.UpdateEventStatusFilter(id, name, description, statusList);
            }
            catch (SqlException ex)
            {
                Log.Error(String.Format("UpdateEventStatusFilter failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }
            return Json(new { success = true });
        }

        [HttpPost]
        public ActionResult Delete(Guid id)
        {
            try
            {
                // The result is the same success/msg shape as Create and Update, so the grid
                // script can use one handler for all three.
                _storage.DeleteEventStatusFilter(id);
            }
            catch (SqlException ex)
            {
                Log.Error(String.Format("DeleteEventStatusFilter failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }

            return Json(new { success = true });
        }

        #endregion

        #region Statuses

        /// <summary>
        /// Настройка статусов
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Statuses()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "StatusSettings");

            var jsSerializer = new JavaScriptSerializer();
            // Colours are formatted as '#' plus at least six upper-case hex digits, for example a
            // BackColor of 16711680 becomes "#FF0000"; a value above 0xFFFFFF or a negative one
            // yields more than six digits.
            var data = jsSerializer.Serialize(_storage.GetEventStatusList()
                .Select(st => new
                    {
                        id = st.StatusID,
                        enabled = st.IsEnabled,
                        name = st.GetLocalizedName(),
                        desc = st.Description,
                        backColor = string.Format("#{0}", st.BackColor.ToString("X6")),
                        textColor = string.Format("#{0}", st.TextColor.ToString("X6"))
                    })
                .ToArray());

            var model = new PosEventStatusGrid { Data = data };

            return View(model);
        }

        [HttpPost]
        public ActionResult UpdateEventStatus(Guid statusID, bool isEnabled, string description, string backColor, string textColor)
        {
            try
            {
                // NumberStyles.HexNumber accepts bare hex digits only, so "FF0000" parses to
                // 16711680 while "#FF0000" throws FormatException; the client has to strip the '#'
                // that Statuses adds. Such a parse error is not an SqlException, so the catch
                // below does not turn it into JSON.
                var tc = Int32.Parse(textColor, NumberStyles.HexNumber);
                var bc = Int32.Parse(backColor, NumberStyles.HexNumber);
                // Storage takes the text colour before the back colour, the reverse of this
                // action's parameter order.
                _storage.UpdateEventStatus(statusID, description, tc, bc, isEnabled);
            }
            catch (SqlException ex)
            {
                Log.Error(String.Format("UpdateEventStatus failed: {0}", ex.Message));
                return Json(new {success = false, msg = ex.Message});
            }

            return Json(new { success = true, msg = "" });
        }

        [HttpPost]
        public ActionResult CreateEventStatus(bool isEnabled, string name, string description, string backColor, string textColor)
        {
            Guid? createdID;
            try
            {
                var tc = Int32.Parse(textColor, NumberStyles.HexNumber);
                var bc = Int32.Parse(backColor, NumberStyles.HexNumber);
                // Same hex parsing rules as UpdateEventStatus; the new status id comes back from
                // storage and is returned as a string, or as "" when storage returns null.
                createdID = _storage.CreateEventStatus(name, description, tc, bc, isEnabled);
            }
            catch (SqlException ex)
            {
                Log.Error(String.Format("UpdateEventStatus failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }

            return Json(new { success = true, id = createdID.ToString() });
        }

        #endregion

        #region Operators
        [HttpGet]
        public ActionResult Operators()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "OperatorsImport");
            // Checked in addition to the class-level role attribute; a user without the role is
            // redirected to the logon page and not given a JSON error.
            if (!Roles.IsUserInRole(PosStorage.Role.Administrator.ToString()))
            {
                return RedirectToAction("LogOn", "Account", new { });
            }
            // Membership user names and stored operator logins are loaded into lists so that Union
            // and the Contains checks below run in memory.
            var users = Membership.GetAllUsers().Cast<MembershipUser>().Select(u => u.UserName).ToList();
            var operators = _storage.GetPosOperators().Select(o => o.Login).ToList();
            var intl_operators = users.Union(operators);
            // Union yields each login once. For example, users {a, b} and operators {b, c} give a
            // (Active only), b (Active and Imported) and c (Imported only). The query is lazy and
            // is enumerated again by the Serialize call below.
            var result = intl_operators.Select(u => new { Login = u, Active = users.Contains(u), Imported = operators.Contains(u) });
            // The import button is shown only when some membership user is not yet a stored
            // operator; in the example above, a triggers it.
            ViewData["ShowImport"] = result.Any(i => i.Active && !i.Imported);
            var jsSerializer = new JavaScriptSerializer();
            return View("Operators", (object)jsSerializer.Serialize(result));
        }

        [HttpPost]
        public ActionResult ImportOperators()
        {
            try
            {
                // Every membership user is sent, including those already imported, and the user
                // name serves as both login and display name; how duplicates are handled is up to
                // AddPosOperators.
                var users = Membership.GetAllUsers().Cast<MembershipUser>().Select(u => new { Login = u.UserName, Name = u.UserName }).ToList();
                foreach (var user in users)
                {
                    // Operators added before a failing call stay added; the catch only reports the
                    // SqlException of the first failing user.
                    _storage.AddPosOperators(user.Login, user.Name);
                }
                return Json(new { success = true });
            }
            catch (SqlException ex)
            {
                Log.Error(String.Format("AddPosOperators failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }

        }
        #endregion

        [HttpPost]
        public ActionResult CreateFunctionFilter(string name, string description, IEnumerable<int> functionList)
        {
            Guid? createdid;
            try
            {
                // Function filters mirror the status filters but hold integer function numbers
                // instead of status Guids.
                createdid = _storage.CreateFunctionFilter(name, description, functionList);
            }
            catch (SqlException ex)
            {
                Log.Error(string.Format("CreateFunctionFilter failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }

            return Json(new { success = true, id = createdid.ToString() });
        }

        [HttpGet]
        public ActionResult FunctionFilter()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "FunctionFilterSettings");

            var jsSerializer = new JavaScriptSerializer();
            // The filter list is serialized as storage returns it, without projection, and wrapped
            // in the same grid model type that the status filter page uses.
            var data = jsSerializer.Serialize(_storage.GetFunctionFilterList()
                .ToArray());

            return View(new EventStatusFilterGrid { Data = data });
        }

        [HttpGet]
        public ActionResult FunctionList(Guid? id)
        {
            // Despite its name, statusList holds function numbers; a missing id maps to Guid.Empty
            // exactly as in StatusList.
            var statusList = _storage.GetFunctionList(id.HasValue ? id.Value : Guid.Empty).Select(s => s.FunctionNumber).ToArray();

            var records = _storage.GetFunctions()
                .Select(f => new
                {
                    flag = statusList.Contains(f.FunctionNumber),
                    id = f.FunctionNumber,
                    name = f.FunctionName
                })
                .ToArray();
            return Json(records, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult UpdateFunctionFilter(Guid id, string name, string description, IEnumerable<int> functionList)
        {
            try
            {
                // Replaces name, description and function set of the filter with the given id in a
                // single storage call.
                _storage.UpdateFunctionFilter(id, name, description, functionList);
            }
            catch (SqlException ex)
            {
                Log.Error(String.Format("UpdateFunctionFilter failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }
            return Json(new { success = true });
        }

        [HttpPost]
        public ActionResult DeleteFunctionFilter(Guid id)
        {
            try
            {
                // Failure reporting matches Delete for status filters: log the SQL message and
                // return success false with it.
                _storage.DeleteFunctionFilter(id);
            }
            catch (SqlException ex)
            {
                Log.Error(String.Format("DeleteFunctionFilter failed: {0}", ex.Message));
                return Json(new { success = false, msg = ex.Message });
            }

            return Json(new { success = true });
        }

        [HttpGet]
        public ActionResult ManageCashiers()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "ManageCashiers");
            if (!Roles.IsUserInRole(PosStorage.Role.Administrator.ToString())) {
                return RedirectToAction("LogOn", "Account", new { });
            }
            // Dates are rendered as yyyy-MM-dd and a missing date as an empty string, the same
            // format UpdateCashier parses and returns.
            var cashiers = _storage.GetCashiers().Select(a =>
                new
                {
                    Id = a.Id,
                    Name = a.Name,
                    Hired = a.Hired.HasValue ? a.Hired.Value.ToString("yyyy-MM-dd") : "",
                    Fired = a.Fired.HasValue ? a.Fired.Value.ToString("yyyy-MM-dd") : ""
                }).ToList();

            var jsSerializer = new JavaScriptSerializer();
            return View("ManageCashiers", (object)jsSerializer.Serialize(cashiers));
        }

        [HttpPost]
        public JsonResult UpdateCashier(string Id, string Hired, string Fired)
        {
            // The cashier is looked up among all cashiers by exact Id; SingleOrDefault throws if
            // two share an Id, and no match returns false to the client.
            var cashier = _storage.GetCashiers().Where(a => a.Id == Id).SingleOrDefault();
            if (cashier == null)
                return Json(false);

            DateTime hired, fired;
            // TryParseExact accepts only the exact yyyy-MM-dd pattern with invariant culture; an
            // empty or null string fails parsing but is allowed below and means "no date".
            var t = DateTime.TryParseExact(Fired, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out fired);
            var t2 = DateTime.TryParseExact(Hired, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out hired);

            // A non-empty value that fails parsing, such as "abc", rejects the whole update, so
            // neither date is changed.
            if ((!t && !string.IsNullOrEmpty(Fired)) || (!t2 && !string.IsNullOrEmpty(Hired)))
                return Json(false);

            // Both dates are always sent, so leaving one field empty clears that stored date
            // rather than keeping it.
            _storage.UpdateCashier(cashier.Id, t2 ? new DateTime?(hired) : null, t ? new DateTime?(fired) : null);

            // The cashier is read back after the update so the response shows what storage
            // actually kept.
            cashier = _storage.GetCashiers().Where(a => a.Id == Id).SingleOrDefault();

            return Json(new
            {
                Id = cashier.Id,
                Name = cashier.Name,
                Hired = cashier.Hired.HasValue ? cashier.Hired.Value.ToString("yyyy-MM-dd") : "",
                Fired = cashier.Fired.HasValue ? cashier.Fired.Value.ToString("yyyy-MM-dd") : ""
            }, JsonRequestBehavior.DenyGet);
        }

        [HttpGet]
        public ActionResult Layout()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "Layout");
            // The GET view receives only the current layout number read by the configuration
            // manager.
            var model = new PosConfigurationManager();
            return View(model.LayoutNumber);
        }

        [HttpPost]
        public ActionResult Layout(int number)
        {
            // The POST overload builds a fresh manager with just the submitted number and saves
            // it.
            new PosConfigurationManager() { LayoutNumber = number }.Save();
            return Json(new { success = true });
        }
        #region ScenarioParams

        [HttpGet]
        public ActionResult ScenarioParams()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "ScenarioParams");
            if (!Roles.IsUserInRole(PosStorage.Role.Administrator.ToString()))
            {
                return RedirectToAction("LogOn", "Account", new { });
            }

            var scenarioList = _storage.GetScenarioParams();
            var pScenarioList = _storage.GetPosEventProcessingScenarioList(false);
            var _pScenarioList = _storage.GetPosEventProcessingScenarioList(true);
            // Scenario parameters grouped by scenario name become the view model: each key maps to
            // the list of that scenario's parameters.
            var dict = scenarioList.GroupBy(a => a.ScenarioName).ToDictionary(group => group.Key, group => group.ToList());

            // Every scenario from the call with true is listed and marked Selected when its Id
            // also appears in the list from the call with false; SingleOrDefault throws if that
            // list holds the same Id twice.
            ViewData["ScenarioList"] = 
                _pScenarioList.Select(_ => new SelectListItem { Value = _.Id.ToString(), Text = _.Name, Selected = pScenarioList.SingleOrDefault(__ => __.Id == _.Id) != null}).ToList();

            // Each terminal carries both its own Id and its store Id, the pair the page sends back
            // to RegenerateDataForPosTerminal.
            ViewData["PosTerminalList"] =
                _storage.GetPosTerminals(null).Select(a => new SelectListItem2 { Value1 = a.Id.ToString(), Value2 = a.Store.Id, Text = a.Name}).ToList();


            var historyAnalyzeData = _storage.GetHistoryAnalyzeData();
            // Rows are grouped per terminal name so that each terminal becomes one row of the
            // analysis table.
            var posGroupBy = historyAnalyzeData.GroupBy(g => g.PosName);
            var data = new List<Dictionary<string, object>>();
            foreach (var terminalHistory in posGroupBy)
            {
                var countList = new Dictionary<string, object>();
                countList.Add("PosName", terminalHistory.Key);
                // Total sums CountEvents across the terminal's rows; for rows (P1, S1, 3) and (P1,
                // S2, 4) the row becomes {PosName: P1, Total: 7, S1: 3, S2: 4}.
                countList.Add("Total", terminalHistory.Sum(s => s.CountEvents));
                foreach (var value in terminalHistory)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so each scenario
                    // name may appear at most once per terminal and must not be "PosName" or
                    // "Total".
                    countList.Add(value.ScenarioName, value.CountEvents);
                }
                data.Add(countList);
            }

            ViewData["HistoryAnalyze"] = JsonConvert.SerializeObject(data);

            // DistinctBy keeps the first row for each scenario name, so CountEvents here is that
            // row's count, not a sum: S1 rows with 3 and then 5 give 3.
            ViewData["ScenarioInfo"] = JsonConvert.SerializeObject(historyAnalyzeData.DistinctBy(d => d.ScenarioName).Select(s => new ScenarioData { ScenarioName = s.ScenarioName, CountEvents = s.CountEvents }).ToList());

            // The raw app setting string is passed to the view, and it is null when the key is
            // absent from configuration.
            ViewData["AnalyzeEnabled"] = ConfigurationManager.AppSettings["PotentialViolationsEnabled"];

            return View("ScenarioParams", dict);
        }

        [HttpPost]
        public JsonResult SetScenarioParam(Guid id, string value)
        {
            try
            {
                _storage.SetScenarioParam(id, value);
                return Json(new { success = true, message = "ok" });
            }
            catch (Exception ex)
            {
                // Failures return the full exception text, stack trace included, in details for
                // the page to show.
                return Json(new { success = false, message = "fail", details = ex.ToString() });
            }
        }

        [HttpPost]
        public JsonResult SetScenarioEnabled(Guid id, bool value)
        {
            try
            {
                // Turns one processing scenario on or off by id; errors follow the same
                // success/message/details shape as SetScenarioParam.
                _storage.SetPosEventProcessingScenarioEnabled(id, value);
                return Json(new { success = true, message = "ok" });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "fail", details = ex.ToString() });
            }
        }

        [HttpPost]
        public JsonResult RegenerateDataForScenario(Guid id)
        {
            try
            {
                // Regeneration for a single scenario runs inside the request, so the response
                // arrives only after storage finishes.
                _storage.RegenerateDataForScenario(id);
                return Json(new { success = true, message = "ok" });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "fail", details = ex.ToString() });
            }
        }

        public JsonResult RegenerateDataForPosTerminal (string posNum, string storeNum)
        {
            // beginDate is taken once and serves both as the end of the regeneration window and as
            // the time reported on failure.
            var beginDate = DateTime.Now;
            try
            {
                lock (locker)
                {
                    // The running flag is raised under the shared lock before the long
                    // regeneration starts, and is lowered again on both the success and the
                    // failure path.
                    PVAnalizerConfig.IsRunanalyze = true;
                }
                var posTerminals = _storage.GetPosTerminals(null);
                var currentPosTeminal = posTerminals.FirstOrDefault(f => f.Id == posNum);
                var terminalName = currentPosTeminal == null ? posNum : currentPosTeminal.Name;
                // Regenerates one terminal of one store for the window from one month before now
                // up to beginDate.
                _storage.RegenerateDataForPosTerminal(posNum, storeNum, DateTime.Now.AddMonths(-1), beginDate);
                _storage.GetHistoryAnalyzeData(posNum, storeNum);
                lock (locker)
                {
                    PVAnalizerConfig.IsRunanalyze = false;
                }
                return Json(new { success = true, message = "ok" });
            }
            catch (Exception ex)
            {
                // The flag is cleared on failure too, so a failed run does not leave the analyzer
                // marked as running.
                lock (locker)
                {
                    PVAnalizerConfig.IsRunanalyze = false;
                }

                // Combines the outer and inner exception messages for the log; only the outer
                // message and the start time go back to the client.
                var message = ex.Message + "\n" + (ex.InnerException != null ? ex.InnerException.Message : "");
                Log.Error("{0} \n {1} \n", message, ex.StackTrace);
                return Json(new 
                { 
                    success = false,
                    message = "fail", 
                    details = ex.Message,
                    dateTime = beginDate.ToString(DateTimeFormat.DateAndTime)
                });
            }
        }

        [HttpPost]
        public JsonResult GetHistoryAnalize()
        {
            _storage.GetHistoryAnalyzeData();
            var jsonResult = Json(_storage.GetHistoryAnalyzeData(), JsonRequestBehavior.AllowGet);
            // Lifts the serializer length limit to int.MaxValue so a large history does not fail
            // serialization.
            jsonResult.MaxJsonLength = int.MaxValue;
            return jsonResult;
        }

        [HttpPost]
        public JsonResult GetCurrentAnalyzeTerminal()
        {
            // Three outcomes: while TerminalsLeft is not empty, the progress template is filled
            // with the current terminal and the terminals left; otherwise a non-empty current
            // terminal fills the next-analysis-date template; otherwise CurrentTerminalAnalizer is
            // returned as it stands. A null TerminalsLeft also differs from "" and so takes the
            // first branch.
            if (PVAnalizerConfig.TerminalsLeft != "")
                return Json(
                    new
                    {
                        message = string.Format(
                            SharpShooterMultiLanguage.GetInstance().GetString("Pos", "CurrentAnalyzeTerminal"),
                            PVAnalizerConfig.CurrentTerminalAnalizer,
                            PVAnalizerConfig.TerminalsLeft)
                    });
            else if (PVAnalizerConfig.CurrentTerminalAnalizer != "")
                return Json(
                    new
                    {
                        message = string.Format(
                            SharpShooterMultiLanguage.GetInstance().GetString("Pos", "MessageNextDateAnalyze"),
                            PVAnalizerConfig.CurrentTerminalAnalizer)
                    });
            return Json(new
            {
                message = PVAnalizerConfig.CurrentTerminalAnalizer
            });
        }


        public JsonResult ClearAllScenarioEvents()
        {
            try
            {
                // Clears scenario events through storage; unlike the neighbouring actions, a
                // failure is also logged with its inner exception message and stack trace.
                _storage.ClearAllScenarioEvents();

                return Json(new { success = true, message = "ok" });
            }
            catch (Exception ex)
            {
                Log.Error("{0} \n {1} \n {2}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : "", ex.StackTrace);
                return Json(new { success = false, message = "fail", details = ex.ToString() });
            }
        }

        [HttpPost]
        public JsonResult RegenerateDataForAllScenarios()
        {
            try
            {
                // Regenerates every scenario in one storage call and waits for it to finish before
                // answering.
                _storage.RegenerateDataForAllScenarios();

                return Json(new { success = true, message = "ok" });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "fail", details = ex.ToString() });
            }
        }

        [HttpGet]
        public JsonResult GetStats()
        {
            try
            {
                // Both outcomes use AllowGet because this is a GET endpoint returning JSON.
                var stats = _storage.GetAnalyzeStats();

                return Json(new { success = true, message = "ok", result = stats }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "fail", details = ex.ToString() }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        public JsonResult GetFunctionReplacementTable()
        {
            try
            {
                var functionsReplace = _storage.GetFunctionsReplace();
                var functions = _storage.GetFunctions();
                // Each replacement row is paired with the name of its replacement function; no
                // match gives a null name, and duplicate function numbers make SingleOrDefault
                // throw, which the catch reports as fail.
                var result = functionsReplace.Select(_ => new
                {
                    FunctionName = _.FunctionName,
                    OriginalFunction = _.OriginalFunctionNumber,
                    ReplacementFunction = _.ReplacementFunctionNumber,
                    ReplacementFunctionName = functions.Where(x => x.FunctionNumber == _.ReplacementFunctionNumber).Select(x => x.FunctionName).SingleOrDefault()
                }).ToArray();

                return Json(new { success = true, message = "ok", result }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "fail", details = ex.ToString() }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        public JsonResult GetFunctions()
        {
            try
            {
                var functions = _storage.GetFunctions().ToArray();

                return Json(new { success = true, message = "ok", result = functions }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "fail", details = ex.ToString() }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        public JsonResult SetFunctionsReplace(int originalFunctionNumber, int replacementFunctionNumber)
        {
            try
            {
                // Two calls in order: the replacement is stored first, then the analyze events are
                // renumbered; if the second call throws, the first change stays.
                _storage.SetFunctionsReplace(originalFunctionNumber, replacementFunctionNumber);
                _storage.SetFunctionNumberForAnalyzeEvent(originalFunctionNumber, replacementFunctionNumber);

                return Json(new { success = true, message = "ok" });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, message = "fail", details = ex.ToString() });
            }
        }

        #endregion ScenarioParams

        [HttpGet]
        public ActionResult Items()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "Items");
            if (!Roles.IsUserInRole(PosStorage.Role.Administrator.ToString()))
            {
                return RedirectToAction("LogOn", "Account", new { });
            }
            var posItems = _storage.GetPosItems();
            var index = 0;

            // index++ runs each time the lazy Select yields, which happens during Serialize below;
            // three items are numbered 0, 1 and 2, and a second enumeration would continue
            // counting from 3.
            var items = posItems.Select(m => new {
                number = index++ ,
                item_code = m.item_code, 
                item_barcode = m.item_barcode, 
                item_name = m.item_name,
                item_price = m.item_price,
                selected = m.selected
            });

            var jsSerializer = new JavaScriptSerializer();
            // Raised to Int32.MaxValue because the item list can exceed the serializer's default
            // length limit.
            jsSerializer.MaxJsonLength = Int32.MaxValue;
            var itemsJSON = jsSerializer.Serialize(items);

            return View("Items", (object)itemsJSON);
        }

        [HttpGet]
        public JsonResult GetPosItems()
        {
            var posItems =_storage.GetPosItems();
            // Storage objects are returned unprojected and under the default JSON length limit,
            // unlike the Items page.
            return Json(new
                {
                    items = posItems
                }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult SelectPosItem(string item_code, string item_name)
        {
            try
            {
                // Here success is the string "ok" or "fail" rather than a boolean, and the
                // exception is neither logged nor returned.
                _storage.SelectPosItem(item_code, item_name);
                return Json(new
                {
                    success = "ok"
                });
            }
            catch (Exception)
            {
                return Json(new
                {
                    success = "fail"
                });
            }
            
        }

        [HttpPost]
        public JsonResult DeselectPosItem(string item_code, string item_name)
        {
            try
            {
                // Mirror of SelectPosItem with the same string-valued success field and silent
                // failure.
                _storage.DeselectPosItem(item_code, item_name);
                return Json(new
                {
                    success = "ok"
                });
            }
            catch (Exception)
            {
                return Json(new
                {
                    success = "fail"
                });
            }
        }

        [HttpGet]
        public ActionResult DetailColumns(string type)
        {
            // This page additionally requires the PosOperator role on top of the class-level
            // Administrator rule, and redirects to the profile page otherwise.
            if (!Roles.IsUserInRole(PosStorage.Role.PosOperator.ToString()))
            {
                return RedirectToAction("Profile", "Account", new { });
            }
            var types = _storage.GetPosEventTypes();
            // Without any event types there is nothing to configure, so the user goes back to the
            // profile page.
            if (!types.Any())
            {
                return RedirectToAction("Profile", "Account", new { });
            }
            Guid typeGuid;
            DRAREREX.Intellect.Pos.Contracts.IPosEventType ptype;
            // A type that is missing, not a Guid or unknown is answered by a redirect to the first
            // type's GUID, so the page is always rendered for a concrete event type, and ptype is
            // always set past this point.
            if (Guid.TryParse(type, out typeGuid) && (ptype = types.FirstOrDefault(t => t.Type.GUID == typeGuid)) != null)
            {
                types = new[] { ptype };
            }
            else
            {
                return RedirectToAction("DetailColumns", new { type = types.First().Type.GUID.ToString() });
            }
            // Column settings are stored per user name and event type; when none are saved the
            // type's default property list is used.
            var properties = _storage.GetPosEventTypeProperties(HttpContext.User.Identity.Name, ptype.Type.GUID);
            if (properties == null || !properties.Any())
            {
                properties = PosEventTypeProperty.Helper.GetEventTypeProperties(ptype.Type);
            }
            // Ignored columns are dropped and the rest ordered by their stored Order, which sets
            // the grid column sequence.
            var eventProps = properties.Where(p => !PosEventsGrid.Helper.IsIgnoredColumn(p.PropertyName)).OrderBy(o => o.Order).ToList();
            var jsSerializer = new JavaScriptSerializer();
            // Every column gets a fixed width of 120 and keeps its property name as key; Data
            // carries the type string so the view can post it back to SaveDetailColumns.
            var result = new PosEventsGrid
            {
                ColumnModel = jsSerializer.Serialize(eventProps.Select(c => new
                {
                    Key = c.PropertyName,
                    Name = c.PropertyName,
                    IsHidden = c.IsHidden,
                    Width = 120
                }).ToArray()),
                ColumnNames = jsSerializer.Serialize(eventProps.Select(c => PosEventsGrid.Helper.TranslateColName(c.PropertyName))),
                Data = type
            };

            return View("DetailColumns", result);
        }

        [HttpPost]
        public JsonResult SaveDetailColumns(string type, string[] visibleColumns, string[] hiddenColumns)
        {
            var isSuccess = true;
            var message = string.Empty;
            try
            {
                Guid typeGuid;
                if(Guid.TryParse(type, out typeGuid))
                {
                    // Null arrays become empty ones so storage always receives both the visible
                    // and the hidden column lists.
                    _storage.SavePosEventTypeProperties(HttpContext.User.Identity.Name, typeGuid, visibleColumns ?? new string[] {}, hiddenColumns ?? new string[] {});
                }
                else
                {
                    isSuccess = false;
                    // A type string that is not a Guid is reported with a localized message, and
                    // storage is not called.
                    message = Resources.EventTypeGuidError;
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("SaveDetailColumns failed: {0}", ex));
                isSuccess = false;
                message = ex.Message;
            }

            return Json(new { success = isSuccess, msg = message });
        }

        #region ManageReports
        [HttpGet]
        public ActionResult ManageReports()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Pos", "ManageReports");

            var jsSerializer = new JavaScriptSerializer();
            // Lists every membership user, with the membership comment shown as the summary.
            var data = jsSerializer.Serialize(Membership.GetAllUsers().Cast<MembershipUser>()
                .Select(membership => new
                {
                    id = membership.UserName,
                    name = membership.UserName,
                    summary = membership.Comment
                })
                .ToArray());

            return View(new ManageUsersGrid { Data = data });
        }

        [HttpGet]
        public ActionResult GetReportsForUser(string username)
        {
            // Every known report is returned with Allowed set when the user's rights contain its
            // key, sorted by display name for the dialog.
            var rights = _storage.GetUserReports(username).ToList();
            var allReports = ReportsList.PosReportList;
            var result =
                allReports.Select(
                    rep => new {Id = rep.Key, DisplayName = rep.Value, Allowed = rights.Contains(rep.Key)})
                    .OrderBy(r => r.DisplayName);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult SaveReportsForUser(string username, string[] reports)
        {
            // A missing array is treated as an empty selection, so storage always receives the
            // full list of reports to keep.
            return Json(_storage.SaveReportsForUser(username, reports ?? new string[] {}));
        }
        #endregion ManageReports
    }
}
