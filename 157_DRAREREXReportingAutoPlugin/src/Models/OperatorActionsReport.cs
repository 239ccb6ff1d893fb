/*
 * Builds the operator actions report from three parameters: the selected operators, the selected
 * actions and a date period. These parameters are saved with the report and passed to a storage
 * query that returns operator log records. The normal constructor and the deserialization
 * constructor both load the operator and action choices that fill the drop-down editors. Generate
 * picks one of two output paths. Xlsx and Excel97 are written row by row through an OpenXML
 * writer, and the other formats are rendered from an embedded template and then exported. Both
 * paths get their records from _getData, which resolves the period against the generation date and
 * relabels empty user names.
 */
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DRAREREX.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using TrafficData = System.Collections.Generic.List<DRAREREX.Intellect.Auto.Models.OperatorLogData>;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
    /// <summary>
    /// Класс описывает отчет "Отчет по действиям операторов"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E76AC84E-EBAE-444B-8ADF-453CA5B05B93")]
    [AllowRole(Name = "AutoOperator")]
    public class OperatorActionsReport : ReportBase
    {
        /// <summary>
        /// Имя отчета, используется для локализации
        /// </summary>
        public const string REPORT_NAME = "Auto/OperatorActionsReport";

        /// <summary>
        /// These view-data keys tie each parameter's editor attribute to the list added in
        /// InitializeAdditionalViewData, so the strings must match on both sides.
        /// </summary>
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        private const string OPERATORS_VIEWDATA_KEY = "OperatorsList";
        private const string ACTION_VIEWDATA_KEY = "ActionList";

        /// <summary>
        /// This is a relative resource name. getTemplateContent prefixes it with the assembly's
        /// root namespace to get the full manifest resource name.
        /// </summary>
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "Templates.operatorActionsReport.rst";

        protected IStorage _storage;

        [DropDownListView(ViewDataKey = OPERATORS_VIEWDATA_KEY, IsRequired = true, IsSearchable = true, IsMultiSelect = true,
                 MethodGetDataForSheduler = "getOperatorsList")]
        [LocalizedDisplayName("Operators")]
        /// <summary>
        /// Список операторов
        /// </summary>
        public IEnumerable<string> Operators { get; set; }

        /// <summary>
        /// These choices are cached when the report is constructed, and getOperatorsList and
        /// getActionssList turn them into drop-down items. They are not serialized, so the
        /// deserialization constructor loads them again.
        /// </summary>
        private IEnumerable<IPerson> _operators;
        private IEnumerable<ActionOperatorLogs> _actionsOperator;

        [DropDownListView(ViewDataKey = ACTION_VIEWDATA_KEY, IsRequired = true, IsSearchable = true, IsMultiSelect = true,
                  MethodGetDataForSheduler = "getActionssList")]
        [LocalizedDisplayName("Action")]
        /// <summary>
        /// Список действий
        /// </summary>
        public IEnumerable<string> Actions { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [Display(Name = "Period", ResourceType = typeof(Resources), Order = 10000)]
        /// <summary>
        /// Период
        /// </summary>
        public DRAREREX.Intellect.DataTypes.DateTimePeriod Period { get; set; }

        public OperatorActionsReport(IStorage storage)
        {
            _storage = storage;

            // By default the report covers the last day, and a period can be at most 31 days long.
            Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.LastDay };
            Period.MaxCountDays = 31;

            _operators = _storage.GetIntellectUsers();
            _actionsOperator = TrafficStorage.GetInstance().GetActionOperator();
        }

        public IEnumerable<SelectListItem> getOperatorsList()
        {
            // The user with Id "*" becomes an item whose value is empty and whose text is the
            // localized admin label. Every other user uses Name as the value and FullName as the
            // text. An item is preselected only when its value is already in Operators. The empty
            // value matches the empty user names that _getData relabels in the fetched records.
            List<SelectListItem> list = _operators.Select(s => new SelectListItem()
            {
                Value = s.Id == "*" ? "" : s.Name,
                Text = s.Id == "*" ? T("GridColumn", "Admin") : s.FullName,
                Selected = Operators != null ? Operators.Contains(s.Name) : false
            }).ToList();

            return list;
        }

        public IEnumerable<SelectListItem> getActionssList()
        {
            // The text falls back to the raw action code when DisplayName is null or empty. The
            // value is always the raw code, because that is what Actions stores and what the log
            // query receives.
            List<SelectListItem> list = _actionsOperator.Select(s => new SelectListItem()
            {
                Value = s.Action,
                Text = string.IsNullOrEmpty(s.DisplayName) ? s.Action : s.DisplayName,
                Selected = Actions != null ? Actions.Contains(s.Action) : false
            }).ToList();

            return list;
        }

        /// <summary>
        /// The streaming context must carry the IStorage, because the cast fails on anything else.
        /// The parameters are read under the same member-name keys that GetObjectData writes.
        /// </summary>
        protected OperatorActionsReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IStorage)context.Context;
            Operators = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Operators),
                                                           typeof(IEnumerable<string>));
            Actions = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Actions),
                                                               typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period),
                                              typeof(DateTimePeriod));
            _operators = _storage.GetIntellectUsers();
            _actionsOperator = TrafficStorage.GetInstance().GetActionOperator();
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            // The keys are taken from the property names, so renaming a property changes its key.
            // The deserialization constructor reads the same names, so both sides stay in step.
            si.AddValue(ReflectionUtility.GetMemberName(() => Actions), Actions);
            si.AddValue(ReflectionUtility.GetMemberName(() => Operators), Operators);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(ACTION_VIEWDATA_KEY, getActionssList());
            data.Add(OPERATORS_VIEWDATA_KEY, getOperatorsList());
            // The period editor is offered the AnyDays period type.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.AnyDays);
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[] { ReportFormat.Xlsx, ReportFormat.Pdf, ReportFormat.Csv };
        }

        /// <summary>
        /// Получает содержимое шаблона отчета
        /// </summary>
        /// <param name="templateKey">Ключ шаблона отчета</param>
        /// <returns>Содержимое шаблона отчета</returns>
        protected string getTemplateContent(string templateKey)
        {
            // A manifest resource name joins the namespace and the folder path with dots, so the
            // template key becomes
            // "DRAREREX.Reporting.AutoPlugin.Templates.operatorActionsReport.rst". If no resource
            // has that name, GetManifestResourceStream returns null and the StreamReader
            // constructor throws ArgumentNullException.
            string resource = "DRAREREX.Reporting.AutoPlugin." + templateKey;
            System.Reflection.Assembly name = System.Reflection.Assembly.GetExecutingAssembly();

            Stream templateStream = name.GetManifestResourceStream(resource);
            string templateContent = new StreamReader(templateStream).ReadToEnd();

            return templateContent;
        }

        /// <summary>
        /// Запрашивает данные из хранилища
        /// </summary>
        /// <param name="generateDate">Дата генерации отчета</param>
        /// <returns></returns>
        private TrafficData _getData(DateTime generateDate)
        {
            // The bounds are computed relative to generateDate rather than the current time, so a
            // scheduled run covers the period as of its own generation date.
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            
            // Operators and Actions are required in the editors. They are passed as arrays
            // together with the resolved bounds.
            var trafficData = TrafficStorage.GetInstance().GetOperatorLogData(
                Operators.ToArray(),
                Actions.ToArray(),
                from,
                to
            );

            // Records with an empty user name get the localized admin label. This mirrors the
            // empty value given to the "*" user in getOperatorsList. ToList takes a copy of the
            // matches before ForEach changes them.
            trafficData.Where(e => e.UserName == "").ToList().ForEach(e => { e.UserName = T("GridColumn", "Admin"); });
            return trafficData;
        }

        /// <summary>
        /// Создает отчет по заданным параметрам
        /// </summary>
        /// <returns>Объект "источника" отчёта</returns>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            // OrderBy is deferred, so the Count in the NoData entry and the template's own pass
            // each enumerate a sequence sorted by Date in ascending order. The fetch itself
            // happens only once.
            var trafficData = _getData(generateDate).OrderBy(b => b.Date);

            // The dictionary keys are the names the template binds to. NoData pairs an "is empty"
            // flag with the localized no-data message, and the parameters set both CurrentDate and
            // StartDate to the start of the period.
            IDictionary<string, object> dataDictionary = new Dictionary<string, object>
            {
                {"MainData", trafficData},
                {"NoData", Tuple.Create((trafficData.Count() == 0), T("Shared", "NoData"))},
                {"VersionData", new XmlData<string>(GetProductVersion())},
                {
                "Parameters", new TemplateParameters()
                {
                    CurrentDate = from,
                    StartDate = from,
                    EndDate = to
                }
              },

            };

            var documentTitle = GetDocumentTitle();
            string templateContent = getTemplateContent(SHARP_SHOOTER_TEMPLATE_RESOURCE);

            using (ReportDocumentRenderer documentRenderer = new ReportDocumentRenderer())
            {
                var reportSource = documentRenderer.RenderDocument(templateContent, dataDictionary);

                // The exported name is the title, the period start and the period end, formatted
                // by the current culture. Spaces, slashes and colons are replaced by underscores
                // so the name can be used as a file name. When the title is blank, the rendered
                // document keeps its own name.
                if (!string.IsNullOrWhiteSpace(documentTitle))
                    reportSource.Document.Name = string.Format("{0}_{1}-{2}", documentTitle, Period.GetFrom(generateDate), Period.GetTo(generateDate))
                                                       .Replace(" ", "_")
                                                       .Replace("/", "_")
                                                       .Replace(":", "_");

                return reportSource;

            }
        }

        /// <summary>
        /// Получает заголовок документа/имя выгружаемого файла
        /// </summary>
        /// <returns></returns>
        public virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        /// <summary>
        /// Формирование файла отчёта
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Для excel отчет генерируется отдельным классом
            if (reportFormat == ReportFormat.Xlsx || reportFormat == ReportFormat.Excel97)
            {
                // Excel output skips the template entirely and goes through generateXLS.
                generateXLS(stream, generateDate);
                return;
            }

            // The remaining formats render the template and hand the format's name to the
            // exporter.
            generate(stream, GetReportSource(generateDate), reportFormat.Name);
        }

        static private void generate(System.IO.Stream stream, IReportSource reportSource, string exportFormat)
        {
            ReportExporter reportExporter = new ReportExporter();
            reportExporter.Export(reportSource.Document, stream, exportFormat);
        }


        internal List<int> getColumnWidth()
        {
            // There are seven widths, one for each column that generateXLS writes, in the same
            // order: date, time, operator, computer, function, recognizer number and requested
            // interval.
            return new List<int> { 30, 40, 40, 40, 30, 40, 50 };
        }

        /// <summary>
        /// Генерация отчета Fast shooter специально для excel
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="generateDate"></param>
        protected void generateXLS(Stream stream, DateTime generateDate)
        {
            // Получаем значение дат
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Получаем данные из хранилища
            var trafficData = _getData(generateDate);

            // The worksheet is named with the localized "Data" string. The using block disposes
            // the writer once every row has been added.
            using (var excel = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {

                var localizer = SharpShooterMultiLanguage.GetInstance();

                // The layout is a title row, a row with the period bounds formatted as date and
                // time, two further row openings, and then the seven header cells.
                excel.OpenRow();
                excel.AddHeaderCell(localizer.GetString("Menu", REPORT_NAME), 12, 9);
                excel.OpenRow();
                excel.AddCell(localizer.GetString("Shared", "Period")
                    + " " + String.Format(localizer.GetString("Shared", "Period2"), from.ToString(DateTimeFormat.DateAndTime), to.ToString(DateTimeFormat.DateAndTime)),
                    13, 9);
                excel.OpenRow();
                excel.OpenRow();
                excel.AddHeaderCell(localizer.GetString("Shared", "Date"), 9, 1);
                excel.AddHeaderCell(localizer.GetString("Shared", "Time"), 9, 1);
                excel.AddHeaderCell(localizer.GetString("GridColumn", "Operator"), 9, 1);
                excel.AddHeaderCell(localizer.GetString("GridColumn", "Computer"), 9, 1);
                excel.AddHeaderCell(localizer.GetString("GridColumn", "FunctionName"), 9, 1);
                excel.AddHeaderCell(localizer.GetString("GridColumn", "RecognizerNumber"), 9, 1);
                excel.AddHeaderCell(localizer.GetString("GridColumn", "IntervalRequestedData"), 9, 1);
                
                // Data rows alternate between style 11 and style 10, starting with 11. The first
                // record uses 11, the second 10 and the third 11 again.
                uint colorStyle = 11;
                foreach (var trafficRecord in trafficData)
                {
                    excel.OpenRow();
                    // The date and time go into separate cells. The time always uses a 24-hour
                    // hours:minutes:seconds pattern.
                    excel.AddCell(trafficRecord.Date.ToString(DateTimeFormat.Date), colorStyle, 1);
                    excel.AddCell(trafficRecord.Date.ToString("HH:mm:ss"), colorStyle, 1);
                    excel.AddCell(trafficRecord.UserName, colorStyle, 1);
                    excel.AddCell(trafficRecord.ComputerName, colorStyle, 1);
                    // The function column falls back to the raw Action only when ActionDisplayName
                    // is null. An empty display name is kept as it is, unlike in getActionssList.
                    excel.AddCell(trafficRecord.ActionDisplayName ?? trafficRecord.Action, colorStyle, 1);
                    excel.AddCell(trafficRecord.PlateNumber, colorStyle, 1);
                    excel.AddCell(trafficRecord.Parameters, colorStyle, 1);
                    //chagne color
                    colorStyle = colorStyle == 11 ? 10u : 11u;
                }
            }

        }
    }
}
