/*
 * Builds a report of photo-identification events and reacts, filtered by operator, slave and event
 * or react selection over a date period, and outputs it either as a rendered template or as an
 * Xlsx table. Both constructors load the operator, slave, event and react lists from the storage.
 * The normal constructor then selects every item, while the serialization constructor replaces
 * those defaults with the saved selections. The selector trees are built from the same storage
 * lists, and each node is marked selected from the current selections. Report data is fetched
 * through _getReportData, which splits the combined Events selection by its "Ev:" and "Re:"
 * prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    /// <summary>
    /// Report registered under REPORT_NAME. Its three selection properties are persisted through
    /// the custom serialization pair below.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "423D6F46-D9D5-4FA8-AD04-CBEF73495B9D")]
    class PhotoidentificationEvents : BaseURVReport
    {
        public const string REPORT_NAME = "AccessManager/PhotoidentificationEventsReport";
        protected const string TEMPLATE = "Templates.photoidentification_events.rst";
        /// <summary>
        /// These keys link each TreeView attribute below to the entry that
        /// InitializeAdditionalViewData adds for it.
        /// </summary>
        protected const string OPERATORS_VIEWDATA_KEY = "OperatorsList";
        protected const string SLAVES_VIEWDATA_KEY = "SlavesList";
        protected const string EVENTS_VIEWDATA_KEY = "EventsList";
        protected const string REACTS_VIEWDATA_KEY = "ReactsList";
        protected const string EVENTS_REACTS_VIEWDATA_KEY = "EventsReactsList";

        /// <summary>
        /// Storage handed in by either constructor. Every list and all report data are read through
        /// it.
        /// </summary>
        protected IWorkTimeStorage _storage;
        /// <summary>
        /// Lookup lists filled by GetFillParameters. The constructors read them to build the
        /// default selections.
        /// </summary>
        protected IEnumerable<ISlave> _slaves;
        protected IEnumerable<IEvents> _events;
        protected IEnumerable<IOperatorAction> _reacts;
        protected IEnumerable<IPerson> _operators;
        

        /// <summary>
        /// Selected operator ids. MethodGetDataForSheduler names the method that builds this tree.
        /// </summary>
        [TreeView(OPERATORS_VIEWDATA_KEY, IsRequired = true, MethodGetDataForSheduler = "getOperatorsList")]
        [LocalizedDisplayName("Operators")]
        public IEnumerable<string> Operators { get; set; }

        [DRAREREX.Reporting.Plugin.Templating.TreeView(SLAVES_VIEWDATA_KEY, IsRequired = true, MethodGetDataForSheduler = "getSlaveList")]
        [LocalizedDisplayName("GridColumn", "Slaves")]
        public IEnumerable<string> Slaves { get; set; }

        /// <summary>
        /// One list holds both events and reacts, each id carrying an "Ev:" or "Re:" prefix so the
        /// two kinds can be told apart later.
        /// </summary>
        [LocalizedDisplayName("GridColumn", "EventsReacts")]
        [DRAREREX.Reporting.Plugin.Templating.TreeView(EVENTS_REACTS_VIEWDATA_KEY, IsRequired = true, MethodGetDataForSheduler = "getEventList")]
        public IEnumerable<string> Events {get; set;}
        /// <summary>
        /// GetFillParameters must run before the selections are built, because the lines after it
        /// read the cached lists.
        /// </summary>
        public PhotoidentificationEvents(IWorkTimeStorage storage) : base(PluginType.AccessManager, "IE")
        {
            _storage = storage;
            GetFillParameters();
            Operators = _operators.Select(d => d.Id).ToArray();
            Slaves = _slaves.Select(d => d.Id).ToArray();
            // Every event and react is selected by default. For example, event Action 3 and react
            // Action 7 give "Ev:3" and "Re:7", and Union drops any duplicate ids.
            Events = _events.Select(d => "Ev:"+d.Action).Union(_storage.GetReacts().Select(d => "Re:"+d.Action)).ToArray();
        }

        private void GetFillParameters()
        {
            _operators = _storage.GetIntellectUsers();
            _slaves = _storage.GetSlaves();
            _events = _storage.GetEvents();
            _reacts = _storage.GetReacts();
        }

        protected PhotoidentificationEvents(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The deserializing caller must pass an IWorkTimeStorage as the StreamingContext's
            // Context, because the lists are reloaded from it on the next line.
            _storage = (IWorkTimeStorage)context.Context;
            GetFillParameters();
            // The saved selections overwrite the all-selected defaults. Each key comes from the
            // same GetMemberName call that GetObjectData uses, so both sides agree on it.
            Operators = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Operators), typeof(IEnumerable<string>));
            Slaves = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Slaves), typeof(IEnumerable<string>));
            Events = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Events), typeof(IEnumerable<string>));
        }

        /// <summary>
        /// Writes the base state first and then the three selections, under the keys the
        /// serialization constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Operators), Operators);
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Slaves), Slaves);
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Events), Events);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // Each entry holds a fresh tree with the selected flags set from the current
            // properties.
            data.Add(OPERATORS_VIEWDATA_KEY, getOperatorsList());
            data.Add(SLAVES_VIEWDATA_KEY, getSlaveList());
            data.Add(EVENTS_REACTS_VIEWDATA_KEY, getEventList());
        }

        protected IEnumerable<SelectTreeItem2> getOperatorsList()
        {
            // The user whose name is "*" is displayed with the Resources.Admin text. An item is
            // selected when its Id appears in Operators.
            return _storage.GetIntellectUsers().Select(s => 
                new SelectTreeItem2
                {
                    id = s.Id,
                    text = s.Name == "*"? Resources.Admin : s.Name,
                    state = new Dictionary<string, bool>
                    {
                        {"selected",  Operators.Contains(s.Id) }
                    }
                });
        }

        protected IEnumerable<SelectTreeItem2> getSlaveList()
        {
            // A slave's Id is used as both its value and its display text.
            return _storage.GetSlaves().Select(s => 
                new SelectTreeItem2
                {
                    id = s.Id,
                    text = s.Id,
                    state = new Dictionary<string, bool>
                    {
                        {"selected",  Slaves.Contains(s.Id) }
                    }
                });
        }

        /// <summary>
        /// Builds two root nodes, one for events and one for reacts. A child is selected when its
        /// own prefixed id is in Events or when its group's id is. For example, with Events =
        /// ["Ev:4"], only the event child with Action 4 is checked. If the events group id is in
        /// Events instead, all event children are checked. A null Events leaves everything
        /// unchecked.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getEventList()
        {
            return new List<SelectTreeItem2>
                {
                    new SelectTreeItem2 
                    {
                        id = Resources.EventsList,
                        text = Resources.EventsList,
                        state = new Dictionary<string, bool>
                        {
                            {"selected",  Events != null ? Events.Contains(Resources.EventsList) : false }
                        },
                        children = _storage
                            .GetEvents().Select(s => 
                                new SelectTreeItem2
                                {
                                    id = "Ev:" + s.Action,
                                    text = s.Name,
                                    state = new Dictionary<string, bool>
                                    {
                                        {"selected",  Events != null && (Events.Contains("Ev:" + s.Action) || Events.Contains(Resources.EventsList)) } 
                                    }
                                }
                            ).ToList()
                    },
                    new SelectTreeItem2
                    {
                        id = Resources.ReactsList,
                        text = Resources.ReactsList,
                        state = new Dictionary<string, bool>
                        {
                            {"selected",  Events != null ? Events.Contains(Resources.ReactsList) : false }
                        },
                        children = _storage
                            .GetReacts().Select(s =>
                                new SelectTreeItem2
                                {
                                    id = "Re:" + s.Action,
                                    text = s.Action,
                                    state = new Dictionary<string, bool>
                                    {
                                        {"selected",  Events != null && (Events.Contains("Re:" + s.Action) || Events.Contains(Resources.ReactsList)) }
                                    }
                                }
                            ).ToList()
                    }
                };
        }

        /// <summary>
        /// Both output paths use this method, so they cover the same rows for the same
        /// generateDate.
        /// </summary>
        private List<PhotoidentificationEventsData> _getReportData(DateTime generateDate)
        {
            // Period resolves the report's date range relative to the generation date.
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            return _storage.GetPhotoidentificationEventsReportData(
                GetListSelectedPersons(), Operators,
                Slaves, Events.Where(q => q.Contains("Ev:")),
                Events.Where(q => q.Contains("Re:")),
                from,
                to);
        }

       public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var dataSet = _getReportData(generateDate);
            // The template reads three named sources. NoData is true when the query returned no
            // rows.
            var templateData = new Dictionary<string, object>
                {
                    {"MainData", dataSet},
                    {"VersionData", new 
                        { 
                            DataBaseVersion = GetProductVersion()
                        }
                    },
                    {"Parameters", new Code.TemplateParameters
                     {
                         CurrentDate = DateTime.Now,
                         StartDate = from,
                         EndDate = to,
                         NoData = dataSet.Count == 0
                     }
                     }
                };
            // The template is loaded as localized content and filled by the renderer.
            var content = LocalizationHelper.GetTemplateContent(TEMPLATE);
            // The renderer is disposed when this block exits. The rendered document is returned
            // with its Name set to the report title.
            using (var documentRenderer = new ReportDocumentRenderer())
            {
                var doc = documentRenderer.RenderDocument(content, templateData);
                doc.Document.Name = getDocumentTitle();
                return doc;
            }
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Lists the period kinds that this report offers in its parameters.
            return DatePeriodType.SpecificDay | DatePeriodType.UserDefinedPeriod | DatePeriodType.SpecificWeek | DatePeriodType.SpecificMonth |
                   DatePeriodType.SpecificMonth | DatePeriodType.SpecificYear;
        }

        /// <summary>
        /// Nine equal widths, one for each column that generateReportXlsxTable writes in every row.
        /// </summary>
        protected List<int> getColumnWidth()
        {
            return new List<int> { 30, 30, 30, 30, 30, 30, 30, 30, 30 };
        }

       public override void Generate(System.IO.Stream stream, Plugin.IReportFormat reportFormat, DateTime generateDate)
        {
            // Every format other than Xlsx goes through the template renderer and the exporter,
            // using the format's Name. Xlsx skips the template and writes the table directly.
            if (reportFormat != Plugin.ReportFormat.Xlsx)
            {
                var report = GetReportSource(generateDate);
                var exporter = new ReportExporter();
                exporter.Export(report.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, generateDate);
            }
        }

        /// <summary>
        /// Writes a title row, then a header row of nine columns, then one row per data item in the
        /// order the storage returned them.
        /// </summary>
        public void generateReportXlsxTable(System.IO.Stream stream, DateTime generateDate)
        {
            var dataSet = _getReportData(generateDate);
            var title = DisplayName;
            using (var openXmlCreator = new OpenXmlCreator(stream, title, getColumnWidth()))
            {
                openXmlCreator.OpenRow();
                // The title cell's last argument is 9, matching the nine columns. Each column
                // heading below passes 1 instead.
                openXmlCreator.AddHeaderCell(title, 12, 9);
                openXmlCreator.CloseRow();

                openXmlCreator.OpenRow();
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.Date, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.PointOfPassage, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.EventsList, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.FullName, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.department_id, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.Card, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.Operator, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.OperatorReact, 9, 1);
                openXmlCreator.AddHeaderCell(DRAREREX.Reporting.AccessManager.Resources.Computer, 9, 1);
                openXmlCreator.CloseRow();

                // Row style starts at 11 and swaps with 10 after each row. The first data row gets
                // 11, the second 10, the third 11, and so on.
                var lineOpt = 11;
                foreach (PhotoidentificationEventsData line in dataSet)
                {
                    openXmlCreator.OpenRow();
                    openXmlCreator.AddCell(line.date, lineOpt, 1);
                    openXmlCreator.AddCell(line.obj_name, lineOpt, 1);
                    openXmlCreator.AddCell(line.Event, lineOpt, 1);
                    openXmlCreator.AddCell(line.person, lineOpt, 1);
                    openXmlCreator.AddCell(line.Department_name, lineOpt, 1);
                    openXmlCreator.AddCell(line.card, lineOpt, 1);
                    openXmlCreator.AddCell(line.operatorName, lineOpt, 1);
                    openXmlCreator.AddCell(line.react, lineOpt, 1);
                    // The owner field fills the Computer column, in the same position as its
                    // heading above.
                    openXmlCreator.AddCell(line.owner, lineOpt, 1);
                    openXmlCreator.CloseRow();
                    lineOpt = lineOpt == 11 ? 10 : 11;
                }
            }
        }
    }
}
