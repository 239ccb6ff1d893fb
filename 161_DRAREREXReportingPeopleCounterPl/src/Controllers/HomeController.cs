/*
 * Serves the plugin's entry page, the settings form for a chosen report and the rendered report
 * result, for users in the PeopleCounterOperator role. The form posts back to Result, which turns
 * the bound IReport into a PerpetuumSoft report source and shows it. Viewer requests that carry
 * guid and format in the query string skip report building and go to the SharpShooter handling
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using PerpetuumSoft.Reporting.DOM;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Logging;
using PerpetuumSoft.Reporting.Web;
using DRAREREX.Reporting.PeopleCounterPlugin.ViewModels;
using DRAREREX.Intellect.PeopleCounter;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Reporting.PeopleCounterPlugin.Models;

// ReSharper disable once CheckNamespace
namespace DRAREREX.Reporting.PeopleCounterPlugin.Controllers
{
    [HandleError]
    [Obsolete]
    [DRAREREX.Reporting.Utility.AjaxAuthorize(AllowRoles = new[] { "PeopleCounterOperator" }, QueryStringKeys = new[] { "guid", "format" })]
    public partial class HomeController : BaseController
    {
        // Set once per controller instance; Index only checks it for null to decide whether
        // point-of-sale features are shown.
        private PosStorage _posStorage;

        // ReSharper disable once RedundantNameQualifier
        public HomeController()
        {
            _posStorage = DRAREREX.Intellect.Pos.PosStorage.GetInstance();
        }

        #region actions

        /// <summary>
        /// index action - Entry point for plugin
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Index()
        {
            var plugin = new PeopleCounterPluginImpl();
            var root = plugin.RootPage;

            // Only child pages of type Report become links on the entry page.
            ViewData.Model = root.ChildPages.Where((p) => p.PageType == PageType.Report)
                                 .Select(t => new NavigationLink
                                 {
                                     DisplayName = t.DisplayName,
                                     Url = t.RelativeUrl
                                 })
                                 .ToArray();

            ViewData["NavigationLinks"] = new[] 
                { 
                    new NavigationLink { DisplayName = Resources.PeopleCount }
                };

            ViewData["IsPosEnabled"] = _posStorage != null;

            return View();
        }

        /// <summary>
        /// called from UserReportLinkClick(), generates report form
        /// </summary>
        /// <param name="name">report name</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult QueryReport(string name)
        {
            // An empty name makes createReport log and return null; an unknown name goes to the
            // Guard call instead of returning.
            var report = createReport(name);

            // Points the rendered form at Home/Result, where the bound report is handled.
            ViewData["SubmitAction"] = "Result";
            ViewData["SubmitActionController"] = "Home";

            ViewData["NavigationLinks"] = new[] 
                { 
                    new NavigationLink { DisplayName = Resources.PeopleCounterReports, Url = "Index" }, 
                    new NavigationLink { DisplayName = ((ReportBase)report).DisplayName} 
                };

            // The face-recognition and summary reports' own forms (QueryReportFaceRec, QueryReport) wait with
            // those reports (csproj).
            return View("PeopleCounterReport", report);
        }

        /// <summary>
        /// called from QueryReport action, returns report
        /// </summary>
        /// <param name="report">report settings</param>
        /// <returns>report page with report</returns>
        [PerpetuumActionFilter]
        public ActionResult Result(IReport report)
        {
            // Requests from the report viewer need only guid and format, so the bound report
            // argument is ignored on that path.
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))                
            {
                return processSharpShooterRequest();
            }

            try
            {
                // A single timestamp is taken so the chosen report source is built against one
                // fixed "now".
                var now = DateTime.Now;

                PerpetuumSoft.Reporting.Components.IReportSource reportSource = null;
                // These are independent type tests rather than else-if branches, so a report
                // matching several of them gets the source from the last match.
                if (report is FaceCounterReport)
                {
                    reportSource = ((FaceCounterReport)report).GetReportSource(now);
                }
                if (report is FaceCounterByCameraReport)
                {
                    reportSource = ((FaceCounterByCameraReport)report).GetReportSource(now);
                }
                if (report is PeopleCounterReport)
                {
                    reportSource = ((PeopleCounterReport) report).GetReportSource(now);
                }
                if (report is Reports.GenderAnalyticsReport)
                {
                    reportSource = ((Reports.GenderAnalyticsReport)report).GetReportSource(now);
                }
                if (report is Reports.FaceCounterSummaryReport)
                {
                    reportSource = ((Reports.FaceCounterSummaryReport)report).GetReportSource(now);
                }
                if (report is Reports.PassReportWithPhoto)
                {
                    reportSource = ((Reports.PassReportWithPhoto)report).GetReportSource(now);
                }
                if (report is Reports.FaceRecognizedReport)
                {
                    reportSource = ((Reports.FaceRecognizedReport)report).GetReportSource(now);
                }
                // The branches of FaceCounterByFaceCaptureReport and PeopleCounterReportWithPos, declared nowhere, are
                // left out (README).

                {
                    // For Internet Explorer the document name is URL-encoded and "+" is replaced
                    // by "%20", so "Face report" becomes "Face%20report" and spaces survive in the
                    // download name.
                    if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
                    {
                        var encodedname = Server.UrlEncode(reportSource.Document.Name);
                        if (encodedname != null)
                        {
                            reportSource.Document.Name = encodedname.Replace("+", "%20");
                        }
                    }
                    // Builds a three-step breadcrumb: the report list, this report's short URL,
                    // then the result page.
                    ViewData["NavigationLinks"] = new[] { new NavigationLink { DisplayName = T("Menu", "PeopleCounterReports"), Url = "Index" }, new NavigationLink { DisplayName = ((ReportBase)report).DisplayName, Url = PeopleCounterPluginImpl.GetShortReportUrl(report.Name) }, new NavigationLink { DisplayName = Resources.PeopleCounterReportsResult } };

                    return View("Result", reportSource);
                }
            }
            catch (PerpetuumSoft.Reporting.Rendering.ScriptException e)
            {
                Log.Error(e, "GetReportData() - exception.");
                foreach (var x in e.CompilerResults.Errors)
                {
                    Log.Info(x.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetReportData() - exception.");
                // Any other failure is logged, and its message is stored under "Datasource" for
                // the Error view to show.
                ModelState.AddModelError("Datasource", ex.Message);
            }
            
            return PartialView("Error");
        }

        #endregion

        #region private methods

        /// <summary>
        /// process request from Sharpshooter.js
        /// </summary>
        /// <returns>ReportView.cshtml</returns>
        private ActionResult processSharpShooterRequest()
        {
            // && binds tighter than ||, so this branch runs either for action=export or for
            // format=image, even when no action key is present.
            if (Request.QueryString.AllKeys.Contains("action") && Request.QueryString["action"] == "export" 
                || Request.QueryString["format"] == "image")
            {
                // A standalone ViewPage hosts the SharpShooter viewer control, which writes the
                // export or image straight to the current HTTP context.
                var viewPage = new ViewPage
                    {
                        ViewContext = new ViewContext()
                    };
                viewPage.ViewData = new ViewDataDictionary(ViewData);
                viewPage.Controls.Add(viewPage.LoadControl(typeof(SharpShooterWebViewer), null));
                viewPage.ProcessRequest(HttpContext.ApplicationInstance.Context);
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
            if (string.IsNullOrEmpty(name))
            {
                Log.Error("Report name not found in session cash.");
                return null;
            }

            var plugin = new PeopleCounterPluginImpl();
            // SingleOrDefault throws InvalidOperationException if two descriptors share the name,
            // and gives null when none match.
            var descriptor = plugin.ReportDescriptors.SingleOrDefault(report => report.Name == name);
            if (descriptor == null)
            {
                DRAREREX.Intellect.DataTypes.Guard.ThrowValueNotSupported(name, "name");
            }
            // The report is created from the matched descriptor's ReportType.
            return plugin.CreateReport(descriptor.ReportType);
        }
        #endregion
    }
}
