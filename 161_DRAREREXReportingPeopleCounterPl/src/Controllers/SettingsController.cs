namespace DRAREREX.Reporting.PeopleCounterPlugin.Controllers
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.Mvc;
	using System.Web.Script.Serialization;

	using Intellect.DataTypes;
	using Intellect.PeopleCounter;
	using Intellect.Pos;

	using Localization;

	using URV;

	using ViewModels;

	using Reporting.Plugin.Code;
	using Reporting.PeopleCounterPlugin.Classes;
	using Reporting.Utility;

    /// <summary>
    /// The settings controller.
    /// </summary>
    [HandleError]
    [AjaxAuthorize(AllowRoles = new[] { "Administrator" })]
    public class SettingsController : BaseSettingsController
    {
	    // Both storages are fetched once per controller instance and reused by every action of
	    // this request.
	    private readonly PeopleCounterStorage _storage;
	    private readonly PosStorage _posStorage;

	    /// <summary>
        /// Initializes a new instance of the <see cref="SettingsController"/> class.
        /// </summary>
        public SettingsController() : base(PluginType.PeopleCounter)
        {
	        // A null people-counter storage stops construction here; the POS storage gets no such
	        // check.
	        _storage = Guard.ArgumentNotNull(PeopleCounterStorage.GetInstance(), "peopleCounterStorage");
			_posStorage = PosStorage.GetInstance();
        }

		/// <summary>
		/// Display a list of users who may need reports.
		/// </summary>
		/// <returns>List of users.</returns>
		[HttpGet]
		public ActionResult ManageUsers()
		{
			ViewData["Title"] = SharpShooterMultiLanguage
				.GetInstance()
					.GetString("PeopleCounter", "ManageUsers");
			// The grid takes users as a JSON string, so the anonymous objects are serialised here
			// rather than handed to the view.
			var serialiser = new JavaScriptSerializer();

			// Login and display name both come from UserName; TypeUser carries the membership
			// Comment field.
			var users = System.Web.Security.Membership
				.GetAllUsers()
					.Cast<System.Web.Security.MembershipUser>()
						.Select(membership => new
							{UserLogin = membership.UserName, UserName = membership.UserName, TypeUser = membership.Comment});
			return View(new ManageUsersGrid{Data = serialiser.Serialize(users)});
		}

		/// <summary>
		/// Display a list of users who may need a reports.
		/// </summary>
		/// <returns>List of users.</returns>
		[HttpGet]
		public ActionResult ManageReports()
		{
			ViewData["Title"] = SharpShooterMultiLanguage.GetInstance()
				.GetString("PeopleCounter", "ManageReports");
			var serialiser = new JavaScriptSerializer();

			var users = System.Web.Security.Membership
				.GetAllUsers()
					.Cast<System.Web.Security.MembershipUser>()
						.Select(membership => new
							{UserLogin = membership.UserName, UserName = membership.UserName, TypeUser = membership.Comment});
			return View(new ManageUsersGrid{Data = serialiser.Serialize(users)});
		}

		/// <summary>
		/// Get list of reports with rights for selected user.
		/// </summary>
		/// <param name="username">Checked user.</param>
		/// <returns>List of reports.</returns>
		[HttpGet]
		public ActionResult GetReportsForUser(string username)
		{
			// Materialised once so every report entry below can be checked against it without
			// querying storage again.
			var rights = _storage.GetUserReports(username).ToList();
			var reports = ReportsList.PeopleCounterReportList;
			// Reports that need an uninstalled module are dropped, so they are neither listed nor
			// shown as checked.
			if (!_storage.IsInstallFace())
			{
				reports.Remove("GenderAnalyticsReport");
			}
			if (!_posStorage.checkAvailablePOS())
			{
				reports.Remove("PeopleCounterReportWithPos");
			}
			// Checked is true only for keys the user already holds; rows are sorted by the
			// localised display name.
			var repList = reports
				.Select(rep => new { Name = rep.Key, DisplayName = rep.Value, Checked = rights.Contains(rep.Key) })
				.OrderBy(r => r.DisplayName);
			return Json(repList, JsonRequestBehavior.AllowGet);
		}

		/// <summary>
		/// Attempt to save changes to the database.
		/// </summary>
		/// <param name="username">Checked user.</param>
		/// <param name="reports">List of reports.</param>
		/// <returns>True, if update is success, false otherwise.</returns>
		[HttpPost]
		public ActionResult SaveReportsForUser(string username, string[] reports)
		{
			// A null reports array becomes empty, so unticking every box still saves and clears
			// the user's rights.
			var res = _storage.SaveReportsForUser(username, reports ?? new string[0]);
			return Json(res);
		}
    }
}
