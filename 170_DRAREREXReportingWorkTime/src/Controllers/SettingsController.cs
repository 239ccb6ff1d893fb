/*
 * Serves the work-time plugin's settings pages: grids of membership users for choosing who sees
 * which reports, each user's report rights read and saved as JSON, and a zone and region tree for
 * marking regions as external. The grid pages turn Membership.GetAllUsers into a JSON string held
 * in a ManageUsersGrid model for the view. Report rights, zones and regions are read through
 * WorkTimeStorageNew.GetInstance(), while the chosen external regions are read and written through
 * SharedFunctions. Zones form the top level of the tree, and regions hang beneath them by
 * ParentId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.URV;
using DRAREREX.Reporting.WorkTime.Content;
using System.Web.Script.Serialization;
using DRAREREX.Reporting.WorkTime.ViewModels;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;

namespace DRAREREX.Reporting.WorkTime.Controllers
{
    /// <summary>
    /// HandleError lets MVC render its error view for exceptions thrown by these actions when
    /// custom errors are enabled.
    /// </summary>
    [HandleError]
    public class SettingsController : BaseSettingsController
    {
        /// <summary>
        /// Injected storage is held for the controller's lifetime; the actions shown reach storage
        /// through WorkTimeStorageNew.GetInstance() instead.
        /// </summary>
        private IWorkTimeStorage _storage;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsController"/> class.
        /// </summary>
        /// <param name="storage">The storage.</param>
        public SettingsController(IWorkTimeStorage storage)
            : base(PluginType.WorkTime)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
        }

        /// <summary>
        /// Gets the users for which we are managing which reports are shown.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ManageUsers()
        {
            // get title
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Worktime", "ManageUsers");
            JavaScriptSerializer s = new JavaScriptSerializer();
            // Each user becomes one grid row whose id and name are both the user name, and whose
            // roles column shows the membership Comment field.
            var jdata = from MembershipUser membership in Membership.GetAllUsers()
                        select new
                        {
                            id = membership.UserName,
                            name = membership.UserName,
                            roles = membership.Comment
                        };

            // Data holds the already serialized JSON text rather than the objects, so the view
            // receives a ready string.
            ManageUsersGrid grid = new ManageUsersGrid()
            {
                Data = s.Serialize(jdata)
            };

            return View(grid);
        }

        /// <summary>
        /// Gets the users for which we are managing which reports are shown.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ManageReports()
        {
            // get title
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Worktime", "ManageReports");
            JavaScriptSerializer s = new JavaScriptSerializer();
            // Builds the same user rows as ManageUsers; only the page title differs.
            var jdata = from MembershipUser membership in Membership.GetAllUsers()
                        select new
                        {
                            id = membership.UserName,
                            name = membership.UserName,
                            roles = membership.Comment
                        };

            ManageUsersGrid grid = new ManageUsersGrid()
            {
                Data = s.Serialize(jdata)
            };
            return View(grid);
        }

        /// <summary>
        /// Gets the reports for user.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult GetReportsForUser(string username)
        {
            // The user's report keys are materialized once, so the Contains checks below run over
            // an in-memory list.
            var rights=WorkTimeStorageNew.GetInstance().GetAvailableReportsForUser(username).ToList();
            // Every report in WorkTimeReportList is returned, with available marking the ones in
            // the user's rights, so reports the user lacks are listed too.
            var results = from rep in ReportsList.WorkTimeReportList
                          select new
                          {
                              // When the resource manager has no text for the report's value, the
                              // value itself is shown; a value with no resource entry appears as
                              // its raw text.
                              name = rep.Key,
                              displayName = string.IsNullOrEmpty(Resources.ResourceManager.GetString(rep.Value)) ? rep.Value : Resources.ResourceManager.GetString(rep.Value),
                              available = rights.Contains(rep.Key)
                          };

            // Rows are sorted by the localized display name; AllowGet is needed because MVC
            // refuses JSON responses to GET requests by default.
            return Json(results.OrderBy(r=>r.displayName), JsonRequestBehavior.AllowGet);            
        }

        /// <summary>
        /// Saves the reports for user.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="reports"></param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult SaveReportsForUser(string username, string[] reports)
        {
            // A post with no reports selected binds reports as null, so it is replaced by an empty
            // array and the storage gets an empty set instead of null.
            if (reports == null)
            {
                reports = new string[0];
            }
            WorkTimeStorageNew.GetInstance().SaveReportsForUser(username, reports);
            
            // The action answers true whenever the save returns; an exception from the save
            // propagates instead.
            return Json(true);
        }

        /// <summary>
        /// Gets the users for which we are managing which regions are out of zones (like home, etc).
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult ManageZoneExternalRegions()
        {
            // get title
            ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("Worktime", "ManageZoneExternalRegions");
            JavaScriptSerializer s = new JavaScriptSerializer();
            // The tree holds zones and regions with each region's selected state, serialized the
            // same way as the user grids.
            var jdata = getExternalRegionsTree();
            ManageUsersGrid grid = new ManageUsersGrid()
            {
                Data = s.Serialize(jdata)
            };

            return View(grid);
        }

        
        public ActionResult SaveExternalRegions(String[] regions)
        {
            // A null array, as when nothing is selected, is stored as an empty list.
            SharedFunctions.WriteExternalRegions((regions ?? new String[0]).ToList());
            return Json(true);
        }

        /// <summary>
        /// Zones, regions and the saved selection are loaded once, then each zone is mapped to a
        /// root folder. The query is lazy, so children are built only when the caller enumerates
        /// it, here during serialization.
        /// </summary>
        public IEnumerable<SelectTreeItem2> getExternalRegionsTree()
        {
            var zones = WorkTimeStorageNew.GetInstance().GetZones().ToList();
            var regions = WorkTimeStorageNew.GetInstance().GetRegions().ToList();
            var selected = SharedFunctions.ReadExternalRegions();
            var result = from z in zones
                         select new SelectTreeItem2
                         {
                             // The ZONE: prefix keeps zone ids apart from region ids, and zone
                             // nodes carry a no_checkbox anchor class that region nodes lack.
                             id = "ZONE:" + z.Id,
                             text = z.Name,
                             type = "folder",
                             a_attr = new Dictionary<string, string>() {
                      {"class", "no_checkbox"}
                        },
                             children = getChildrenRegions(z.Id, selected, regions)
                         };

            return result;
    }
        /// <summary>
        /// Returns the regions whose ParentId equals regId; each is marked selected when its id is
        /// in the saved list and gets its own children from getChailds.
        /// </summary>
        protected  List<SelectTreeItem2> getChildrenRegions(string regId, List<String> selected, List<RegionWithParent> regions)
        {
            var conf = new GeneralConfigurationManager();
            var displayType = conf.DepartmentTreeNumber;

            // Filters the preloaded region list in memory instead of querying storage once per
            // zone.
            var result = (from r in regions.Where(r => r.ParentId == regId.ToString())
                          select new SelectTreeItem2
                          {
                              id = r.Id,
                              text = r.Name,
                              type = "folder",
                              state = new Dictionary<string, bool>() { { "selected", selected.Contains(r.Id) } },
                              children = getChailds(r.Id, selected)
                          }).ToList();
            return result; ;
        }

    }
}
