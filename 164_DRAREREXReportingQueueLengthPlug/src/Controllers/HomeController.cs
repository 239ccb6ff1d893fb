/*
 * Serves the MVC pages of the queue length reports: a landing page, a parameter form for one
 * report chosen by name, and a result page. The result page either shows a limit-overflow detail
 * view or renders a report document through the PerpetuumSoft viewer. Access requires the
 * QueueLengthOperator role, and the guid and format query-string keys are listed with the
 * authorization attribute. Result handles both form submits and viewer callbacks carrying guid and
 * format; it hands the callbacks to processSharpShooterRequest. Failures are logged and shown
 * through the Error partial.
 */
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using System;
using System.Linq;
using System.Web.Mvc;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Rendering;
using PerpetuumSoft.Reporting.Web;
using DRAREREX.Logging;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting.Components;
using System.Web.UI;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.QueueLengthPlugin.Models;
using DRAREREX.Reporting.QueueLengthPlugin.ViewModels;
using System.Web.Script.Serialization;
using MoreLinq;
using DRAREREX.Intellect.QueueLength;
using DRAREREX.Reporting.Plugin.Helpers;
using PerpetuumSoft.Reporting;
using DRAREREX.Intellect.QueueLength.Models;
using IntellectCamera = DRAREREX.Reporting.Plugin.Helpers.IntellectCamera;


namespace DRAREREX.Reporting.QueueLengthPlugin.Controllers
{
    [HandleError, AjaxAuthorize(AllowRoles = new[] { "QueueLengthOperator" }, QueryStringKeys = new[] { "guid", "format" })]
    [Obsolete]
    public class HomeController : Controller
    {
        [HttpGet]
        public ActionResult Index()
        {
            // A single breadcrumb entry with no Url marks the landing page as the current
            // location.
            ViewData["NavigationLinks"] = new[]
            {
                new NavigationLink { DisplayName = Resources.QueueLengthReports },       
            };
            return View();
        }

        [HttpGet]
        public ActionResult QueryReport(string name)
        {
            IReport report = createReport(name);

            // Stores, under ViewData, the action and controller names that are passed to the
            // LoadReport view, here Result on this controller.
            ViewData["SubmitAction"] = "Result";
            ViewData["SubmitActionController"] = "Home";
            ViewData["NavigationLinks"] = new[]
                                              {
                                                  new NavigationLink { DisplayName = Resources.QueueLengthReports, Url = "Index" },
                                                  new NavigationLink { DisplayName = ((ReportBase)report).DisplayName }
                                              };
            return View("LoadReport", report);
        }

