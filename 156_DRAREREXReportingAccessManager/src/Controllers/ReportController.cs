/*
 * Serves the access-manager report pages for operators: it lists the available reports, shows a
 * parameter form for a chosen report, renders its result and streams exports as file downloads. A
 * report is picked by name through the plugin's descriptors, received back as an IReport, and
 * dispatched by its concrete type either to a dedicated view or to the generic template renderer.
 * Requests carrying both guid and format query keys belong to the SharpShooter web viewer and are
 * handed to it before any other work. The where-are-walking result model is kept in session by
 * ReportResult, and GetWhereAreWalkingReportData reads it back to serve grid pages. Each export
 * action fills a MemoryStream and passes it to _export, which writes the response directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.AccessManager.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Logging;
using DRAREREX.Reporting.AccessManager.Code;
using DRAREREX.Reporting.AccessManager.Models;
using DRAREREX.Reporting.AccessManager.Models.Reports;
using DRAREREX.Reporting.AccessManager.ViewModels;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Utility;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Web;
using PerpetuumSoft.Reporting.DOM;
using PremierDictionary = System.Collections.Generic.Dictionary<string, object>;

namespace DRAREREX.Reporting.AccessManager.Controllers
{
    [AjaxAuthorize(AllowRoles = new[] {"AccessManagerOperator"})]
    [HandleError]
    public class ReportController : Controller
    {
        // Storage passed to every plugin and report built here; the constructor rejects null
        // through Guard.
        private readonly IWorkTimeStorage _storage;

        public ReportController(IWorkTimeStorage storage)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
        }

        [HttpGet]
        public ActionResult Index()
        {
            // A fresh plugin is built per request, and only the root's direct child pages of type
            // Report become links, each keeping the page's display name and relative URL.
            var plugin = new AccessManagerPluginImpl(_storage);
            var allpages = plugin.RootPage.ChildPages;
            ViewData.Model = allpages.Where(p => p.PageType == PageType.Report)
                .Select(t => new NavigationLink
                                 {
                                     DisplayName = t.DisplayName,
                                     Url = t.RelativeUrl
                                 }).ToArray();

            // The breadcrumb has a single entry with no Url, marking the current page.
            ViewData["NavigationLinks"] = new[]
                                              {
                                                  new NavigationLink
                                                      {
                                                          DisplayName = Resources.AccessManagerReports
                                                      }
                                              };

            return View();
        }

        [HttpGet]
        public ActionResult QueryReport(string name)
        {
            // Cleared so nothing set earlier in this request reaches the form view; the keys set
            // below make the form post back to Report/ReportResult.
            ViewData.Clear();
            var report = createReport(name);
            ViewData["SubmitAction"] = "ReportResult";
            ViewData["SubmitActionController"] = "Report";
            // Breadcrumb: the reports index, then the chosen report's name as the unlinked current
            // entry. The cast assumes the created report derives from ReportBase.
            ViewData["NavigationLinks"] = new[]
                                              {
                                                  new NavigationLink
                                                      {
                                                          DisplayName = Resources.AccessManagerReports,
                                                          Url = "Index"
                                                      },
                                                  new NavigationLink
                                                      {
                                                          DisplayName = ((ReportBase)report).DisplayName
                                                      }
                                              };

            // Access-level membership uses its own form view; every other report shares
            // QueryReport.
            if (report is UsersOfAccessLevels)
            {
                return View("QueryReportUserReaders", report);
            }

            return View("QueryReport", report);
        }

        [ActionName("ReportResult")]
        [HttpPost]
        [HandleError]
        [PerpetuumActionFilter]
        public ActionResult ReportResult(IReport report)
        {
            // Viewer requests carrying both guid and format skip normal report processing and go
            // straight to the SharpShooter handling.
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
            {
                return processSharpShooterRequest();
            }

            // Three-level breadcrumb: the index, the report's own short URL, and the unlinked
            // result entry.
            ViewData["NavigationLinks"] = new[]
                                              {
                                                  new NavigationLink
                                                      {
                                                          DisplayName = Resources.AccessManagerReports,
                                                          Url = "Index"
                                                      },
                                                  new NavigationLink
                                                      {
                                                          DisplayName = ((ReportBase)report).DisplayName,
                                                          Url = AccessManagerPluginImpl.GetShortReportUrl(report.Name)
                                                      },
                                                  new NavigationLink
                                                      {
                                                          DisplayName = Resources.AccessManagerReportsResult
                                                      }
                                              };

            try
            {
                // The type checks run in this order and each matched type returns its own view; a
                // report matching none of them falls through to the generic AccessManagerReport
                // template path below.
                if (report is FirstAndLastPass)
                {
                    var model = ((FirstAndLastPass) report).GetReport(DateTime.Now);
                    return View("FirstAndLastPassReport", model);
                }
                if (report is WhereAreWalkingPerson)
                {
                    var r = (WhereAreWalkingPerson)report;

                    r.ClearCahse();

                    var model = r.GetReport(DateTime.Now, 0);
                    // The model is stored as JSON in session under the report's Name;
                    // GetWhereAreWalkingReportData deserializes it from that key to serve grid
                    // pages, so this step must run before the grid requests data.
                    Session[report.Name] = JsonConvert.SerializeObject(model);

                    return View("WhereAreWalkingPerson", model);
                }

                if (report is NoCommeEmployeesReport)
                {
                    var r = (NoCommeEmployeesReport)report;
                    return View("Report", (r).GetReportModel(DateTime.Now));
                }

                if (report is PasskindReport)
                {
                    var model = ((PasskindReport) report).GetReport(DateTime.Now);
                    return View("PasskindReport", model);
                }

                if (report is UsersOfAccessLevels)
                {
                    var model = ((UsersOfAccessLevels) report).GetReport(DateTime.Now);
                    return View("UsersOfAccessLevels", model);
                }

                // This type and UserStatusReport both hand their report source to the shared
                // Result view, which the generic path also uses.
                if (report is PhotoidentificationEvents)
                {
                    var model = ((PhotoidentificationEvents)report).GetReportSource(DateTime.Now);
                    return View("Result", model);
                }

                if (report is UserStatusReport)
                {
                    var model = ((UserStatusReport)report).GetReportSource(DateTime.Now);
                    return View("Result", model);
                }

                // Taking now once means the data and the period bounds in the document name are
                // computed from the same instant.
                var now = DateTime.Now;
                string template;
                // A report reaching this point must be an AccessManagerReport; a failed cast
                // throws and is handled by the catch below, ending in the Error partial.
                // GetReportData also returns the template parameters and the resource key of the
                // template to render.
                var reportData = ((AccessManagerReport)report).GetReportData(now, out var templateParameters, out template);
                // Commas become spaces because the title later forms part of the document file
                // name.
                var docTitle = ((AccessManagerReport)report).GetDocumentTitle().Replace(",", " ");
                var period = ((AccessManagerReport)report).Period;
                // The renderer receives three named data sets: MainData holds the report data,
                // VersionData holds an object with a Version property, and Parameters holds the
                // template parameters.
                var data = new PremierDictionary {{"MainData", reportData}
                    // add version data
                    , {"VersionData", new {Version = ((AccessManagerReport)report).GetProductVersion()} }
                , {"Parameters", templateParameters}
                };
                // This is a two-step lookup: the template key is resolved through the localized
                // resources to a culture-specific name, and LocalizationHelper turns that name
                // into the embedded template text.
                var localizationKey = Resources.ResourceManager.GetString(template);
                var templateContent = LocalizationHelper.GetTemplateContent(localizationKey);
                using (var render = new ReportDocumentRenderer())
                {
                    var renderedDocument = render.RenderDocument(templateContent, data);

                    if (!string.IsNullOrWhiteSpace(docTitle))
                    {
                        // For IE the title is URL-encoded, with '+' turned into %20 so that spaces
                        // do not show up as plus signs.
                        var curBrowser = Request.Browser;
                        if (curBrowser.Browser == "IE" || curBrowser.Browser == "InternetExplorer")
                            docTitle = Server.UrlEncode(docTitle)?.Replace("+", "%20");
                        // The name becomes title_from-to with spaces, slashes and colons replaced
                        // by underscores; for example, a title 'Pass log' yields 'Pass_log_'
                        // followed by the formatted period bounds after the same replacements.
                        renderedDocument.Document.Name = string
                            .Format("{0}_{1}-{2}", docTitle, period.GetFrom(now), period.GetTo(now))
                            .Replace(" ", "_").Replace("/", "_").Replace(":", "_");
                    }
                    return View("Result", renderedDocument);
                }
            }
            catch (Exception ex)
            {
                // Every failure here, casts included, is logged and its message is added to
                // ModelState under 'Datasource' for the Error partial.
                Log.Error(ex, "GetReportData() - exception.");
                ModelState.AddModelError("Datasource", string.Format(Resources.DataSourceError, ex.Message));
            }

            return PartialView("Error");
        }

        [HttpGet]
        [PerpetuumActionFilter]
        public ActionResult ReportResult(string reportId)
        {
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
            {
                return processSharpShooterRequest();
            }

            // An export action without guid and format still hosts the viewer control to write the
            // file; any other GET request gets the ReportView partial.
            if (Request.QueryString.AllKeys.Contains("action") && Request.QueryString["action"] == "export")
            {
                // The WebForms viewer control needs a page to live in, so an empty ViewPage is
                // built with a copy of the current ViewData and processed against the live
                // HttpContext; the control writes the response itself, hence the EmptyResult.
                var page = new ViewPage {ViewContext = new ViewContext()};
                page.ViewData = new ViewDataDictionary(ViewData);

                page.Controls.Add(page.LoadControl(typeof (SharpShooterWebViewer), null));
                page.ProcessRequest(HttpContext.ApplicationInstance.Context);

                return new EmptyResult();
            }

            return PartialView("ReportView");
        }

        // Looks up the descriptor whose Name equals name. SingleOrDefault throws if two
        // descriptors share that name, and a missing descriptor is passed to
        // Guard.ThrowValueNotSupported before the plugin creates the report from the descriptor's
        // type.
        private IReport createReport(string name)
        {
            var plugin = new AccessManagerPluginImpl(_storage);
            var reportDescriptor = plugin.ReportDescriptors
                    .SingleOrDefault(report => report.Name == name);
            if (reportDescriptor == null)
                Guard.ThrowValueNotSupported(name, "name");

            return plugin.CreateReport(reportDescriptor.ReportType);
        }

        // Handles viewer calls: an export action or format=image is served by the hosted
        // SharpShooterWebViewer, and anything else gets the ReportView partial.
        private ActionResult processSharpShooterRequest()
        {
            if ((Request.QueryString.AllKeys.Contains("action") && Request.QueryString["action"] == "export") ||
                Request.QueryString["format"] == "image")
            {
                var page = new ViewPage {ViewContext = new ViewContext()};
                page.ViewData = new ViewDataDictionary(ViewData);

                page.Controls.Add(page.LoadControl(typeof (SharpShooterWebViewer), null));
                page.ProcessRequest(HttpContext.ApplicationInstance.Context);

                return new EmptyResult();
            }

            return PartialView("ReportView");
        }

        #region [ Exports ]

        [HttpPost]
        public ActionResult ExportFirstAndLastPass(string personIds, DateTime from, DateTime to, int nhours, bool isSimpleExportExcel, string alternativeView, string format)
        {
            // Each export rebuilds its report from the posted fields. The comma lists are split as
            // they arrive, so a null field throws and an empty one yields a single empty entry.
            var report = new FirstAndLastPass("IE");
            report.PersonsOrDepartments = personIds.Split(',');
            report.Period.SetFrom(@from);
            report.Period.SetTo(to);
            report.Nhours = nhours;
            // alternativeView needs at least two comma-separated parts: the first goes through
            // ConvertToBool and the second through ConvertToInt, and fewer parts throw
            // IndexOutOfRangeException.
            report.AlternateView = new BooleanWithInt32(alternativeView.Split(',')[0].ConvertToBool(), alternativeView.Split(',')[1].ConvertToInt());
            if (isSimpleExportExcel)
            {
                report.setSimpleExportExcel();
            }
            // This is set after the explicit bounds and marks the period as not being one of the
            // predefined types.
            report.Period.CurrentPeriodType = DatePeriodType.NotDefined;
            var stream = new MemoryStream();
            // Only 'Excel' yields Xlsx; any other format, CSV included, produces PDF.
            report.Generate(stream, format == "Excel" ? ReportFormat.Xlsx : ReportFormat.Pdf, DateTime.Now);

            return _export(stream, format, report.DisplayName);
        }

        [HttpPost]
        public ActionResult ExportWhereAreWalking(string personIds, string readers, string columns, DateTime from, DateTime to,
            int orientations, bool showFirstPass, bool showLastPass, int sorts,
            string format, int page, int pageSize)
        {
            var report = new WhereAreWalkingPerson(_storage, "IE");
            report.PersonsOrDepartments = personIds.Split(',');
            report.Readers = readers.Split(',');
            report.Columns = columns.Split(',');
            report.Period.SetFrom(@from);
            report.Period.SetTo(to);
            report.Orientations = (Orientation)orientations;
            report.ShowFirstPass = showFirstPass;
            report.ShowLastPass = showLastPass;
            report.Sorts = (WhereAreWalkingPerson.SortsE)sorts;
            report.Period.CurrentPeriodType = DatePeriodType.NotDefined;
            var stream = new MemoryStream();

            // Here 'Excel' and 'Csv' are recognised case-sensitively, and anything else produces
            // PDF.
            var f = ReportFormat.Pdf;
            switch (format)
            {
                case "Excel":
                    f = ReportFormat.Xlsx;
                    break;
                case "Csv":
                    f = ReportFormat.Csv;
                    break;
            }

            report.Export(stream, f, DateTime.Now, page, pageSize);

            // The file name carries the 1-based row range of the page: page 0 with pageSize 50
            // gives _1-50, and page 2 gives _101-150.
            string name = report.DisplayName + "_" + (page * pageSize + 1) + "-" + ((page + 1) * pageSize);

            return _export(stream, format, name);
        }

        [HttpPost]
        public JsonResult GetWhereAreWalkingReportData(int page, int rows)
        {
            var template = new WhereAreWalkingViewModel();
            var report = new WhereAreWalkingPerson(_storage, "IE");
            // Reads the model that ReportResult saved in session under the same report Name;
            // without it, an empty WhereAreWalkingViewModel is used.
            if (Session[report.Name] != null)
            {
                template = JsonConvert.DeserializeObject<WhereAreWalkingViewModel>(Session[report.Name].ToString());
            }

            report.SetReportViewModel(template);
            var totalRecods = 0;
            var reportData = report.GetCasheData(DateTime.Now, page, rows, out totalRecods);

            // total is the page count for the grid: 101 records with rows 50 gives ceil(2.02) = 3.
            var json = Json(new
                                {
                                    total = (int) Math.Ceiling((float) totalRecods/(float) rows),
                                    records = totalRecods,
                                    page,
                                    rows = reportData
                                }, JsonRequestBehavior.AllowGet);
            // Raised to int.MaxValue so that large pages are not rejected by the serializer's
            // default length limit.
            json.MaxJsonLength = int.MaxValue;
            return json;

        }

        [HttpPost]
        public ActionResult ExportUsersOfAccessLevels(string persons, string readers, string access, string format, string groupField, string columns, bool notShowExpired)
        {
            var report = new UsersOfAccessLevels(_storage);
            report.ReadersTree = readers.Split(',');
            report.Access = access.Split(',');
            report.Columns = columns.Split(',');
            report.PersonsOrDepartments = persons.Split(',');
            report.GroupField = groupField;
            report.NotShowExpired = notShowExpired;

            var stream = new MemoryStream();
            // As in the other exports, only 'Excel' maps to Xlsx and everything else produces PDF.
            report.Generate(stream, format == "Excel" ? ReportFormat.Xlsx : ReportFormat.Pdf, DateTime.Now);
            return _export(stream, format, report.DisplayName);
        }

        [HttpPost]
        public ActionResult ExportPasskindReport(string persons, string passkinds, DateTime from, DateTime to, string format)
        {
            var report = new PasskindReport(_storage, "IE");
            report.PersonsOrDepartments = persons.Split(',');
            report.TypePasskind = passkinds.Split(',');
            report.Period.SetFrom(from);
            report.Period.SetTo(to);

            var stream = new MemoryStream();
            report.Generate(stream, format == "Excel" ? ReportFormat.Xlsx : ReportFormat.Pdf, DateTime.Now);
            return _export(stream, format, report.DisplayName);

        }

        [HttpPost]
        public ActionResult ExportReport(string baseViewModelJson, string format)
        {
            // The whole form state arrives as JSON, and its ReportName picks the report through
            // createReport, so an unknown name fails there.
            var viewModel = JsonConvert.DeserializeObject<Plugin.BaseReportViewModel>(baseViewModelJson);
            var report = (ReportBase)createReport(viewModel.ReportName);
            report.SetReportViewModel(viewModel);
            var stream = new MemoryStream();
            ReportFormat format1 = ReportFormat.Pdf;
            // This action expects upper-case 'CSV', unlike the 'Csv' used by
            // ExportWhereAreWalking; _export accepts both spellings.
            switch(format)
            {
                case "Excel":
                    format1 = ReportFormat.Xlsx;
                    break;
                case "CSV":
                    format1 = ReportFormat.Csv;
                    break;
            }
            report.Generate(stream, format1, DateTime.Now);
            return _export(stream, format, report.DisplayName);
        }

        // Writes the stream to the response as an attachment. The format string decides the
        // extension and content type, and an unrecognised value leaves both empty.
        private ActionResult _export(MemoryStream stream, string format, string reportName)
        {
            var ext = string.Empty;
            var contentType = string.Empty;
            switch (format)
            {
                case "PDF":
                    ext = "pdf";
                    contentType = "pdf";
                    break;
                case "Excel":
                    ext = "xlsx";
                    contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    break;
                case "Csv":
                case "CSV":
                    ext = "csv";
                    stream.Position = 0;
                    contentType = "text/csv";
                    break;
            }

            // The name is reportName_<current time>.<ext>, with DateTime.Now formatted by the
            // current culture.
            var fileName = string.Format("{0}_{1}.{2}", reportName, DateTime.Now, ext);

            var curBrowser = Request.Browser;
            if (curBrowser.Browser == "IE" || curBrowser.Browser == "InternetExplorer")
                fileName = Server.UrlEncode(fileName)?.Replace("+", "%20");

            // Any buffered output is discarded before the file headers are set.
            Response.ClearContent();
            Response.Clear();

            Response.Cache.SetCacheability(HttpCacheability.NoCache);

            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\";");
            // The content type is prefixed with 'application/', so the PDF case becomes
            // application/pdf.
            Response.ContentType = "application/" + contentType;

            stream.WriteTo(Response.OutputStream);

            Response.Flush();
            System.Web.HttpContext.Current.Response.Flush();
            // After flushing, further content is suppressed and the request is completed so the
            // rest of the pipeline adds nothing; the EmptyResult keeps MVC from rendering a view.
            System.Web.HttpContext.Current.Response.SuppressContent = true;
            System.Web.HttpContext.Current.ApplicationInstance.CompleteRequest();

            return new EmptyResult();
        }

        #endregion
    }
}
