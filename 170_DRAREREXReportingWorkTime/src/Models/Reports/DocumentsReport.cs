/*
 * Builds a per-person documents report for the selected period, either as a document rendered from
 * a template or as a spreadsheet written cell by cell. GetReportModel captures the selection, the
 * period bounds and the period type as strings and renders the report. SetReportViewModel parses
 * those same strings back into the report's state. Both output paths call GetDocumentsReportData
 * with the selected persons and with from/to bounds resolved against the generation date. Generate
 * chooses the path by format: Xlsx goes to generateReportXlsxTable, and every other format goes
 * through GetReportSource and ReportExporter.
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
using static DRAREREX.Reporting.Plugin.OperationsDateTime;
using DRAREREX.Reporting.SharedFunctionality;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [ReportMetadata(Name = "Worktime/DocumentsReport", Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0861")]
    [Serializable]
    class DocumentsReport : BaseURVReport
    {
        /// <summary>
        /// Used as the model's ReportName and as the key for the localized Menu title in the first
        /// spreadsheet row.
        /// </summary>
        public const string REPORT_NAME = "Worktime/DocumentsReport";

        /// <summary>
        /// Resource name of the template, loaded through LocalizationHelper.GetTemplateContent each
        /// time GetReportSource runs.
        /// </summary>
        private const string TEMPLATE = "Templates.document_report.rst";

        /// <summary>
        /// Both constructors assign the storage; the deserializing constructor takes it from the
        /// streaming context rather than from the serialized data.
        /// </summary>
        private IWorkTimeStorage _storage;

        public DocumentsReport(IWorkTimeStorage storage) : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
        }

        protected DocumentsReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            // The streaming context's Context object must be the storage: an object of another
            // type makes this cast throw InvalidCastException, and null leaves _storage null until
            // data is first requested.
            _storage = (IWorkTimeStorage)context.Context;
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            BaseReportViewModel reportViewModel = new BaseReportViewModel();
            reportViewModel.ReportName = REPORT_NAME;

            reportViewModel.Values = new Dictionary<string, object>();
            // The selections are joined with commas and SetReportViewModel splits them on commas,
            // so an empty selection comes back as an array holding one empty string.
            reportViewModel.Values.Add("PersonsOrDepartments",
                String.Join(",", PersonsOrDepartments)
                );
            // The "s" format writes a sortable yyyy-MM-ddTHH:mm:ss string with no offset, which
            // DateTime.Parse in SetReportViewModel reads back.
            reportViewModel.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            reportViewModel.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            reportViewModel.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());

            // The model is serialized before Report is assigned on the next line, so the rendered
            // document is not part of this JSON.
            reportViewModel.Json = Newtonsoft.Json.JsonConvert.SerializeObject(reportViewModel);
            reportViewModel.Report = GetReportSource(generateDate);

            return reportViewModel;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // Reverses GetReportModel key by key. A missing key throws KeyNotFoundException, and
            // Enum.Parse ignores case but throws on a name that is not a DatePeriodType.
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType =
                (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }

        /// <summary>
        /// One width per spreadsheet column; the eight entries match the eight header cells written
        /// in generateReportXlsxTable.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int>() { 20, 30, 15, 15, 15, 15, 30, 30 };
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

        public IReportSource GetReportSource(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // The empty-data message below checks Tables[0], while the xlsx path reads the table
            // named "data".
            DataSet dataSet = _storage.GetDocumentsReportData(GetListSelectedPersons(), from, to);

            // These are the keys passed to the renderer together with the template. MessageIfEmpty
            // gets the localized Shared/NoData text only when the first table has zero rows;
            // otherwise it is an empty string.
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

            // The renderer is disposed when the method returns. The document name from
            // getDocumentTitle is set before that happens.
            using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
            {
                IReportSource documentSrc = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), parameters);
                documentSrc.Document.Name = getDocumentTitle();
                return documentSrc;
            }
        }

        #region xlsx-оформление отчета

        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Every format except Xlsx is rendered from the template and exported with the
            // format's Name. Xlsx skips the template and is written directly from the storage
            // data.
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
            DataSet dataSet = _storage.GetDocumentsReportData(personsIds, from, to);

            // The creator writes to the caller's stream with the localized GridColumn/Data sheet
            // name, and the using block disposes it after the last row.
            using (OpenXmlCreator doc = new OpenXmlCreator(
                stream,
                SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"),
                _getColumnWidth()))
            {
                doc.OpenRow();
                // Merge for the title row; its last argument, 8, equals the number of header
                // columns written below.
                doc.addMergeCellElement(1, 0, 8);
                doc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12);
                doc.CloseRow();

                doc.OpenRow();
                // Both bounds are formatted with DateTimeFormat.Date, so the time of day is
                // dropped. The trailing 8 again equals the column count.
                doc.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 8);
                doc.CloseRow();


                doc.OpenRow();
                doc.AddHeaderCell(Resources.department_id, 9);
                doc.AddHeaderCell(Resources.FullName, 9);
                doc.AddHeaderCell(Resources.Date, 9);
                doc.AddHeaderCell(Resources.DocumentIndex, 9);
                doc.AddHeaderCell(Resources.DocumentCode, 9);
                doc.AddHeaderCell(Resources.Duration, 9);
                doc.AddHeaderCell(Resources.DocumentDescription, 9);
                doc.AddHeaderCell(Resources.Note, 9);
                doc.CloseRow();

                // The row style alternates between 11 and 10: the first data row gets 11, the
                // second 10, the third 11 again.
                int cell = 11;

                foreach (DataRow row in dataSet.Tables["data"].Rows)
                {
                    String documentTime = "";
                    // Column 8 holds the document duration. When it is DBNull, the cell instead
                    // shows the localized ofDays label followed by the value of column 10, for
                    // example "<ofDays> : 3" for a value of 3.
                    if (row.ItemArray[8] != DBNull.Value)
                    {
                        documentTime = OperationsDateTime.ToTimeString(row.ItemArray[8], true);
                    }
                    else
                    {
                        documentTime = $"{Resources.ofDays} : {row.ItemArray[10]}";
                    }
                    
                    doc.OpenRow();
                    // Source columns are written in header order: 0, 2, 3 as a date, 4, 5, the
                    // duration text, 6, then 9. Columns 1 and 7 are not written.
                    doc.AddCell(row.ItemArray[0].ToString(), cell);
                    doc.AddCell(row.ItemArray[2].ToString(), cell);
                    doc.AddCell(ToDateString(row.ItemArray[3]), cell);
                    doc.AddCell(row.ItemArray[4].ToString(), cell);
                    doc.AddCell(row.ItemArray[5].ToString(), cell);
                    doc.AddCell(documentTime, cell);
                    doc.AddCell(row.ItemArray[6].ToString(), cell);
                    doc.AddCell(row.ItemArray[9].ToString(), cell);
                    doc.CloseRow();

                    cell = cell == 11 ? 10 : 11;
                }
            }
        }

        #endregion
    }
}
