/*
 * Builds a worked-hours report per person for the selected period, optionally restricted to
 * truants through the TruantsOnly flag. The flag is carried in every form of the report's state:
 * binary serialization under "truants_only", editor view data under "TruantsOnlyKey", and the
 * Values dictionary that GetReportModel fills and SetReportViewModel reads back. Both outputs call
 * GetHoursWorkedReportData with the selected persons, the period bounds resolved against the
 * generation date, and the flag. Generate sends Xlsx to generateReportXlsxTable, which writes a
 * sheet sorted by department; every other format goes through the template and ReportExporter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.WorkTime.Code;
using PerpetuumSoft.Reporting.Components;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [ReportMetadata(Name = "Worktime/HoursWorkedReport", Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0866")]
    [Serializable]
    class HoursWorkedReport : BaseURVReport
    {
        public const string REPORT_NAME = "Worktime/HoursWorkedReport";

        /// <summary>
        /// Resource name of the template that GetReportSource loads for every non-Xlsx output.
        /// </summary>
        private const string TEMPLATE = "Templates.hours_worked.rst";

        private IWorkTimeStorage _storage;

        /// <summary>
        /// ViewDataKey must equal the key added in InitializeAdditionalViewData, which supplies the
        /// current value to the Boolean editor template.
        /// </summary>
        [PropertyEditor(ViewDataKey = "TruantsOnlyKey", TemplateName = "Boolean")]
        [LocalizedDisplayName("truants_only", ResourceType = typeof(Resources))]
        public bool TruantsOnly { get; set; }

        public HoursWorkedReport(IWorkTimeStorage storage) : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            sectionReport  = PluginType.WorkTime;
        }

        protected HoursWorkedReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            // The streaming context must carry the storage itself: an object of another type makes
            // this cast throw, and null leaves _storage null.
            _storage = (IWorkTimeStorage)context.Context;
            // Read under the same "truants_only" key that GetObjectData writes; a stream without
            // that entry makes GetBoolean throw SerializationException.
            TruantsOnly = info.GetBoolean("truants_only");
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // The base entries are written first so inherited state is kept alongside the flag,
            // which the deserializing constructor reads after calling the base constructor.
            base.GetObjectData(si, context);
            si.AddValue("truants_only", TruantsOnly);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // Adds the flag under the same key named in the property's PropertyEditor attribute,
            // after the base has added its own entries.
            data.Add("TruantsOnlyKey", TruantsOnly);
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            BaseReportViewModel reportViewModel = new BaseReportViewModel();
            reportViewModel.ReportName = REPORT_NAME;

            reportViewModel.Values = new Dictionary<string, object>();
            // Stored as a boxed bool, which SetReportViewModel unboxes directly with a cast.
            reportViewModel.Values.Add("TruantsOnly", TruantsOnly);
            reportViewModel.Values.Add("PersonsOrDepartments",
                String.Join(",", PersonsOrDepartments)
                );
            // The "s" format gives a sortable yyyy-MM-ddTHH:mm:ss string that DateTime.Parse reads
            // back in SetReportViewModel.
            reportViewModel.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            reportViewModel.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            reportViewModel.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());

            // Serialized before Report is assigned, so the JSON holds the name and Values but not
            // the rendered document.
            reportViewModel.Json = Newtonsoft.Json.JsonConvert.SerializeObject(reportViewModel);
            reportViewModel.Report = GetReportSource(generateDate);

            return reportViewModel;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // The cast needs the stored value to be a bool: any other type, including the string
            // "true", throws InvalidCastException.
            TruantsOnly = (bool)model.Values["TruantsOnly"];

            // The comma split mirrors the comma join in GetReportModel, so an empty selection
            // becomes one empty string. Enum.Parse below ignores case but throws on an unknown
            // name.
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
      
            // The same TruantsOnly value also filters the xlsx path, so for one state both formats
            // query the same data.
            DataSet dataSet = _storage.GetHoursWorkedReportData(GetListSelectedPersons(), from, to, TruantsOnly);

            // MessageIfEmpty gets the localized Shared/NoData text only when Tables[0] has no
            // rows, and an empty string otherwise.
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

            // The document name is assigned inside the using block, before the renderer is
            // disposed on return.
            using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
            {
                IReportSource documentSrc = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), parameters);
                documentSrc.Document.Name = getDocumentTitle();
                return documentSrc;
            }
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

        #region xlsx-оформление отчета

        private List<int> _getColumnWidth()
        {
            // Eight widths, one for each of the eight header cells; the title merge and the period
            // row also use 8.
            return new List<int>() { 25, 30, 20, 18, 18, 18, 18, 18 };
        }

        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Only Xlsx bypasses the template. Any other format is rendered and handed to
            // ReportExporter by its Name.
            if (reportFormat != ReportFormat.Xlsx)
            {
                IReportSource documentSrc = GetReportSource(generateDate);

                ReportExporter exporter = new ReportExporter();
                exporter.Export(documentSrc.Document, stream, reportFormat.Name);
            }
            else
            {
                // The flag is passed explicitly; generateReportXlsxTable uses its parameter and
                // does not read TruantsOnly itself.
                generateReportXlsxTable(stream, GetListSelectedPersons(), TruantsOnly, from, to);
            }
        }
        public void generateReportXlsxTable(System.IO.Stream stream, List<string> personsIds, bool trastOnly,  DateTime from, DateTime to)
        {
       
            DataSet dataSet = _storage.GetHoursWorkedReportData(personsIds, from, to, trastOnly);

            using (OpenXmlCreator doc = new OpenXmlCreator(
                stream,
                 SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"),
                 _getColumnWidth()))
            {
                doc.OpenRow();
                // The last argument, 8, equals the number of columns in the header row below, so
                // the title merge spans all of them.
                doc.addMergeCellElement(1, 0, 8);
                doc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12);
                doc.CloseRow();

                doc.OpenRow();
                // The period bounds are formatted with DateTimeFormat.Date only, so any time of
                // day is not shown.
                doc.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 8);
                doc.CloseRow();


                doc.OpenRow();
                doc.AddHeaderCell(Resources.department_id, 9);
                doc.AddHeaderCell(Resources.FullName, 9);
                doc.AddHeaderCell(Resources.Schedule, 9);
                doc.AddHeaderCell(Resources.TimeOfPresence, 9);
                doc.AddHeaderCell(Resources.WorkingTime, 9);
                doc.AddHeaderCell(Resources.AbsenceTime, 9);
                doc.AddHeaderCell(Resources.NightWorkingTime, 9);
                doc.AddHeaderCell(Resources.Overtime, 9);
                doc.CloseRow();

                // The data rows alternate styles: 11 for the first row, 10 for the second, 11 for
                // the third, and so on.
                int cell = 11;

                // Select with an empty filter keeps every row and sorts them by DepartmentName
                // ascending, so the sheet is grouped by department whatever order the storage
                // returns.
                foreach (DataRow row in dataSet.Tables["data"].Select("","DepartmentName"))
                {

                    doc.OpenRow();
                    // Column 9 goes first, under the department header, followed by columns 0 and
                    // 1 for the name and schedule headers.
                    doc.AddCell(row.ItemArray[9].ToString(), cell);
                    doc.AddCell(row.ItemArray[0].ToString(), cell);
                    doc.AddCell(row.ItemArray[1].ToString(), cell);

                    // Columns 2 to 6 are unboxed to Int32 before formatting; a DBNull or a value
                    // of another numeric type in any of them throws InvalidCastException.
                    doc.AddCell(OperationsDateTime.ToTimeString((Int32)row.ItemArray[2]), cell);
                    doc.AddCell(OperationsDateTime.ToTimeString((Int32)row.ItemArray[3]), cell);
                    doc.AddCell(OperationsDateTime.ToTimeString((Int32)row.ItemArray[4]), cell);
                    doc.AddCell(OperationsDateTime.ToTimeString((Int32)row.ItemArray[5]), cell);
                    doc.AddCell(OperationsDateTime.ToTimeString((Int32)row.ItemArray[6]), cell);
                    doc.CloseRow();

                    // Toggles the style for the next row, so adjacent rows never share a style.
                    cell = cell == 11 ? 10 : 11;
                }
            }

        }
        #endregion
    }
}
