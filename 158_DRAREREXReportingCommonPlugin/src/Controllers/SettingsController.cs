/*
 * Serves the administrator settings pages of the common reporting plugin. It builds user and
 * report management views from the ASP.NET membership user list. JSON endpoints read and store,
 * through the injected storage, which reports each user may open. A page and an endpoint handle
 * boolean configuration flags. Report rights flow from storage through GetReportsForUser to the
 * client and back through SaveReportsForUser, while configuration flags are loaded, changed and
 * saved within a single request.
 */
using System;
using System.Linq;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Common;
using DRAREREX.Reporting.Common.ViewModels;
using DRAREREX.Reporting.CommonPlugin.Models.Reports;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Utility;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Collections.Generic;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.URV;
using DRAREREX.Utility;
using Newtonsoft.Json;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.CommonPlugin.Controllers
{
	/// <summary>
	/// Every action in this controller is covered by the attribute naming the Administrator role.
	/// </summary>
	[HandleError, AjaxAuthorize(AllowRoles = new[] { "Administrator" })]
	public class SettingsController : BaseSettingsController
	{
		private IStorage _storage;

		public SettingsController(IStorage storage)
			: base(PluginType.Common)
		{
			_storage = Guard.ArgumentNotNull(storage, "posStorage");
		}

		[HttpGet]
		public ActionResult ManageUsers()
		{
			ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("CommonReports", "ManageUsers");

			var js = new JavaScriptSerializer();
			// Each membership user becomes an object whose id and value are both the user name and
			// whose displayName is the membership Comment; the view receives the list as a JSON
			// string.
			var allUsers = Membership.GetAllUsers().Cast<MembershipUser>()
				.Select(membership => new { id = membership.UserName, value = membership.UserName, displayName = membership.Comment });

			return View(new ManageUsersGrid { Data = js.Serialize(allUsers) });
		}

		[HttpGet]
		public ActionResult ManageReports()
		{
			ViewData["Title"] = SharpShooterMultiLanguage.GetInstance().GetString("CommonReports", "ManageReports");

			var js = new JavaScriptSerializer();
			var allUsers = Membership.GetAllUsers().Cast<MembershipUser>()
				.Select(membership => new { id = membership.UserName, value = membership.UserName, displayName = membership.Comment });

			return View(new ManageUsersGrid { Data = js.Serialize(allUsers) });
		}

		[HttpGet]
		public ActionResult GetReportsForUser(string username)
		{
			// The user's report keys are only matched against the catalogue below, so a key that
			// is not in the catalogue is never shown.
			var rights = _storage.GetUserReports(username).ToList();

			var reports = ReportsList.CommonReportList;
			// When storage reports the operator report as unavailable, its entry is removed from
			// the catalogue before rows are built.
			if (!_storage.IsAvialablePosOperatorReport())
			{
				reports.Remove("OperatorEventsReport");
			}

			var data = reports
				.Select(rep => new
				{
					id = rep.Key,
					displayName = rep.Value,
					enabled = rights.Contains(rep.Key)
				})
				.OrderBy(r => r.displayName);

			// AllowGet is needed because MVC otherwise refuses to return JSON to a GET request.
			return Json(data, JsonRequestBehavior.AllowGet);
		}

		[HttpPost]
		public ActionResult SaveReportsForUser(string username, string[] reports)
		{
			// A post with no report selected binds reports as null, which becomes an empty array
			// so storage receives an empty list.
			return Json(_storage.SaveReportsForUser(username, reports ?? new string[0]));
		}

		public ActionResult ConfigurationSettings()
		{
			var mgr = new CommonReportConfigurationManager();
			return View(mgr);
		}

		[HttpPost]
		public ActionResult UpdateConfig(string key, bool value)
		{
			// A fresh manager is built per call, one key is changed and the configuration is saved
			// before success is returned.
			var settings = new CommonReportConfigurationManager();
			settings.Update(key, value);
			settings.Save();
			return Json(new { isSuccess = true });
		}
	}
}
