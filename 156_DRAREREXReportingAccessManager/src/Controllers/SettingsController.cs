/*
 * Provides the access-manager settings pages: it lists membership users, reads and saves which
 * reports each user may open, and stores the page count used by the where-are-walking report.
 * Report rights go through the AccessManagerStorage instance, and configuration goes through an
 * AccessManagerConfigurationManager created on each call and written back with Save.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.AccessManager.Content;
using DRAREREX.Reporting.AccessManager.ViewModels;
using DRAREREX.Reporting.URV;
using System.Web.Script.Serialization;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.AccessManager.Controllers
{
    [HandleError]
    public class SettingsController : BaseSettingsController
    {
        private readonly IWorkTimeStorage _storage;

        public SettingsController(IWorkTimeStorage storage) : base(PluginType.AccessManager)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
        }

        [HttpGet]
        public ActionResult ManageUsers()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "ManageUsers");

            var js = new JavaScriptSerializer();
            // Every membership user becomes a grid row whose Value and DisplayName are both the
            // user name, and the list is serialized to a JSON string for the view.
            var data =
                Membership.GetAllUsers()
                    .Cast<MembershipUser>()
                    .Select(membership => new { Value = membership.UserName, DisplayName = membership.UserName, Comment = membership.Comment });

            return View(new ManageUsersGrid
            {
                Data = js.Serialize(data)
            });
        }

        [HttpGet]
        public ActionResult ManageReports()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("AccessManager", "ManageReports");

            var js = new JavaScriptSerializer();
            // Builds the same user list as ManageUsers.
            var data =
                Membership.GetAllUsers()
                    .Cast<MembershipUser>()
                    .Select(membership => new { Value = membership.UserName, DisplayName = membership.UserName, Comment = membership.Comment });

            return View(new ManageUsersGrid
            {
                Data = js.Serialize(data)
            });
        }

        [HttpGet]
        public ActionResult GetReportsForUser(string username)
        {
            var rights = AccessManagerStorage.GetInstance().GetAvailableReportsForUser(username);
            // Every report in the access-manager list is returned, marked Checked when its key
            // appears in the user's rights, and sorted by display name.
            var reports = ReportsList.AccessManagerReportList
                .Select(rep => new { Value = rep.Key, DisplayName = rep.Value, Checked = rights.Contains(rep.Key) })
                .OrderBy(r=>r.DisplayName);
            return Json(reports, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult SaveReportsForUser(string username, string[] reports)
        {
            // A post with no reports selected can bind null, so null is turned into an empty array
            // before saving.
            reports = reports ?? new string[0];
            AccessManagerStorage.GetInstance().SaveReportsForUser(username, reports);

            return Json(true);
        }

        public ActionResult ConfigurationSettings()
        {
            var model = new AccessManagerConfigurationManager();
            return View(model.WhereAreWalkingReportPageCount);
        }

        [HttpPost]
        public ActionResult WhereAreWalkingReportPageCount(int number)
        {
            var config = new AccessManagerConfigurationManager();
            // The value is stored exactly as given, with no range check.
            config.WhereAreWalkingReportPageCount = number;
            config.Save();

            return Json(new { state = true });
        }
    }
}
