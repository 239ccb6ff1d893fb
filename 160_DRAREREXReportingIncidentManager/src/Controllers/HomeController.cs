using System;
using System.Linq;
using System.Web;
using PerpetuumSoft.Reporting.Rendering;
using System.Web.Mvc;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Logging;
using DRAREREX.Reporting.IncidentManager.Properties;
using DRAREREX.Reporting.IncidentManager.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using System.Web.UI;

namespace DRAREREX.Reporting.IncidentManager.Controllers
{
    [HandleError]
    [AjaxAuthorize(AllowRoles = new[] {IncidentManagerRoles.IncidentManagerOperator}, QueryStringKeys = new string[] { "guid", "format" })]
    public class HomeController : Controller
    {
        private readonly IStorage _storage;

        public HomeController(IStorage storage)
        {
            _storage = storage;
        }

        [HttpGet]
        public ActionResult Index()
        {
            ViewData["NavigationLinks"] = new[]
            {
                new NavigationLink {DisplayName = Resources.IncidentManagerReports},
            };

            return View();
        }

        [HttpGet]
        public ActionResult QueryReport(string name)
        {
            var report = createReport(name);
            ViewData["SubmitAction"] = "Result";
            ViewData["SubmitActionController"] = "Home";
            ViewData["NavigationLinks"] = new[]
            {
                new NavigationLink {DisplayName = Resources.IncidentManagerReports, Url = "Index"},
                new NavigationLink {DisplayName = ((ReportBase)report).DisplayName},
            };

            return View("QueryReportParams", report);
        }

        [PerpetuumActionFilter]
        public ActionResult Result(IReport report)
        {
            // Follow-up requests from the SharpShooter viewer carry guid and format and skip
            // building the report again.
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
            {
                return processSharpShooterRequest();
            }
            try
            {
                IReportSource reportSource = ((BaseIncidentManagerReport)report).GetReportSource(DateTime.Now);

                // Internet Explorer gets a URL-encoded document name; spaces become %20 rather
                // than "+" because "+" would not turn back into a space.
                if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
                {
                    var encName = Server.UrlEncode(reportSource.Document.Name);
                    if (encName != null)
                    {
                        reportSource.Document.Name = encName.Replace("+", "%20");
                      
                    }
                }

                ViewData["NavigationLinks"] = new[]
            {
                new NavigationLink {DisplayName = Resources.IncidentManagerReports, Url = "Index"},
                new NavigationLink {DisplayName = ((ReportBase)report).DisplayName, Url = IncidentManagerPluginImpl.GetShortReportUrl(report.Name)},
                new NavigationLink {DisplayName = Resources.IncidentManagerReportsResult}
            };
                return View("Result", reportSource);
            }
            catch (ScriptException ex)
            {
                Log.Error(ex, "GetReportData() - exception.");
                foreach (var result in ex.CompilerResults.Errors)
                {
                    Log.Info(result.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetReportData() - exception.");
                ModelState.AddModelError("Datasource", ex.Message);
            }

            return PartialView("Error");
        }
        private ActionResult processSharpShooterRequest()
        {
            // The && binds tighter than ||, so format=image alone also takes this branch.
            if (Request.QueryString.AllKeys.Contains("action")
                && Request.QueryString["action"] == "export"
                || Request.QueryString["format"] == "image")
            {
                // A WebForms page hosting the SharpShooter viewer writes straight to the response,
                // which is why EmptyResult is returned.
                var viewer = new ViewPage();
                viewer.ViewContext = new ViewContext();

                viewer.ViewData = new ViewDataDictionary(ViewData);

                viewer.Controls.Add(viewer.LoadControl(typeof(PerpetuumSoft.Reporting.Web.SharpShooterWebViewer), null));

                viewer.ProcessRequest(this.HttpContext.ApplicationInstance.Context);

                return new EmptyResult();
            }

            return PartialView("ReportView");
        }

        protected override void OnException(ExceptionContext filterContext)
        {
            Log.Error(filterContext.Exception, "HomeController unhandled exception.");
            base.OnException(filterContext);
        }

        private IReport createReport(string name)
        {
            // A missing name returns null, so QueryReport then throws on report.DisplayName.
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Report name not found in session cash.");
                return null;
            }

            // A new plugin instance is built so rights are evaluated for the current user.
            var plugin = new IncidentManagerPluginImpl(_storage);
            // SingleOrDefault throws if two descriptors share a name.
            var desc = plugin.ReportDescriptors.SingleOrDefault(report => report.Name == name);

            if (desc == null)
            {
                DRAREREX.Intellect.DataTypes.Guard.ThrowValueNotSupported(name, "name");
            }
            return plugin.CreateReport(desc.ReportType);
        }
    }
}
