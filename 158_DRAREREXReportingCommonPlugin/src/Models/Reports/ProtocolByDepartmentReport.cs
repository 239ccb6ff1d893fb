/*
 * Builds a protocol-by-department report. The selected objects and events are kept as JSON in
 * Events or, when that is empty, fetched from the EventsGridLoader singleton under ReportId. They
 * are reduced to distinct object/type/action triples and queried from storage together with the
 * period, filter, row limit and chosen departments. GetReportData then fills display names and
 * camera links into each row. Those rows either feed an embedded template for the rendered and PDF
 * output or are written directly as CSV or an OpenXML sheet by Generate. Settings round-trip
 * through GetObjectData and the protected constructor, which re-registers the selected nodes with
 * the loader under the restored ReportId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Intellect.CommonPluginDataSource.Common;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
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
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using MoreLinq;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "1802F196-1A7A-4992-EAF9-0BD6F2824C8E", AccessKey = "EnableProtocolByDepartmentReport")]
    class ProtocolByDepartmentReport : ReportBaseWithTree
    {
        /// <summary>
        /// Also used as the localization key in the "Menu" section for the title row of the XLSX
        /// export.
        /// </summary>
        private const String REPORT_NAME = "Common/ProtocolByDepartmentReport";
        /// <summary>
        /// Appended to the assembly namespace prefix in getTemplateContent to form the embedded
        /// resource name.
        /// </summary>
        private const String TEMPLATE = "Templates.protocol_by_department.rst";
        /// <summary>
        /// These view-data keys must equal the ViewDataKey values in the property attributes below,
        /// or the editors find no data.
        /// </summary>
        private const String OBJECT_EVENTS_VIEWDATA_KEY = "ObjectEvents";
        private const String OBJECT_CAM = "ObjectCam";
        private const String FILTER = "FilterMode";

        /// <summary>
        /// A fresh GUID per new instance; it keys the selected-node state held by EventsGridLoader
        /// and is serialized so a restored report looks up the same selection.
        /// </summary>
        public String ReportId { get; set; }
        protected const String AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        /// <summary>
        /// Not written by GetObjectData; the deserializing constructor takes it from
        /// StreamingContext.Context instead.
        /// </summary>
        protected IStorage _storage;

        /// <summary>
        /// Конструктор. Необходимо указывать storage для обеспечения работы библиотеки с данными из Intellect
        /// </summary>
        /// <param name="storage">Хранилище данных с которым работает библиотека</param>
        public ProtocolByDepartmentReport(IStorage storage)
            : base(PluginType.Common, "IE")
        {
            // Set in both constructors so a new report and a deserialized one configure the base
            // tree the same way.
            isOnlyDepartmentsTree = true;
            this.ReportId = Guid.NewGuid().ToString();
            this._storage = storage;
            // Default row limit, passed to the storage query as MaxRowsCount.
            this.MaxRowsCount = 2000;
            this.Period = new DateTimePeriod();
        }

        /// <summary>
        /// Reads back what GetObjectData wrote; the StreamingContext must carry the IStorage,
        /// otherwise the cast fails or leaves _storage null.
        /// </summary>
        protected ProtocolByDepartmentReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            isOnlyDepartmentsTree = true;
            _storage = (IStorage)context.Context;
            ReportId = info.GetValue(ReflectionUtility.GetMemberName(() => ReportId), typeof(String)) as String;
            Events = info.GetValue(ReflectionUtility.GetMemberName(() => Events), typeof(String)) as String;
            // The saved selection is handed to the loader under the saved ReportId, so later
            // GetAllSelectedEvents(ReportId) calls see it without user input.
            List<Node> nodes = JsonConvert.DeserializeObject<List<Node>>(Events);
            Code.EventsGridLoader.GetInstance(_storage).InitializeSelectedNodes(ReportId, nodes);
            MaxRowsCount = (int)info.GetValue(ReflectionUtility.GetMemberName(() => MaxRowsCount), typeof(int));
            Period = info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod)) as DateTimePeriod;
            // These four values are missing from older saved settings, and GetValue throws
            // SerializationException for a missing name. Once one read fails, the rest are skipped
            // and keep their defaults: Filter 0, StringFilter null, ReportWithTheScreen false,
            // CamId null.
            try
            {
                Filter = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Filter), typeof(int));
                StringFilter = info.GetValue(ReflectionUtility.GetMemberName(() => StringFilter), typeof(string)) as String;
                ReportWithTheScreen = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ReportWithTheScreen), typeof(bool));
                CamId = info.GetValue(ReflectionUtility.GetMemberName(() => CamId), typeof(string)) as String;
            }
            catch (SerializationException ex)
            {
                // старый формат автоматического отчета 
                Log.Error(ex, "old report settings. please recreate automatic report");
            }
        }

        /// <summary>
        /// Writes every setting under the same reflected member names the deserializing constructor
        /// reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => ReportId), ReportId);
            // Events can be empty or the literal "null" produced by serializing a null list; in
            // both cases the selection is taken from the loader and also stored back into the
            // Events property of this instance.
            if (string.IsNullOrEmpty(Events) || Events == "null")
            {
                List<Node> nodes = Code.EventsGridLoader.GetInstance(_storage).GetAllSelectedEvents(ReportId);
                Events = JsonConvert.SerializeObject(nodes);
            }
            si.AddValue(ReflectionUtility.GetMemberName(() => Events), Events);
            si.AddValue(ReflectionUtility.GetMemberName(() => MaxRowsCount), MaxRowsCount);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => Filter), Filter);
            si.AddValue(ReflectionUtility.GetMemberName(() => StringFilter), StringFilter);
            si.AddValue(ReflectionUtility.GetMemberName(() => ReportWithTheScreen), ReportWithTheScreen);
            si.AddValue(ReflectionUtility.GetMemberName(() => CamId), CamId);
        }


        /// <summary>
        /// Holds the JSON form of a List&lt;Node&gt;; it is also the cache that GetReportData and
        /// GetReport fill when it is empty.
        /// </summary>
        [LocalizedDisplayName("Events", ResourceType = typeof(Resources.Resources))]
        [CommonReportObjectListView(ViewDataKey = OBJECT_EVENTS_VIEWDATA_KEY, IsRequired = true, HowReturnData = HowReturnDataEnum.OnlyId, MethodGetDataForSheduler = "GetEventsTree")]
        public String Events { get; set; }

        [LocalizedDisplayName(localizationSection: "CommonReports/ProtocolReport", localizationKey: "ReportWithTheScreen")]
        [PropertyEditor(ViewDataKey = "WithTheScreen", TemplateName = "Boolean")]
        public bool ReportWithTheScreen { get; set; }

        /// <summary>
        /// Choices come from all "Cam" objects in storage, built in InitializeAdditionalViewData.
        /// </summary>
        [DropDownListView(ViewDataKey = OBJECT_CAM, IsRequired = true, IsSearchable = true, IsVisibleInSheduler = false)]
        [LocalizedDisplayName(localizationSection: "CommonReports/ProtocolReport", localizationKey: "CamId")]
        public String CamId { get; set; }

        /// <summary>
        /// 0, 1 and 2 are the only values offered by the dropdown; the number goes unchanged to the
        /// storage query together with StringFilter.
        /// </summary>
        [DropDownListView(ViewDataKey = FILTER, IsRequired = true)]
        [LocalizedDisplayName(localizationSection: "CommonReports/ProtocolReport", localizationKey: "Filter")]
        public Int32 Filter { get; set; }

        [LocalizedDisplayName(localizationSection: "CommonReports/ProtocolReport", localizationKey: "StringFilter")]
        [PropertyEditor(ViewDataKey = "StrFilter", TemplateName = "StringParameter")]
        public String StringFilter { get; set; }

        [LocalizedDisplayName(localizationSection: "CommonReports/ProtocolReport", localizationKey: "MaxRowsCount")]
        [PropertyEditor(ViewDataKey = "Max", TemplateName = "Int32Parameter")]
        public int MaxRowsCount { get; set; }


        /// <summary>
        /// Resolved against the generation date through GetFrom and GetTo each time a report is
        /// built.
        /// </summary>
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources.Resources))]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public DateTimePeriod Period { get; set; }


        /// <summary>
        /// Supplies the data the property editors and dependant-list lookups read; every key must
        /// match a ViewDataKey or a name the views use.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("ReportId", ReportId);
            data.Add(OBJECT_EVENTS_VIEWDATA_KEY, Events);
            data.Add("WithTheScreen", ReportWithTheScreen);
            data.Add("StrFilter", StringFilter);
            data.Add("Max", MaxRowsCount);
            data.Add("GetFirstDependantsFunction", "GetObject");
            data.Add("GetSecondDependantsFunction", "GetEventsByType");
            // Marks the camera whose Id equals CamId as selected; with CamId null, no item is
            // selected.
            data.Add(OBJECT_CAM, _storage.GetObjectsByType("Cam").Select(s => new SelectListItem { Value = s.Id, Text = s.Name, Selected = CamId == s.Id }));
            // The flags combine, so the period editor offers current day, last day and a
            // user-defined range.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.CurrentDay | DatePeriodType.LastDay | DatePeriodType.UserDefinedPeriod);
            // Text comes from resources while the values "0", "1" and "2" are what bind back into
            // Filter.
            data.Add(FILTER, new SelectListItem[] { 
                new SelectListItem { Text = Resources.Resources.No, Value = "0", Selected = Filter == 0 },
                new SelectListItem { Text = Resources.Resources.Equally, Value = "1", Selected = Filter == 1 },
                new SelectListItem { Text = Resources.Resources.Contains, Value = "2", Selected = Filter == 2 }
            });
        }

        /// <summary>
        /// Loads the rows for the period around generateDate and turns raw codes into display text
        /// using the selected nodes.
        /// </summary>
        internal List<ProtocolByDepartmentEventGrid> GetReportData(DateTime generateDate)
        {
            Log.Debug("Protocol report get report data.");
            DateTime startTime = Period.GetFrom(generateDate);
            DateTime finishTime = Period.GetTo(generateDate);
            List<Node> nodeList;
            // With no cached selection, the loader is asked; an empty selection throws
            // ArgumentNullException, otherwise the JSON is cached in Events so later calls skip
            // the loader.
            if (string.IsNullOrEmpty(Events))
            {
                nodeList = EventsGridLoader.GetInstance(_storage).GetAllSelectedEvents(ReportId);
                if (nodeList.Count == 0)
                    throw new ArgumentNullException();
                Events = JsonConvert.SerializeObject(nodeList);
            }
            else
            {
                nodeList = JsonConvert.DeserializeObject<List<Node>>(Events);
            }

            // Nodes sharing ObjectId, ObjectType and Action collapse to one query entry; two nodes
            // differing only in name give a single ProtocolReportObject.
            List<ProtocolReportObject> selectedTypeActionList = nodeList.DistinctBy(n => new
                {
                    objId = n.ObjectId,
                    objType = n.ObjectType,
                    act = n.Action
                })
                .Select(n => new ProtocolReportObject(n.ObjectId, n.ObjectType, n.Action)).ToList();
            // A null StringFilter is sent as "". Department ids are comma-joined, so ids 5 and 7
            // become "5,7".
            var data = _storage.GetProtocolByDepartmentReportData(startTime, finishTime, selectedTypeActionList, Filter, StringFilter ?? "", MaxRowsCount, string.Join(",", GetListSelectedDepartment()));
            for (int i = 0; i < data.Count; i++)
            {
                // Matches on the raw event code still in data[i].Event, so this must run before
                // that field is overwritten below. First throws when no node has the same type,
                // id and action; with several matches the first one is used.
                Node node = nodeList.First(q => q.ObjectType == data[i].ObjType && q.ObjectId == data[i].ObjId && q.Action == data[i].Event);
                data[i].Source = node.ObjectName;
                data[i].ObjTypeName = node.ObjectTypeName;
                data[i].Event = node.ActionName;
                // Numbering starts at 1 and follows the order the storage returned.
                data[i].RowNumber = i + 1;
                // Rows without linked cameras keep LinkedCam unset.
                if (data[i].LinkedCameras != null)
                {
                    data[i].LinkedCam = convertCamIdToLink(data[i].LinkedCameras, data[i].Date);
                }

                // The camera name goes on a second line of the source cell, which also shows in
                // the CSV and XLSX output.
                if (!String.IsNullOrEmpty(data[i].Camera))
                    data[i].Source += "\n" + data[i].Camera;
            }
            return data;
        }

        /// <summary>
        /// Builds the view model for the on-screen report: the resolved period, the current
        /// settings and the rendered report source.
        /// </summary>
        public ProtocolByDepartmentReportViewModel GetReport(DateTime generateDate)
        {
            DateTime startTime = Period.GetFrom(generateDate);
            DateTime finishTime = Period.GetTo(generateDate);
            ProtocolByDepartmentReportViewModel model = new ProtocolByDepartmentReportViewModel();
            model.StartDate = startTime;
            model.EndDate = finishTime;
            // Unlike GetReportData, an empty selection does not throw here; whatever the loader
            // returns is cached. GetReportData, called below, then decides whether it is usable.
            if (string.IsNullOrEmpty(Events))
            {
                Events = JsonConvert.SerializeObject(EventsGridLoader.GetInstance(_storage).GetAllSelectedEvents(ReportId));
            }
            model.ReportId = ReportId;
            model.CamId = CamId;
            model.Filter = Filter;
            model.StringFilter = StringFilter;
            model.MaxRowsCount = MaxRowsCount;
            // Departments here come from PersonsOrDepartments, while the query in GetReportData
            // uses GetListSelectedDepartment.
            model.Departments = string.Join(",", this.PersonsOrDepartments);
            // This call runs the storage query and template rendering, so building the model
            // performs the whole report.
            model.Report = _getReportSource(generateDate);
            return model;
        }

        /// <summary>
        /// Loads the rows and binds them to the embedded template. The dictionary keys are the
        /// names the template refers to; NoData is true only for an empty result.
        /// </summary>
        private IReportSource _getReportSource(DateTime generateDate)
        {
            var rowDataList = GetReportData(generateDate);
            Log.Debug("Protocol report data successfuly loaded. Data count: {0}", rowDataList.Count);
            IDictionary<string, object> templateData = new Dictionary<string, object>
            {
                {"MainData", rowDataList},
                {"NoData", new { NoData = rowDataList.Count == 0, Message = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") }},
                {"VersionData", new { ProductVersion = GetProductVersion() }},
                {"Parameters", new Code.TemplateParameters
                {
                    StartDate = Period.GetFrom(generateDate),
                    EndDate = Period.GetTo(generateDate)
                }}
            };
            using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
            {
                String type = getTemplateContent(TEMPLATE);
                var reportSource = renderer.RenderDocument(type, templateData);
                // Generate replaces this name with GetDocumentTitle for PDF output.
                reportSource.Document.Name = this.getDocumentTitle();
                return reportSource;
            }
        }

        private String getTemplateContent(String templateKey)
        {
            // The manifest name is the assembly namespace plus the key, e.g.
            // "DRAREREX.Reporting.CommonPlugin.Templates.protocol_by_department.rst". An unknown
            // name makes GetManifestResourceStream return null, and StreamReader then throws.
            String resourceName = "DRAREREX.Reporting.CommonPlugin." + templateKey;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>
        /// Turns "a|b|c" strings into SelectedEvent values. Entries that do not split into exactly
        /// three parts, or whose third part is empty, are skipped; for example "1|X|" yields
        /// nothing. A null input gives an empty sequence.
        /// </summary>
        private static IEnumerable<SelectedEvent> parseEvents(IEnumerable<String> values)
        {
            foreach (var v in values ?? Enumerable.Empty<String>())
            {
                var s = v.Split('|');;
                if (s.Length != 3 || string.IsNullOrEmpty(s[2]))
                    continue;
                yield return new SelectedEvent(s[0], s[1], s[2]);
            }
        }

        /// <summary>
        /// Joins the display name and period bounds, then makes the text filename-friendly: spaces,
        /// '/' and ':' become '_' and '+' becomes "%20", so "a b/c:d+e" turns into "a_b_c_d%20e".
        /// </summary>
        public string GetDocumentTitle(DateTime generateDate)
        {
            return string.Format("{0}_{1}-{2}", DisplayName, Period.GetFrom(generateDate), Period.GetTo(generateDate)).Replace(" ", "_").Replace("/", "_").Replace(":", "_").Replace("+", "%20");
        }

        /// <summary>
        /// Only these three formats are listed as available to choose.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new ReportFormat[]
            {
                ReportFormat.Pdf,
                ReportFormat.Xlsx,
                ReportFormat.Csv,
            };
        }

        /// <summary>
        /// PDF goes through the rendered template; Xlsx and Excel97 use generateXLS; CSV uses
        /// generateCsv. Any other format writes nothing to the stream.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
            {
                if (reportFormat == ReportFormat.Pdf)
                {
                    var report = _getReportSource(generateDate);
                    ReportExporter reportExporter = new ReportExporter();
                    report.Document.Name = GetDocumentTitle(generateDate);
                    reportExporter.Export(report.Document, stream, reportFormat.Name);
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
        /// Expects "name:id" pairs joined by commas. "Hall:3,Gate:4" becomes two anchors calling
        /// showVideo with the event time in sortable "s" format and ids 3 and 4, separated by two
        /// non-breaking spaces. Pairs without exactly one colon are dropped.
        /// </summary>
        private String convertCamIdToLink(String cameras, DateTime date)
        {
            String dateText = date.ToString("s");
            StringBuilder sb = new StringBuilder();
            String[] cams = cameras.Split(',');
            foreach (String cam in cams)
            {
                String[] parts = cam.Split(':');
                if (parts.Length == 2)
                {
                    TagBuilder t = new TagBuilder("a");
                    t.MergeAttribute("href", String.Format("javascript:showVideo(moment('{0}'),{1})", dateText, parts[1]));
                    t.MergeAttribute("title", parts[0]);
                    t.InnerHtml = parts[0];
                    if (sb.Length > 0)
                    {
                        sb.Append("&nbsp;&nbsp;");
                    }
                    sb.Append(t.ToString());
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes a semicolon-separated file: a localized header row of nine columns, then one line
        /// per row in the same order. It is encoded with Encoding.Default, the system's current
        /// code page.
        /// </summary>
        protected void generateCsv(Stream stream, DateTime generateDate)
        {
            DateTime startTime = Period.GetFrom(generateDate);
            DateTime finishTime = Period.GetTo(generateDate);
            List<ProtocolByDepartmentEventGrid> data = this.GetReportData(generateDate);
            StringBuilder sb = new StringBuilder();
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "SourceDescriptor") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "ObjectType") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Event") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Information") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DepartmentName") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Date") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Time") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Computer") + ";");
            sb.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "uid_event"));
            sb.Append(Environment.NewLine);
            foreach (ProtocolByDepartmentEventGrid item in data)
            {
                sb.Append(item.Source + ";");
                sb.Append(item.ObjTypeName + ";");
                sb.Append(item.Event + ";");
                sb.Append(item.Info + ";");
                sb.Append(item.DepartmentName + ";");
                // The date column uses the short date-and-time format, and the next column repeats
                // the time with seconds.
                sb.Append(item.Date.ToString(DateTimeFormat.DateShortAndTimeShort) + ";");
                sb.Append(item.Date.ToString("HH:mm:ss") + ";");
                sb.Append(item.Computer + ";");
                sb.Append(item.pk);
                sb.Append(Environment.NewLine);
            }
            byte[] dataByte = System.Text.Encoding.Default.GetBytes(sb.ToString());
            stream.Write(dataByte, 0, dataByte.Length);
        }

        /// <summary>
        /// Writes the sheet as a title row, a period row, an empty row, a header row, and then one
        /// row per result with the same nine columns as the CSV.
        /// </summary>
        protected void generateXLS(Stream stream, DateTime generateDate)
        {
            DateTime startTime = Period.GetFrom(generateDate);
            DateTime finishTime = Period.GetTo(generateDate);
            List<ProtocolByDepartmentEventGrid> data = this.GetReportData(generateDate);

            using (OpenXmlCreator package = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {
                package.OpenRow();
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 9, 12);
                package.OpenRow();
                package.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period") + " " + string.Format(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period2"), startTime.ToString(DateTimeFormat.DateAndTime), finishTime.ToString(DateTimeFormat.DateAndTime)), 9, 13);
                package.OpenRow();
                package.OpenRow();
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "SourceDescriptor"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "ObjectType"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Event"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Information"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DepartmentName"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Date"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Time"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Computer"), 1, 9);
                package.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "uid_event"), 1, 9);

                // Style indexes 11 and 10 alternate row by row, starting with 11 on the first data
                // row.
                int styleIndex = 11;
                foreach (ProtocolByDepartmentEventGrid var in data)
                {
                    package.OpenRow();
                    package.AddCell(var.Source, 1, (uint)styleIndex);
                    package.AddCell(var.ObjTypeName, 1, (uint)styleIndex);
                    package.AddCell(var.Event, 1, (uint)styleIndex);
                    package.AddCell(var.Info, 1, (uint)styleIndex);
                    package.AddCell(var.DepartmentName, 1, (uint)styleIndex);
                    package.AddCell(var.Date.ToString(DateTimeFormat.Date), 1, (uint)styleIndex);
                    package.AddCell(var.Date.ToString("HH:mm:ss"), 1, (uint)styleIndex);
                    package.AddCell(var.Computer, 1, (uint)styleIndex);
                    package.AddCell(var.pk.ToString(), 1, (uint)styleIndex);
                    styleIndex = styleIndex == 11 ? 10 : 11;
                }
            }
        }

        /// <summary>
        /// Column widths handed to OpenXmlCreator in column order, starting from the first column.
        /// </summary>
        internal List<int> getColumnWidth()
        {
            return new List<int>() { 30, 40, 40, 40, 30, 40, 30, 50 };
        }
    }
}
