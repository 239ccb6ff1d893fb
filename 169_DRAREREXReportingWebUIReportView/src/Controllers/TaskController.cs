/*
 * Serves the task pages and their AJAX calls, which list, create, edit, run, delete and toggle
 * report tasks for the signed-in user. Reads go through _reportProvider with the current user name
 * and isAdmin(), so a request sees whatever tasks, rules and schedule items that repository
 * returns for this user and role. Execute, EditPost, Delete, ToggleActive and
 * ValidateFoldersAndEmails look the id up in that set before they act. The Create and Edit GET
 * actions build an EditableTask for the shared "Item" partial view. The other actions answer with
 * small JSON objects carrying flags such as success, c or result.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Web.Mvc;
    using System.Web.Security;
    using DRAREREX.DbUtility;
    using DRAREREX.DbUtility.Entities;
    using DRAREREX.Intellect.DataTypes;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.Plugin.Licensing;
    using DRAREREX.Reporting.Plugin.Security;
    using DRAREREX.Reporting.Utility;
    using DRAREREX.Reporting.WebUI.ReportViewer.Models;
    using DRAREREX.Reporting.WebUI.ReportViewer.Scheduling;
    using DRAREREX.Reporting.WebUI.ReportViewer.Security;
    using DRAREREX.Reporting.WebUI.ReportViewer.ViewModels;
    using DRAREREX.Reporting.WebUI.ReportViewerResources;
    using Clock = DRAREREX.Intellect.DataTypes.Clock;

    #endregion

    /// <summary>
    /// Controller for task page
    /// 
    /// </summary>
    [AjaxAuthorize]
    [License(IntellectName = "WEB_REPORT")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class TaskController : Controller
    {
        private readonly IEmailSender _emailSender;
        /// <summary>
        /// Turns a task id into a runnable ITask. Only Execute uses it, and only after the id has
        /// passed the user check.
        /// </summary>
        private readonly ITaskProvider _taskProvider;
        /// <summary>
        /// Stores tasks, rules and schedule items. Each read here passes userName and isAdmin() so
        /// the results are limited to what this caller may see.
        /// </summary>
        private readonly IReportRepository _reportProvider;

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the TaskController class.
        /// </summary>
        /// <param name="emailSender">
        /// The email sender. 
        /// </param>
        /// <param name="taskProvider">
        /// The task provider. 
        /// </param>
        /// <param name="reportProvider">
        /// The report provider. 
        /// </param>
        public TaskController(IEmailSender emailSender, ITaskProvider taskProvider, IReportRepository reportProvider)
        {
            // The value Guard.ArgumentNotNull returns is what gets stored, so each dependency is
            // checked and assigned in one statement.
            _emailSender = Guard.ArgumentNotNull(emailSender, "emailSender");
            _taskProvider = Guard.ArgumentNotNull(taskProvider, "taskProvider");
            _reportProvider = Guard.ArgumentNotNull(reportProvider, "reportProvider");
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets userName.
        /// </summary>
        private string userName
        {
            // The authenticated identity name. It is paired with isAdmin() in every repository
            // query in this controller.
            get { return HttpContext.User.Identity.Name; }
        }

        /// <summary>
        /// The is admin.
        /// </summary>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        public bool isAdmin()
        {
            // Asks the configured Roles provider whether the current user holds the Administrator
            // built-in role, compared by its ToString name. It is evaluated anew on each call, so
            // one request may run it several times.
            return Roles.IsUserInRole(BuiltinRoles.Administrator.ToString());
        }

        #endregion

        /// <summary>
        /// The tasks.
        /// </summary>
        /// <returns>
        /// The System.Web.Mvc.ActionResult.
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Tasks()
        {
            // По умолчанию выводим все расписания
            IEnumerable<Task> entries = _reportProvider.GetTasks(userName, isAdmin());
            // ToList makes the view work on a fixed list rather than re-running the query on each
            // pass.
            ViewData.Model = new TaskList { Tasks = entries.ToList() };
            return View();
        }

        /// <summary>
        /// The can create.
        /// </summary>
        /// <returns>
        /// The System.Web.Mvc.JsonResult.
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        public JsonResult CanCreate()
        {
            // Rules are checked before schedules, so a user with neither gets only the no-rules
            // message. The reply has c false and m holding the reason.
            if (!_reportProvider.GetRules(userName, isAdmin()).Any())
            {
                return Json(new { c = false, m = Resources.CannotCreateTaskNoRules }, JsonRequestBehavior.AllowGet);
            }
            if (!_reportProvider.GetScheduleItems(userName, isAdmin()).Any())
            {
                return Json(new { c = false, m = Resources.CannotCreateTaskNoSchedules }, JsonRequestBehavior.AllowGet);
            }
            // This is reached only when both lists are non-empty. The reply then has no m.
            return Json(new { c = true }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Sets the defaults for a new task: inactive, schedule -1 (none chosen), no rules and no
        /// folders. The email list is pre-filled from the current profile's Email when that is not
        /// blank, and is empty otherwise.
        /// </summary>
        private EditableTask prepareTaskForCreate()
        {
            return new EditableTask
                {
                    Schedules = getScheduleList(),
                    Rules = getRuleList(),
                    SelectedActive = false,
                    Create = true,
                    SelectedSchedule = -1,
                    SelectedRules = new List<int>(),
                    Folders = string.Empty,
                    EmailAddresses =
                        string.IsNullOrWhiteSpace(ReportSystemProfile.Current.Email)
                            ? string.Empty
                            : ReportSystemProfile.Current.Email
                };
        }

        /// <summary>
        /// Returns null when the id is not among this user's tasks, and Edit turns that into a
        /// redirect. SingleOrDefault would throw if two tasks shared the id.
        /// </summary>
        private EditableTask prepareTaskForEdit(int id)
        {
            Task task = _reportProvider.GetTasks(userName, isAdmin()).SingleOrDefault(i => i.TaskId == id);
            if (task == null)
            {
                Log.Error("Can't find item in collection. It may be deleted or the id parameter is hacked.");
                return null;
            }
            // Copies the stored task into the form model. The selected rule ids come from a
            // separate repository call keyed by TaskId.
            return new EditableTask
                {
                    Schedules = getScheduleList(),
                    Rules = getRuleList(),
                    SelectedActive = task.Active,
                    Create = false,
                    SelectedSchedule = task.ScheduleItemId,
                    SelectedRules = _reportProvider.GetTaskRulesIds(task.TaskId),
                    Folders = task.Folders,
                    EmailAddresses = task.EmailAddresses
                };
        }

        /// <summary>
        /// The create.
        /// </summary>
        /// <returns>
        /// The System.Web.Mvc.ActionResult.
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Create()
        {
            ViewData.Model = prepareTaskForCreate();
            // Create and Edit both render the "Item" partial view, and the Create flag in the
            // model tells the view which case it is showing.
            return PartialView("Item");
        }

        private Dictionary<int, string> getScheduleList()
        {
            // Each schedule item is labelled with the string form of the object that
            // ScheduleItem.Helper.Create builds from it.
            var entries = _reportProvider.GetScheduleItems(userName, isAdmin()).Select(s => new { Id = s.ScheduleItemId, Value = ScheduleItem.Helper.Create(s).ToString() });
            // ToDictionary throws on a repeated ScheduleItemId, so ids in the repository result
            // must be unique.
            return entries.ToDictionary(s => s.Id, s => s.Value);
        }

        private Dictionary<int, string> getRuleList()
        {
            var entries = _reportProvider.GetRules(userName, isAdmin()).Select(r => new { Id = r.RuleId, Value = r.Name });
            // The same holds for rules: a repeated RuleId makes ToDictionary throw. Each rule is
            // labelled by its Name.
            return entries.ToDictionary(r => r.Id, r => r.Value);
        }

        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="task">
        /// The task. 
        /// </param>
        /// <returns>
        /// The System.Web.Mvc.ActionResult. 
        /// </returns>
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(Task task)
        {
            try
            {
                // Any exception from AddTask is logged at debug level and the client receives only
                // success false, with no message.
                _reportProvider.AddTask(task);
                Log.Debug(string.Format("Created task {0}", task.TaskId));
                return Json(new { success = true });
            }
            catch (Exception exception)
            {
                Log.Debug(exception, "Create task failed");
                return Json(new { success = false });
            }
        }

        /// <summary>
        /// The execute.
        /// </summary>
        /// <param name="id">
        /// The id. 
        /// </param>
        /// <returns>
        /// The System.Web.Mvc.ActionResult.
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch any error here.")]
        public ActionResult Execute(int id)
        {
            // The id must appear in this user's task list before _taskProvider is asked for it;
            // otherwise task stays null. A null from GetTask gives the same not-found reply.
            ITask task = _reportProvider.GetTasks(userName, isAdmin()).Any(t => t.TaskId == id) ? _taskProvider.GetTask(id) : null;
            if (task == null)
            {
                Log.Error("Requested task not found. taskId = {0}", id);
                return Json(new { success = false, taskId = id, error = "Task not found" }, JsonRequestBehavior.AllowGet);
            }

            try
            {
                // Only exceptions thrown by Start are caught here. The lookup above sits outside
                // this try.
                task.Start();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "The task {0} threw exception.", id);
                return Json(new { success = false, taskId = id, error = "The task threw exception." }, JsonRequestBehavior.AllowGet);
            }

            // The success reply carries the id under the key id, while both failure replies use
            // the key taskId.
            return Json(new { success = true, id = id }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// The edit.
        /// </summary>
        /// <param name="id">
        /// The id. 
        /// </param>
        /// <returns>
        /// The System.Web.Mvc.ActionResult. 
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Edit(int id)
        {
            ViewData.Model = prepareTaskForEdit(id);
            // A null model means the id was not found for this user. The action then returns a
            // redirect to the task list instead of the partial view.
            if (ViewData.Model == null)
            {
                return RedirectToAction("Tasks");
            }

            return PartialView("Item");
        }


        /// <summary>
        /// The edit post.
        /// </summary>
        /// <param name="id">
        /// The id. 
        /// </param>
        /// <param name="newTask">
        /// The new task. 
        /// </param>
        /// <returns>
        /// The System.Web.Mvc.ActionResult. 
        /// </returns>
        [AcceptVerbs(HttpVerbs.Post)]
        [ActionName("Edit")]
        public ActionResult EditPost(int id, Task newTask)
        {
            try
            {
                // The route id must belong to this user's tasks before UpdateTask is called with
                // the posted newTask. If it does not, the reply is success false and no exception
                // is raised.
                if (!_reportProvider.GetTasks(userName, isAdmin()).Any(t => t.TaskId == id))
                {
                    return Json(new { success = false, id = id });
                }
                _reportProvider.UpdateTask(newTask);
                return Json(new { success = true, id = id });
            }
            catch (Exception exception)
            {
                // Exceptions from the lookup or the update are logged at debug level and answered
                // the same way as an unknown id.
                Log.Debug(exception, string.Format("Edit failed for task {0}", id));
                return Json(new { success = false, id = id });
            }
        }

        /// <summary>
        /// Turns any DeleteTask exception into false, so Delete gives it the same failure reply as
        /// a missing id.
        /// </summary>
        private bool tryDelete(int id)
        {
            try
            {
                _reportProvider.DeleteTask(id);
                return true;
            }
            catch (Exception exc)
            {
                Log.Debug(exc, "Task.tryDelete exception");
                return false;
            }
        }

        /// <summary>
        /// The delete.
        /// </summary>
        /// <param name="id">
        /// The id. 
        /// </param>
        /// <returns>
        /// The System.Web.Mvc.JsonResult. 
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        public JsonResult Delete(int id)
        {
            // Because && short-circuits, tryDelete runs only when the id is in the user's task
            // list. An unknown id never reaches DeleteTask.
            if (_reportProvider.GetTasks(userName, isAdmin()).Any(t => t.TaskId == id) && tryDelete(id))
            {
                Log.Debug(string.Format("Deleted task {0}", id));
                return Json(new { success = true, id = id }, JsonRequestBehavior.AllowGet);
            }

            Log.Debug(string.Format("Delete task {0} failed", id));
            return Json(new { success = false, id = id }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// The toggle active.
        /// </summary>
        /// <param name="id">
        /// The id. 
        /// </param>
        /// <returns>
        /// The System.Web.Mvc.JsonResult. 
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch any error here.")]
        public JsonResult ToggleActive(int id)
        {
            try
            {
                // An id that is not in the user's list leaves task null. The next line then
                // throws, and the catch answers success false.
                Task task = _reportProvider.GetTasks(userName, isAdmin()).SingleOrDefault(i => i.TaskId == id);
                task.Active = !task.Active;
                // Activating clears LastRunTime and stamps LastActivationTime with Clock.Now,
                // while deactivating leaves both unchanged. For example, an inactive task that has
                // a last run time becomes active with LastRunTime null.
                if (task.Active)
                {
                    task.LastRunTime = null;
                    task.LastActivationTime = Clock.Now;
                }

                _reportProvider.UpdateTask(task);
                Log.Debug(string.Format("Toggled task {0} to {1}", task.TaskId, task.Active));
                // selected carries the new Active state back to the client.
                return Json(new { success = true, id = id, selected = task.Active }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                Log.Debug(string.Format("Toggle task {0} failed", id));
                return Json(new { success = false, id = id }, JsonRequestBehavior.AllowGet);
            }
        }

        public JsonResult ValidateFoldersAndEmails(int id)
        {
            Task task = _reportProvider.GetTasks(userName, isAdmin()).SingleOrDefault(i => i.TaskId == id);
            if (task != null)
            {
                // Folders take precedence. If any text other than separators remains, the reply is
                // ValidateFolders' result and the email addresses are not examined. A Folders
                // value made only of separators trims to empty and falls through to the email
                // check.
                if (!string.IsNullOrEmpty(task.Folders.Trim(ScheduleTask.SPLITTERS)))
                    return ValidateFolders(task.Folders);
                // When there are no folders and no email text, the reply has c false and the
                // message saying that one of the two is required.
                if (string.IsNullOrEmpty(task.EmailAddresses.Trim(ScheduleTask.SPLITTERS)))
                    return
                        Json(
                            new { c = false, m = Resources.EmailsOrFoldersRequired },
                            JsonRequestBehavior.AllowGet);
                // With emails but no folders, the reply is result true and the addresses
                // themselves are not checked.
                return Json(new {result = true}, JsonRequestBehavior.AllowGet);
            }
            // An unknown id gets result false, a different shape from the c and m reply above.
            Log.Debug(string.Format("Validate folders for task {0} failed", id));
            return Json(new {result = false}, JsonRequestBehavior.AllowGet);
        }

        public JsonResult ValidateFolders(string folders)
        {
            bool folderExist = true;
            var notExists = new List<string>();
            // Each piece between separators is checked with Directory.Exists against the web
            // server's file system. Blank pieces are skipped, so empty entries never fail the
            // check.
            foreach (string folder in folders.Split(ScheduleTask.SPLITTERS))
            {
                if (!string.IsNullOrEmpty(folder.Trim()) && !System.IO.Directory.Exists(folder))
                {
                    notExists.Add(folder);
                    folderExist = false;
                }
            }
            
            // For example, entries A and B with only B missing give result false. errorMessage is
            // then the not-exists text, a colon and newline, B, a newline and the continue prompt.
            // Several missing names are joined by a newline and a tab.
            return Json(new
                {
                    result = folderExist,
                    errorMessage = folderExist ? "" : string.Format("{0}:\n{1}\n{2}", Resources.FoldersDoesNotExists, string.Join("\n\t", notExists.ToArray()), Resources.DoYouWantToContinue)
                            }, JsonRequestBehavior.AllowGet);
        }
    }
}
