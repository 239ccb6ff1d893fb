/*
 * Serves the common reports pages. Index lists the plugin's report pages. QueryReport builds a
 * report by name for its parameter form, and the POST ReportResult picks the view by the bound
 * report's runtime type. Any request whose query string has both guid and format keys goes instead
 * to the SharpShooter web viewer, which writes straight to the response. The export actions
 * rebuild a report from request values, generate it into a MemoryStream and hand it to _export,
 * which sends it as an attachment and ends the request. The remaining endpoints pass grid
 * selection state for a report id to EventsGridLoader.GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Services;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.AccessManager.ViewModels;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.CommonPlugin.Models.Reports;
using DRAREREX.Reporting.CommonPlugin.Resources;
using DRAREREX.Reporting.CommonPlugin.ViewModels;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.SharedFunctionality.Types;
using DRAREREX.Reporting.Utility;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Rendering;
using PerpetuumSoft.Reporting.Web;

namespace DRAREREX.Reporting.CommonPlugin.Controllers
{ 
	/// <summary>
	/// Actions without their own AjaxAuthorize, such as the exports, the grid endpoints and
	/// GetPhoto, are covered only by this class-level role list.
	/// </summary>
	[HandleError]
	[AjaxAuthorize(AllowRoles = new[] { "CommonReportOperator", "Administrator" })]
	public class ReportController : Controller
    {
        private const long ENABLE_SUSPENDED_REACTION = 8;
        private IStorage _storage;

		// Storage is mandatory, and it is passed to the plugin, report and grid loader objects
		// that the actions construct.
		public ReportController(IStorage storage)
		{
		    _storage = Guard.ArgumentNotNull(storage, "storage");
		}

		[AjaxAuthorize(AllowRoles = new[] { "CommonReportOperator" })]
        [HttpGet]
        public ActionResult Index()
        {
            // A new plugin is built for each request; only child pages of type Report become
            // links, each carrying the page's display name and relative URL.
            var plugin = new CommonPluginImpl(_storage);
            
            Guard.Assert(plugin.RootPage != null, "plugin.RootPage is null");
            var childpages = plugin.RootPage.ChildPages;
            ViewData.Model = childpages.Where(p => p.PageType == PageType.Report).Select(t => 
                new NavigationLink
                    {
                    DisplayName = t.DisplayName,
                    Url = t.RelativeUrl
                }).ToArray();
            // The breadcrumb has a single entry with no URL, which marks the current page.
            ViewData["NavigationLinks"] = new[]
                {
                    new NavigationLink
                        {DisplayName = Resources.Resources.CommonReports}
                };
            return View();
        }

		[HttpGet]
        [AjaxAuthorize(AllowRoles = new[] { "CommonReportOperator" })]
		public ActionResult QueryReport(string name)
		{
			// An unknown name fails inside createReport, so it never reaches the view.
			IReport report = createReport(name);

			// The parameter form posts back to ReportResult on this controller.
			ViewData["SubmitAction"] = "ReportResult";
			ViewData["SubmitActionController"] = "Report";
			// The cast to ReportBase throws InvalidCastException for a report that does not derive
			// from it; the last breadcrumb has no URL because it is the current page.
			ViewData["NavigationLinks"] = new[]
                {
                    new NavigationLink
                        {DisplayName = Resources.Resources.CommonReports, Url = "Index"},
                    new NavigationLink
                        {DisplayName = ((ReportBase)report).DisplayName}
                };
			return View("QueryReport", report);
		}
        
        [ActionName("ReportResult")]
        [PerpetuumActionFilter]
        [HttpPost]
        [HandleError]
        [AjaxAuthorize(AllowRoles = new[] { "CommonReportOperator" })]
        public ActionResult ReportResult(IReport report)
        {
            // SharpShooter viewer callbacks reuse this URL with guid and format query keys; they
            // are handled before the report or breadcrumbs are touched.
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
            {
                return processSharpShooterRequest();
            }
            // Three-level trail: the middle link returns to this report's parameter form through
            // its short URL.
            ViewData["NavigationLinks"] = new[]
                {
                    new NavigationLink
                        {DisplayName = Resources.Resources.CommonReports, Url = "Index"},
                    new NavigationLink
                        {DisplayName = ((ReportBase)report).DisplayName, Url = CommonPluginImpl.GetShortReportUrl(report.Name)},
                    new NavigationLink
                        {DisplayName = Resources.Resources.CommonReportsResult}
                };

            try
            {
				// The type tests run in order and the first match returns, so a report that
				// matches an earlier type never reaches a later check.
				if (report is GraphicReportEvents)
				{
					return CustomReportResult(report);
				}

				if (report is ProtocolReport)
				{
					return ProtocolEventDetailReport((ProtocolReport)report, DateTime.Now);
				}

				if (report is ProtocolByDepartmentReport)
				{
					return ProtocolEventDetailReport((ProtocolByDepartmentReport)report, DateTime.Now);
				}

				if (report is OperatorEventsReport)
				{
					var data = ((OperatorEventsReport)report).GetReport(DateTime.Now);
                    return View("OperatorEventsReport", data);
				}

                if (report is CameraReport)
                {
                    // The camera report is given the host name the request was addressed to.
                    return View("Result", ((CameraReport)report).GetReportSource(DateTime.Now, HttpContext.Request.Url.DnsSafeHost));
                }

                if (report is UpdateReport)
                {
                    var reportModel = ((UpdateReport)report).GetReportModel(DateTime.Now);
                    return View("Report", reportModel);
                }

                if (report is ObjStatesReport)
                {
                    return View("Result", ((ObjStatesReport)report).GetReportSource(DateTime.Now));                    
                }

			    // The as-cast with a null check does the type test and the cast in one step.
			    var updatePersonReport = report as UpdatePersonReport;
			    if (updatePersonReport != null)
			    {
			        var report1 = updatePersonReport;
			        // Columns holds a JSON array of name and description pairs. They replace the
			        // person columns on the shared PersonsAndDepartments instance before the model
			        // is built. A JSON null yields a null list, so Select throws and the general
			        // catch below returns the Error view.
			        var personsColumns = JsonConvert.DeserializeObject<List<CheckListWithDescriptionData>>(report1.Columns);
			        var columns = personsColumns.Select(c => new PersonColumn(c.Name, c.Description)).ToList();
			        PersonsAndDepartments.GetInstance().UpdatePersonColumns(columns);
			        var reportModel = report1.GetReportModel(DateTime.Now);
			        return View("Report", reportModel);
			    }
            }
            catch (ScriptException ex)
            {
                // Script compilation failures log each compiler error at Info level but add no
                // ModelState error, so the Error view carries no data-source message for them.
                Log.Error(ex, "GetReportData() - exception.");
                foreach (var error in ex.CompilerResults.Errors)
                {
                    Log.Info(error.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "GetReportData() - exception.");
                // Other failures show the exception message to the user through the
                // DataSourceError format string.
                ModelState.AddModelError("Datasource", string.Format(Resources.Resources.DataSourceError, ex.Message));
            }

            // This is reached after any caught exception, and also when the report matches none of
            // the types tested above.
            return PartialView("Error");
        }

		// Rebuilds an operator events report from query values instead of a bound model. Operators
		// and objects are comma-separated lists, and a null list throws on Split. Only "Excel"
		// selects xlsx; every other format value generates PDF.
		public ActionResult ExportOperatorEventsReport(string operators, string objects, DateTime from, DateTime to, string format)
		{
			var report = new OperatorEventsReport(_storage);
			report.Operators = operators.Split(',');
			report.Objects = objects.Split(',');
			report.Period.SetFrom(from);
			report.Period.SetTo(to);
            // The period type is set to UserDefinedPeriodWithTime so the explicit from/to bounds are
            // used rather than a relative period.
            report.Period.CurrentPeriodType = DatePeriodType.UserDefinedPeriodWithTime;

            var stream = new MemoryStream();
            report.Generate(stream, format == "Excel" ? ReportFormat.Xlsx : ReportFormat.Pdf, DateTime.Now);

            return _export(stream, format, report.DisplayName);
		}

		// The format is passed both to ReportFormat.GetFormat and, unchanged, to _export. The
		// switch in _export recognises only PDF, Pdf, Excel, Csv and CSV when it picks the
		// extension and content type.
		[HandleError]
		public ActionResult ExportProtocolReport(string reportId, int filter, string camId, string stringFilter, int maxRowsCount, DateTime from, DateTime to, string format)
		{
			var report = new ProtocolReport(_storage);
			report.ReportId = reportId;
			report.Filter = filter;
			report.CamId = camId;
			report.StringFilter = stringFilter;
			report.MaxRowsCount = maxRowsCount;

            report.Period.SetFrom(from);
            report.Period.SetTo(to);
            report.Period.CurrentPeriodType = DatePeriodType.UserDefinedPeriodWithTime;
            var stream = new MemoryStream();
            // An ArgumentNullException from Generate is taken to mean the cached report data is
            // gone. The user then gets the localized regenerate message in the Message partial
            // instead of a file.
            try
            {
                report.Generate(stream, ReportFormat.GetFormat(format), DateTime.Now);
            }
            catch (ArgumentNullException)
            {
                ModelState.AddModelError("Datasource",
                                         SharpShooterMultiLanguage.GetInstance(null).GetString("Reporting.Web",
                                                                                               "The report is not found in the cache. Please regenerate the report."));
                return PartialView("Message");
            }
            return _export(stream, format, report.DisplayName);
		}

		// Follows the same flow as ExportProtocolReport, with an extra comma-separated departments
		// list that a null value breaks on Split.
		[HandleError]
		public ActionResult ExportProtocolByDepartmentReport(string reportId, int filter, string camId, string stringFilter, int maxRowsCount, 
            DateTime from, DateTime to, string departments, string format)
		{
            var report = new ProtocolByDepartmentReport(_storage);
            report.ReportId = reportId;
            report.Filter = filter;
            report.CamId = camId;
            report.StringFilter = stringFilter;
            report.MaxRowsCount = maxRowsCount;
            report.Period.SetFrom(from);
            report.Period.SetTo(to);
            report.PersonsOrDepartments = departments.Split(',');
            report.Period.CurrentPeriodType = DatePeriodType.UserDefinedPeriodWithTime;
			var stream = new MemoryStream();
            try
            {
                report.Generate(stream, ReportFormat.GetFormat(format), DateTime.Now);
            }
            catch (ArgumentNullException)
            {
                ModelState.AddModelError("Datasource",
                                         SharpShooterMultiLanguage.GetInstance(null).GetString("Reporting.Web",
                                                                                               "The report is not found in the cache. Please regenerate the report."));
                return PartialView("Message");
            }
            return _export(stream, format, report.DisplayName);
		}

		// Renders a graphic events report. GetReportData returns the data plus a template key, and
		// the key is looked up in the resource strings. LocalizationHelper loads the embedded
		// template named by that string, and the renderer merges template and data. The report
		// must be a GraphicReportEvents, or the casts throw.
		public ActionResult CustomReportResult(IReport report)
		{
			TemplateParameters templateParameters;
			string templateKey;

			// One timestamp is shared, so the data and the period bounds in the file name are
			// resolved against the same moment.
			var date = DateTime.Now;

			var data = ((GraphicReportEvents)report).GetReportData(date, out templateParameters, out templateKey);
			var docName = ((GraphicReportEvents)report).GetDocumentTitle();
		    var pDnPeriod = ((GraphicReportEvents) report).Period;

			var resourceString = Resources.Resources.ResourceManager.GetString(templateKey);

			var templateContent = LocalizationHelper.GetTemplateContent(resourceString);

			// The using block disposes the renderer as soon as the ViewResult is returned, before
			// MVC executes that result.
			using (var renderer = new ReportDocumentRenderer())
			{
				var source = renderer.RenderDocument(templateContent, data);
				if (!string.IsNullOrWhiteSpace(docName))
				{
				    // Internet Explorer gets the title URL-encoded, with spaces as %20 instead of
				    // +.
				    if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
				    {
				        docName = Server.UrlEncode(docName)?.Replace("+", "%20");
				    }
				    // A title "Door events" becomes "Door_events_<from>-<to>", with spaces,
				    // slashes and colons in the period bounds also turned into underscores.
				    source.Document.Name = String.Format("{0}_{1}-{2}", docName,
				        pDnPeriod.GetFrom(date), pDnPeriod.GetTo(date))
						.Replace(" ", "_")
						.Replace("/", "_")
						.Replace(":", "_");
				}

				return View("Result", source);
			}
		}
		// When ReportWithTheScreen is set, the grid data is serialized to JSON and sent with the
		// report camera's id and address to the ResultWithTheScreen view; otherwise the plain
		// protocol model goes to ProtocolReport.
		internal ActionResult ProtocolEventDetailReport(ProtocolReport report, DateTime generateDate)
        {
            ViewData["splitterLayout"] = 1;
            if (report.ReportWithTheScreen)
            {
                // A camera whose address equals FaceReplaceCameraIpFrom is given
                // FaceReplaceCameraIpTo instead. Missing settings become empty strings, so a
                // camera with an empty address is also given the To value.
                var cleverCamerasIpFrom = ConfigurationManager.AppSettings["FaceReplaceCameraIpFrom"] ?? string.Empty;
                var cleverCamerasIpTo = ConfigurationManager.AppSettings["FaceReplaceCameraIpTo"] ?? string.Empty;

                var cam = new IntellectCamera(report.CamId, HttpContext.Request.Url.DnsSafeHost);
                if (cam.IpAddress == cleverCamerasIpFrom)
                {
                    cam.IpAddress = cleverCamerasIpTo;
                }

                var model = new CommonReportWithCameras
                {
                    JsonGrid = JsonConvert.SerializeObject(report.GetReportData(generateDate)),
                    CameraId = cam.CameraID,
                    CameraIpAddress = cam.IpAddress,
                };
                return View("ResultWithTheScreen", model);
            }
            var protocolModel = report.GetReport(DateTime.Now);
            return View("ProtocolReport", protocolModel);
        }

		// Mirrors the ProtocolReport overload for department-filtered reports; only the report
		// type and the view for the plain path differ.
		internal ActionResult ProtocolEventDetailReport(ProtocolByDepartmentReport report, DateTime generateDate)
        {
            ViewData["splitterLayout"] = 1;
            if (report.ReportWithTheScreen)
            {
                var cleverCamerasIpFrom = ConfigurationManager.AppSettings["FaceReplaceCameraIpFrom"] ?? string.Empty;
                var cleverCamerasIpTo = ConfigurationManager.AppSettings["FaceReplaceCameraIpTo"] ?? string.Empty;

                var cam = new IntellectCamera(report.CamId, HttpContext.Request.Url.DnsSafeHost);
                if (cam.IpAddress == cleverCamerasIpFrom)
                {
                    cam.IpAddress = cleverCamerasIpTo;
                }

                var model = new CommonReportWithCameras
                {
                    JsonGrid = JsonConvert.SerializeObject(report.GetReportData(generateDate)),
                    CameraId = cam.CameraID,
                    CameraIpAddress = cam.IpAddress,
                };
                return View("ResultWithTheScreen", model);
            }
            var protocolModel = report.GetReport(DateTime.Now);
            return View("ProtocolByDepartmentReport", protocolModel);
        }

        // Handles the viewer's own GET requests. Requests with guid and format go to
        // processSharpShooterRequest, and action=export without them runs the viewer control
        // directly. Any other request gets the ReportView partial.
        [HttpGet]
        [PerpetuumActionFilter]
        [AjaxAuthorize(AllowRoles = new[] { "CommonReportOperator" })]
        public ActionResult ReportResult(string reportId)
        {
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
            {
                return processSharpShooterRequest();
            }
            if (Request.QueryString.AllKeys.Contains("action") && Request.QueryString["action"] == "export")
            {
                // A temporary WebForms ViewPage hosts the SharpShooterWebViewer control, so its
                // ProcessRequest writes the output straight to the current response. The
                // EmptyResult returned afterwards adds nothing to it.
                var page = new ViewPage
                    {
                    ViewContext = new ViewContext
                    ()
                };
                page.ViewData = new ViewDataDictionary(ViewData);
                page.Controls.Add(
                    page.LoadControl(
                        typeof (SharpShooterWebViewer), null));
                page.ProcessRequest(HttpContext.ApplicationInstance.Context);

                return new EmptyResult();
            }
            return PartialView("ReportView");
        }

        // Returns one page of the events selected for reportId, sorted and filtered by the loader;
        // GET is allowed for this JSON.
        [WebMethod]
        public ActionResult GetSelectedEvents(string reportId, string sidx, string sord, int page, int rows, string filters = "")
        {
            var result = EventsGridLoader.GetInstance(_storage).GetSelectedNodes(reportId, page, sidx, sord, filters);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        // Seeds the selection held by the loader for reportId from a JSON array of nodes; the
        // Update actions below then change that state one step at a time.
        [HttpPost]
        public void InitializeSelectedNodes(string reportId, string selectedEvents)
        {
            var events = JsonConvert.DeserializeObject<IEnumerable<Node>>(selectedEvents);
            EventsGridLoader.GetInstance(_storage).InitializeSelectedNodes(reportId, events);
        }

        // isAdd chooses between adding and removing the same deserialized list; the event, object
        // and type update actions all follow this pattern.
        [HttpPost]
        public void UpdateSelectedEvent(string reportId, string selectedEvents, bool isAdd)
        {
            var events = JsonConvert.DeserializeObject<List<Node>>(selectedEvents);
            if (isAdd)
            {
                EventsGridLoader.GetInstance(_storage).AddSelectedNodes(reportId, events);
            }
            else
            {
                EventsGridLoader.GetInstance(_storage).DeleteSelectedNodes(reportId, events);
            }
        }

        [HttpPost]
        public void UpdateSelectedObject(string reportId, string selectedObject, bool isAdd)
        {
            // A single JSON object is deserialized here, not an array.
            var obj = JsonConvert.DeserializeObject<IntellectObject>(selectedObject);
            if (isAdd)
            {
                EventsGridLoader.GetInstance(_storage).AddSelectedObject(reportId, obj);
            }
            else
            {
                EventsGridLoader.GetInstance(_storage).DeleteSelectedObject(reportId, obj);
            }
        }

        // The type arrives as a plain string, not as JSON.
        [HttpPost]
        public void UpdateSelectedType(string reportId, string selectedType, bool isAdd)
        {
            if (isAdd)
            {
                EventsGridLoader.GetInstance(_storage).AddSelectedType(reportId, selectedType);
            }
            else
            {
                EventsGridLoader.GetInstance(_storage).DeleteSelectedType(reportId, selectedType);
            }
        }

        [ActionName("GetObject")]
        [HttpPost]
        public ActionResult GetObjectsByType(string type, string reportId, string filter)
        {
            // MaxJsonLength is raised to int.MaxValue so large object lists do not exceed the JSON
            // serializer's default length limit.
            var result = Json(EventsGridLoader.GetInstance(_storage).GetObjectsByType(type, reportId, filter));
            result.MaxJsonLength = int.MaxValue;

            return result;
        }

        [HttpPost]
        public ActionResult GetObjectTypes(string reportId)
        {
            var objectTypes = Json(EventsGridLoader.GetInstance(_storage).GetObjectTypes(reportId));
            objectTypes.MaxJsonLength = int.MaxValue;

            return objectTypes;
        }

        [HttpPost]
        public ActionResult GetEventsByType(string type, string ids, string reportId)
        {
            // ids is a JSON array of string ids.
            var strIDs = JsonConvert.DeserializeObject<List<string>>(ids);
            var events = EventsGridLoader.GetInstance(_storage).GetEventsByType(type, strIDs, reportId);
            return Json(events);
        }

        [HttpGet]
		public ActionResult GetPhoto(string photoID)
		{
			// An id containing any character invalid in file names, such as a path separator,
			// returns 404. A null id passes the check and is appended as an empty string.
			if (photoID != null && photoID.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				return HttpNotFound();
			}
			// The path is PathToPhotos + id + ".bmp", so id 42 reads "<PathToPhotos>42.bmp"; the
			// setting must therefore end with a separator.
			return File(System.Configuration.ConfigurationManager.AppSettings["PathToPhotos"] + photoID + ".bmp", "image/jpg");
		}

        // MVC wraps this non-ActionResult return value in a ContentResult built from its
        // ToString().
        [HttpGet]
        public IntellectCamera GetCamIp(string camId)
        {
            return new IntellectCamera(camId, HttpContext.Request.Url.DnsSafeHost);
        }

		#region Private
        // SingleOrDefault throws if two descriptors share the name; an unknown name goes to
        // Guard.ThrowValueNotSupported before the descriptor is dereferenced.
        private IReport createReport(string name)
        {
			var plugin = new CommonPluginImpl(_storage);
            var reportDescriptor = plugin.ReportDescriptors.SingleOrDefault(report => report.Name == name);
            if (reportDescriptor == null)
            {
                Guard.ThrowValueNotSupported(name, "name");
            }

            return plugin.CreateReport(reportDescriptor.ReportType);
        }

        #endregion

        // Hosts the viewer as the GET ReportResult does, but format=image also triggers it, so the
        // control renders page images. Other viewer calls get the ReportView partial.
        private ActionResult processSharpShooterRequest()
        {
            if ((Request.QueryString.AllKeys.Contains("action") && Request.QueryString["action"] == "export") 
                || Request.QueryString["format"] == "image")
            {
                var page = new ViewPage
                {
                    ViewContext = new ViewContext
                    ()
                };
                page.ViewData = new ViewDataDictionary(ViewData);
                page.Controls.Add(
                    page.LoadControl(
                        typeof(SharpShooterWebViewer), null));
                page.ProcessRequest(HttpContext.ApplicationInstance.Context);

                return new EmptyResult();
            }
            return PartialView("ReportView");
        }

        // Rebuilds the report named in a JSON BaseReportViewModel and applies the posted settings
        // before generating it. "Excel" maps to xlsx, "CSV" to csv, and any other value to PDF.
        [HttpPost]
        public ActionResult ExportReport(string baseViewModelJson, string format)
        {
            var viewModel = JsonConvert.DeserializeObject<BaseReportViewModel>(baseViewModelJson);

            var report = (ReportBase)createReport(viewModel.ReportName);

            report.SetReportViewModel(viewModel);
            var stream = new MemoryStream();

            var format1 = ReportFormat.Pdf;
            switch (format)
            {
                case "Excel":
                    format1 = ReportFormat.Xlsx; break;
                case "CSV":
                    format1 = ReportFormat.Csv; break;
            }
            report.Generate(stream, format1, DateTime.Now);
            return _export(stream, format, report.DisplayName);
        }

        // The format string picks the extension and the MIME subtype: PDF or Pdf give pdf, Excel
        // gives xlsx, and Csv or CSV give csv. Any other format leaves both empty.
        private ActionResult _export(MemoryStream stream, string format, string reportName)
        {
            string extension = string.Empty;
            string context = string.Empty;

            switch (format)
            {
                case "PDF":
                    extension = "pdf";
                    context = "pdf";
                    break;
                case "Pdf":
                    extension = "pdf";
                    context = "pdf";
                    break;
                case "Excel":
                    extension = "xlsx";
                    context = "vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
                case "Csv":
                case "CSV":
                    extension = "csv";
                    context = "csv";
                    break;
            }
            // The file name is the report name plus the local time, in the pattern
            // "<report>_dd-MM-yy HH:mm.pdf".
            var fileName = string.Format("{0}_{1}." + extension, reportName, DateTime.Now.ToString("dd-MM-yy HH:mm"));
            if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
            {
                fileName = Server.UrlEncode(fileName)?.Replace("+", "%20");
            }
            // Clearing drops anything already buffered, so only the file bytes are sent.
            Response.ClearContent();
            Response.Clear();
            // The download is marked no-cache, so each export is fetched fresh.
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\";");
            Response.ContentType = "application/" + context;
            stream.WriteTo(Response.OutputStream);
            Response.Flush();
            System.Web.HttpContext.Current.Response.Flush();
            // Prevents any other content from being sent to the browser
            System.Web.HttpContext.Current.Response.SuppressContent = true;

            // Direct it to end the request
            System.Web.HttpContext.Current.ApplicationInstance.CompleteRequest();
            // CompleteRequest skips the rest of the pipeline without the ThreadAbortException that
            // Response.End raises, and EmptyResult adds nothing.
            return new EmptyResult();
        }
    }
}
