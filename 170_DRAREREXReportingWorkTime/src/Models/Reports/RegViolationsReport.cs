/*
 * Builds a per-person report of regulation violations for the selected period. GetReportModel and
 * SetReportViewModel round-trip the selection, the period bounds and the period type through a
 * string dictionary. GetReportSource renders the template from GetRegViolationsReportData. For
 * Xlsx, Generate instead calls generateReportXlsxTable, which writes a seven-column sheet and
 * turns each numeric violation code into text through GetViolationName. All other formats are
 * exported from the rendered document by ReportExporter, using the format's Name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.SharedFunctionality;
using static DRAREREX.Reporting.Plugin.OperationsDateTime;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [ReportMetadata(Name = "Worktime/RegViolationsReport", Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0868")]
    [Serializable]
    class RegViolationsReport : BaseURVReport
    {
        /// <summary>
        /// Used as ReportName in the view model and as the key for the localized Menu title at the
        /// top of the sheet.
        /// </summary>
        public const string REPORT_NAME = "Worktime/RegViolationsReport";

        /// <summary>
        /// Template resource loaded for every non-Xlsx output; the Xlsx sheet does not use it.
        /// </summary>
        private const string TEMPLATE = "Templates.regulations_violations_report.rst";

        private IWorkTimeStorage _storage;

        public RegViolationsReport(IWorkTimeStorage storage) : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
        }

        protected RegViolationsReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            // The context must supply the storage: an object of another type throws on this cast,
            // and null leaves _storage null until data is requested.
            _storage = (IWorkTimeStorage)context.Context;
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            BaseReportViewModel reportViewModel = new BaseReportViewModel();
            reportViewModel.ReportName = REPORT_NAME;

            reportViewModel.Values = new Dictionary<string, object>();
            // The comma join is undone by the comma split in SetReportViewModel, so an empty
            // selection round-trips as one empty string.
            reportViewModel.Values.Add("PersonsOrDepartments",
                String.Join(",", PersonsOrDepartments)
                );
            // The "s" format gives a sortable yyyy-MM-ddTHH:mm:ss string that DateTime.Parse
            // accepts on the way back.
            reportViewModel.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            reportViewModel.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            reportViewModel.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());

            // Serialized before Report is assigned, so the rendered document is not included in
            // the JSON.
            reportViewModel.Json = Newtonsoft.Json.JsonConvert.SerializeObject(reportViewModel);
            reportViewModel.Report = GetReportSource(generateDate);

            return reportViewModel;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // Each key must exist or KeyNotFoundException is thrown. The period type is parsed
            // ignoring case and throws on an unknown name.
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType =
                (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // The NoData message below depends on Tables[0] having zero rows, while the sheet
            // reads the table named "data".
            DataSet dataSet = _storage.GetRegViolationsReportData(GetListSelectedPersons(), from, to);

            IDictionary<string, object> parameters = new Dictionary<string, dynamic>()
            {
                {"MainData", dataSet},
                {"VersionData", new {ProductVersion = GetProductVersion()}},
                {"Parameters", new TemplateParameters()
                    {
                        CurrentDate = DateTime.Now,
                        StartDate = from,
                        EndDate = to,
                        MessageIfEmpty = dataSet.Tables[0].Rows.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
                    }
                }
            };

            // The renderer is disposed when the method returns; the document's name from
            // getDocumentTitle is set first.
            using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
            {
                IReportSource documentSrc = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), parameters);
                documentSrc.Document.Name = getDocumentTitle();
                return documentSrc;
            }
        }

        #region xlsx-оформление отчета

        private List<int> _getColumnWidth()
        {
            // Seven widths, one for each of the seven header cells written in
            // generateReportXlsxTable.
            return new List<int>() { 20, 25, 18, 18, 20, 15, 10 };
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.LastDay |
                    DatePeriodType.LastMonth |
                    DatePeriodType.CurrentDay |
                    DatePeriodType.CurrentMonth |
                    DatePeriodType.LastDay |
                    DatePeriodType.CurrentMeasurementInterval |
                    DatePeriodType.PreviousMeasurementInterval |
                    DatePeriodType.UserDefinedPeriod;
        }

        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Xlsx is written directly from storage data; every other format is rendered from the
            // template and exported by the format's Name.
            if (reportFormat != ReportFormat.Xlsx)
            {
                IReportSource documentSrc = GetReportSource(generateDate);

                ReportExporter exporter = new ReportExporter();
                exporter.Export(documentSrc.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedPersons(), from, to);
            }
        }
        public void generateReportXlsxTable(System.IO.Stream stream, List<string> personsIds, DateTime from, DateTime to)
        {
            DataSet dataSet = _storage.GetRegViolationsReportData(personsIds, from, to);

            using (OpenXmlCreator doc = new OpenXmlCreator(
                stream,
                SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"),
                _getColumnWidth()))
            {
                doc.OpenRow();
                // The last argument, 7, equals this sheet's column count, so the title spans every
                // column.
                doc.addMergeCellElement(1, 0, 7);
                doc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12);
                doc.CloseRow();

                doc.OpenRow();
                // Both bounds are shown as dates only, via DateTimeFormat.Date; the trailing 7
                // again equals the column count.
                doc.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 7);
                doc.CloseRow();

                doc.OpenRow();
                doc.AddHeaderCell(Resources.department_id, 9);
                doc.AddHeaderCell(Resources.FullName, 9);
                doc.AddHeaderCell(Resources.RegulationDateTime, 9);
                doc.AddHeaderCell(Resources.ActualDateTime, 9);
                doc.AddHeaderCell(Resources.ViolationType, 9);
                doc.AddHeaderCell(Resources.Duration, 9);
                doc.AddHeaderCell(Resources.Code, 9);
                doc.CloseRow();

                // Styles alternate per data row, 11 then 10 then 11, starting with 11 on the first
                // row.
                int cell = 11;

                foreach (DataRow row in dataSet.Tables["data"].Rows)
                {
                    doc.OpenRow();
                    // Column 12 goes first, under the department header, then column 1 under the
                    // full name.
                    doc.AddCell(row.ItemArray[12].ToString(), cell);
                    doc.AddCell(row.ItemArray[1].ToString(), cell);
                    // The regulation moment joins the date of column 3 with column 4, an Int32
                    // formatted by ToTimeString, separated by one space. A DBNull in column 4
                    // throws on the cast.
                    doc.AddCell(ToDateString(row.ItemArray[3]) + " " + ToTimeString((Int32)row.ItemArray[4]), cell);
                    // Column 6 already holds a full date and time, so it is formatted in a single
                    // call.
                    doc.AddCell(ToDateTimeString(row.ItemArray[6]), cell);
                                        
                    // Column 7 is the numeric violation code shown as text. Column 9 is cast to
                    // Int32 and formatted as a duration, and column 10 is written as is.
                    doc.AddCell(GetViolationName((Int32)row.ItemArray[7]), cell);
                    doc.AddCell(ToTimeString((Int32)row.ItemArray[9]), cell);
                    doc.AddCell(row.ItemArray[10].ToString(), cell);

                    doc.CloseRow();

                    cell = cell == 11 ? 10 : 11;
                }
            }
        }

        /// <summary>
        /// Функция перевода кода нарушения в его текстовое значение
        /// </summary>
        /// <param name="violationType">код нарушения</param>
        /// <returns>Текстовое значение нарушения</returns>
        public string GetViolationName(int violationType)
        {      
            // Codes 1 to 5 map to localized resource strings; for example, code 4 gives
            // Resources.Truancy. Any other code, including 0 or a negative value, yields an empty
            // string, so the cell is left blank instead of raising an error.
            switch (violationType)
            {
                case 1:
                    return Resources.ComingLate;
                case 2:
                    return Resources.AbsenceTime;
                case 3:
                    return Resources.UntimelyLeaving;
                case 4:
                    return Resources.Truancy;
                case 5:
                    return Resources.NotWorkedTime;

                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
