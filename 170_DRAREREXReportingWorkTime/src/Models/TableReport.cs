using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

// Outside the namespace Models.Reports: ReportsList offers every type derived there as a report.
namespace DRAREREX.Reporting.WorkTime.Models
{
    /// <summary>
    /// What the table reports written on the pattern of GeneralOperativeByPersonReport and GeneralOperativeByHMReport
    /// share: the period in the view model's values, the template render of the rows, the export by format and the
    /// XLSX sheet (title, date line, an optional zone line, the column headers, one row of cells per record).
    /// </summary>
    internal static class TableReport
    {
        /// <summary>
        /// From and To resolved against generateDate in the culture-invariant "s" pattern, which DateTime.Parse in
        /// ReadPeriod reads back; the period type is kept separately.
        /// </summary>
        internal static void AddPeriod(Dictionary<string, object> values, DateTimePeriod period, DateTime generateDate)
        {
            values.Add("From", period.GetFrom(generateDate).ToString("s"));
            values.Add("To", period.GetTo(generateDate).ToString("s"));
            values.Add("CurrentPeriodType", period.CurrentPeriodType.ToString());
        }

        /// <summary>A missing key throws. The period type is parsed ignoring case.</summary>
        internal static void ReadPeriod(Dictionary<string, object> values, DateTimePeriod period)
        {
            period.SetFrom(DateTime.Parse(values["From"].ToString()));
            period.SetTo(DateTime.Parse(values["To"].ToString()));
            period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), values["CurrentPeriodType"].ToString(), true);
        }

        /// <summary>Json is serialized before Report is assigned, so the rendered report is not part of it.</summary>
        internal static BaseReportViewModel Model(string reportName, Dictionary<string, object> values, Func<IReportSource> render)
        {
            var result = new BaseReportViewModel { ReportName = reportName, Values = values };
            result.Json = JsonConvert.SerializeObject(result);
            result.Report = render();
            return result;
        }

        /// <summary>When no rows come back, MessageIfEmpty carries the localized "NoData" text; otherwise it is empty.</summary>
        internal static TemplateParameters Parameters(DateTime from, DateTime to, int count)
        {
            return new TemplateParameters
            {
                CurrentDate = from,
                StartDate = from,
                EndDate = to,
                MessageIfEmpty = count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
            };
        }

        internal static IReportSource Render(ReportBase report, string template, object mainData, TemplateParameters parameters, string title)
        {
            IDictionary<string, object> data = new Dictionary<string, object>
            {
                { "MainData", mainData },
                { "VersionData", new XmlData<string>(report.GetProductVersion()) },
                { "Parameters", parameters }
            };
            using (var builder = new ReportDocumentRenderer())
            {
                var reportSource = builder.RenderDocument(LocalizationHelper.GetTemplateContent(template), data);
                reportSource.Document.Name = title;
                return reportSource;
            }
        }

        /// <summary>
        /// XLSX is built directly with OpenXmlCreator. Every other format renders the template and is exported by
        /// format name.
        /// </summary>
        internal static void Generate(Stream stream, IReportFormat reportFormat, Action<Stream> xlsx, Func<IReportSource> render)
        {
            if (reportFormat == ReportFormat.Xlsx)
                xlsx(stream);
            else
                new ReportExporter().Export(render().Document, stream, reportFormat.Name);
        }

        internal static string Interval(DateTime from, DateTime to)
        {
            // DateIntervalFromTo receives the start date and the end date, in that order.
            return string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date));
        }

        /// <summary>The selected zone's name by Id; an unknown Id leaves only the label and ": ".</summary>
        internal static string ZoneLine(IEnumerable<AreaZone> zones, string zone)
        {
            return ReportBase.T("GridColumn", "SelectedHyperMarkets") + ": " + string.Join(",", zones.Where(z => zone == z.Id).Select(z => z.Name));
        }

        /// <summary>
        /// The columns of GeneralOperativeByPersonReport's sheet, which the reports of GeneralZonePassData rows show:
        /// date, person, entry point, entry time, exit point, exit time.
        /// </summary>
        internal static string[] PassHeaders()
        {
            var t = SharpShooterMultiLanguage.GetInstance();
            return new[] { t.GetString("Shared", "Date"), t.GetString("GridColumn", "IdJalnotec"), t.GetString("GridColumn", "PassPointOnEnter"),
                           t.GetString("GridColumn", "TimeOnEnter"), t.GetString("GridColumn", "PassPointOnExit"), t.GetString("GridColumn", "TimeOnExit") };
        }

        internal static string[] PassCells(GeneralZonePassData item)
        {
            return new[] { item.Day.ToString(DateTimeFormat.Date), item.Surname, item.PassPointOnEnter, item.TimeIn.ToString(DateTimeFormat.Timepicker),
                           item.PassPointOnExit, item.TimeOut.ToString(DateTimeFormat.Timepicker) };
        }

        /// <summary>
        /// One width per column (30 each where none are given); the title, date and zone rows span them all. Each
        /// row's cells come in the order of the headers. With no data, only the heading rows are written.
        /// </summary>
        internal static void WriteSheet(Stream stream, string reportName, List<int> widths, string dateLine, string zoneLine,
                                        string[] headers, IEnumerable<string[]> rows)
        {
            widths = widths ?? Enumerable.Repeat(30, headers.Length).ToList();
            using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), widths))
            {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, widths.Count);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", reportName), 12, 1);
                creator.CloseRow();
                creator.OpenRow();
                creator.AddCell(dateLine, 13, widths.Count);
                creator.CloseRow();
                if (zoneLine != null)
                {
                    creator.OpenRow();
                    creator.AddHeaderCell(zoneLine, 1, widths.Count);
                    creator.CloseRow();
                }
                creator.OpenRow();
                foreach (var header in headers)
                    creator.AddHeaderCell(header, 9, 1);
                creator.CloseRow();
                foreach (var cells in rows)
                {
                    creator.OpenRow();
                    foreach (var cell in cells)
                        creator.AddCell(cell, 2, 1);
                    creator.CloseRow();
                }
            }
        }
    }

    /// <summary>
    /// A report of the passes in one zone over a period, as GeneralOperativeByPersonReport: each report gives its
    /// template, query and columns. Zone and Period are written in GetObjectData and read back in the serialization
    /// constructor, so a new persisted property needs both.
    /// </summary>
    [Serializable]
    internal abstract class ZoneTableReport<TRow> : ReportBase
    {
        protected const string ZONES_VIEWDATA_KEY = "Zones";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public virtual DateTimePeriod Period { get; set; }

        [DropDownListView(ViewDataKey = ZONES_VIEWDATA_KEY, IsRequired = true)]
        [Display(Name = "zone_id", ResourceType = typeof (Resources))]
        public virtual string Zone { get; set; }

        protected IWorkTimeStorage _storage;
        private IEnumerable<AreaZone> _zones;

        /// <summary>The zone list is loaded once here and reused for the dropdown and the XLSX zone label.</summary>
        protected ZoneTableReport(IWorkTimeStorage storage)
        {
            _storage = storage;
            _zones = WorkTimeStorageNew.GetInstance().GetZones();
            Period = new DateTimePeriod();
        }

        /// <summary>
        /// The storage comes from context.Context, so whoever deserializes must pass an IWorkTimeStorage there. Zones
        /// are not serialized; they are reloaded.
        /// </summary>
        protected ZoneTableReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
            _zones = WorkTimeStorageNew.GetInstance().GetZones();
            Zone = (string)info.GetValue(ReflectionUtility.GetMemberName<string>(() => Zone), typeof(string));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName<string>(() => Zone), Zone);
        }

        protected abstract string Template { get; }
        protected abstract List<TRow> GetRows(DateTime from, DateTime to);
        protected abstract string[] Headers { get; }
        protected abstract string[] RowCells(TRow item);

        protected virtual string DateLine(DateTime from, DateTime to)
        {
            return TableReport.Interval(from, to);
        }

        /// <summary>The fixed value is handed to the period editor through view data.</summary>
        protected virtual DatePeriodType? getAvailablePeriodTypes()
        {
            return (DatePeriodType)37249;
        }

        /// <summary>Values written after the zone's, and read back after it.</summary>
        protected virtual void WriteValues(Dictionary<string, object> values) { }
        protected virtual void ReadValues(Dictionary<string, object> values) { }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // Marks the saved zone as selected so the form shows it again. If Zone is null, no item is selected.
            data.Add(ZONES_VIEWDATA_KEY, _zones.Select(z => new SelectListItem { Text = z.Name, Value = z.Id, Selected = Zone == z.Id }));
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var values = new Dictionary<string, object>();
            TableReport.AddPeriod(values, Period, generateDate);
            values.Add("Zone", Zone);
            WriteValues(values);
            return TableReport.Model(Name, values, () => GetReportSource(generateDate));
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            TableReport.ReadPeriod(model.Values, Period);
            Zone = model.Values["Zone"].ToString();
            ReadValues(model.Values);
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new ReportFormat[] { ReportFormat.Pdf, ReportFormat.Excel97 };
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = GetRows(from, to);
            return TableReport.Render(this, Template, data, TableReport.Parameters(from, to, data.Count), getDocumentTitle());
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            TableReport.Generate(stream, reportFormat, s => generateReportXlsxTable(s, generateDate), () => GetReportSource(generateDate));
        }

        public void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            TableReport.WriteSheet(stream, Name, null, DateLine(from, to), TableReport.ZoneLine(_zones, Zone), Headers,
                                   GetRows(from, to).Select(RowCells));
        }
    }

    /// <summary>
    /// A report of the selected staff over a period, as GeneralOperativeByHMReport: each report gives its template,
    /// query and columns. Period, PersonsOrDepartments and GetListSelectedPersons come from BaseURVReport.
    /// </summary>
    [Serializable]
    internal abstract class StaffTableReport<TRow> : BaseURVReport
    {
        protected IWorkTimeStorage _storage;

        protected StaffTableReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
        }

        /// <summary>The storage must be passed in context.Context.</summary>
        protected StaffTableReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
        }

        protected abstract string Template { get; }
        protected abstract List<TRow> GetRows(DateTime from, DateTime to);
        protected abstract string[] Headers { get; }
        protected abstract string[] RowCells(TRow item);

        /// <summary>Column widths; null gives 30 for each header.</summary>
        protected virtual List<int> Widths { get { return null; } }

        protected virtual string ZoneLine { get { return null; } }

        protected virtual object MainData(List<TRow> rows)
        {
            return rows;
        }

        /// <summary>Values written after the period's, and read back after it.</summary>
        protected virtual void WriteValues(Dictionary<string, object> values) { }
        protected virtual void ReadValues(Dictionary<string, object> values) { }

        /// <summary>
        /// PersonsOrDepartments is stored comma-joined and split on commas in SetReportViewModel: an id containing a
        /// comma would come back as two ids, and an empty list comes back as a single empty string. string.Join throws
        /// if the sequence is null.
        /// </summary>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var values = new Dictionary<string, object> { { "PersonsOrDepartments", string.Join(",", PersonsOrDepartments) } };
            TableReport.AddPeriod(values, Period, generateDate);
            WriteValues(values);
            return TableReport.Model(Name, values, () => GetReportSource(generateDate));
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            TableReport.ReadPeriod(model.Values, Period);
            ReadValues(model.Values);
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = GetRows(from, to);
            var parameters = TableReport.Parameters(from, to, data.Count);
            parameters.NoData = data.Count == 0;
            return TableReport.Render(this, Template, MainData(data), parameters, getDocumentTitle());
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            TableReport.Generate(stream, reportFormat, s => generateReportXlsxTable(s, generateDate), () => GetReportSource(generateDate));
        }

        public void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            TableReport.WriteSheet(stream, Name, Widths, TableReport.Interval(from, to), ZoneLine, Headers, GetRows(from, to).Select(RowCells));
        }
    }
}
