/*
 * Builds a spreadsheet-only report that counts events per scenario, split by cashier and, when no
 * single status filter is chosen, also by each status filter. The constructors load the cashiers
 * without a Fired value and set Cashiers from them, and the chosen cashiers, scenario filter and
 * elapsed-time flag survive serialization through GetObjectData and the protected constructor.
 * InitializeAdditionalViewData fills the parameter form with the cashier tree, the scenario
 * drop-down and lookups for the chosen scenario's description and comment. Generate queries event
 * counts for the period and passes them to one of two table writers. getXLSHeaderFields adds the
 * chosen cashiers and scenario to the sheet header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Dynamic;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DocumentFormat.OpenXml.Spreadsheet;

using DataSet = System.Data.DataSet;

namespace DRAREREX.Reporting.Pos.Models.EventsByScenario
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "report_by_potential_violations", ResourceType = typeof(Resources))]
    public class ReportByPotentialViolations : PosConsolidatedReportBase
    {
        /// <summary>
        /// Название отчета.
        /// </summary>
        public const string REPORT_NAME = "Pos/report_by_potential_violations";

        private const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)35009;

        /// <summary>
        /// These keys must match the ViewDataKey values in the property attributes below, because
        /// InitializeAdditionalViewData stores the form data under them.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes",
                              SCENARIOFILTER_VIEWDATA_KEY = "ScenarioFilters",
                              CASHIERS_DICTIONARY_VIEWDATA_KEY = "CashiersDictionary",
                              CASHIERS_PROPERTY_NAME = "Cashiers";

        /// <summary>
        /// Only cashiers with no Fired value; it is the source for the cashier tree, for the header
        /// names and for trimming Cashiers after deserialization.
        /// </summary>
        private IEnumerable<ICashier> _cashiersDictionary;

        internal ReportByPotentialViolations(IPosStorage storage)
            : base(storage)
        {
            _cashiersDictionary = storage.GetCashiers().Where(c => !c.Fired.HasValue).ToList();
            if (_cashiersDictionary != null)
            {
                // A new report starts with every active cashier selected, so by default the counts
                // cover all of them.
                Cashiers = _cashiersDictionary.Select(cashier => cashier.Id).ToArray();
            }
        }


        /// <summary>
        /// Конструктор для десериализации отчета.
        /// </summary>
        protected ReportByPotentialViolations(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The active cashier list is rebuilt at load time rather than stored, so it reflects
            // the cashiers as they are now.
            _cashiersDictionary = gi.GetCashiers().Where(c => !c.Fired.HasValue).ToList();

            // The key comes from the property name, so it matches the key written by GetObjectData
            // as long as both use the same lambda.
            var dictionary = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Cashiers), typeof(IEnumerable<string>));
            ScenarioFilter = (string)info.GetValue(ReflectionUtility.GetMemberName(() => ScenarioFilter), typeof(string));

            // Intersecting with current ids drops cashiers that were fired or removed since the
            // report was saved; for example, saved {1,2,3} with 2 now fired gives {1,3}. A null
            // saved list stays null.
            Cashiers = dictionary == null ? null : dictionary.Intersect(_cashiersDictionary.Select(cashier => cashier.Id)).ToArray();
            ShowElapsedSeconds = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ShowElapsedSeconds), typeof(bool));
        }

        /// <summary>
        /// Writes the three report-specific values after the base data; the deserialization
        /// constructor reads them back under the same member-name keys.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Cashiers), Cashiers);
            si.AddValue(ReflectionUtility.GetMemberName(() => ScenarioFilter), ScenarioFilter);
            si.AddValue(ReflectionUtility.GetMemberName(() => ShowElapsedSeconds), ShowElapsedSeconds);

        }

        /// <summary>
        /// The tree is built from the SelectCashierList stored under
        /// CASHIERS_DICTIONARY_VIEWDATA_KEY, and the selected ids land here.
        /// </summary>
        [TreeView(CASHIERS_DICTIONARY_VIEWDATA_KEY)]
        [LocalizedDisplayName("CashierList", ResourceType = typeof(Resources))]
        public IEnumerable<string> Cashiers { get; set; }
        [LocalizedDisplayName("ScenarioFilter", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = SCENARIOFILTER_VIEWDATA_KEY)]
        public string ScenarioFilter { get; set; }
        /// <summary>
        /// Read-only text that the form refreshes from the ScenarioFilterDescriptions lookup
        /// whenever ScenarioFilter changes.
        /// </summary>
        [LocalizedDisplayName("ScenarioFilterDescription", ResourceType = typeof(Resources))]
        [TextView(ViewDataKey = "ScenarioFilterDescriptions", DependOn = "ScenarioFilter", IsRequired = true, IsEditable = false )]
        public string ScenarioFilterDescription { get; set; }
        [LocalizedDisplayName("ScenarioFilterComment", ResourceType = typeof(Resources))]
        [TextView(ViewDataKey = "ScenarioFilterComments", DependOn = "ScenarioFilter", IsRequired = true, IsEditable = false )]
        public string ScenarioFilterComment { get; set; }
        [LocalizedDisplayName("ShowElapsedSeconds", ResourceType = typeof(Resources))]
        public bool ShowElapsedSeconds { get; set; }

        /// <summary>
        /// Получает фильтр по сценариям.
        /// </summary>
        /// <returns>Фильтр по сценариям.</returns>
        public Guid? GetScenarioFilterGuid()
        {
            // An empty or non-GUID value, such as "abc", yields null, which Generate passes on
            // unchanged as the scenario argument of each query.
            if (string.IsNullOrEmpty(ScenarioFilter) || !ScenarioFilter.IsValidGuid())
                return null;

            return new Guid(ScenarioFilter);
        }

        #region Список доступных фильтров по сценариям

        /// <summary>
        /// Returns the drop-down items: an "all" item with an empty value first, then one item per
        /// scenario in the order the list call returns them.
        /// </summary>
        private IEnumerable<SelectListItem> getScenarioFilters()
        {
            return new[]
                   {
                       new SelectListItem
                       {
                           // The empty value is what ScenarioFilter holds when "all" is chosen,
                           // and GetScenarioFilterGuid turns it into null.
                           Value = string.Empty,
                           Text = Resources.AllListItems,
                           Selected = string.IsNullOrEmpty(ScenarioFilter)
                       }
                   }.Union(from f in gi.GetPosEventProcessingScenarioList(false)
                           select new SelectListItem
                           {
                               Text = f.Name,
                               Value = f.Id.ToString(),
                               Selected = string.Equals(f.Id.ToString(), ScenarioFilter)
                           }).ToArray();
        }

        #endregion

        /// <summary>
        /// Looks up the description of the scenario whose id string equals scenarioFilter. An empty
        /// argument matches only the blank first item, and an unknown id gives an empty list.
        /// </summary>
        private IEnumerable<SelectListItem> selectScenarioFilterDescriptions(string scenarioFilter)
        {
            var test = new[]
                   {
                       new SelectListItem
                       {
                           Value = string.Empty,
                            Text = "",
                           Selected = string.IsNullOrEmpty(ScenarioFilter)
                       }
                   }.Union(from f in gi.GetPosEventProcessingScenarioList(false)
                           select new SelectListItem
                           {
                               Text = f.Description,
                               Value = f.Id.ToString(),
                               Selected = string.Equals(f.Id.ToString(), ScenarioFilter)
                           }).ToList().Where(c => (c.Value == scenarioFilter)).ToList();

            // Each ". " becomes ".<br/>" so every sentence starts a new line in HTML; for example
            // "Checks sums. Flags voids." becomes "Checks sums.<br/>Flags voids."
            var retVal = test.Select(f => new SelectListItem { Text = f.Text.Replace(". ", ".<br/>"), Value = f.Value, Selected = f.Selected }).ToList<SelectListItem>();
  
            return retVal;
        }

        /// <summary>
        /// Works like selectScenarioFilterDescriptions but returns the scenario's comment text
        /// instead of its description.
        /// </summary>
        private IEnumerable<SelectListItem> selectScenarioFilterComments(string scenarioFilter)
        {
            var test = new[]
                   {
                       new SelectListItem
                       {
                           Value = string.Empty,
                            Text = "",
                           Selected = string.IsNullOrEmpty(ScenarioFilter)
                       }
                   }.Union(from f in gi.GetPosEventProcessingScenarioList(false)
                           select new SelectListItem
                           {
                               Text = f.Comment,
                               Value = f.Id.ToString(),
                               Selected = string.Equals(f.Id.ToString(), ScenarioFilter)
                           }).ToList().Where(c => (c.Value == scenarioFilter)).ToList();

            // In comments the "|" character marks a line break, so "a|b" is shown as "a<br/>b".
            var retVal = test.Select(f => new SelectListItem { Text = f.Text.Replace("|", "<br/>"), Value = f.Value, Selected = f.Selected }).ToList<SelectListItem>();

            return retVal;
        }

        /// <summary>
        /// The base view data is added first, then the items for this report's own fields.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
            data.Add(CASHIERS_DICTIONARY_VIEWDATA_KEY, new SelectCashierList(CASHIERS_PROPERTY_NAME, _cashiersDictionary, Cashiers));
            data.Add(SCENARIOFILTER_VIEWDATA_KEY, getScenarioFilters());
            // The two lookups are stored as delegates rather than lists, so the form can call them
            // with whatever scenario id is currently selected.
            data.Add("ScenarioFilterDescriptions", new Func<string, IEnumerable<SelectListItem>>(selectScenarioFilterDescriptions));
            data.Add("ScenarioFilterComments", new Func<string, IEnumerable<SelectListItem>>(selectScenarioFilterComments));
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Only Xlsx output is supported; any other format goes to
            // Guard.ThrowValueNotSupported.
            if (reportFormat != ReportFormat.Xlsx)
            {
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");
            }

            var statusFilterList = gi.GetEventStatusFilterList().ToArray();
            // With a status filter chosen, one query is made and a flat scenario-by-cashier table
            // is written.
            if (GetStatusFilterGuid().HasValue)
            {
                var count = gi.GetEventsByScenarioReportData(
                                        Period.GetFrom(generateDate),
                                        Period.GetTo(generateDate),
                                        Cashiers,
                                        GetStatusFilterGuid(),
                                        GetScenarioFilterGuid());

                generate(
                     stream,
                     DisplayName,
                     generateDate,
                     writer => generateReportXlsxTable(writer, count)
                     );
            }
            else
            {

                // Without a status filter, one query is made per status filter, so N filters cost
                // N+1 queries including the "all" query below.
                var countByStatusFilter = statusFilterList.Select(statusFilter => new CashierScenarioEventCountWithGroupByStatusFilter()
                                                        {
                                                            StatusFilterID = statusFilter.StatusFilterID,
                                                            Name = statusFilter.Name,
                                                            LocalizedName = statusFilter.GetLocalizedName(),
                                                            Count = gi.GetEventsByScenarioReportData(
                                                                        Period.GetFrom(generateDate),
                                                                        Period.GetTo(generateDate),
                                                                        Cashiers,
                                                                        statusFilter.StatusFilterID,
                                                                        GetScenarioFilterGuid())
                                                        }).ToArray();
                // The null status entry holds the counts across all statuses;
                // generateScenarioReportXlsxTable reads totals, cashier columns and scenario rows
                // from the first element only.
                var countAll = new CashierScenarioEventCountWithGroupByStatusFilter[]
                    { 
                        new CashierScenarioEventCountWithGroupByStatusFilter()
                        {
                            StatusFilterID = (Guid?)null,
                            Name = Resources.AllListItems,
                            LocalizedName = Resources.AllListItems,
                            Count = gi.GetEventsByScenarioReportData(
                                Period.GetFrom(generateDate),
                                Period.GetTo(generateDate),
                                Cashiers,
                                (Guid?)null,
                                GetScenarioFilterGuid())
                        }
                    };

                // The "all" entry must come first, because the table writer uses First() for
                // totals and Skip(1) for the per-status columns. The nested class does not
                // override Equals, so Union keeps every entry in order.
                generate(
                     stream,
                     DisplayName,
                     generateDate,
                     writer => generateScenarioReportXlsxTable(
                         writer,
                         countAll.Union(
                           countByStatusFilter).ToArray(),
                         ShowElapsedSeconds)
                     );
            }
        }

        /// <summary>
        /// Get export to XLSX file status fields.
        /// </summary>
        /// <returns>Status fields.</returns>
        protected override List<Tuple<string, string>> getXLSHeaderFields()
        {
            // The base header fields come first, then cashier and scenario lines are added only
            // when those filters are set.
            var result = base.getXLSHeaderFields();

            if (Cashiers != null && Cashiers.Any())
            {
                // Cashier ids are turned into names through the active list, so selected ids that
                // are no longer active are left out of the header.
                result.Add(new Tuple<string, string>(Resources.CashierList,
                     string.Join(", ", _cashiersDictionary.Where(d => Cashiers.Contains(d.Id)).Select(c => c.Name))));
            }

            if (!string.IsNullOrEmpty(ScenarioFilter))
            {
                Guid filterGuid;
                // A value that is not a GUID, or one that matches no scenario, adds no scenario
                // line to the header.
                if (Guid.TryParse(ScenarioFilter, out filterGuid))
                {
                    var scenario = gi.GetPosEventProcessingScenarioList(false)
                                        .FirstOrDefault(c => c.Id == filterGuid);
                    if (scenario != null)
                    {
                        result.Add(new Tuple<string, string>(Resources.ScenarioFilter, scenario.Name));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one header row (Title, Total, one column per cashier), then one row per scenario
        /// with the total followed by each cashier's count.
        /// </summary>
        private static void generateReportXlsxTable(OpenXmlCreator writer, IEnumerable<ICashierScenarioEventCount> data)
        {
            writer.AddNewRow();
            writer.AddHeaderCell(Resources.Title, 1);
            writer.AddHeaderCell(Resources.Total, 1);

            // Cashier columns are ordered by cashier name but keyed by CashierNumber; the header
            // shows the name of the first record with that number.
            var cashierNameIds = data.OrderBy(c => c.CashierName).Select(c => c.CashierNumber).Distinct().ToList();
            foreach (var nameId in cashierNameIds)
            {
                writer.AddHeaderCell(data.First(c => c.CashierNumber == nameId).CashierName, 1);
            }

            // Scenario rows are sorted alphabetically; for example, records A/1=3 and A/2=2 give
            // the row "A, 5, 3, 2".
            var scenairoNames = data.Select(c => c.ScenarioName).OrderBy(c => c).Distinct().ToList();
            foreach (var scenario in scenairoNames)
            {
                writer.AddNewRow();
                writer.AddCell(scenario, 1);

                writer.AddCell(data.Where(c => c.ScenarioName == scenario).Select(c => c.Count).Sum());

                // SingleOrDefault gives the default value when a cashier has no record for the
                // scenario, and throws if more than one record matches.
                foreach (var nameId in cashierNameIds)
                    writer.AddCell(data.Where(c => c.ScenarioName == scenario && c.CashierNumber == nameId).Select(c => c.Count).SingleOrDefault());
            }
        }

        /// <summary>
        /// Writes a two-row header and then one row per scenario. Each row holds a group of columns
        /// for the total and a group for each cashier: all events, one column per status filter,
        /// and optionally elapsed time.
        /// </summary>
        private static void generateScenarioReportXlsxTable(OpenXmlCreator writer, IEnumerable<CashierScenarioEventCountWithGroupByStatusFilter> data, bool showElapsedSeconds)
        {
            var statusFilterCount = data.Count();
            // The number of per-status columns, which is all entries except the leading "all"
            // entry, but at least 1 so the "by status" header still spans a column.
            var statusFilterCountForFixed = Math.Max(statusFilterCount - 1, 1);
            writer.AddNewRow();
            writer.AddHeaderCell(Resources.Title, 1);
            // Each group is one all-events column plus the status columns plus an optional time
            // column; with 3 status filters (4 entries) that is 3+1=4, or 5 with elapsed seconds.
            var totalColSpane = statusFilterCountForFixed + (showElapsedSeconds ? 2 : 1);
            writer.AddHeaderCell(Resources.Total, totalColSpane);

            // Cashier columns and scenario rows come only from the "all" entry, so a cashier or
            // scenario missing from it gets no column or row.
            var cashierNameIds = data.First().Count.OrderBy(c => c.CashierName).Select(c => c.CashierNumber).Distinct().ToList();
            foreach (var nameId in cashierNameIds)
            {
                writer.AddHeaderCell(data.First().Count.First(c => c.CashierNumber == nameId).CashierName, totalColSpane);
            }
            // The second header row repeats the same sub-columns under the total and under each
            // cashier, with a blank cell under Title.
            writer.AddNewRow();
            writer.AddHeaderCell("", 1);
            writer.AddHeaderCell(Resources.Table_AllEvents, 1);
            writer.AddHeaderCell(Resources.Table_ByStatus, statusFilterCountForFixed);
            if (showElapsedSeconds)
            {
                writer.AddHeaderCell(Resources.StatusHistory_Period, 1);
            }
            foreach (var col in cashierNameIds)
            {
                writer.AddHeaderCell(Resources.Table_AllEvents, 1);
                writer.AddHeaderCell(Resources.Table_ByStatus, statusFilterCountForFixed);
                if (showElapsedSeconds)
                {
                    writer.AddHeaderCell(Resources.StatusHistory_Period, 1);
                }
            }

            // Holds the sum of the scenario totals for the footer line.
            var totalSeconds = 0;

            var scenairoNames = data.First().Count.Select(c => c.ScenarioName).OrderBy(c => c).Distinct().ToList();
            foreach (var scenario in scenairoNames)
            {
                writer.AddNewRow();
                writer.AddCell(scenario, 1);

                writer.AddCell(data.First().Count.Where(c => c.ScenarioName == scenario).Select(c => c.Count).Sum());
                // With only the "all" entry there is no status column, so a blank cell fills the
                // single "by status" column reserved by statusFilterCountForFixed.
                if (statusFilterCount == 1)
                {
                    writer.AddCell("", 1);
                }
                // Each remaining entry is one status filter, written in the same order as the
                // footnote at the end of the sheet.
                foreach (var row in data.Select(c => c.Count).Skip(1))
                {
                    writer.AddCell(
                        row
                        .Where(c => c.ScenarioName == scenario)
                        .Select(c => c.Count)
                        .Sum());
                }

                if (showElapsedSeconds)
                {
                    var totalSec = 
                        (int)data.First().Count
                        .Where(c => c.ScenarioName == scenario)
                        .Select(c => c.ElapsedSeconds)
                        .Sum();
                    totalSeconds += totalSec;
                    // Seconds are shown as minutes:seconds with no hour part; for example, 125
                    // becomes "2:05" and 3725 becomes "62:05".
                    writer.AddCell(String.Format("{0}:{1:00}", totalSec / 60, totalSec % 60), 1);
                }

                // Each cashier's group follows the same layout as the total group: the all-status
                // count, a filler or per-status counts, then the time.
                foreach (var nameId in cashierNameIds)
                {
                    writer.AddCell(
                        data.First().Count
                        .Where(c => c.ScenarioName == scenario && c.CashierNumber == nameId)
                        .Select(c => c.Count)
                        .SingleOrDefault());
                    if (statusFilterCount == 1)
                    {
                        writer.AddCell("", 1);
                    }
                    foreach (var row in data.Select(c => c.Count).Skip(1))
                    {
                        writer.AddCell(
                            row
                            .Where(c => c.ScenarioName == scenario && c.CashierNumber == nameId)
                            .Select(c => c.Count)
                            .SingleOrDefault());
                    }

                    if (showElapsedSeconds)
                    {
                        var sec = (int)data.First().Count.Where(c => c.ScenarioName == scenario && c.CashierNumber == nameId)
                            .Select(c => c.ElapsedSeconds)
                            .SingleOrDefault();
                        writer.AddCell(String.Format("{0}:{1:00}", sec / 60, sec % 60).ToString(), 1);
                    }
                
                }
            }
            // A blank row separates the table from the footer lines.
            writer.AddNewRow();
            if (showElapsedSeconds)
            {
                // The overall period line adds up the per-scenario totals that were shown above.
                writer.AddNewRow();
                writer.AddCell(String.Format("{0}: {1}", Resources.StatusHistory_Period, String.Format("{0}:{1:00}", totalSeconds / 60, totalSeconds % 60)), 1);
            }
            writer.AddNewRow();
            // The footnote lists the status filter names in column order, joined by " / "; with a
            // single filter chosen upstream this method is not used.
            writer.AddCell(String.Format("* {0}: {1}", Resources.Table_ByStatus, String.Join(" / ", data.Skip(1).Select(c => c.LocalizedName).ToArray())), 1);

        }

        /// <summary>
        /// This report builds its spreadsheet directly in Generate, so the DataSet path is not
        /// supported.
        /// </summary>
        internal override DataSet GetReportData(DateTime generateDate)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Получает значения для построения дерева.
        /// </summary>
        internal override IEnumerable<string> GetTreeValues()
        {
            // The selected cashier ids are handed back as the values for the tree.
            return Cashiers;
        }

        /// <summary>
        /// Runs the same query as the filtered branch of Generate and returns the raw per-cashier,
        /// per-scenario rows without writing a table.
        /// </summary>
        internal IEnumerable<ICashierScenarioEventCount> GetReportData2(DateTime generateDate)
        {
            return gi.GetEventsByScenarioReportData(
                                                        Period.GetFrom(generateDate),
                                                        Period.GetTo(generateDate),
                                                        Cashiers,
                                                        GetStatusFilterGuid(),
                                                        GetScenarioFilterGuid());
        }

        /// <summary>
        /// The counts from one query for one status filter; a null StatusFilterID marks the entry
        /// that covers all statuses.
        /// </summary>
        internal class CashierScenarioEventCountWithGroupByStatusFilter
        {
            public Guid? StatusFilterID { get; set; }
            public string Name { get; set; }
            public string LocalizedName { get; set; }
            /// <summary>
            /// One record per cashier and scenario pair, with the event count and elapsed seconds.
            /// </summary>
            public IEnumerable<ICashierScenarioEventCount> Count { get; set; }
        }
    }
}
