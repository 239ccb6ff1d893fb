/*
 * Lets administrators view and change the SMTP settings held by MailConfigurationManager. The
 * class-level AjaxAuthorize attribute covers both actions, and each action also checks the
 * Administrator role through isAdmin, answering 403 to anyone else. The GET action never sends the
 * stored password to the page. The POST action keeps the stored password when none is submitted,
 * saves the settings, and reports the outcome through ViewData["SaveResult"].
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers
{
    using System.Configuration;
    using System.Net;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Security;

    using DRAREREX.Logging;
    using DRAREREX.Reporting.Plugin.Security;
    using DRAREREX.Reporting.Utility;
    using DRAREREX.Reporting.WebUI.ReportViewer.Code;
    using DRAREREX.Reporting.WebUI.ReportViewer.ViewModels;

    using DRAREREX.Reporting.WebUI.ReportViewerResources;

    /// <summary>
    ///     Represents controller for Mail
    /// </summary>
    [AjaxAuthorize]
    public class MailController : Controller
    {
        /// <summary>
        ///     Gets Email settings
        /// </summary>
        /// <returns>
        ///     EmailSettingsData from Configuration
        /// </returns>
        [HttpGet]
        public ActionResult EmailSettings()
        {
            // The role check comes before the configuration is read, so non-administrators get 403
            // without any settings being loaded.
            if (isAdmin() == false)
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            var config = new MailConfigurationManager();
            // UserPassword is always sent as empty, so the stored password never appears in the
            // page.
            var result = new EmailSettingsData
            {
                Email = config.Email,
                Host = config.Host,
                UserName = config.UserName,
                UserPassword = string.Empty, /* To kill two birds: do not expose password 
                                and do not display the original password on a web page */
                EnableSSL = config.EnableSSL,
                Port = config.Port,
                AddMailBody = config.AddMailBody
            };
            
            return this.View(result);
        }

        /// <summary>
        ///     Saves smtp settings in configuration
        /// </summary>
        /// <param name="emailSettings">EmailSettings from Client</param>
        /// <returns>
        ///     View with saving results
        /// </returns>
        [HttpPost]
        public ActionResult EmailSettings(EmailSettingsData emailSettings)
        {
            if (isAdmin() == false)
            {
                return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            }

            // An invalid form is shown again as submitted, and nothing is written to the
            // configuration.
            if (this.ModelState.IsValid == false)
            {
                return View(emailSettings);
            }

            var config = new MailConfigurationManager();
            config.Email = emailSettings.Email;
            config.Host = emailSettings.Host;
            config.Port = emailSettings.Port;
            config.UserName = emailSettings.UserName;
            // A null password keeps the stored one; only a submitted non-null value replaces it.
            config.UserPassword = emailSettings.UserPassword != null ? 
                emailSettings.UserPassword : config.UserPassword;
            config.EnableSSL = emailSettings.EnableSSL;
            config.AddMailBody = emailSettings.AddMailBody;

            var result = new SaveEmailSettingsResult();

            try
            {
                // Save settings
                config.Save();
                result.Success = true;
                result.Message = Resources.SaveEmailSettingsSuccess;
            }
            catch (ConfigurationErrorsException e)
            {
                // Only the exception message is logged, and the user sees a generic error text.
                Log.Error("Save new email settings error: {0}", e.Message);
                result.Success = false;
                result.Message = Resources.SaveEmailSettingsError;
            }

            // The view reads SaveResult to show success or failure next to the submitted values.
            ViewData["SaveResult"] = result;

            return View(emailSettings);
        }


        private bool isAdmin()
        {
            // The role name is the enum member's name, Administrator.
            return Roles.IsUserInRole(BuiltinRoles.Administrator.ToString());
        }
    }
}
