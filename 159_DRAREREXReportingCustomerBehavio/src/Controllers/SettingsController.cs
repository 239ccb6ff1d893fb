/*
 * Administrator-only settings pages that let an administrator choose which customer behavior
 * reports each membership user may open. ManageReports sends all users as JSON to a grid.
 * GetReportsForUser returns every report with a flag for the user's stored rights, and
 * SaveReportsForUser writes the chosen set back through CustomerBehaviorStorage.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.Security;
using DRAREREX.Intellect.CustomerBehavior;
using DRAREREX.Localization;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Classes;
using DRAREREX.Reporting.CustomerBehaviorPlugin.ViewModels;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.Plugin.Security;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Controllers
{
    [HandleError]
    [AjaxAuthorize(AllowRoles = new[] { BuiltinRoles.Administrator })]
    public class SettingsController : Controller
    {
        [HttpGet]
        public ActionResult Index()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("CustomerBehavior", "CustomerBehaviorSettings");
            // The role is checked again here. Non-administrators are redirected to Account/LogOn
            // with an empty ReturnUrl.
            return Roles.IsUserInRole(BuiltinRoles.Administrator) ? View() : (ActionResult)RedirectToAction("LogOn", "Account", new { ReturnUrl = "" });
        }

        [HttpGet]
        public ActionResult ManageReports()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("CustomerBehavior", "ManageReports");
            var ser = new JavaScriptSerializer();
            // The user name serves as both id and name of a grid row. The projection is serialized
            // into a JSON string the view embeds.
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
            var userRights = CustomerBehaviorStorage.GetInstance().GetUserReports(username).ToList();
            // Rights are stored as report type names, so IsActive is true when the user's list
            // contains the key. Rows are sorted by display name.
            var reports = ReportsList.CustomerBehaviorReportList.Select(rep => new { Name = rep.Key, DisplayName = rep.Value, IsActive = userRights.Contains(rep.Key) }).OrderBy(r => r.DisplayName);
            return Json(reports, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult SaveReportsForUser(string username, string[] reports)
        {
            // A null or empty selection is saved as an empty list, so the stored rights are
            // cleared.
            return Json(CustomerBehaviorStorage.GetInstance().SaveReportsForUser(username, reports ?? new string[0]));
        }

    }
}
