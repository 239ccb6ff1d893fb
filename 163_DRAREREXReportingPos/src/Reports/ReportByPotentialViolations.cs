/*
 * Builds an Excel report that counts potential POS violations for each cashier or each terminal,
 * with one column per processing scenario, over a chosen period. The report's properties are
 * edited through attributes whose view-data keys are filled in by InitializeAdditionalViewData
 * with lists and with delegates that depend on other fields. On generation, GetData loads history
 * records from PosStorage for the chosen ids, scenario filter and period, then folds them into one
 * dictionary per cashier or terminal. generateXLS lays those dictionaries out as rows, using the
 * distinct scenarios as columns. The period, grouping, selection and filter also travel through
 * .NET serialization.
 */
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Intellect.Pos.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Utility;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Localization;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Отчет по скрипке потенциальных нарушений для кассира
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME)]
    public class ReportByPotentialViolations : ReportBase
    {
        public const string REPORT_NAME = "Pos/report_by_potential_violations";
        /// <summary>
        /// Passed unchanged to the period editor under the AvailablePeriodTypes view-data key.
        /// </summary>
        private const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)35009;

        /// <summary>
        /// These key strings must equal the ViewDataKey or tree key named in the property
        /// attributes below, or the editors find no data.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        private const string SCENARIOFILTER_VIEWDATA_KEY = "ScenarioFilters";
        private const string CASHIERS_DICTIONARY_VIEWDATA_KEY = "CashiersOrTerminalsDictionary";
        /// <summary>
        /// Used as the property name handed to the tree builders and as the serialization key for
        /// the selection, so it must stay equal to the property's own name.
        /// </summary>
        private const string CASHIERS_PROPERTY_NAME = "CashiersOrTerminals";

        /// <summary>
        /// Not serialized; both constructors fetch it again from PosStorage.GetInstance.
        /// </summary>
        protected PosStorage _storage;

        /// <summary>
        /// Defaults are a 31-day limit on the period, grouping by cashier, and scenario filter -1,
        /// which the scenario list shows as the "all" entry.
        /// </summary>
        internal ReportByPotentialViolations() : base(ReportFormat.Xlsx)
        {
            _storage = PosStorage.GetInstance();
            Period = new DateTimePeriod();
            Period.MaxCountDays = 31;
            GroupBy = "GroupByCashiers";
            ScenarioFilter = -1;
        }

        /// <summary>
        /// Reads each value under its property name, so the keys written in GetObjectData must keep
        /// matching these member names.
        /// </summary>
        protected ReportByPotentialViolations(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _storage = PosStorage.GetInstance();
            ScenarioFilter = (int)info.GetValue(ReflectionUtility.GetMemberName(() => ScenarioFilter), typeof(int));
            GroupBy = (string)info.GetValue(ReflectionUtility.GetMemberName(() => GroupBy), typeof(string));
            CashiersOrTerminals = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => CashiersOrTerminals), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        /// <summary>
        /// Xlsx is the only format offered, and Generate writes nothing for any other format.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new ReportFormat[] { ReportFormat.Xlsx };
        }

        /// <summary>
        /// Writes the selection, filter, grouping and period under the keys that the
        /// deserialization constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(CASHIERS_PROPERTY_NAME, CashiersOrTerminals);
            si.AddValue("ScenarioFilter", ScenarioFilter);
            si.AddValue(AVAILABLEPERIODTYPES_VIEWDATA_KEY, Period);
            si.AddValue("GroupBy", GroupBy);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        [LocalizedDisplayName("Pos/PV", "GroupBy")]
        [DRAREREX.Reporting.Plugin.Templating.DropDownListView(ViewDataKey = "GroupByKey")]
        public string GroupBy { get; set; }

        /// <summary>
        /// Holds cashier numbers or terminal ids, depending on GroupBy; the tree editor depends on
        /// GroupBy, so a change of grouping changes which list is offered. GetData needs this to be
        /// non-null, since Distinct throws on a null source.
        /// </summary>
        [LocalizedDisplayName("Pos/PV", "CashiersOrTerminals")]
        [TreeView(CASHIERS_DICTIONARY_VIEWDATA_KEY, StaticSearch = true, DependOn = "GroupBy", IsRequired = true, WarningMassage = "Pos/PV,MessageWarrning")]
        public IEnumerable<string> CashiersOrTerminals { get; set; }

        /// <summary>
        /// -1 stands for all scenarios; any other value is a scenario Number taken from the
        /// drop-down built in getScenarioFilters.
        /// </summary>
        [LocalizedDisplayName("Pos/PV", "ScenarioFilter")]
        [DropDownListView(ViewDataKey = SCENARIOFILTER_VIEWDATA_KEY)]
        public int ScenarioFilter { get; set; }

        /// <summary>
        /// Shown read-only; its text comes from selectScenarioFilterDescriptions for the current
        /// ScenarioFilter.
        /// </summary>
        [LocalizedDisplayName("Pos/PV", "ScenarioFilterDescription")]
        [TextView(ViewDataKey = "ScenarioFilterDescriptions", DependOn = "ScenarioFilter", IsRequired = true, IsEditable = false)]
        public string ScenarioFilterDescription { get; set; }

        [TextView(ViewDataKey = "ScenarioFilterComments", DependOn = "ScenarioFilter", IsRequired = true, IsEditable = false)]
        [LocalizedDisplayName("Pos/PV", "ScenarioFilterComment")]
        public string ScenarioFilterComment { get; set; }

        [LocalizedDisplayName("Period", ResourceType = typeof(PluginResources))]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public virtual DateTimePeriod Period { get; set; }

        /// <summary>
        /// The list starts with a "-1" all-items entry, followed by every scenario with its Number
        /// as the value. The all-items entry is marked selected while ScenarioFilter is -1.
        /// </summary>
        private IEnumerable<SelectListItem> getScenarioFilters()
        {
            return new SelectListItem[] { new SelectListItem() { Value = "-1", Text = Resources.AllListItems, Selected = ScenarioFilter == -1 } }
                .Union(_storage.GetPosEventProcessingScenarioList(false).Select(f => new SelectListItem { Text = f.Name, Value = f.Number.ToString(), Selected = Equals(f.Id.ToString(), ScenarioFilter) }))
                .ToArray();
        }

        /// <summary>
        /// Returns only the entry whose value equals the given filter, so "-1" yields one
        /// empty-text item. In the scenario's description, each ". " becomes ".&lt;br/&gt;", so "A.
        /// B" renders as "A.&lt;br/&gt;B" and each sentence starts on a new HTML line.
        /// </summary>
        private IEnumerable<SelectListItem> selectScenarioFilterDescriptions(string scenarioFilter)
        {
            return new SelectListItem[] { new SelectListItem() { Value = "-1", Text = "", Selected = ScenarioFilter == -1 } }
                .Union(_storage.GetPosEventProcessingScenarioList(false).Select(f => new SelectListItem {Text = f.Description, Value = f.Number.ToString(), Selected = Equals(f.Id.ToString(), ScenarioFilter)}))
                .ToList()
                .Where(a => a.Value == scenarioFilter)
                .Select(f => new SelectListItem {Text = f.Text.Replace(". ",".<br/>"), Value = f.Value, Selected = f.Selected}).ToList();
        }

        /// <summary>
        /// Works like selectScenarioFilterDescriptions but reads the scenario's Comment, and every
        /// "|" separator becomes an HTML line break.
        /// </summary>
        private IEnumerable<SelectListItem> selectScenarioFilterComments(string scenarioFilter)
        {
            return new SelectListItem[]{new SelectListItem() {Value = "-1", Text = "", Selected = ScenarioFilter == -1}}
                .Union(_storage.GetPosEventProcessingScenarioList(false).Select(f => new SelectListItem { Text = f.Comment, Value = f.Number.ToString(), Selected = Equals(f.Id.ToString(), ScenarioFilter) }))
                .ToList()
                .Where(a => a.Value == scenarioFilter)
                .Select(f => new SelectListItem {Text = f.Text.Replace("|","<br/>"), Value = f.Value, Selected = f.Selected})
                .ToList();
        }

        /// <summary>
        /// The scenario list is built once here, while the description, comment and tree entries
        /// are stored as delegates. Those delegates take the value of the field they depend on.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY ,  AVAILABLE_PERIOD_TYPES);
            data.Add(CASHIERS_DICTIONARY_VIEWDATA_KEY, (Func<string, IEnumerable<SelectTreeItem2>>)GetTreeValues);
            data.Add(SCENARIOFILTER_VIEWDATA_KEY, getScenarioFilters());
            data.Add("ScenarioFilterDescriptions", (Func<string, IEnumerable<SelectListItem>>)selectScenarioFilterDescriptions);
            data.Add("ScenarioFilterComments", (Func<string, IEnumerable<SelectListItem>>)selectScenarioFilterComments);
            // Each entry's Value is the exact GroupBy string that GetTreeValues, generateXLS and
            // GetData compare against.
            var ls = new List<SelectListItem>();
            ls.Add(new SelectListItem { Text = T("Pos/PV", "GroupByCashiers"), Value = "GroupByCashiers", Selected = GroupBy == "GroupByCashiers" });
            ls.Add(new SelectListItem { Text = T("Pos/PV", "GroupByTerminals"), Value = "GroupByTerminals", Selected = GroupBy == "GroupByTerminals"});
            data.Add("GroupByKey", ls);
        }

        /// <summary>
        /// "GroupByCashiers" gives a flat cashier list, and any other key gives the store/terminal
        /// tree. Both are built around the current selection so that already chosen items can be
        /// marked.
        /// </summary>
        public IEnumerable<SelectTreeItem2> GetTreeValues(string groupKey)
        {
            return
                groupKey == "GroupByCashiers" ?
                (IEnumerable<SelectTreeItem2>)new SelectCashierList(CASHIERS_PROPERTY_NAME, _storage.GetCashiers(), CashiersOrTerminals) :
                new SelectPosTree(CASHIERS_PROPERTY_NAME, "StoreList", _storage.GetPosTerminals(null), CashiersOrTerminals);
        }

        /// <summary>
        /// Slashes in the display name become dashes, so "Pos/Report" is passed on as "Pos-Report".
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat == ReportFormat.Xlsx)
            {
                string reportName = DisplayName;
                if (reportName.Contains("/"))
                {
                    reportName = DisplayName.Replace('/', '-');
                }
                generateXLS(stream, reportName, generateDate);
            }
        }

        /// <summary>
        /// Resolves the period against generateDate, once for the header text and again inside
        /// GetData, so both use the same bounds.
        /// </summary>
        protected virtual void generateXLS(Stream stream, string reportName, DateTime generateDate)
        {
            DateTime dateFrom = Period.GetFrom(generateDate);
            DateTime dateTo = Period.GetTo(generateDate);
            var model = GetData(generateDate);
            // The first two widths are for the name and total columns, and each scenario adds 60;
            // with three scenarios the widths are 30, 40, 60, 60, 60.
            var collumnsSizes = new List<int> {30, 40};
            for (int i = 0, count = model.ScenarioData.Count; i < count; i++)
            {
                collumnsSizes.Add(60);
            }
            using (OpenXmlCreator oXML = new OpenXmlCreator(stream, reportName, collumnsSizes))
            {
                // Rows in order: title, date interval, an empty spacer row, column headings, then
                // one row per cashier or terminal.
                oXML.OpenRow();
                oXML.AddHeaderCell(reportName, 12, 3);
                oXML.CloseRow();
                //Текст шапки
                oXML.OpenRow();

                oXML.AddCell(string.Format(Resources.DateIntervalFromTo
                                           , dateFrom.ToString(DateTimeFormat.DateAndTime)
                                           , dateTo.ToString(DateTimeFormat.DateAndTime))
                                           , 13, 2);
                oXML.CloseRow();

                oXML.OpenRow();
                oXML.CloseRow();

                oXML.OpenRow();
                oXML.AddHeaderCell(T("Pos", this.GroupBy == "GroupByTerminals" ? "PosList" : "CashierList"), 9);
                oXML.AddHeaderCell(T("GridColumn", "Total"), 9);
                // The heading order here and the cell order in each data row both follow
                // model.ScenarioData, so the columns line up.
                foreach (var scenarioData in model.ScenarioData)
                {
                    oXML.AddHeaderCell(T("Pos", scenarioData.ScenarioName), 9);
                }
                oXML.CloseRow();
                // The style value switches between 11 and 10 after every row, so neighboring rows
                // differ.
                int color = 11;
                var nameColumn = this.GroupBy == "GroupByTerminals" ? "PosName" : "CashierName";
                foreach (var item in model.Data)
                {
                    oXML.OpenRow();
                    oXML.AddCell(item[nameColumn].ToString(), color);
                    oXML.AddCell((int)item["Total"], color);
                    foreach (var scenarioData in model.ScenarioData)
                    {
                        // A row only has keys for scenarios that occurred for that cashier or
                        // terminal, so a missing scenario is shown as "-" rather than 0.
                        if (item.ContainsKey(scenarioData.ScenarioId.ToString()))
                        {
                            oXML.AddCell((int)item[scenarioData.ScenarioId.ToString()], color);
                        }
                        else
                        {
                            oXML.AddCell("-", color);
                        }
                    }

                    oXML.CloseRow();
                    color = color == 11 ? 10 : 11;
                }
            }
        }

        /// <summary>
        /// Both branches build one dictionary per cashier or terminal holding its name, its number
        /// and a Total of CountEvents. Each row also gets one key per scenario id, with that
        /// scenario's sum, and a "{scenarioId}_{status}" key for each record that has a status
        /// name.
        /// </summary>
        public PVModel GetData(DateTime generateDate)
        {
            var cashiersOrTerminals = CashiersOrTerminals.Distinct().ToArray();
            var history = new List<HistoryAnalyzeDataFull>();
            // Storage does the filtering by selection, scenario filter, period bounds and
            // grouping, and the rest of the method only regroups what comes back.
            history.AddRange(_storage.GetHistoryAnalyzeDataWithStatuses(CashiersOrTerminals.ToArray(), ScenarioFilter, Period.GetFrom(generateDate), Period.GetTo(generateDate),GroupBy));

            var result = new List<Dictionary<string, object>>();
            if (GroupBy == "GroupByTerminals")
            {
                // The name comes from the first record of each terminal. Total is the sum across
                // all of its records, whatever their scenario.
                var positions =
                history.GroupBy(d => d.PosNumber).Select(g => new { PosNumber = g.Key, PosName = g.First().PosName, CountEvents = g.Sum(s => s.CountEvents) })
                .ToList();
                var columns = new List<string>() { T("Shared", "Events"), T("GridColumn", "Total") };
                columns.AddRange(history.OrderBy(o => o.ScenarioName).Select(s => s.ScenarioName));

                foreach (var pos in positions)
                {
                    var items = history
                        .Where(q => q.PosNumber == pos.PosNumber)
                        .OrderBy(o => o.ScenarioName)
                        .ToList();
                    var line = new Dictionary<string, object>();
                    line.Add("PosName", pos.PosName);
                    line.Add("PosNumber", pos.PosNumber);
                    line.Add("Total", pos.CountEvents);
                    // Example: records (scenario 2, status "A", 3) and (scenario 2, no status, 4)
                    // give Total 7, "2" = 7 and "2_A" = 3.
                    var q = from g in items
                            group g by new { g.ScenarioId, g.ScenarioName };
                    foreach (var item in q)
                    {
                        // Holds the id of the first scenario in name order, and only the first
                        // one, because later groups skip this step.
                        if (!line.ContainsKey("ScenarioId")) line.Add("ScenarioId", item.Key.ScenarioId.ToString());
                        // Dictionary.Add throws on a repeated key, so every scenario id and every
                        // id-status pair must be unique within one row.
                        line.Add(item.Key.ScenarioId.ToString(), item.Sum(s => s.CountEvents));
                        foreach (var c in item)
                        {
                            if (!string.IsNullOrEmpty(c.StatusFilterName))
                            {
                                line.Add(String.Concat(item.Key.ScenarioId,"_", c.StatusFilterName), c.CountEvents);
                            }
                        }
                    }
                    result.Add(line);
                }
            }
            else
            {
                // The cashier branch mirrors the terminal branch, keyed by CashierNumber and
                // writing CashierName and CashierNumber into each row.
                var cashiers =
                history.GroupBy(d => d.CashierNumber).Select(g => new { CashierNumber = g.Key, CashierName = g.First().CashierName, CountEvents = g.Sum(s => s.CountEvents) })
                .ToList();
                var columns = new List<string>() { T("Shared", "Events"), T("GridColumn", "Total") };
                columns.AddRange(history.OrderBy(o => o.ScenarioName).Select(s => s.ScenarioName));

                foreach (var cashier in cashiers)
                {
                    var items = history
                        .Where(q => q.CashierNumber == cashier.CashierNumber)
                        .OrderBy(o => o.ScenarioName)
                        .ToList();
                    var line = new Dictionary<string, object>();
                    line.Add("CashierName", cashier.CashierName);
                    line.Add("CashierNumber", cashier.CashierNumber);
                    line.Add("Total", cashier.CountEvents);
                    var q = from g in items
                            group g by new { g.ScenarioId, g.ScenarioName };
                    foreach (var item in q)
                    {
                        if (!line.ContainsKey("ScenarioId")) line.Add("ScenarioId", item.Key.ScenarioId.ToString());
                        line.Add(item.Key.ScenarioId.ToString(), item.Sum(s => s.CountEvents));
                        foreach (var c in item)
                        {
                            if (!string.IsNullOrEmpty(c.StatusFilterName))
                            {
                                line.Add(String.Concat(item.Key.ScenarioId, "_", c.StatusFilterName), c.CountEvents);
                            }
                        }
                    }
                    result.Add(line);
                }    
            }
            
            // ScenarioData keeps the first record of each scenario name, in history order. That
            // order sets the spreadsheet's columns. CashiersOrTerminals is returned as one
            // comma-joined string.
            return new PVModel()
                       {
                           Data = result,
                           ScenarioData = history.DistinctBy(s => s.ScenarioName).Select(s => new ScenarioData()
                                                                                                           {
                                                                                                               ScenarioName = s.ScenarioName,
                                                                                                               ScenarioId = s.ScenarioId
                                                                                                           }).ToList(),
                           GroupBy = GroupBy,
                           CashiersOrTerminals = String.Join(",", CashiersOrTerminals)
                       };
        }
    }
}
