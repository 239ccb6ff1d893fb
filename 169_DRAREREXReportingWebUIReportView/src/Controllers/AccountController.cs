/*
 * Handles sign-in, sign-out and per-user settings for the report viewer. Both log-on actions check
 * credentials against the membership system and then add a forms-authentication cookie built by
 * getAuthCookieWithTimeout, plus an isEmbeddedMode cookie that tells apart the interactive log-on
 * from the hash-based one. The profile, title and culture actions read and write
 * ReportSystemProfile.Current, calling Save after each change. Only culture names returned by
 * Global.GetSupportedCultureInfos are offered and accepted by the Profile pages. Unhandled
 * exceptions in any action are logged in OnException before the base handling runs.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Globalization;
	using System.Linq;
	using System.Threading;
	using System.Web;
	using System.Web.Caching;
	using System.Web.Mvc;
	using System.Web.Security;

	using DRAREREX.Logging;
	using DRAREREX.Reporting.Security.Intellect;
	using DRAREREX.Reporting.WebUI.ReportViewer.Security;
	using DRAREREX.Reporting.WebUI.ReportViewer.ViewModels;
	using DRAREREX.Reporting.WebUI.ReportViewerResources;
	using DRAREREX.Reporting.Utility;
	using DRAREREX.TALDEVO.WebApplication;

	/// <summary>
	/// Represents controller for accounts
	/// </summary>
	public class AccountController : Controller
	{
		#region Constants and Fields

		/// <summary>
		/// Represents the cookie name storing the language
		/// </summary>
		public static readonly string LanguageCookieName = "Language";

		#endregion

		#region Public Methods

		/// <summary>
		/// The profile.
		/// </summary>
		/// <returns>
		/// The profile.
		/// </returns>
		[HttpGet]
		[AjaxAuthorize]
		public ViewResult Profile()
		{
			// When the stored profile language is null or empty, the current thread's UI culture
			// name is shown instead, so a user who never chose a language sees the culture the
			// request is running under.
			var model = new ProfileViewModel
			{
				Lang = 
					string.IsNullOrEmpty(ReportSystemProfile.Current.Lang) 
					? Thread.CurrentThread.CurrentUICulture.Name 
					: ReportSystemProfile.Current.Lang, 
				ShowTitlesOnVideo = ReportSystemProfile.Current.ShowTitlesOnVideo,
				Email = ReportSystemProfile.Current.Email
			};
			List<CultureInfo> supportedCultureInfos = Global.GetSupportedCultureInfos();
			// An item is marked Selected only on an exact name match, so a stored "en" does not
			// select an "en-US" entry; the text is the native name title-cased with that culture's
			// own casing rules.
			ViewData["cultures"] = supportedCultureInfos.Select(
				c =>
				new SelectListItem
				{
					Text = c.TextInfo.ToTitleCase(c.NativeName), Value = c.Name, Selected = model.Lang == c.Name
				}).ToList();
			return View(model);
		}

		/// <summary>
		/// The profile.
		/// </summary>
		/// <param name="model">
		/// The model.
		/// </param>
		/// <returns>
		/// The profile.
		/// </returns>
		[AjaxAuthorize]
		[HttpPost]
		public ActionResult Profile(ProfileViewModel model)
		{
			// Set culture of user.
			List<CultureInfo> supportedCultureInfos = Global.GetSupportedCultureInfos();
			// A language that is not in the supported list is ignored without an error, and the
			// other fields below are still processed.
			if (supportedCultureInfos.Any(c => c.Name == model.Lang))
			{
				// This sets the UI culture only for the thread serving this request; the redirect
				// at the end starts a fresh request.
				Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(model.Lang);
				ReportSystemProfile.Current.Lang = model.Lang;
				ReportSystemProfile.Current.Save();
				// The language is cached under "profileLanguage" plus the user name, with a
				// one-minute sliding expiration, so the entry lasts only while it keeps being
				// read.
				HttpContext.Cache.Insert(
					"profileLanguage" + HttpContext.User.Identity.Name,
					model.Lang,
                    null,
                    System.Web.Caching.Cache.NoAbsoluteExpiration,
                    new TimeSpan(0, 1, 0));
			}
			// Each field is compared and saved on its own, so one post can call Save up to three
			// times or not at all.
			if (ReportSystemProfile.Current.ShowTitlesOnVideo != model.ShowTitlesOnVideo)
			{
				ReportSystemProfile.Current.ShowTitlesOnVideo = model.ShowTitlesOnVideo;
				ReportSystemProfile.Current.Save();
			}
			if (ReportSystemProfile.Current.Email != model.Email)
			{
				ReportSystemProfile.Current.Email = model.Email;
				ReportSystemProfile.Current.Save();
			}

			// Redirecting to the GET action means a browser refresh reloads the page rather than
			// posting the form again.
			return RedirectToAction("Profile");
		}

		/// <summary>
		/// The show titles.
		/// </summary>
		/// <returns>
		/// The show titles.
		/// </returns>
		[HttpGet]
		[AjaxAuthorize]
		public ActionResult ShowTitles()
		{
			// GET has to be allowed explicitly, because MVC refuses JSON responses to GET requests
			// by default.
			return this.Json(
				new { result = ReportSystemProfile.Current.ShowTitlesOnVideo },
				JsonRequestBehavior.AllowGet);
		}

		/// <summary>
		/// The show titles.
		/// </summary>
		/// <param name="newValue">
		/// The new value.
		/// </param>
		/// <returns>
		/// The show titles.
		/// </returns>
		[HttpPost]
		[AjaxAuthorize]
		public ActionResult ShowTitles(bool newValue)
		{
			// Save runs only when the value actually changes; the response echoes newValue either
			// way.
			if (ReportSystemProfile.Current.ShowTitlesOnVideo != newValue)
			{
				ReportSystemProfile.Current.ShowTitlesOnVideo = newValue;
				ReportSystemProfile.Current.Save();
			}

			return this.Json(new { result = newValue }, JsonRequestBehavior.AllowGet);
		}

		[AcceptVerbs(HttpVerbs.Get)]
		public ViewResult LogOn()
		{
			return View();
		}

		/// <summary>
		/// The ticket is built by hand so each caller can choose its lifetime in minutes: version
		/// 1, issued now, expiring after timeout minutes, with empty user data.
		/// </summary>
		private HttpCookie getAuthCookieWithTimeout(string name, string password, bool rememberTicket, double timeout)
		{
			var ticket = new FormsAuthenticationTicket(1, name, DateTime.Now, DateTime.Now.AddMinutes(timeout), rememberTicket, string.Empty,
                                                                                        FormsAuthentication.FormsCookiePath);
            var hashCookies = FormsAuthentication.Encrypt(ticket);
			var authCookie = new HttpCookie(FormsAuthentication.FormsCookieName, hashCookies); 

            // Path, the Secure flag and the domain come from the forms-authentication settings, so
            // the cookie matches the one FormsAuthentication reads on later requests.
            authCookie.HttpOnly = true;
            authCookie.Path = FormsAuthentication.FormsCookiePath;
            authCookie.Secure = FormsAuthentication.RequireSSL;

			if (FormsAuthentication.CookieDomain != null)
			{
				authCookie.Domain = (FormsAuthentication.CookieDomain);
			}

			// Only persistent tickets get an Expires date; otherwise the cookie is a
			// browser-session cookie, while the ticket inside it still expires after the timeout.
			if (ticket.IsPersistent)
			{
				authCookie.Expires = ticket.Expiration;
			}
			return authCookie;
		}

		[AcceptVerbs(HttpVerbs.Post)]
		public ActionResult LogOn(string name, string password, bool rememberMe)
		{
			// An unknown name and a wrong password both fall through to the same failure view; the
			// password is checked against the stored UserName.
			var user = Membership.Provider.GetUser(name, false);
			if (user != null && Membership.Provider.ValidateUser(user.UserName, password))
			{
			    if (rememberMe)
				{
					// remember for 1 year.
					double timeoutInMinutes = 60 * 24 * 365; 
					// 60 × 24 × 365 = 525,600 minutes, which makes a persistent cookie that lasts
					// one year.
					Response.Cookies.Add(getAuthCookieWithTimeout(user.UserName, password, rememberMe, timeoutInMinutes));
				}
				else
				{
					// Without rememberMe, the ticket is non-persistent and lasts 10 minutes.
					Response.Cookies.Add(getAuthCookieWithTimeout(user.UserName, password, false, 10)); // 10 minutes
				}
			    // A session cookie that is "false" here and "true" after a log-on from Intellect.
			    Response.Cookies.Add(new HttpCookie("isEmbeddedMode", "false"));
                return RedirectToAction("Index", "MultiReport");
			}
			// The view reads this flag to show that the last attempt failed.
			ViewData["lastLoginFailed"] = true;
			return View();
		}

		[AcceptVerbs(HttpVerbs.Get)]
		public ActionResult LogOnFromIntellect(string name, string passwordHash, string redirectUrl, string lang)
		{
			// Takes the first configured provider that implements IIntellectMembershipProvider; if
			// there is none, p is null and the failure view is returned.
			var provider = from _provider in Membership.Providers.Cast<MembershipProvider>() where (_provider is IIntellectMembershipProvider) select _provider;
			var p = provider.FirstOrDefault() as IIntellectMembershipProvider;
			if (p != null && p.ValidateUserByPasswordHash(name, passwordHash))
			{
				// This log-on is always non-persistent and lasts 10 minutes.
				Response.Cookies.Add(getAuthCookieWithTimeout(name, passwordHash, false, 10)); // 10 minutes
                if (!string.IsNullOrEmpty(lang))
                {
                    // The profile is loaded by name because the cookie just added only identifies
                    // the user from the next request on.
                    var profile = ReportSystemProfile.ForUser(name);
                    profile.Lang = lang;
                    profile.Save();
                }
                Response.Cookies.Add(new HttpCookie("isEmbeddedMode", "true"));
				// IsLocalUrl is false for null, empty or off-site URLs; any of these sends the
				// user to the MultiReport index instead.
				if (!Url.IsLocalUrl(redirectUrl))
				{
					return RedirectToAction("Index", "MultiReport");
				}
				return Redirect(redirectUrl);
			}
			return View("LogOnFromIntellectFailed");
		}

		public ActionResult LogOff()
		{
			// Removes the forms-authentication cookie only; the isEmbeddedMode cookie is left as
			// it is.
			FormsAuthentication.SignOut();
			return RedirectToAction("LogOn");
		}

		/// <summary>
		/// Change the culture of the session. and set the language that defines the language for the report viewer for the users
		/// </summary>
		/// <param name="lang">Culture name</param>
		/// <param name="returnUrl">Url of the page where you were</param>
		/// <returns>Action result</returns>
		public ActionResult ChangeCulture(string lang, string returnUrl)
		{
			// lang is stored as given: it is not checked against the supported cultures, and the
			// thread culture is not changed.
			ReportSystemProfile.Current.Lang = lang;
			ReportSystemProfile.Current.Save();
			if (!Url.IsLocalUrl(returnUrl))
			{
				return RedirectToAction("Index", "MultiReport");
			}
			return Redirect(returnUrl);
		}

        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <param name="model">Change password model.</param>
        /// <returns>Json result or failure.</returns>
        [Authorize]
        [HttpPost]
        public JsonResult ChangePassword(ChangePasswordModel model)
        {
            // When the model is invalid, the result stays false and errors holds the validation
            // messages; when it is valid, errors stays empty.
            var changedSuccessfully = false;
            var errors = string.Empty;
            if (ModelState.IsValid)
            {
                try
                {
                    // Any exception thrown by the provider is reported as a plain failure with an
                    // empty message.
                    changedSuccessfully = Membership.Provider.ChangePassword(User.Identity.Name, model.OldPassword, model.NewPassword);
                }
                catch (Exception)
                {
                    changedSuccessfully = false;
                }
            }
            else
            {
                // All validation messages are joined with single spaces; for example, errors "A"
                // and "B" give "A B".
                errors = string.Join(
                        " ", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToArray());
            }

            return Json(new { success = changedSuccessfully, message = errors }, JsonRequestBehavior.DenyGet);
        }

		#endregion

		#region Methods

		/// <summary>
		/// Occurs when an unhandled exception is thrown.
		/// </summary>
		/// <param name="filterContext">
		/// Information about the current request and action result
		/// </param>
		protected override void OnException(ExceptionContext filterContext)
		{
			// The exception is logged first; the base class then decides the response.
			Log.Error(filterContext.Exception, "AccountController unhandled exception.");
			base.OnException(filterContext);
		}

		#endregion

		/// <summary>
		/// Model for changing password
		/// </summary>
		public class ChangePasswordModel
		{
			/// <summary>
			/// Gets or sets the old password.
			/// </summary>
			[Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "OldPasswordRequiredErrorMessage")]
			[Display(ResourceType = typeof(Resources), Name = "OldPassword")]
			[DataType(DataType.Password)]
			public string OldPassword { get; set; }

			/// <summary>
			/// Gets or sets the new password
			/// </summary>
			[DataType(DataType.Password)]
			[StringLength(100, ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "NewPasswordErrorMessage", MinimumLength = 6)]
			[Required(ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "NewPasswordRequiredErrorMessage")]
			[Display(ResourceType = typeof(Resources), Name = "NewPassword")]
			public string NewPassword { get; set; }

			/// <summary>
			/// Gets or sets the confirmed password
			/// </summary>
			[Display(ResourceType = typeof(Resources), Name = "ConfirmPassword")]
			[DataType(DataType.Password)]
			[System.Web.Mvc.Compare("NewPassword", ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = "ConfirmPasswordErrorMessage")]
			public string ConfirmPassword { get; set; }
		}
	}
}
