using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.Security;
using DRAREREX.Intellect.IncidentManager;
using DRAREREX.Localization;
using DRAREREX.Reporting.IncidentManager.ViewModels;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Security;

namespace DRAREREX.Reporting.IncidentManager.Controllers
{
    [HandleError]
    [AjaxAuthorize(AllowRoles = new[] { BuiltinRoles.Administrator })]
    public class SettingsController : Controller
    {
        [HttpGet]
        public ActionResult ManageReports()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("IncidentManager", "ManageReports");
            var ser = new JavaScriptSerializer();
            // Every membership user is listed, with the user name used as both id and display
            // name.
            var users = Membership.GetAllUsers().Cast<MembershipUser>().Select(membership => new { id = membership.UserName, name = membership.UserName, comment = membership.Comment });
            var grid = new ManageUsersGrid
            {
                Data = ser.Serialize(users)
            };
            return View(grid);
        }

        [HttpGet]
        public ActionResult GetReportsForUser(string username)
        {
            var userRights = IncidentManagerStorage.GetInstance().GetUserReports(username).ToList();
            // Rights stored for the user that no longer match a report type are dropped, because
            // only currently listed reports are returned; the result is sorted by display name.
            var reports = IncidentManagerPluginImpl.Reports.Keys.Select(t => new { Name = t.Name, DisplayName = ReportDescriptor.GetReportMetadataAttribute(t).DisplayName, IsActive = userRights.Contains(t.Name) }).OrderBy(r => r.DisplayName);
            return Json(reports, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult SaveReportsForUser(string username, string[] reports)
        {
            // A null or empty selection is saved as an empty list, so the stored rights are
            // cleared.
            return Json(IncidentManagerStorage.GetInstance().SaveReportsForUser(username, reports ?? new string[0]));
        }

    }
}
