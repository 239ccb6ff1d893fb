/*
 * Serves the operator pages of the auto reports: the report list, a parameter form for each
 * report, and the results, plus the image, camera and data endpoints those pages call. QueryReport
 * finds the report by name through createReport and renders its form, which posts back to Result.
 * Result then branches on the report's concrete type to build a report source, a recognizer grid
 * model or a statistics model. Requests that carry the guid and format query keys go to the
 * SharpShooter viewer instead. The recognizer result page loads its rows through
 * GetRecognizedNumberList and downloads through Export, while ExportReport rebuilds a report from
 * posted view-model JSON and streams it out through _export.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.UI;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Rendering;
using PerpetuumSoft.Reporting.Web;
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.CommonPluginDataSource;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Reporting.AutoPlugin.Models;
using DRAREREX.Reporting.AutoPlugin.ViewModels;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using Guard = DRAREREX.Utility.Guard;

#endregion

namespace DRAREREX.Reporting.AutoPlugin.Controllers
{
    [HandleError]
    [AjaxAuthorize(AllowRoles = new[] { "AutoOperator" }, QueryStringKeys = new[] { "guid", "format" })]
    public class HomeController : BaseController
    {
        // The shared instance from TrafficStorage.GetInstance(). GetFrame reads stored recognition
        // frames from it.
        private readonly TrafficStorage _storage2;
        private readonly IBaseStorage _baseStorage;
        // Passed to every AutoPluginImpl that createReport builds; that plugin supplies the report
        // descriptors.
        private readonly IStorage _storage;

        /// <summary>
        /// constructor
        /// </summary>
        public HomeController(IBaseStorage baseStorage, IStorage storage)
        {
            // Each injected dependency is checked with Guard.ArgumentNotNull before it is kept.
            // The traffic storage is not injected; it comes from the shared instance.
            _storage = Guard.ArgumentNotNull(storage, "storage");
            _storage2 = TrafficStorage.GetInstance();
            _baseStorage = Guard.ArgumentNotNull(baseStorage, "baseStorage");
        }

        [HttpGet]
        public ActionResult Index()
        {
            // The breadcrumb has a single entry with no link, because Index is the root of the
            // navigation.
            ViewData["NavigationLinks"] = new[]
                                          {
                                              new NavigationLink { DisplayName = T("Menu", "AutoReports") }
                                          };
            return View();
        }

        [HttpGet]
        public ActionResult QueryReport(string name)
        {
            // Resolves the report by its descriptor name. The same report object then serves as
            // the form's view model.
            IReport report = createReport(name);

            // The form posts to Home/Result, where the bound report is turned into output.
            ViewData["SubmitAction"] = "Result";
            ViewData["SubmitActionController"] = "Home";

            // Breadcrumb: a link back to Index, then the report's own display name as the current
            // page.
            ViewData["NavigationLinks"] = new[]
                                          {
                                              new NavigationLink 
                                              { 
                                                  DisplayName = T("Menu", "AutoReports"),
                                                  Url = "Index"
                                              },
                                              new NavigationLink
                                              {
                                                  DisplayName = ((ReportBase)report).DisplayName
                                              }
                                          };

            return View("QueryReport", report);
        }

        [PerpetuumActionFilter]
        public ActionResult Result(IReport report)
        {
            // When both query keys are present, the request belongs to the report viewer control,
            // so it skips the breadcrumb and report generation.
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
            {
                return processSharpShooterRequest();
            }

            // Three-level breadcrumb: the report list, the report's query form (through its short
            // URL), then the result page.
            ViewData["NavigationLinks"] = new[]
                                          {
                                              new NavigationLink 
                                              {
                                                  DisplayName = Resources.AutoReports, 
                                                  Url = "Index"
                                              },
                                              new NavigationLink
                                              {
                                                  DisplayName = ((ReportBase)report).DisplayName,
                                                  Url = AutoPluginImpl.GetShortReportUrl(report.Name)
                                              },
                                              new NavigationLink
                                              {
                                                  DisplayName = Resources.AutoReportsResult
                                              }
                                          };

            try
            {
                // TrafficLawsReport and OperatorActionsReport resolve their period against this
                // UTC time. TrafficRoadReport, RecognizersReport and TrafficStatisticsReport
                // receive the local DateTime.Now.
                DateTime utcDate = DateTime.Now.ToUniversalTime();

                // Stays null if the report matches none of the types below, and is then passed to
                // the Result view as it is.
                IReportSource reportSource = null;

                if (report is TrafficRoadReport)
                {
                    TrafficRoadReport trafficReport = (TrafficRoadReport)report;
                    reportSource = trafficReport.GetReportSource(DateTime.Now);
                }
                else if (report is TrafficLawsReport)
                {
                    TrafficLawsReport trafficReport = (TrafficLawsReport)report;
                    reportSource = trafficReport.GetReportSource(utcDate);
                }
                else if (report is OperatorActionsReport)
                {
                    OperatorActionsReport actionsReport = (OperatorActionsReport)report;
                    reportSource = actionsReport.GetReportSource(utcDate);
                }
                else if (report is RecognizersReport)
                {
                    RecognizersReport recognizersReportRailway = (RecognizersReport)report;
                    DateTime currentDate = DateTime.Now;
                    var vehicleTypes = new Dictionary<string, string>();

                    if (report is RecognizersReportAuto)
                    {
                        // Only the auto variant has vehicle types. The map sends each type to
                        // itself, and ToDictionary throws if a type appears twice.
                        vehicleTypes = ((RecognizersReportAuto)recognizersReportRailway).VehicleTypes.ToDictionary(t => t, t => t);
                        // The empty key stands for the localized "All" choice. Add throws if
                        // VehicleTypes already contained an empty string.
                        vehicleTypes.Add("", T("Shared", "All"));
                    }
                    JavaScriptSerializer jss = new JavaScriptSerializer();

                    // Internet Explorer is detected under either browser name. For it, the camera
                    // credentials and the search number are URL-encoded before they go into the
                    // model.
                    var isIe = Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer";

                    // Both period bounds are resolved from the same currentDate, so From and To
                    // share one reference time. Non-auto reports get empty vehicle-type strings.
                    var model = new RecognizerViewModel
                    {
                        Recognizers = string.Join(",", recognizersReportRailway.Recognizers),
                        Login = isIe ? Server.UrlEncode(IntellectCamera.Login) : IntellectCamera.Login,
                        Password = isIe ? Server.UrlEncode(IntellectCamera.Password) : IntellectCamera.Password,
                        ArchPassword = isIe ? Server.UrlEncode(IntellectCamera.ArchPassword) : IntellectCamera.ArchPassword,
                        Compress = IntellectCamera.Compression,
                        CamMonitorShift = 0,
                        ConnectionParameters = IntellectCamera.ConnectionParam,
                        StreamNumber = IntellectCamera.StreamNumber,
                        PeriodFrom = recognizersReportRailway.Period.GetFrom(currentDate),
                        PeriodTo = recognizersReportRailway.Period.GetTo(currentDate),
                        Name = Resources.RecognizersReport,
                        FindNumber = isIe ? Server.UrlEncode(recognizersReportRailway.FindNumber) : recognizersReportRailway.FindNumber,
                        VehicleTypes = report is RecognizersReportAuto ? string.Join(",", ((RecognizersReportAuto)recognizersReportRailway).VehicleTypes) : "",
                        VehicleTypesJson = report is RecognizersReportAuto ? jss.Serialize(vehicleTypes) : string.Empty
                    };

                    recognizersReportRailway.ClearCahse();

                    ViewData["splitterLayout"] = 1;

                    // Railway reports get their own view. Every other recognizer report shares
                    // RecognizersReportResult.
                    return View(recognizersReportRailway is RecognizersReportRailway ? "RecognizersReportResultRailway" : "RecognizersReportResult", model);
                }
                else if (report is TrafficStatisticsReport)
                {
                    DateTime currentDate = DateTime.Now;
                    TrafficStatisticsReport trafficStatisticsReport = (TrafficStatisticsReport)report;

                    // Statistics reports build a ready view model instead of a report source, and
                    // the Report view renders it.
                    var model = trafficStatisticsReport.GetReportModel(currentDate);
                    return View("Report", model);
                }

                // Reached by the road, laws and operator reports, and by any other report type
                // with a null source.
                return View("Result", reportSource);
            }
            catch (ScriptException ex)
            {
                // A script compilation failure logs each compiler error on its own line but adds
                // no model error.
                Log.Error(ex, "GetReportData() - exception.");
                foreach (var error in ex.CompilerResults.Errors)
                {
                    Log.Info(error.ToString());
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex, "GetReportData() - exception.");
                // Any other failure puts its message into ModelState under the Datasource key
                // before the shared Error partial is returned.
                ModelState.AddModelError("Datasource", ex.Message);
            }
            // Both catch blocks fall through to here. Every successful path returns earlier.
            return PartialView("Error");
        }

        // For an export action or the image format, hosts SharpShooterWebViewer in a stand-alone
        // ViewPage that writes straight to the current response. Any other viewer request gets the
        // ReportView partial.
        private ActionResult processSharpShooterRequest()
        {
            // && binds tighter than ||, so format=image qualifies even without an action key.
            if(Request.QueryString.AllKeys.Contains("action") && Request.QueryString["action"] == "export" || Request.QueryString["format"] == "image")
            {
                ViewPage viewPage = new ViewPage();
                viewPage.ViewContext = new ViewContext();
                // The page gets a copy of the controller's ViewData, so values set earlier in this
                // request reach the viewer control.
                viewPage.ViewData = new ViewDataDictionary(ViewData);

                viewPage.Controls.Add(viewPage.LoadControl(typeof(SharpShooterWebViewer), null));

                // ProcessRequest runs the page lifecycle against the live HttpContext. The
                // control's output is then already in the response, so the action returns
                // EmptyResult to keep MVC from adding anything.
                viewPage.ProcessRequest(HttpContext.ApplicationInstance.Context);
                
                return new EmptyResult();
            }

            return PartialView("ReportView");
        }

        // Logs every exception that escapes an action, then leaves the handling to the base class.
        protected override void OnException(ExceptionContext filterContext)
        {
            Log.Error(filterContext.Exception, "HomeController unhandled exception.");
            base.OnException(filterContext);
        }

        // Builds a new AutoPluginImpl on each call and creates the report whose descriptor name
        // matches exactly.
        private IReport createReport(string name)
        {
            // A null or empty name is logged and yields null instead of a report.
            if(String.IsNullOrEmpty(name))
            {
                Log.Error("Report name not found in session cash.");
                return null;
            }

            var plugin = new AutoPluginImpl(_storage);
            // SingleOrDefault throws if two descriptors share the name; no match gives null.
            var descriptor = plugin.ReportDescriptors.SingleOrDefault(report => report.Name == name);

            if(descriptor == null)
            {
                // An unknown name is reported through Guard before descriptor is dereferenced.
                Guard.ThrowValueNotSupported(name, "name");
            }

            return plugin.CreateReport(descriptor.ReportType);
        }

        /// <summary>
        /// Получить полный кадр 
        /// </summary>
        /// <param name="frameId">идентификатор в iTrafic</param>
        /// <returns>кадр</returns>
        [HttpGet]
        public ActionResult GetFrame(string frameId)
        {
            // The frame is looked up in the traffic storage first. A null or empty array means it
            // is not stored there.
            byte[] bmpFrame = _storage2.GetRecognizeNumberFrame(frameId);
            
            if(bmpFrame == null || bmpFrame.Length == 0)
            {
                // The fallback fetches the frame by id from the GetImage/Frames endpoint of the
                // LPR server. The base address comes from the lpserverUrl app setting, or a local
                // default when that setting is absent.
                string frameUrl = String.Format("{0}/GetImage/Frames/{1}",
                    ConfigurationManager.AppSettings["lpserverUrl"] ?? "http://localhost:10001/lprserver",
                    frameId);
                bmpFrame = _functionality.RequestWebImage(frameUrl);
            }

            // The bytes are returned as image/jpg whatever their source.
            return File(bmpFrame, "image/jpg");
        }

        /// <summary>
        /// Получить полный кадр 
        /// </summary>
        /// <param name="path">путь к кадру</param>
        /// <returns>кадр</returns>
        [HttpGet]
        public ActionResult GetSecondaryFrame(string path)
        {
            // Only a file of the recognizer's frame storage (LprDB.Path), where the reports find the frames, is served.
            var storage = Path.GetFullPath(Path.Combine((Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\DRAREREX\INTELLECT\URMLPR", "LprDB.Path", "") ?? "").ToString(), "."));
            // Appending the separator to the root rejects a sibling folder that only shares the
            // prefix, such as Frames2 next to Frames. GetFullPath resolves ".." segments first,
            // and the comparison ignores case.
            if (!Path.GetFullPath(path).StartsWith(storage.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                return HttpNotFound();
            return File(path, "image/jpg");
        }

        [HttpGet]
        public ActionResult GetCamIp(string camId)
        {
            // The camera is resolved with the host name of the current request. Only its IP
            // address is returned.
            var camera = new IntellectCamera(camId, HttpContext.Request.Url.DnsSafeHost);
            // AllowGet is required because MVC refuses JSON responses to GET requests by default.
            // The IP is sent under the key camId.
            return Json(new { camId = camera.IpAddress } , JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult GetRecognizedNumberList(string reportName, string findNumber, string recognizers,
            string vehicleTypes, DateTime from, DateTime to, string sidx, string sord, int page, int rows)
        {
            // jqGrid sends its search filters as a JSON string in the filters form field. An empty
            // string is deserialized when that field is absent.
            var filter = JsonConvert.DeserializeObject<JqGridFilter>(Request.Form["filters"] == null
                                                                         ? ""
                                                                         : Request.Form["filters"]);
            // Only the name "Railway" selects the railway report. Any other value uses the auto
            // report, created without vehicle types that are then set from the comma list.
            RecognizersReport logic = reportName == "Railway" ? new RecognizersReportRailway() : (RecognizersReport) new RecognizersReportAuto(null);
            // recognizers and vehicleTypes must not be null, since both are split directly. Empty
            // entries are kept, so "a,,b" gives three items.
            var recognizersArray = recognizers.Split(new[] { ',' });
            if (reportName != "Railway")
            {
                ((RecognizersReportAuto)logic).VehicleTypes = vehicleTypes.Split(new[] {','});
            }

            int total;
            // total receives the count of all matching records, not just the records on this page.
            var list = logic.GetCasheData(from, to, findNumber, recognizersArray, sidx, sord, page, rows, out total, filter);
            
            Log.Debug("recognizers auto report got records from DB.");

            // The paging shape jqGrid expects: total is the page count rounded up, so 45 records
            // at 20 rows give ceil(2.25) = 3. page is echoed back, and rows carries this page's
            // data.
            var jsonResult = Json(new
                                {
                                    total = (int)Math.Ceiling(total / (float)rows),
                                    records = total,
                                    page,
                                    rows = list
                                }, JsonRequestBehavior.AllowGet);

            // Lifts the serializer's length cap so that large pages are not rejected.
            jsonResult.MaxJsonLength = int.MaxValue;
            return jsonResult;
        }

        [HttpPost]
        public ActionResult Export(string reportName, string[] recognizers, string findNumber, DateTime from,
            DateTime to, string format, JqGridFilter filters, IEnumerable<string> vehicleTypes, int pageSize = 1000, int page = 0)
        {
            // The same Railway/auto choice as in GetRecognizedNumberList, except that the auto
            // report receives its vehicle types through the constructor.
            RecognizersReport report = reportName == "Railway" ? new RecognizersReportRailway() : (RecognizersReport) new RecognizersReportAuto(vehicleTypes);
            var stream = report.Export(recognizers, findNumber, from, to, format, filters, page, pageSize);

            var reportName1 = report.DisplayName;

            if (format == "PDF")
            {
                // PDF file names carry the 1-based record range of the zero-based page: page 2
                // with pageSize 1000 gives Name_2001-3000.
                reportName1 = string.Format("{0}_{1}-{2}", reportName1, page*pageSize + 1, (page + 1)*pageSize);
            }

            // _functionality writes the response, and EmptyResult keeps MVC from adding any
            // output.
            _functionality.Export(Response, format, reportName1, stream, Request.Browser.Browser);

            return new EmptyResult();
        }

        [HttpPost]
        public ActionResult ExportReport(string baseViewModelJson, string format)
        {
            // The posted JSON carries the report name and its parameter values. The report is
            // recreated by that name and then loaded with those values.
            BaseReportViewModel viewmodel = JsonConvert.DeserializeObject<BaseReportViewModel>(baseViewModelJson);
            ReportBase report = (ReportBase) createReport(viewmodel.ReportName);

            report.SetReportViewModel(viewmodel);

            var stream = new MemoryStream();
            // "Excel" produces XLSX; any other format string produces PDF.
            report.Generate(stream,
            format == "Excel" ? ReportFormat.Xlsx : (IReportFormat)ReportFormat.Pdf ,
            		DateTime.Now);

            return _export(stream, format, report.DisplayName);
        }

        // Streams a generated report to the client as a file download, then ends the request.
        private ActionResult _export(MemoryStream stream, string format, string reportName)
        {
            string extention = string.Empty;
            string mime = string.Empty;
            // Only "PDF" and "Excel" are mapped. Any other format leaves both the extension and
            // the MIME part empty.
            switch (format)
            {
                case "PDF":
                    extention = "pdf";
                    mime = "pdf";
                    break;
                case "Excel":
                    extention = "xlsx";
                    mime = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
            }

            // The file name joins the report name, the current local time in the server culture's
            // default format, and the extension.
            string filename = string.Format("{0}_{1}.{2}",
                reportName, DateTime.Now, extention);

            // передача имени на побитовом уровне, чтобы корректно работало в IE8  
            if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
            {
                // UrlEncode turns spaces into "+", and the replace converts them to %20 so that
                // the browser shows spaces.
                filename = Server.UrlEncode(filename);
                if (filename != null) filename = filename.Replace("+", "%20");
            }

            // Any buffered output is discarded, so only the file bytes are sent.
            Response.ClearContent();
            Response.Clear();

            // Caching is turned off, and the attachment disposition makes the browser save the
            // file rather than display it.
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + filename + "\";");
            Response.ContentType = "application/" + mime;
            stream.WriteTo(Response.OutputStream);
            Response.Flush();
            // After the flush, SuppressContent and CompleteRequest stop ASP.NET from writing more
            // content or running the rest of the pipeline, so the EmptyResult below adds nothing.
            System.Web.HttpContext.Current.Response.Flush();
            System.Web.HttpContext.Current.Response.SuppressContent = true;
            System.Web.HttpContext.Current.ApplicationInstance.CompleteRequest();

            return new EmptyResult();
        }
    }
}
