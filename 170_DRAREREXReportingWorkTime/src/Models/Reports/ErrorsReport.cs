/*
 * Builds the errors work-time report for the selected people over a period, either as a rendered
 * template or as a directly written Xlsx sheet. Both paths ask the storage for the errors data
 * set, using the ids from GetListSelectedPersons and period bounds computed from the generation
 * date. GetReportModel packs the selection and period into string values that SetReportViewModel
 * parses back, so a model from one can be fed to the other. The storage comes from the
 * constructor, or from the streaming context after deserialization.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Runtime.Serialization;
using System.Collections.Generic;

using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export;
using Newtonsoft.Json;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Localization;

using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Attributes;

using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Helpers;

using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0862")]
    internal class ErrorsReport : BaseURVReport
    {
        /// <summary>
        /// Also the view model's ReportName and the localization key for the sheet title in
        /// generateReportXlsxTable.
        /// </summary>
        public const string REPORT_NAME = "Worktime/ErrorsReport";
        /// <summary>
        /// Resource path resolved through LocalizationHelper.GetTemplateContent when rendering.
        /// </summary>
        private const string TEMPLATE = "Templates.error_report.rst";

        private IWorkTimeStorage _storage;

        public ErrorsReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            sectionReport = PluginType.WorkTime;
            _storage = storage;
        }

        protected ErrorsReport(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            // Whoever deserializes must put the storage in the StreamingContext's context object;
            // any other non-null object makes this cast throw.
            _storage = (IWorkTimeStorage)context.Context;
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var vm = new BaseReportViewModel();
            vm.ReportName = REPORT_NAME;
            vm.Values = new Dictionary<String, Object>();
            // Joined with commas, and SetReportViewModel splits on commas, so an id that contains
            // a comma would come back as two entries.
            vm.Values.Add("PersonsOrDepartments", string.Join(",", (IEnumerable<string>)PersonsOrDepartments));
            // "s" is the sortable pattern without an offset, which DateTime.Parse reads back in
            // SetReportViewModel.
            vm.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            vm.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            vm.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            // Serialized while Report is still unset, so Json carries the name and values but not
            // the rendered document.
            vm.Json = JsonConvert.SerializeObject(vm);
            // Building the model runs the full storage query and rendering.
            vm.Report = GetReportSource(generateDate);
            return vm;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            // The parse ignores case; a name that matches no DatePeriodType makes Enum.Parse
            // throw.
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            
            var dataSet = _storage.GetErrorsReportData(GetListSelectedPersons(), from, to);

            // The template reads three sources: the data set, the product version and the
            // parameters.
            var templateData = new Dictionary<string, object>
            {
                {"MainData", dataSet},
                {"VersionData", new XmlData<string>(GetProductVersion())},
                {"Parameters", new TemplateParameters
                    {
                        CurrentDate = DateTime.Now,
                        StartDate = from,
                        EndDate = to,
                        MessageIfEmpty = dataSet.Tables[0].Rows.Count == 0 ?
                            SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "NoData") : ""
                    }
                }
            };

            using (var renderer = new ReportDocumentRenderer())
            {
                var reportSource = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), templateData);
                // The document title is set after rendering and before the renderer is disposed.
                reportSource.Document.Name = getDocumentTitle();
                return reportSource;
            }

        }
        private List<int> _getColumnWidth()
        {
            // Six widths, one for each column that generateReportXlsxTable writes, in the same
            // order.
            return new List<int> { 25, 10, 10, 20, 15, 15 };
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Offers four period types: Month, Week, Day and user-defined.
            return DatePeriodType.Month | DatePeriodType.Week | DatePeriodType.Day | DatePeriodType.UserDefinedPeriod;
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            // Every format except Xlsx goes through the template and the exporter, addressed by
            // the format's name. Xlsx skips the template and writes the cells itself.
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportSource = GetReportSource(generateDate);
                var exporter = new ReportExporter();
                exporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedPersons(), from, to);
            }
        }

        public void generateReportXlsxTable(Stream stream, List<string> personsIds, DateTime from, DateTime to)
        {
            var data = _storage.GetErrorsReportData(personsIds, from, to);

            // The sheet name is the localized "Data" caption, and the widths come from
            // _getColumnWidth.
            using (var writer = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), _getColumnWidth()))
            {
                writer.OpenRow();        
                    // The title row gets a merge element sized to the six columns before its
                    // single header cell.
                    writer.addMergeCellElement(1, 0, 6);
                    writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 12, 1);
                writer.CloseRow();
                writer.OpenRow();
                // The second row holds the date range as one cell spanning six columns, with dates
                // only and no times.
                writer.AddCell(String.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 6);
                writer.CloseRow();
                writer.OpenRow();
                // The header order must match the six cells written for each data row below.
                writer.AddHeaderCell(Resources.FullName, 9, 1);
                writer.AddHeaderCell(Resources.Date, 9, 1);
                writer.AddHeaderCell(Resources.ArrivalTime, 9, 1);
                writer.AddHeaderCell(Resources.PointOfPassage, 9, 1);
                writer.AddHeaderCell(Resources.region_id, 9, 1);
                writer.AddHeaderCell(Resources.ErrorType, 9, 1);
                writer.CloseRow();
                int styleCell = 11;
                // Reads the table named "data": column 0 is not used, and column 2 supplies both
                // the date and the time cell. Column 5 must be a boxed int, where 1 gives
                // OnlyEntry and any other value gives OnlyLeaving.
                foreach (var row in data.Tables["data"].Rows)
                {
                    writer.OpenRow();
                    writer.AddCell(((DataRow)row).ItemArray[1].ToString(), styleCell, 1);
                    writer.AddCell(OperationsDateTime.ToDateString(((DataRow)row).ItemArray[2]), styleCell, 1);
                    writer.AddCell(OperationsDateTime.ToTimeString(((DataRow)row).ItemArray[2], false), styleCell, 1);
                    writer.AddCell(((DataRow)row).ItemArray[3].ToString(), styleCell, 1);
                    writer.AddCell(((DataRow)row).ItemArray[4].ToString(), styleCell, 1);
                    writer.AddCell((int)((DataRow)row).ItemArray[5]==1 ? Resources.OnlyEntry : Resources.OnlyLeaving, styleCell, 1);
                    writer.CloseRow();
                    // Alternates styles, so data rows 1, 3 and 5 use 11 and rows 2 and 4 use 10.
                    styleCell = (styleCell == 11) ? 10 : 11;
                }
            }
        }
    }
}
