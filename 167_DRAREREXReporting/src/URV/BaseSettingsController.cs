/*
 * Serves a department tree and saves which departments a user may use, for either the
 * access-manager or the work-time section, chosen by the type passed to the constructor. The GET
 * action loads the user's stored department ids, and getTree marks them as selected in a tree
 * built from the lazily cached Departments array. The save action strips the "DEP:" prefix that
 * tree ids carry and stores the plain ids in the section's storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Utility;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Localization;

namespace DRAREREX.Reporting.URV
{
    public class BaseSettingsController : Controller
    {
        /// <summary>
        /// Filled on the first read of Departments and then reused for the life of this controller
        /// instance.
        /// </summary>
        private Department[] _departments;

        // Read on first use, inside an action, where the controller's HandleError takes a database error.
        public Department[] Departments
        {
            get { return _departments ?? (_departments = DRAREREX.Intellect.AccessManager.AccessManagerStorage.GetInstance().GetDepartments().ToArray()); }
        }

        /// <summary>
        /// Any value other than AccessManager sends reads and saves to the work-time storage.
        /// </summary>
        protected PluginType sectionReport = PluginType.AccessManager;

        public BaseSettingsController(PluginType type)
            : base()
        {
            sectionReport = type;
        }

        [HttpGet]
        public ActionResult GetDepartmentsForUser(string username)
        {
            List<string> list;
            if (sectionReport == PluginType.AccessManager)
            {
                list = DRAREREX.Intellect.AccessManager.AccessManagerStorage.GetInstance().GetAvailableAMDepartmentsIds(username);
            }
            else {
                list = DRAREREX.Intellect.WorkTimeManagement.WorkTimeStorageNew.GetInstance().GetAvailableWTDepartmentsIds(username).ToList();
            }

            // Stored ids are plain department ids, so getTree compares them with d.Id and not with
            // the prefixed node id.
            return Json(getTree(list), JsonRequestBehavior.AllowGet);
        }

        public ActionResult SaveDepartmentsForUser(string username, string[] departments)
        {
            // Requests for these two names get the localized error text under success, and nothing
            // is saved.
            if (username == "rs" || username == "anonymous")
            {
                return Json(new { success = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Error:1") });
            }
            // A missing departments array becomes empty, so the user's selection is saved as an
            // empty list.
            departments = departments ?? new string[0];
            {
                if (sectionReport == PluginType.AccessManager)
                { 
                    // Distinct runs before the prefix is removed, so input "DEP:5" and "5" both
                    // reach storage as "5".
                    DRAREREX.Intellect.AccessManager.AccessManagerStorage.GetInstance().SaveAMDepartmentsForUser(username, departments.Distinct().Select(s => s.Replace("DEP:", "")).ToArray());
                }
                else {
                    DRAREREX.Intellect.WorkTimeManagement.WorkTimeStorageNew.GetInstance().SaveWTDepartmentsForUser(username, departments.Distinct().Select(s => s.Replace("DEP:", "")).ToArray());
                }
            }

            return Json(true);
        }

        public IEnumerable<SelectTreeItem2> getTree(List<string> selected)
        {
            // Roots are departments with a null or empty Owner_id. The result is lazy and is built
            // when Json serializes it.
            return Departments.Where(d => String.IsNullOrEmpty(d.Owner_id)).Select(d =>
                    new SelectTreeItem2
                    {
                        id = "DEP:" + d.Id,
                        text = d.Name,
                        type = "folder",
                        state = new Dictionary<string, bool> { { "selected", selected.Contains(d.Id) } },
                        children = getChailds(d.Id, selected)
                    });
        }
        /// <summary>
        /// For depId "3", this picks every department whose Owner_id is "3" and recurses into each
        /// one, so each level scans the whole Departments array.
        /// </summary>
        protected List<SelectTreeItem2> getChailds(string depId, List<string> selected)
        {
            return Departments.Where(d => d.Owner_id == depId).Select(d =>
                new SelectTreeItem2
                {
                    id = "DEP:" + d.Id,
                    text = d.Name,
                    type = "folder",
                    state = new Dictionary<string, bool> { { "selected", selected.Contains(d.Id) } },
                    children = getChailds(d.Id, selected)
                }
                ).ToList();
        }
    }
}
