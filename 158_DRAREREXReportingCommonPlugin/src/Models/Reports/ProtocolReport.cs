/*
 * Defines a protocol report that keeps the user's settings, restores them through custom
 * serialization, fills the settings editor's view data and writes the result as PDF, XLSX/Excel97
 * or CSV. The selected event nodes live in Events as JSON. When Events is empty, they are taken
 * from EventsGridLoader under ReportId and cached back into Events, so later calls reuse the same
 * list. GetReportData is the single data path: it resolves the nodes, queries storage for the
 * period, then fills each row with display names, a row number and camera links. Each output
 * branch calls GetReportData on its own and lays the rows out in its format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Web.Mvc;

using DRAREREX.Intellect.CommonPluginDataSource.Common;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using ProtocolEventGrid = DRAREREX.Intellect.CommonPluginDataSource.Contracts.ProtocolEventGrid;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.CommonPlugin.ViewModels;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using MoreLinq;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    /// <summary>
    /// Отчет протокол
    /// </summary> 
    [Serializable]
    [ReportMetadata(Name = ProtocolReport.REPORT_NAME, Guid = "E2410294-8C48-42E0-B262-C6F10F939242")]
    internal class ProtocolReport : ReportBase
    {
        /// <summary>
        /// Used in the metadata attribute and also as the localization key for the title cell at
        /// the top of the Excel sheet.
        /// </summary>
        const string REPORT_NAME = "Common/ProtocolReport";
        /// <summary>
        /// Resource key whose value is the template name that GetPerpetuumTemplate loads.
        /// </summary>
        const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "protocol_report_file_path";
        const string OBJECT_EVENTS_VIEWDATA_KEY = "ObjectEvents";
        const string OBJECT_CAM = "ObjectCam";
        const string FILTER = "FilterMode";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        /// <summary>
        /// Хранилище данных
        /// </summary>
        protected DRAREREX.Intellect.CommonPluginDataSource.Contracts.IStorage _storage;

        /// <summary>
        /// Keys this report's selection inside EventsGridLoader; the deserialization constructor
        /// reads it back so a restored report finds the same selection.
        /// </summary>
        public string ReportId { get; set; }                            //id отчета
        /// <summary>
        /// Конструктор отчета
        /// </summary>
        /// <param name="storage">Хранилище данных</param>
        public ProtocolReport(DRAREREX.Intellect.CommonPluginDataSource.Contracts.IStorage storage)
        {
            // Each newly built report gets a fresh id, so it starts with its own empty selection
            // in the loader.
            ReportId = Guid.NewGuid().ToString();
            _storage = storage;
            // Default cap on rows, passed as the last argument of the storage query.
            MaxRowsCount = 2000;
            Period = new DRAREREX.Intellect.DataTypes.DateTimePeriod();
        }

        /// <summary>
        /// Конструктор отчета для десериализации
        /// </summary>
        /// <param name="info">Сериализованные данные</param>
        /// <param name="context">Контекст</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected ProtocolReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Storage comes from StreamingContext.Context, so the formatter must be created with a
            // context that carries an IStorage; otherwise the cast throws or _storage stays null.
            _storage = (DRAREREX.Intellect.CommonPluginDataSource.Contracts.IStorage)context.Context;
            ReportId = (string)info.GetValue(ReflectionUtility.GetMemberName(() => this.ReportId), typeof(string));
            Events = (string)info.GetValue(ReflectionUtility.GetMemberName(() => this.Events), typeof(string));

            // The stored JSON node list is pushed into the loader under the restored ReportId, so
            // the loader's selection matches the report's Events.
            List<Node> nodes = JsonConvert.DeserializeObject<List<Node>>(Events);
            EventsGridLoader.GetInstance(_storage).InitializeSelectedNodes(ReportId, nodes);

            // MaxRowsCount and Period are read outside the try, so a missing entry for either
            // throws out of the constructor.
            MaxRowsCount = (int)info.GetValue(ReflectionUtility.GetMemberName(() => this.MaxRowsCount), typeof(int));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => this.Period), typeof(DateTimePeriod));
            // Entries are read in order, so the first missing one raises SerializationException
            // and it and every later one keep their defaults; with Filter missing, StringFilter,
            // ReportWithTheScreen and CamId also stay 0, null, false and null.
            try
            {
                Filter = (int)info.GetValue(ReflectionUtility.GetMemberName(() => this.Filter), typeof(int));
                StringFilter = (string)info.GetValue(ReflectionUtility.GetMemberName(() => this.StringFilter), typeof(string));
                ReportWithTheScreen = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => this.ReportWithTheScreen), typeof(bool));
                CamId = (string)info.GetValue(ReflectionUtility.GetMemberName(() => this.CamId), typeof(string));
            }
            catch (SerializationException e)
            {
                DRAREREX.Logging.Log.Error(e, "old report settings. please recreate automatic report");
            }
        }

        /// <summary>
        /// Метод сериализации
        /// </summary>
        /// <param name="si">Сериализованные данные</param>
        /// <param name="context">Контекст</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Base members go into the same SerializationInfo before this class adds its own.
            base.GetObjectData(si, context);
            // The names written here come from GetMemberName and must equal those read in the
            // deserialization constructor, or restoring the report fails.
            si.AddValue(ReflectionUtility.GetMemberName(() => this.ReportId), ReportId);

            //генерируем список объектов событий
            if (string.IsNullOrEmpty(Events) || Events == "null")
            {
                List<Node> events = EventsGridLoader.GetInstance(_storage).GetAllSelectedEvents(ReportId);
                Events = JsonConvert.SerializeObject(events);
            }
            si.AddValue(ReflectionUtility.GetMemberName(() => this.Events), Events);

            si.AddValue(ReflectionUtility.GetMemberName(() => this.MaxRowsCount), MaxRowsCount);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.Filter), Filter);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.StringFilter), StringFilter);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.ReportWithTheScreen), ReportWithTheScreen);
            si.AddValue(ReflectionUtility.GetMemberName(() => this.CamId), CamId);
        }

        /// <summary>
        /// Для даты
        /// </summary>
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources.Resources))]
        public DateTimePeriod Period { get; set; }

        /// <summary>
        /// Holds the JSON array of selected nodes; empty means the selection is taken from the
        /// loader by ReportId.
        /// </summary>
        [CommonReportObjectListView(ViewDataKey = OBJECT_EVENTS_VIEWDATA_KEY, IsRequired = true, HowReturnData = HowReturnDataEnum.All, MethodGetDataForSheduler = "GetEventsTree")]
        [LocalizedDisplayName("Events", ResourceType = typeof(Resources.Resources))]
        public string Events { get; set; }

        /// <summary>
        /// С выводом кадров на экран
        /// </summary>
        [LocalizedDisplayName("CommonReports/ProtocolReport", "ReportWithTheScreen")]
        [PropertyEditor(TemplateName = "Boolean", ViewDataKey = "WithTheScreen")]
        public bool ReportWithTheScreen { get; set; }

        /// <summary>
        /// Камера
        /// </summary>
        [DropDownListView(ViewDataKey = OBJECT_CAM, IsRequired = true, IsSearchable = true, IsVisibleInSheduler = false)]
        [LocalizedDisplayName("CommonReports/ProtocolReport", "CamId")]
        public string CamId { get; set; }

        /// <summary>
        /// Фильтрация
        /// </summary>
        [DropDownListView(ViewDataKey = FILTER, IsRequired = true)]
        [LocalizedDisplayName("CommonReports/ProtocolReport", "Filter")]
        public int Filter { get; set; }

        /// <summary>
        /// Строка фильтрации
        /// </summary>
        [LocalizedDisplayName("CommonReports/ProtocolReport", "StringFilter")]
        [PropertyEditor(TemplateName = "StringParameter", ViewDataKey = "StrFilter")]
        public string StringFilter { get; set; }

        /// <summary>
        /// Максимальное количество записей
        /// </summary>
        [LocalizedDisplayName("CommonReports/ProtocolReport", "MaxRowsCount")]
        [PropertyEditor(TemplateName = "Int32Parameter", ViewDataKey = "Max")]
        public int MaxRowsCount { get; set; }

        /// <summary>
        /// Supplies the values for the ViewDataKey names used by the property attributes above,
        /// plus the report id and Events for the object list editor.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("ReportId", ReportId);
            data.Add(OBJECT_EVENTS_VIEWDATA_KEY, Events);
            data.Add("WithTheScreen", ReportWithTheScreen);
            // The filter string is passed under the "StrFilter" key, which is the key the string
            // filter editor is bound to.
            data.Add("StrFilter", StringFilter);
            data.Add("Max", MaxRowsCount);
            data.Add("GetFirstDependantsFunction", "GetObject");
            data.Add("GetSecondDependantsFunction", "GetEventsByType");
            // Lists every storage object of type "Cam" and marks the one whose Id equals CamId.
            // GetObjectsByType runs now, while the Select projection runs when the view enumerates
            // it.
            data.Add(OBJECT_CAM, _storage.GetObjectsByType("Cam").Select(s => new SelectListItem { Value = s.Id, Text = s.Name, Selected = CamId == s.Id }));
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, Code.Constants.COMMONPERIODS);
            //Events - none, equally, contains
            data.Add(FILTER, new[]{
                new SelectListItem { Text = Resources.Resources.No, Value = "0", Selected= Filter == 0}, 
                new SelectListItem { Text = Resources.Resources.Equally, Value = "1", Selected= Filter == 1}, 
                new SelectListItem { Text = Resources.Resources.Contains, Value = "2", Selected= Filter == 2}
            });
        }

        /// <summary>
        /// The period bounds are computed relative to generateDate, so the same settings give
        /// different ranges on different run dates.
        /// </summary>
        internal List<ProtocolEventGrid> GetReportData(DateTime generateDate)
        {
            Log.Debug("Protocol report get report data.");
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            DatePeriodType perType = Period.CurrentPeriodType;
            List<Node> nodes;
            // With no Events, the loader's selection is used; an empty selection throws instead of
            // querying, and a non-empty one is cached as JSON for later calls.
            if (String.IsNullOrEmpty(Events))
            {
                nodes = EventsGridLoader.GetInstance(_storage).GetAllSelectedEvents(ReportId);
                if (nodes.Count == 0)
                    throw new ArgumentNullException();
                Events = JsonConvert.SerializeObject(nodes);
            }
            else
            {
                nodes = JsonConvert.DeserializeObject<List<Node>>(Events);
            }
            // Each ObjectId, ObjectType and Action triple is queried once; two nodes with the same
            // triple but different display names become one query object.
            List<ProtocolReportObject> objects = nodes.DistinctBy(n => new { n.ObjectId, n.ObjectType, n.Action }).Select(n => new DRAREREX.Intellect.CommonPluginDataSource.Common.ProtocolReportObject(n.ObjectId, n.ObjectType, n.Action)).ToList();
            // A null StringFilter is sent as an empty string, and MaxRowsCount limits how many
            // rows storage returns.
            var data = _storage.GetProtocolReportData(start, end, objects, Filter, StringFilter ?? "", MaxRowsCount);
            for (int i = 0; i < data.Count; i++)
            {
                // First throws if no node matches a returned row; with several matches (DistinctBy
                // above only dedups the query objects) the first one is used.
                Node currentNode = nodes.First(q => q.ObjectType == data[i].ObjType && q.ObjectId == data[i].ObjId && q.Action == data[i].Event);
                // The raw Event value is the match key for the lookup above, so it is overwritten
                // with the display name only after the node is found.
                data[i].Source = currentNode.ObjectName;
                data[i].ObjTypeName = currentNode.ObjectTypeName;
                data[i].Event = currentNode.ActionName;
                // Row numbers are 1-based in the order storage returned the rows.
                data[i].RowNumber = i + 1;
                if (data[i].LinkedCameras != null)
                    data[i].LinkedCam = convertCamIdToLink(data[i].LinkedCameras, data[i].Date);
                if (!String.IsNullOrEmpty(data[i].Camera))
                {
                    // The camera text goes on a second line of the source cell, for example
                    // "Door\nCam 3".
                    data[i].Source += "\n" + data[i].Camera;
                }
            }
            return data;
        }
        /// <summary>
        /// Builds the view model from the current settings and rendered report. If the loader
        /// returns an empty list here, Events becomes "[]", which is non-empty, so GetReportData
        /// parses it and queries with no objects instead of throwing.
        /// </summary>
        public ProtocolReportViewModel GetReport(DateTime generateDate)
        {
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);
            var model = new ProtocolReportViewModel();
            model.StartDate = start;
            model.EndDate = end;
            if (String.IsNullOrEmpty(Events))
            {
                Events = JsonConvert.SerializeObject(EventsGridLoader.GetInstance(_storage).GetAllSelectedEvents(ReportId));
            }
            model.ReportId = ReportId;
            model.CamId = CamId;
            model.Filter = Filter;
            model.StringFilter = StringFilter;
            model.MaxRowsCount = MaxRowsCount;
            // Rendering calls GetReportData again, so the period is recomputed from the same
            // generateDate.
            model.Report = _getReportSource(generateDate);
            return model;
        }

        private IReportSource _getReportSource(DateTime generateDate)
        {
            #region Context initializing
            var data = GetReportData(generateDate);
            Log.Debug("Protocol report data successfuly loaded. Data count: {0}", data.Count);

            // The keys MainData, NoData, VersionData and Parameters are the names the template
            // binds to. Renaming one breaks the binding. NoData lets the template show localized
            // text when there are no rows.
            IDictionary<string, object> context = new Dictionary<string, object>
            {
                {"MainData", data},
                {"NoData", new{ IsMainDataEmpty = (data.Count == 0), NoDataString = Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "NoData")}},
                {"VersionData", new{ ProductVersion = GetProductVersion()}},
                {"Parameters", new Reporting.CommonPlugin.Code.TemplateParameters{StartDate=Period.GetFrom(generateDate), EndDate=Period.GetTo(generateDate)}}
            };
            #endregion
            #region Rendering
            using (var renderer = new ReportDocumentRenderer())
            {
                // The template is loaded on every render, after the data, and rendered with the
                // context built above.
                string template = GetPerpetuumTemplate();
                var documentBinding = renderer.RenderDocument(template, context);
                documentBinding.Document.Name = getDocumentTitle();
                return documentBinding;
            }
            #endregion
        }

        /// <summary>
        /// Splits each value on '|' and keeps only values with exactly three parts and a non-empty
        /// third. "x|y|z" gives SelectedEvent("x","y","z"), while "x|y|" and "x|y" are skipped.
        /// Because this is an iterator, the null check runs on first enumeration.
        /// </summary>
        private static IEnumerable<SelectedEvent> parseEvents(IEnumerable<string> values)
        {
            string v;
            if (values == null) yield break;
            foreach (var value in values)
            {
                v = value;
                string[] parts = v.Split('|');
                var tokens = parts;
                if (tokens.Length != 3 || String.IsNullOrEmpty(tokens[2])) continue;
                yield return new SelectedEvent(tokens[0], tokens[1], tokens[2]);
            }
        }

        public string GetDocumentTitle(DateTime generateDate)
        {
            // Builds "DisplayName_from-to", then replaces spaces, '/' and ':' with '_' and '+'
            // with "%20". A bound printed as "A 10:30" becomes "A_10_30".
            return string.Format("{0}_{1}-{2}", DisplayName, Period.GetFrom(generateDate), Period.GetTo(generateDate)).Replace(" ", "_").Replace("/", "_").Replace(":", "_").Replace("+", "%20");
        }
        #region Reporting methods

        /// <summary>
        /// Generate also handles Excel97, but only these three formats are offered.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[]
                       {
                           ReportFormat.Pdf,
                           ReportFormat.Xlsx,
                           ReportFormat.Csv
                       };
        }

        /// <summary>
        /// Dispatches on the format; a format matched by no branch writes nothing to the stream.
        /// The PDF branch renders the template document, renames it with GetDocumentTitle and
        /// exports it using the format's name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            using (new ReportDocumentRenderer())
            {
                if (reportFormat == ReportFormat.Pdf)
                {
                    var document = _getReportSource(generateDate);
                    var exporter = new ReportExporter();
                    document.Document.Name = GetDocumentTitle(generateDate);
                    exporter.Export(document.Document, stream, reportFormat.Name);
                }
                else if (reportFormat == ReportFormat.Xlsx || reportFormat == ReportFormat.Excel97)
                {
                    generateXLS(stream, generateDate);
                }
                else if (reportFormat == ReportFormat.Csv)
                {
                    generateCsv(stream, generateDate);
                }
            }
        }
        /// <summary>
        /// Two steps: the resource key gives the template name, then LocalizationHelper returns
        /// that template's content.
        /// </summary>
        public String GetPerpetuumTemplate()
        {
            string templateName = Resources.Resources.ResourceManager.GetString(SHARP_SHOOTER_TEMPLATE_RESOURCE);
            string template = LocalizationHelper.GetTemplateContent(templateName);
            return template;
        }

        #endregion
        /// <summary>
        /// Expects cameras as comma-separated "name:id" pairs. Each pair becomes a link whose
        /// script call gets the event time in sortable "s" form (yyyy-MM-ddTHH:mm:ss) and the id.
        /// Links are joined by two non-breaking spaces. An item without exactly one ':' is skipped,
        /// so a name containing ':' gives no link.
        /// </summary>
        private string convertCamIdToLink(string cameras, DateTime date)
        {
            string time = date.ToString("s");
            StringBuilder sb = new StringBuilder();
            string[] items = cameras.Split(',');
            foreach (string item in items)
            {
                string[] tokens = item.Split(':');
                if (tokens.Length == 2)
                {
                    var tag = new TagBuilder("a");
                    tag.MergeAttribute("href", string.Format("javascript:showVideo(moment('{0}'),{1})", time, tokens[1]));
                    tag.MergeAttribute("title", tokens[0]);
                    tag.InnerHtml = tokens[0];
                    if (sb.Length > 0)
                        sb.Append("&nbsp;&nbsp;");
                    sb.Append(tag.ToString());
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Writes one localized header line of eight titles, then one semicolon-separated line per
        /// row in the same column order.
        /// </summary>
        protected void generateCsv(Stream stream, DateTime generateDate)
        {
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);
            var data = GetReportData(generateDate);
            StringBuilder sb = new StringBuilder();
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "SourceDescriptor") + ";");
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjectType") + ";");
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Event") + ";");
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Information") + ";");
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Date") + ";");
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Time") + ";");
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Computer") + ";");
            sb.Append(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "uid_event"));
            sb.Append(Environment.NewLine);
            foreach (var ev in data)
            {
                sb.Append(ev.Source + ";");
                sb.Append(ev.ObjTypeName + ";");
                sb.Append(ev.Event + ";");
                sb.Append(ev.Info + ";");
                // The date column uses DateShortAndTimeShort, and the next column repeats the time
                // as 24-hour HH:mm:ss.
                sb.Append(ev.Date.ToString(DateTimeFormat.DateShortAndTimeShort) + ";");
                sb.Append(ev.Date.ToString("HH:mm:ss") + ";");
                sb.Append(ev.Computer + ";");
                sb.Append(ev.pk);
                sb.Append(Environment.NewLine);
            }
            sb.ToString();
            // Encoding.Default is the system's default encoding, and the bytes are written to the
            // stream without a preamble.
            byte[] bytes = Encoding.Default.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// Сгенерировать Excel-файл
        /// </summary>
        /// <param name="stream">Поток вывода</param>
        protected void generateXLS(Stream stream, DateTime generateDate)
        {
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            var data = GetReportData(generateDate);
            using (OpenXmlCreator excelBuilder = new OpenXmlCreator(stream, Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), getColumnWidth()))
            {
                excelBuilder.OpenRow();
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 8, 12u);
                excelBuilder.OpenRow();
                excelBuilder.AddCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period") + " " + string.Format(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period2"), start.ToString(DateTimeFormat.DateAndTime), end.ToString(DateTimeFormat.DateAndTime)), 8, 13u);
                excelBuilder.OpenRow();
                excelBuilder.OpenRow();//Caption
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "SourceDescriptor"), 1, 9u);
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjectType"), 1, 9u);
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Event"), 1, 9u);
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Information"), 1, 9u);
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Date"), 1, 9u);
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Time"), 1, 9u);
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Computer"), 1, 9u);
                excelBuilder.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "uid_event"), 1, 9u);
                uint st = 11u;
                foreach (var ev in data)
                {
                    excelBuilder.OpenRow();
                    excelBuilder.AddCell(ev.Source, 1, st);
                    excelBuilder.AddCell(ev.ObjTypeName, 1, st);
                    excelBuilder.AddCell(ev.Event, 1, st);
                    excelBuilder.AddCell(ev.Info, 1, st);
                    excelBuilder.AddCell(ev.Date.ToString(DateTimeFormat.Date), 1, st);
                    excelBuilder.AddCell(ev.Date.ToString("HH:mm:ss"), 1, st);
                    excelBuilder.AddCell(ev.Computer, 1, st);
                    excelBuilder.AddCell(ev.pk.ToString(), 1, st);
                    // Alternates the row style: first data row 11, second 10, third 11 again.
                    st = (st == 11u) ? 10u : 11u;
                }
            }
        }
        /// <summary>
        /// One width per column, in the same order as the eight header cells; the count should stay
        /// at eight to match them.
        /// </summary>
        internal List<int> getColumnWidth()
        {
            return new List<int> { 30, 40, 40, 40, 30, 40, 30, 50 };
        }
    }
}