        [PerpetuumActionFilter]
        public ActionResult Result(IReport report)
        {
            //Проверяем, нужен ли нам обработчик запроса по guid
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
            {
                // Requests carrying both guid and format skip report building entirely.
                return processSharpShooterRequest();
            }

            // Captured once so that the data query and the From and To bounds shown in the view
            // all resolve the period against the same instant.
            var now = DateTime.Now;
            ReportBase reportBase = (ReportBase)report;
            try
            {
                ViewData["NavigationLinks"] = new[]
                {
                    new NavigationLink { DisplayName = Resources.QueueLengthReports, Url = "Index" },
                    new NavigationLink { DisplayName = reportBase.DisplayName, Url = QueueLengthPluginImpl.GetShortReportUrl(report.Name) },
                    new NavigationLink { DisplayName = Resources.QueueLengthReportsResult }
                };

                if (reportBase is LimitOverflowReport)
                {
                    var lim = reportBase as LimitOverflowReport;
                    var data = lim.GetReportDataValues(now);
                    var viewModel = new LimitOverflowViewModel(route => Url.Action("LimitOverflowDetail", "Home", route))
                    {
                        Data = data,
                        Cameras = new JavaScriptSerializer().Serialize(data.DistinctBy(d => d.ObjId).ToDictionary(d => d.ObjId,
                        d => new { Camera = QLStorage.GetInstance().GetLinkedCameras(d.ObjId, "OCCUPANCY_COUNTER").ToList().FirstOrDefault() })),
                        DataValuesJson = new JavaScriptSerializer().Serialize(data),
                        DataCountJson = new JavaScriptSerializer().Serialize(data.GroupBy(g => new { g.DetectorName, g.ObjId })
                            .Select(s => new { s.Key.DetectorName, s.Key.ObjId, Count = s.Count() }).ToList()),
                        SourceType = "OCCUPANCY_COUNTER",
                        ReportName = report.Name,
                        ResultUrl = Url.Action("LimitOverflowResult", "Home"),
                        From = lim.Period.GetFrom(now),
                        To = lim.Period.GetTo(now),
                        Compress = IntellectCamera.Compression,
                        Login = IntellectCamera.Login,
                        Password = IntellectCamera.Password,
                        ArchPassword = IntellectCamera.ArchPassword,
                        CamMonitorShift = IntellectCamera.CamMonitorShift,
                        ConnectionParam = IntellectCamera.ConnectionParam,
                        StreamNumber = IntellectCamera.StreamNumber
                    };

                    return View("LimitOverflowDetail", viewModel);
                }

                IReportSource reportSource;

                // Any report that is not an AverageQueueLengthReport is treated as a
                // QueueLengthReport. Any other type makes the cast throw InvalidCastException,
                // which the general catch turns into the Error partial.
                if (((ReportBase)report) is AverageQueueLengthReport)
                    reportSource = ((AverageQueueLengthReport)report).GetReportSource(now);
                else
                    reportSource = ((QueueLengthReport)report).GetReportSource(now);

                // UrlEncode turns spaces into '+', so for Internet Explorer the name is rewritten
                // with %20. For example, 'Queue report' becomes 'Queue+report' and then
                // 'Queue%20report'.
                if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
                {
                    string documentName = Server.UrlEncode(reportSource.Document.Name);

                    if (documentName != null)
                    {
                        reportSource.Document.Name = documentName.Replace("+", "%20");
                    }
                }

                return View("Result", reportSource);
            }
            catch (ScriptException scriptException)
            {
                Log.Error(scriptException, "GetReportData() - exception.");

                // Script compile errors are logged one per line. No model error is added, so the
                // Error partial gets no message for this case.
                foreach (var err in scriptException.CompilerResults.Errors)
                {
                    Log.Info(err.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetReportData() - exception.");

                // Passes the exception message to the Error partial under the Datasource key.
                ModelState.AddModelError("Datasource", ex.Message);
            }
            return PartialView("Error");
        }

        private ActionResult processSharpShooterRequest()
        {
            // Export actions and image requests are run through the viewer control on a standalone
            // WebForms page that writes the response directly. Other callbacks get the ReportView
            // partial.
            if ((Request.QueryString.AllKeys.Contains("action") && Request.QueryString["action"] == "export") || Request.QueryString["format"] == "image")
            {
                //этот код необходим для правильного проброcа модели
                //несмотря на то что все методы работают нам нужно присвоить их ViewData, который используют контролы.
                ViewPage page = new ViewPage
                {
                    ViewContext = new ViewContext()
                };
                // Copies the controller's ViewData so the viewer control sees the same data the
                // actions prepared.
                page.ViewData = new ViewDataDictionary(this.ViewData);
                page.Controls.Add(page.LoadControl(typeof(SharpShooterWebViewer), null));
                page.ProcessRequest(HttpContext.ApplicationInstance.Context);

                // The page has already processed the request, so MVC must write nothing more.
                return new EmptyResult();
            }

            return PartialView("ReportView");
        }

        protected override void OnException(ExceptionContext filterContext)
        {
            // Logs before base handling, so exceptions that escape any action are recorded,
            // including those thrown outside Result's try block.
            Log.Error(filterContext.Exception, "HomeController unhandled exception.");

            base.OnException(filterContext);
        }

        private IReport createReport(string name)
        {
            // An empty name is logged and yields null instead of a report.
            if (String.IsNullOrEmpty(name))
            {
                Log.Error("Report name not found in session cash.");
                return null;
            }


            var plugin = new QueueLengthPluginImpl();
            // SingleOrDefault throws if two descriptors share the name. When nothing matches,
            // Guard.ThrowValueNotSupported is called with the name.
            var descriptor = plugin.ReportDescriptors.SingleOrDefault(report => report.Name == name);

            if (descriptor == null)
            {
                Guard.ThrowValueNotSupported(name, "name");
            }

            return plugin.CreateReport(descriptor.ReportType);
        }

        /// <summary>
        /// Получение камер, привязанных на детектор.
        /// </summary>
        [HttpGet]
        public ActionResult EnterArchive(string sourceId, string sourceType)
        {
            // First throws InvalidOperationException when nothing is linked, and that exception
            // then goes through OnException. Otherwise the JSON always reports success with an
            // archiveDepth of 8.
            var linkedCameras = QLStorage.GetInstance().GetLinkedCameras(sourceId, sourceType);

            var camera = linkedCameras.First();
            return Json(new { success = true, error = string.Empty, archiveDepth = 8L }, JsonRequestBehavior.AllowGet);
        }
    }
}
