using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Reporting.AccessManager.ViewModels;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting.Components;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    /// <summary>
    /// Отчет "Обработка событий операторами": the chosen events of the objects that the chosen operators handled in
    /// the period, as the storage reads them (GetDataOperatorEvents). Offered only where the storage has the POS
    /// operators' data (IsAvialablePosOperatorReport).
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2410294-8C48-42E0-B262-C6F10F939249")]
    internal class OperatorEventsReport : ReportBase
    {
        private const string REPORT_NAME = "Common/OperatorEventsReport";
        private const string TEMPLATE_FILE_PATH = "Templates.operatorevents.rst";
        private const string OPERATORS_VIEWDATA_KEY = "OperatorsList";
        private const string OBJECTS_VIEWDATA_KEY = "EventsList";
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        private readonly IStorage _storage;

        public OperatorEventsReport(IStorage storage)
        {
            _storage = storage;
            Period = new DateTimePeriod();
        }

        protected OperatorEventsReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IStorage)context.Context;
            Operators = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Operators), typeof(IEnumerable<string>));
            Objects = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Objects), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Operators), Operators);
            si.AddValue(ReflectionUtility.GetMemberName(() => Objects), Objects);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        /// <summary>
        /// Ids of the operators (Intellect users).
        /// </summary>
        [TreeView(OPERATORS_VIEWDATA_KEY, IsRequired = true, StaticSearch = true, HowReturnData = HowReturnDataEnum.OnlyId)]
        [Display(ResourceType = typeof(Resources.Resources), Name = "Operators_id")]
        public IEnumerable<string> Operators { get; set; }

        /// <summary>
        /// Ids of the events, "TYPE|ACTION".
        /// </summary>
        [TreeView(OBJECTS_VIEWDATA_KEY, IsRequired = true, HowReturnData = HowReturnDataEnum.OnlyId)]
        [Display(ResourceType = typeof(Resources.Resources), Name = "Objects")]
        public IEnumerable<string> Objects { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY), LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(OPERATORS_VIEWDATA_KEY, _storage.GetIntellectUsers().Select(s => new SelectTreeItem2
            {
                id = s.Id,
                text = s.Id == "*" ? Resources.Resources.Admin : s.FullName,
                state = new Dictionary<string, bool> { { "selected", Operators == null || Operators.Contains(s.Id) } }
            }).ToList());
            data.Add(OBJECTS_VIEWDATA_KEY, _storage.GetAllEvents().GroupBy(e => e.ObjectType).Select(type => new SelectTreeItem2
            {
                id = type.Key,
                text = type.Key,
                children = type.Select(e => new SelectTreeItem2
                {
                    id = e.ObjectType + "|" + e.Action,
                    text = e.Name,
                    type = "notification",
                    state = new Dictionary<string, bool> { { "selected", Objects == null || Objects.Contains(e.ObjectType + "|" + e.Action) } }
                }).ToList(),
                state = new Dictionary<string, bool> { { "selected", false } }
            }).ToList());
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.CurrentDay | DatePeriodType.LastDay | DatePeriodType.UserDefinedPeriod);
        }

        /// <summary>
        /// The shown report with the choices it was made of, for the page and its export links.
        /// </summary>
        public OperatorEventsReportViewModel GetReport(DateTime generateDate)
        {
            return new OperatorEventsReportViewModel
            {
                Report = GetReportSource(generateDate),
                Operators = Operators.ToList(),
                Objects = Objects.ToList(),
                StartDate = Period.GetFrom(generateDate),
                EndDate = Period.GetTo(generateDate)
            };
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var data = getData(generateDate);
            var parameters = new Dictionary<string, object>
            {
                { "MainData", new { List = data } },
                { "NoData", new NoDataInfo<bool, string>(data.Count == 0, SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData")) },
                { "Parameters", new TemplateParameters { StartDate = Period.GetFrom(generateDate), EndDate = Period.GetTo(generateDate) } }
            };
            using (var renderer = new ReportDocumentRenderer())
            {
                var reportSource = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE_FILE_PATH), parameters);
                reportSource.Document.Name = DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[] { ReportFormat.Pdf, ReportFormat.Xlsx };
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportSource = GetReportSource(generateDate);
                reportSource.Document.Name = getDocumentTitle();
                new ReportExporter().Export(reportSource.Document, stream, reportFormat.Name);
                return;
            }
            using (var doc = new OpenXmlCreator(stream, REPORT_NAME.Replace('/', '-')))
            {
                doc.OpenRow();
                foreach (var header in new[] { "Operator", "Computer", "ObjName", "Event", "DateTime", "Count" })
                    doc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", header));
                doc.CloseRow();
                foreach (var row in getData(generateDate))
                {
                    doc.OpenRow();
                    doc.AddCell(row.Fio);
                    doc.AddCell(row.Computer);
                    doc.AddCell(row.objtypename);
                    doc.AddCell(row.description);
                    doc.AddCell(row.gdate.ToString(DateTimeFormat.DateShortAndTime));
                    doc.AddCell(row.count);
                    doc.CloseRow();
                }
            }
        }

        private List<DRAREREX.Intellect.CommonPluginDataSource.Common.EventsByOperator> getData(DateTime generateDate)
        {
            return _storage.GetDataOperatorEvents(Objects.ToArray(), Period.GetFrom(generateDate), Period.GetTo(generateDate), Operators.ToArray());
        }
    }
}
