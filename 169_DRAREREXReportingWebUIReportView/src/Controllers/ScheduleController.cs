/*
 * Serves the schedule pages through an injected IReportRepository. Index lists items, Create and
 * Edit return the "Item" partial view, and the POST and Delete actions answer with JSON carrying a
 * success flag. The update and delete actions first call canAccessSchedule, which lets
 * administrators through and otherwise requires the id to be among the user's own items.
 */
using System;
using System.Web.Mvc;
using System.Web.Security;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.Utility;
using DRAREREX.DbUtility;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Reporting.Plugin.Security;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers
{
    [AjaxAuthorize()]
    public class ScheduleController : Controller
    {
        private IReportRepository _reportProvider;

        public ScheduleController(IReportRepository provider)
        {
            _reportProvider = Guard.ArgumentNotNull(provider, "provider");
        }

        /// <summary>
        /// Name of the authenticated identity for the current request, used as the owner key when
        /// the repository lists schedule items.
        /// </summary>
        private String userName { get { return HttpContext.User.Identity.Name; } }

        public bool isAdmin()
        {
            return Roles.IsUserInRole("Administrator".ToString());
        }

        private bool canAccessSchedule(int id)
        {
            if (isAdmin()) return true;
            // A non-administrator gets access only when the id appears among the items returned
            // for their name with false as the second argument; a user whose list holds items 3
            // and 7 can change 7 but not 9.
            foreach (ScheduleItem item in _reportProvider.GetScheduleItems(userName, false))
            {
                if (item.ScheduleItemId == id) return true;
            }
            return false;
        }

        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Index()
        {
            // The second argument follows isAdmin(), so an administrator's list may differ from
            // the per-user list that canAccessSchedule checks.
            var list = _reportProvider.GetScheduleItems(userName, isAdmin());
            return View(list);
        }

        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Create()
        {
            // this returns the Item as a partial view
            return PartialView("Item");
        }

        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult Create(ScheduleItem schedule) 
        {
            try
            {
                // Any exception from adding is logged and reported to the client as success false,
                // not as an error page.
                _reportProvider.AddScheduleItem(schedule);
                Log.Debug(String.Format("Schedule Create {0}", schedule.ToString()));
                return Json(new { success = true });
            }
            catch (Exception e)
            {
                Log.Debug(e.ToString(), "Schedule Create schedule failed");
                return Json(new { success = false });
            }
        }

        // GET: /Schedule/Edit/5

        // this is called when editing an item
        public ActionResult Edit(int id)
        {
            var scheduleItem = _reportProvider.GetScheduleItem(id);
            if (scheduleItem == null)
            {
                Log.Debug("Schedule: Can't find item in collection. It may be deleted or the id parameter is hacked.");
                return PartialView("Item");
            }

            Log.Debug(String.Format("Schedule Edit begin {0}", scheduleItem.ToString()));
            return PartialView("Item", scheduleItem);
        }

        // POST: /Schedule/Edit/5

        [HttpPost,  ActionName("Edit")]
        public ActionResult EditPost(int id,  ScheduleItem schedule)
        {
            try
            {
                if (!canAccessSchedule(id))
                    return Json(new { success = false, scheduleId = id });
                // The route id overwrites whatever ScheduleItemId the form bound, so the update
                // targets the item that passed the access check.
                schedule.ScheduleItemId = id;
                _reportProvider.UpdateScheduleItem(schedule);
                Log.Debug(String.Format("Schedule Edit complete {0}", schedule.ToString()));
                return Json(new { success = true, scheduleId = id });
            }
            catch (Exception e)
            {
                Log.Debug(e, String.Format("Schedule Edit failed {0}", id));
                return Json(new { success = false, scheduleId = id });
            }
        }

        // GET: /Schedule/Delete/5 
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult Delete(int id)
        {
            if (!canAccessSchedule(id))
                return Json(new { success = false, scheduleId = id }, JsonRequestBehavior.AllowGet);
            // Read before deleting so the log line can still describe the item.
            var schedule = _reportProvider.GetScheduleItem(id);
            _reportProvider.DeleteScheduleItem(id);
            Log.Debug(String.Format("Schedule delete {0}", schedule));

            // AllowGet is needed because this is a GET action, and MVC refuses JSON results for
            // GET requests without it.
            return Json(new { success = true, scheduleId = id }, JsonRequestBehavior.AllowGet);
        }
    }
}
