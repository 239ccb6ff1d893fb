/*
 * Administrator-only pages for the plugin settings and for each user's access to reports. Settings
 * and SaveSettings read and write the API key values through AutoConfigurationManager.
 * ManageReports lists the membership users. GetReportsForUser and SaveReportsForUser read and
 * store which auto reports a user may open, through the shared TrafficStorage instance.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.Security;
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Reporting.AutoPlugin.Models;
using DRAREREX.Reporting.AutoPlugin.ViewModels;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.AutoPlugin.Controllers
{
    [HandleError]
    [AjaxAuthorize(AllowRoles = new[] { "Administrator" })]
    public class SettingsController : Controller
    {
        [HttpGet]
        public ActionResult Settings()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Auto", "Settings");
            // The manager itself is the view model of the settings form.
            var manager = new AutoConfigurationManager();
            return View(manager);
        }

        [HttpPost]
        public ActionResult SaveSettings(string yandexApiKey, string googleAPIKey, string yandexAPIGeoCodeKey, string key)
        {
            // A new manager is filled with exactly the four posted values and saved. The JSON
            // reply reports success whenever Save returns.
            var AutoConfigurationManager = new AutoConfigurationManager
            {
                YandexAPIKey = yandexApiKey,
                GoogleAPIKey = googleAPIKey,
                YandexAPIGeocodeKey = yandexAPIGeoCodeKey,
                UseKey = key
            };

            AutoConfigurationManager.Save();
            return Json(new {status = true});
        }

        [HttpGet]
        public ActionResult ManageReports()
        {
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Auto", "ManageReports");
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // Each membership user becomes a grid row, with the user name as both id and name and
            // the membership Comment in the email column.
            var allUsers = from MembershipUser membership in Membership.GetAllUsers()
                           select new { id = membership.UserName, name = membership.UserName, email = membership.Comment };

            return View(new ManageUsersGrid { Data = serializer.Serialize(allUsers) });
        }

        [HttpGet]
        public ActionResult GetReportsForUser(string username)
        {
            var rights = TrafficStorage.GetInstance().GetUserReports(username).ToList();
            // Lists every report in AutoReportList, sorted by display name. Chosen is set when the
            // user's stored rights contain the report's key.
            var reports = (from rep in ReportsList.AutoReportList
                           select new { Value = rep.Key, DisplayName = rep.Value, Chosen = rights.Contains(rep.Key) }).OrderBy(r=> r.DisplayName);

            return Json(reports, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult SaveReportsForUser(string username, string [] reports)
        {
            // When no report is checked, no array is posted; null becomes an empty array so the
            // storage receives an empty list.
            if (reports == null)
                reports = new string[0];
            return Json(TrafficStorage.GetInstance().SaveReportsForUser(username, reports));
        }
    }
}
