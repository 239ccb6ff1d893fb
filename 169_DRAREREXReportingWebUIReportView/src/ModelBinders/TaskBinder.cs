/*
 * Binds a posted task form to a Task entity. The task id comes from route data. The schedule id,
 * active checkbox, folders, emails and a comma-separated list of rule ids come from the form. Rule
 * ids are matched against the rules the repository returns for the current user name and
 * administrator flag, so ids outside that set are dropped without error. Unlike the rule and
 * schedule binders, UserName is filled in even for administrators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using System.Collections.Specialized;
using System.Web.Mvc;
using DRAREREX.DbUtility.Entities;
using DRAREREX.DbUtility;
using System.Web.Security;

namespace DRAREREX.Reporting.WebUI.ReportViewer.ModelBinders
{
    public class TaskBinder : IModelBinder
    {
        private IReportRepository _reportProvider;

        private const string FOLDERS = "folders";
        private const string EMAILS = "emails";

        public TaskBinder(IReportRepository reportProvider)
        {
            _reportProvider = Guard.ArgumentNotNull(reportProvider, "reportProvider");
        }

        private string userName
        {
            get
            {
                return HttpContext.Current.User.Identity.Name;
            }
        }
        public bool isAdmin() {
            return Roles.IsUserInRole("Administrator");
        }

        #region IModelBinder Members

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            int id;
            // An id that does not parse as an integer becomes 0.
            if (!int.TryParse(controllerContext.RouteData.Values["id"].ToString(), out id)) id = 0;
            return createTaskFrom(controllerContext.HttpContext.Request.Form, id);
        }

        #endregion

        private Task createTaskFrom(NameValueCollection collection, int id)
        {
            Task task = new Task() { TaskId = id };
            // int.Parse throws when ScheduleItemId is missing or not numeric.
            int scheduleItemId = int.Parse(collection["ScheduleItemId"]);
            // Only the value "on" counts as active; a missing Active field means inactive.
            bool isActive = collection.AllKeys.Contains("Active") ? collection["Active"] == "on" : false;
            // A missing Rule field gives an empty list, and empty segments are skipped: "3,,7"
            // yields 3 and 7. A non-numeric segment makes int.Parse throw.
            var ruleIdStrings = (collection["Rule"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            
            var ruleIds = ruleIdStrings.Select(s => int.Parse(s)).ToList();
            
            task.ScheduleItemId = scheduleItemId;
            task.Active = isActive;
            task.Folders = collection[FOLDERS];
            task.EmailAddresses = collection[EMAILS];

            // Activating clears LastRunTime and stamps LastActivationTime with Clock.Now. An
            // inactive task leaves both as the new Task sets them.
            if (task.Active)
            {
                task.LastRunTime = null;
                task.LastActivationTime = Clock.Now;
            }

            List<Rule> rules = _reportProvider.GetRules(userName, isAdmin()).Where(x => ruleIds.Contains(x.RuleId)).ToList();
            _reportProvider.GetRulesForTask(id).ToList();
            rules.ToList().ForEach(r => task.Rules.Add(r));

            task.UserName = userName;
            return task;
        }

    }
}
