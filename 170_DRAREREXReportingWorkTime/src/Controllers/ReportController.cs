/*
 * Serves the work-time reporting pages: a menu of reports, a parameter form per report, the built
 * report, and file exports. Report instances are made by name through WorktimePluginImpl and the
 * injected storage. The POST ReportResult receives a bound IReport, picks a view by its concrete
 * type, and falls back to template rendering for WorkTimeReport. Viewer print and export requests
 * carry guid and format in the query string and are handed to a SharpShooterWebViewer control
 * hosted in a hand-built page. The Export actions generate the file into a MemoryStream, and
 * _export writes it straight to the response.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.WorkTime.Models;
using DRAREREX.Reporting.WorkTime.Models.Reports;
using DRAREREX.Reporting.WorkTime.ViewModels;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Rendering;
using PerpetuumSoft.Reporting.Web;

#endregion

namespace DRAREREX.Reporting.WorkTime.Controllers
{
    /// <summary>
    /// HandleError lets MVC show an error view for unhandled exceptions, and AjaxAuthorize on the
    /// class applies the WorktimeOperator role check to every action below.
    /// </summary>
    [HandleError]
    [AjaxAuthorize(AllowRoles = new[] { "WorktimeOperator" })]
    public class ReportController : Controller
    {
        // Storage passed to each plugin and report this controller creates. It is assigned only in
        // the constructor.
        private IWorkTimeStorage _storage;

        /// <summary>
        /// <see cref="ReportController"/>
        /// </summary>
        public ReportController(IWorkTimeStorage storage)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
        }

        /// <summary>
        /// Отображает страницу с меню отчетов.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Index()
        {
            // A new plugin is built per request from the storage. Only its child pages of type
            // Report become menu links, each with the page's display name and relative URL.
            WorktimePluginImpl plugin = new WorktimePluginImpl(_storage);
            IEnumerable<IPageDescriptor> pageDescriptors = plugin.RootPage.ChildPages;

            ViewData.Model =
                pageDescriptors.Where(p => p.PageType == PageType.Report)
                    .Select(t => new NavigationLink { DisplayName = t.DisplayName, Url = t.RelativeUrl })
                    .ToArray();

            // Breadcrumb trail for the layout. On the menu page it holds a single entry with no
            // URL.
            ViewData["NavigationLinks"] =
                new[] { new NavigationLink { DisplayName = Resources.WorktimeReports } };

            return View();
        }

        /// <summary>
        /// Отображает окно с запросом у пользователя параметров отчета
        /// </summary>
        /// <param name="name">Имя запрашиваемого отчета</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult QueryReport(string name)
        {
            // createReport resolves the name against the plugin's descriptors. The instance
            // becomes the model the form is bound to, and its DisplayName, read through the
            // ReportBase cast, becomes the last breadcrumb.
            IReport report = createReport(name);

            // The form posts to Report/ReportResult, where the POST overload receives the
            // filled-in report.
            ViewData["SubmitAction"] = "ReportResult";
            ViewData["SubmitActionController"] = "Report";

            ViewData["NavigationLinks"] =
                new[]
                    {
                        new NavigationLink { DisplayName = Resources.WorktimeReports, Url = "Index" },
                        new NavigationLink { DisplayName = ((ReportBase)report).DisplayName }
                    };

            // The extended presence report has its own parameter form; every other report uses the
            // shared QueryReport view.
            if (report is PresenceReportExtended)
            {
                return View("QueryPresenceReport", report);
            }
            return View("QueryReport", report);
        }

        /// <summary>
        /// Отображает отчет
        /// </summary>
        /// <returns></returns>
        [HandleError]
        [ActionName("ReportResult")]
        [PerpetuumActionFilter]
        [HttpPost]
        public ActionResult ReportResult(IReport report)
        {
            // Viewer callbacks for printing or exporting an already built document carry guid and
            // format in the query string. They skip report building and go to
            // processSharpShooterRequest.
            if (Request.QueryString.AllKeys.Contains("guid") &&
                Request.QueryString.AllKeys.Contains("format"))
                return processSharpShooterRequest();

            // Breadcrumbs: the menu, then the report's query page (short URL built from its name),
            // then the result page.
            ViewData["NavigationLinks"] =
                new[]{new NavigationLink { DisplayName = Resources.WorktimeReports, Url = "Index" },
                        new NavigationLink { DisplayName = ((ReportBase)report).DisplayName, Url = WorktimePluginImpl.GetShortReportUrl(report.Name)},
                        new NavigationLink { DisplayName = Resources.WorktimeReportsResult }};

            try
            {
                // Taken once, so the report model and any dates derived in it refer to the same
                // moment.
                DateTime currentDate = DateTime.Now;

                // Dispatch by concrete type: the first matching is-check wins, so a class that
                // derives from another listed class must be tested before its base to reach its
                // own branch. Most types go to the shared Report view through GetReportModel.
                // ArrivalReport and PresenceReportExtended build their own view models for
                // dedicated views.
                if (report is CountPersonReport)
                {
                    CountPersonReport countReport = (CountPersonReport) report;
                    return View("Report", countReport.GetReportModel(currentDate));
                }

                if (report is ArrivalReport)
                {
                    ArrivalReportViewModel arrivalReportViewModel = ((ArrivalReport) report).GetReport(currentDate);
                    return View("ArrivalReport", arrivalReportViewModel);
                }

                if (report is DisciplineOvertimeReport)
                {
                    DisciplineOvertimeReport disciplineOvertimeReport = (DisciplineOvertimeReport) report;
                    return View("Report", disciplineOvertimeReport.GetReportModel(currentDate));
                }

                if (report is DocumentsReport)
                {
                    DocumentsReport documentsReport = (DocumentsReport) report;
                    return View("Report", documentsReport.GetReportModel(currentDate));
                }

                if (report is ErrorsReport)
                {
                    ErrorsReport errorsReport = (ErrorsReport) report;
                    return View("Report", errorsReport.GetReportModel(currentDate));
                }

                if (report is GeneralDetailedReport)
                {
                    GeneralDetailedReport generalDetailedReport = (GeneralDetailedReport) report;
                    return View("Report", generalDetailedReport.GetReportModel(currentDate));
                }

                if (report is GeneralReport)
                {
                    GeneralReport generalReport = (GeneralReport) report;
                    return View("Report", generalReport.GetReportModel(currentDate));
                }

                if (report is HoursWorkedReport)
                {
                    HoursWorkedReport hoursWorkedReport = (HoursWorkedReport) report;
                    return View("Report", hoursWorkedReport.GetReportModel(currentDate));
                }

                if (report is ArrivalLeavingWithScheduleReport)
                {
                    ArrivalLeavingWithScheduleReport arrivalLeavingWithScheduleReport = (ArrivalLeavingWithScheduleReport) report;
                    return View("Report", arrivalLeavingWithScheduleReport.GetReportModel(currentDate));
                }

                if (report is PresenceReportExtended)
                {
                    PresenceReportExtended presenceReport = (PresenceReportExtended) report;
                    PresenceReportViewModel viewModel = presenceReport.GetReport(currentDate);
                    // The report is serialized into the view model so the page can post it back to
                    // ExportPresenceTimeReport, which restores it with Deserialize.
                    viewModel.ReportJson = presenceReport.Serialize();
                    return View("PresenceReport", viewModel);
                }

                if (report is RegViolationsReport)
                {
                    RegViolationsReport regViolationsReport = (RegViolationsReport) report;
                    return View("Report", regViolationsReport.GetReportModel(currentDate));
                }

                if (report is SummaryReport)
                {
                    SummaryReport summaryReport = (SummaryReport) report;
                    return View("Report", summaryReport.GetReportModel(currentDate));
                }

                if (report is SummarySimplifiedReport)
                {
                    SummarySimplifiedReport summaryFormulaReport = (SummarySimplifiedReport) report;
                    return View("Report", summaryFormulaReport.GetReportModel(currentDate));
                }

                if (report is AboutUsers)
                {
                    AboutUsers sinopticReport = (AboutUsers) report;
                    return View("Report", sinopticReport.GetReportModel(currentDate));
                }

                if (report is GeneralOperativeByHMReport)
                {
                    GeneralOperativeByHMReport generalOperativeReport = (GeneralOperativeByHMReport) report;
                    return View("Report", generalOperativeReport.GetReportModel(currentDate));
                }

                if (report is GeneralOperativeByPersonReport)
                {
                    GeneralOperativeByPersonReport generalReport = (GeneralOperativeByPersonReport)report;
                    return View("Report", generalReport.GetReportModel(currentDate));
                }

                if (report is LateReport)
                {
                    LateReport lateReport = (LateReport)report;
                    return View("Report", lateReport.GetReportModel(currentDate));
                }

                if (report is CardByDateReport)
                {
                    CardByDateReport cardByDateReport = (CardByDateReport)report;
                    return View("Report", cardByDateReport.GetReportModel(currentDate));
                }

                if (report is CardByPersonAndPeriodReport)
                {
                    CardByPersonAndPeriodReport cardByPersonAndPeriodReport = (CardByPersonAndPeriodReport)report;
                    return View("Report", cardByPersonAndPeriodReport.GetReportModel(currentDate));
                }

                if (report is GeneralOperativeByAccessPointReport)
                {
                    GeneralOperativeByAccessPointReport accessPointReport = (GeneralOperativeByAccessPointReport)report;
                    return View("Report", accessPointReport.GetReportModel(currentDate));
                }

                if (report is ErrorsInZoneReport)
                {
                    ErrorsInZoneReport errorsInZoneReport = (ErrorsInZoneReport)report;
                    return View("Report", errorsInZoneReport.GetReportModel(currentDate));
                }

                if (report is PersonPresenceReport)
                {
                    PersonPresenceReport personPresenceReport = (PersonPresenceReport)report;
                    return View("Report", personPresenceReport.GetReportModel(currentDate));
                }

                if (report is ArrivalExtendedReport)
                {
                    ArrivalExtendedReport arrivalExtendedReport = (ArrivalExtendedReport)report;
                    return View("Report", arrivalExtendedReport.GetReportModel(currentDate));
                }

                if (report is ArrivalPresenceWithZoneReport)
                {
                    ArrivalPresenceWithZoneReport arrivalPresenceWithZoneReport = (ArrivalPresenceWithZoneReport)report;
                    return View("Report", arrivalPresenceWithZoneReport.GetReportModel(currentDate));
                }

                if (report is AboutUsersFull)
                {
                    AboutUsersFull aboutUsersFull = (AboutUsersFull)report;
                    return View("Report", aboutUsersFull.GetReportModel(currentDate));
                }

                // старый код
                WorkTimeReport workTimeReport = (WorkTimeReport)report;
                // A report not matched above is cast to WorkTimeReport. If that cast fails, the
                // InvalidCastException is caught by the general handler below and the Error
                // partial is returned. GetReportData returns the DataSet and passes back the
                // template parameters and a template id through out parameters.
                TemplateParameters parameters;
                string templateId;
                DataSet dataSource = workTimeReport.GetReportData(currentDate, out parameters, out templateId);
                // The keys MainData, VersionData and Parameters are the data source names the
                // template binds to. VersionData wraps the product version in an anonymous object.
                var data = new Dictionary<string, object>
                               {
                                   {"MainData", dataSource},
                                   {"VersionData",
                                       new
                                       {
                                           ProductVersion = ((WorkTimeReport)(IReport)report).GetProductVersion()
                                       }},
                                   {"Parameters", parameters}
                               };

                // templateId is a resource key. The resource gives the template name, and
                // LocalizationHelper loads that template's content.
                string templateName = Resources.ResourceManager.GetString(templateId);
                string templateContent = LocalizationHelper.GetTemplateContent(templateName);
                IReportSource reportDocument;
                // The renderer is disposed when the block ends, after the document source is
                // produced and its name set to the report's document title. The Result view then
                // shows that source.
                using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
                {
                    reportDocument = renderer.RenderDocument(templateContent, data);
                    reportDocument.Document.Name = ((WorkTimeReport)(IReport)report).getDocumentTitle();

                }

                return View("Result", reportDocument);
            }
            #region Exception processing

            catch (ScriptException scriptException)
            {
                // Template script failures: the exception is logged, then each compiler error is
                // logged at Info level. Unlike the general case, no model error is added.
                Log.Error(scriptException, "GetReportData() - exception.");
                foreach (var error in scriptException.CompilerResults.Errors)
                    Log.Info(error.ToString());
            }
            catch (Exception exception)
            {
                // Any other failure is logged and shown to the Error view as a model error under
                // the key Datasource. The exception message is inserted into the localized
                // DataSourceError format.
                Log.Error(exception, "GetReportData() - exception.");
                ModelState.AddModelError("Datasource",
                                         string.Format(Resources.DataSourceError, exception.Message));
            }
            // Reached only after one of the catch blocks; every successful branch returns from
            // inside the try.
            return PartialView("Error");

            #endregion
        }

        /// <summary>
        /// Переход на действия по печати.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [PerpetuumActionFilter]
        public ActionResult ReportResult(string reportId)
        {
            // GET counterpart used by the viewer. As in the POST overload, guid plus format go to
            // processSharpShooterRequest.
            if (Request.QueryString.AllKeys.Contains("guid") && Request.QueryString.AllKeys.Contains("format"))
                return processSharpShooterRequest();

            // For action=export, a ViewPage is built by hand with a copy of this controller's
            // ViewData and hosts a SharpShooterWebViewer control. It processes the current
            // HttpContext itself and writes the response directly, so the EmptyResult keeps MVC
            // from writing anything further. Other requests get the ReportView partial.
            if ((Request.QueryString.AllKeys.Contains("action")) && (Request.QueryString["action"] == "export"))
            {
                ViewPage p = new ViewPage();
                p.ViewContext = new ViewContext();
                p.ViewData = new ViewDataDictionary(ViewData);
                p.Controls.Add(p.LoadControl(typeof(SharpShooterWebViewer), null));
                p.ProcessRequest(HttpContext.ApplicationInstance.Context);
                return new EmptyResult();
            }
            else
                return PartialView("ReportView");

        }

        /// <summary>
        /// Создает экземпляр отчета по имени
        /// </summary>
        /// <param name="name">Имя создаемого отчета</param>
        /// <returns></returns>
        private IReport createReport(string name)
        {
            WorktimePluginImpl plugin = new WorktimePluginImpl(_storage);
            // SingleOrDefault returns null when no descriptor has this name and throws
            // InvalidOperationException when more than one does.
            var reportDescriptor = plugin.ReportDescriptors.SingleOrDefault(report => report.Name == name);

            // An unknown name is passed to Guard.ThrowValueNotSupported together with the
            // parameter name.
            if (reportDescriptor == null) Guard.ThrowValueNotSupported(name, "name");

            // The plugin builds the instance from the descriptor's ReportType.
            return plugin.CreateReport(reportDescriptor.ReportType);
        }

        /// <summary>
        /// Выполняет печать или экспорт 
        /// отчетов руссификации 
        /// </summary>
        /// <returns></returns>
        private ActionResult processSharpShooterRequest()
        {
            // && binds tighter than ||, so the viewer handles the request when action=export is
            // present or when format is image. For example, format=image with no action takes this
            // branch, while format=pdf without action=export returns the ReportView partial.
            if ((Request.QueryString.AllKeys.Contains("action")) && (Request.QueryString["action"] == "export") || Request.QueryString["format"] == "image")
            {
                // Same hand-built page as in the GET ReportResult: the viewer control writes its
                // output to the response, and EmptyResult stops MVC from adding to it.
                ViewPage p = new ViewPage();
                p.ViewContext = new ViewContext();
                p.ViewData = new ViewDataDictionary(ViewData);
                p.Controls.Add(p.LoadControl(typeof(SharpShooterWebViewer), null));
                p.ProcessRequest(HttpContext.ApplicationInstance.Context);

                return new EmptyResult();
            }
            else
                return PartialView("ReportView");
        }

        /// <summary>
        /// Экспортирует отчет в формат Excel или PDF
        /// </summary>
        /// <param name="baseViewModelJson">JSON-представление переменной типа <see cref="BaseReportViewModel"/></param>
        /// <param name="format">Формат экспорта</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ExportReport(string baseViewModelJson, string format)
        {
            // The JSON is a serialized BaseReportViewModel from the client. Its ReportName selects
            // the report through createReport, and SetReportViewModel restores the report's
            // settings before generation.
            BaseReportViewModel baseReportViewModel = JsonConvert.DeserializeObject<BaseReportViewModel>(baseViewModelJson);

            //create instance of report with its name taken from baseReportViewModel
            ReportBase reportModel = (ReportBase)createReport(baseReportViewModel.ReportName);

            //recreate report by its view model
            reportModel.SetReportViewModel(baseReportViewModel);

            MemoryStream stream = new MemoryStream();
            // Only the exact string Excel yields Xlsx; every other format value produces Pdf.
            reportModel.Generate(stream, format == "Excel" ? ReportFormat.Xlsx : ReportFormat.Pdf, DateTime.Now);

            return _export(stream, format, reportModel.DisplayName);
        }

        /// <summary>
        /// Экспортирует отчет "Отчет о приходах ЛЮДЕЙ" (ArrivalReport)
        /// </summary>
        /// <param name="personIds">Список идентификаторов сотрудников (персон или департаментов, разделенных запятой)</param>
        /// <param name="from">Начало периода, за который необходимо построить отчет</param>
        /// <param name="to">Конец периода, за который необходимо построить отчет</param>
        /// <param name="latecomers">Флаг, показывающий необходимость построения самого полного отчета из имеющихся</param>
        /// <param name="alternateView">Флаг, показывающий необходимость вывода сгруппированных по датам сотрудников без заголовка или расстановки сотрудников по отделам</param>
        /// <param name="format">Формат экспорта</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ExportArrivalReport(string personIds, DateTime from, DateTime to, bool latecomers, bool alternateView, string format)
        {
            ArrivalReport arrivalReport = new ArrivalReport(_storage);
            // personIds is a comma-separated list split as is, so an empty string becomes a single
            // empty entry.
            arrivalReport.PersonsOrDepartments = personIds.Split(',');
            arrivalReport.Period.SetFrom(from);
            arrivalReport.Period.SetTo(to);
            arrivalReport.Latecomers = latecomers;
            arrivalReport.AlternateView = alternateView;
            // The bounds come from the from and to arguments, and the period type is fixed to
            // SpecificDay rather than taken from the client.
            arrivalReport.Period.CurrentPeriodType = DatePeriodType.SpecificDay;

            MemoryStream stream = new MemoryStream();
            arrivalReport.Generate(stream, format == "Excel" ? ReportFormat.Xlsx : ReportFormat.Pdf, DateTime.Now);

            return _export(stream, format, arrivalReport.DisplayName);
        }

        /// <summary>
        /// Экспортирует отчет по присутствию
        /// </summary>
        /// <param name="reportJson">Сереализованное представление отчета</param>
        /// <param name="from">Начало периода, за который необходимо построить отчет</param>
        /// <param name="to">Конец периода, за который необходимо построить отчет</param>
        /// <param name="format">Формат экспорта</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult ExportPresenceTimeReport(string reportJson, DateTime from, DateTime to, string format)
        {
            PresenceReportExtended report = new PresenceReportExtended(_storage);
            // Deserialize restores the report from the JSON that ReportResult put into
            // PresenceReportViewModel.ReportJson.
            report.Deserialize(reportJson);

            MemoryStream stream = new MemoryStream();
            report.Generate(stream, format == "Excel" ? ReportFormat.Xlsx : ReportFormat.Pdf, DateTime.Now);

            return _export(stream, format, report.DisplayName);
        }

        /// <summary>
        /// Записывает стрим в поток ответа сервера, переконфигурируя заголовки для передачи Excel-файла
        /// </summary>
        /// <param name="stream">Поток с данными, которые будут записаны в ответ сервера</param>
        /// <param name="format">Строковое обозначение расширения конечного файла</param>
        /// <param name="reportName">Имя отчета</param>
        /// <returns></returns>
        private ActionResult _export(MemoryStream stream, string format, string reportName)
        {

            // Only the exact strings PDF and Excel set an extension and a MIME subtype; any other
            // value leaves both empty.
            string fileExtension = String.Empty;
            string contentType = String.Empty;

            switch (format)
            { 
                case "PDF":
                     fileExtension = "pdf";
                     contentType = "pdf";
                     break;
                case "Excel":
                     fileExtension = "xlsx";
                     contentType = "vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                     break;
            }

            // The name is the report name, an underscore, the current time from DateTime's default
            // ToString under the current culture, then the extension.
            string fileName = string.Format("{0}_{1}.{2}", reportName, DateTime.Now, fileExtension);
            // For Internet Explorer the name is URL-encoded. UrlEncode turns spaces into plus
            // signs, which are then replaced by %20 so the saved file keeps its spaces.
            if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
            {
                fileName = Server.UrlEncode(fileName);
                if (fileName != null) fileName = fileName.Replace("+", "%20");
            }
            // Buffered output is discarded and caching disabled before the attachment headers are
            // set, so the response body holds only the file.
            Response.ClearContent();
            Response.Clear();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.AddHeader("Content-Disposition", "attachment; filename=\"" + fileName + "\";");
            Response.ContentType = "application/" + contentType;
            // MemoryStream.WriteTo copies the whole buffer regardless of Position, so the stream
            // need not be rewound after Generate.
            stream.WriteTo(Response.OutputStream);
            Response.Flush();
            HttpContext.Response.Flush();
            // After flushing, SuppressContent stops further body output and CompleteRequest skips
            // the remaining pipeline stages; the EmptyResult adds nothing.
            HttpContext.Response.SuppressContent = true;
            HttpContext.ApplicationInstance.CompleteRequest();
            return new EmptyResult();
        }
    }
}
