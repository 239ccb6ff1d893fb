/*
 * Builds a discipline and overtime report for the selected persons over a period, with the data
 * coming as a DataSet from the work-time storage. GetReportModel packs the selection and period
 * into a string dictionary plus JSON for archiving, and SetReportViewModel parses them back.
 * Generate resolves the period against the generation date. It then either renders a template with
 * ReportDocumentRenderer and exports it through PerpetuumSoft, or, for Xlsx, writes a spreadsheet
 * row by row with OpenXmlCreator. Both output paths query the storage held in a field, which
 * either constructor sets.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;

using DRAREREX.Utility;
using DRAREREX.Localization;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin.Attributes;
using System.Runtime.Serialization;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Utility;

using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Export;

using Newtonsoft.Json;
using System.Data;

using System.Web;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Discipline and overtime report 
    /// </summary>
    [ReportMetadata(Name = REPORT_NAME, Guid = "182A9601-8ABA-49AD-B237-DC48FFE65B76")]
    [Serializable]
    internal class DisciplineOvertimeReport : BaseURVReport
    {
        #region Constants

        /// <summary>
        /// Report name
        /// </summary>
        public const string REPORT_NAME = "Worktime/DisciplineOvertimeReport";


        /// <summary>
        /// Report template path
        /// </summary>
        private const string TEMPLATE = "Templates.discipline_overtime_report.rst";

        #endregion

        /// <summary>
        /// Shared by GetReportSource and generateReportXlsxTable, each of which queries it again on
        /// every call.
        /// </summary>
        private IWorkTimeStorage _storage;

        #region Constructors

        public DisciplineOvertimeReport(IWorkTimeStorage storage) : base(PluginType.WorkTime, "IE")
        {
            sectionReport = PluginType.WorkTime;
            _storage = storage;
        }


        /// <summary>
        /// Constructor to deserialize this report
        /// </summary>
        protected DisciplineOvertimeReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            // When deserializing, the StreamingContext must carry the storage object; a context of
            // another type makes this cast throw InvalidCastException.
            _storage = (IWorkTimeStorage)context.Context;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns model of report for the storing into the archive
        /// </summary>
        /// <param name="generateDate">Generate date</param>
        /// <returns>Model of report</returns>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            BaseReportViewModel model = new BaseReportViewModel();
            model.ReportName = REPORT_NAME;
            model.Values = new System.Collections.Generic.Dictionary<string, object>();

            // Every value is stored as a string so SetReportViewModel can parse it back: ids
            // comma-joined, dates in the sortable "s" pattern yyyy-MM-ddTHH:mm:ss, and the period
            // type by enum name.
            model.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
            model.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            model.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            model.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());

            // Json is produced before Report is assigned, so the rendered document is not part of
            // the JSON, only the name and values.
            model.Json = JsonConvert.SerializeObject(model);
            model.Report = GetReportSource(generateDate);

            return model;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // Mirrors GetReportModel key by key; a missing key throws KeyNotFoundException, and
            // the period type name is matched case-insensitively.
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }

        /// <summary>
        /// Generates description document
        /// </summary>
        /// <param name="generateDate">Date of report generating</param>
        /// <returns>Description document</returns>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);            

            // The period is resolved once here, so the data query and the StartDate/EndDate shown
            // in the template use the same bounds.
            var ds = _storage.GetDisciplineAndOvertimeReportData(GetListSelectedPersons(), from, to);

            // The template reads MainData, VersionData and Parameters by these names.
            // MessageIfEmpty gets the localized "NoData" text only when the table at index 1 has
            // no rows; otherwise it stays empty.
            var parameters = new Dictionary<string, object>
                                    {
                                        { "MainData",  ds},
                                        { "VersionData", new
                                        {
                                            VersionNumber = GetProductVersion()
                                        }},
                                        {
                                        "Parameters", new TemplateParameters
                                            {
                                                CurrentDate = DateTime.Now,
                                                StartDate = from,
                                                EndDate = to,
                                                MessageIfEmpty = ds.Tables[1].Rows.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
                                            }
                                        }
                                    };

            // The renderer is disposed when the using block ends, after the source has been built,
            // named and returned.
            using (ReportDocumentRenderer documentRenderer = new ReportDocumentRenderer())
            {
                IReportSource source =
                    documentRenderer.RenderDocument(
                        LocalizationHelper.GetTemplateContent(TEMPLATE),
                        parameters);
                source.Document.Name = this.getDocumentTitle();
                return source;
            }
        }
        #endregion

        /// <summary>
        /// The nullable return combines the flags into one mask listing the period choices this
        /// report allows.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.CurrentWeek | DatePeriodType.CurrentMonth | DatePeriodType.LastWeek 
                | DatePeriodType.LastMonth | DatePeriodType.UserDefinedPeriod;
        }

        /// <summary>
        /// from and to are needed only by the Xlsx branch; the other branch resolves them again
        /// inside GetReportSource.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Any format other than Xlsx goes through the template path, and the exporter picks
            // the output type from reportFormat.Name.
            if (reportFormat != ReportFormat.Xlsx)
                //For all format, except Xlsx
                //by the new report we generate many types of format (PDF, HTML, DOC, RTF), this formats we generate with a help Perpetumsoft
            {
                var report = GetReportSource(generateDate);
                ReportExporter exporter = new ReportExporter();

                exporter.Export(report.Document, stream, reportFormat.Name);
            }
            else
                //For Xlsx format on DPL
                generateReportXlsxTable(stream, GetListSelectedPersons(), from, to);
        }
        /// <summary>
        /// One width per column, in the same order as the six header cells written in
        /// generateReportXlsxTable.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int> { 35, 20, 13, 13, 13, 13 };
        }

        /// <summary>
        /// Layout is two banner rows (title, then the from–to interval), one header row, then one
        /// row per record in the "data" table.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, List<string> personsIds, DateTime from, DateTime to)
        {
            DataSet ds = _storage.GetDisciplineAndOvertimeReportData(personsIds, from, to);

            using (OpenXmlCreator oxmlc = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
            {
                oxmlc.OpenRow();
                oxmlc.addMergeCellElement(1, 0, 6);
                oxmlc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12);
                oxmlc.CloseRow();
                oxmlc.OpenRow();
                oxmlc.AddCell(String.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 6);
                oxmlc.CloseRow();

                oxmlc.OpenRow();
                oxmlc.AddHeaderCell(Resources.FullName, 9);
                oxmlc.AddHeaderCell(Resources.Position, 9);
                oxmlc.AddHeaderCell(Resources.LatenessTime, 9);
                oxmlc.AddHeaderCell(Resources.OvertimeHour, 9);
                oxmlc.AddHeaderCell(Resources.Saturday, 9);
                oxmlc.AddHeaderCell(Resources.Holidays, 9);
                
                oxmlc.CloseRow();
                int style = 11;
                // Cells are taken by position, so the columns of the "data" table must stay in
                // header order: name, position, lateness, overtime, Saturday, holidays.
                foreach (DataRow row in ds.Tables["data"].Rows)
                {
                    oxmlc.OpenRow();
                    oxmlc.AddCell(row.ItemArray[0].ToString(), style);
                    oxmlc.AddCell(row.ItemArray[1].ToString(), style);
                    // Unboxing with (int) requires these columns to hold Int32 values; DBNull or
                    // another numeric type throws InvalidCastException.
                    oxmlc.AddCell(OperationsDateTime.ToTimeString((int)row.ItemArray[2]), style);
                    oxmlc.AddCell(OperationsDateTime.ToTimeString((int)row.ItemArray[3]), style);
                    oxmlc.AddCell(row.ItemArray[4].ToString(), style);
                    oxmlc.AddCell(row.ItemArray[5].ToString(), style);
                    oxmlc.CloseRow();
                    // Toggles the row style for alternating rows: the first data row uses 11, the
                    // second 10, the third 11 again.
                    style = style == 11 ? 10 : 11;
                }
            }
        }
    }
}
