/*
 * Builds a traffic statistics report for one vehicle detector, a set of its lanes and a date
 * period. The three user parameters are filled from view data that InitializeAdditionalViewData
 * supplies, and they are saved and restored through the GetObjectData and
 * serialization-constructor pair. Generate sends PDF and CSV through an embedded template that
 * GetReportSource renders, and writes every other format as a spreadsheet in generateXLS. Both
 * paths read their rows from getReportData, which resolves Period against the generation date and
 * queries the shared TrafficStorage instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Dynamic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Reporting.AutoPlugin.Classes;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.Plugin.Code;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using InternalStatistic = DRAREREX.Intellect.Auto.Models.InternalStatisticDT;
namespace DRAREREX.Reporting.AutoPlugin.Models
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "0CFB4F0A-248A-489D-8969-9882F90173F4")]
    [AllowRole(Name = "AutoOperator")]
    public class TrafficStatsReportByGroup2 : ReportBase
    {

        /// <summary>
        /// Also used as the localization key for the spreadsheet title row in generateXLS.
        /// </summary>
        public const string REPORT_NAME = "Auto/TrafficStatsReportByGroup";

        private const string VEHICLEGROUP_VIEWDATA_KEY = "VehicleGroupTypes";
        private const string SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY = "SourceDescriptorPossibleValues";
        protected const string LINES_POSSIBLEVALUES_VIEWDATA_KEY = "LanesPossibleValues";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        /// <summary>
        /// Resource key relative to the assembly prefix that getTemplateContent prepends.
        /// </summary>
        private const string TEMPLATE_FILE_PATH = "Templates.TrafficStatsReport2.rst";

        /// <summary>
        /// Set from TrafficStorage.GetInstance() in both constructors, so every report instance
        /// queries the same storage object.
        /// </summary>
        private TrafficStorage _trafficDetectorDataSource;

        /// <summary>
        /// Holds a detector Id, matching the "Id" value field of the SelectList built from
        /// getSourceDescriptorValues.
        /// </summary>
        [DropDownListView(ViewDataKey = SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("Auto", "VehicleDetector")]
        public string SourceDescriptor { get; set; }

        /// <summary>
        /// Lane ids kept as strings; getReportData parses each to int before querying.
        /// </summary>
        [TreeView(LINES_POSSIBLEVALUES_VIEWDATA_KEY, DependOn = "SourceDescriptor")]
        [LocalizedDisplayName("Lanes")]
        public IEnumerable<string> Lanes { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        /// <summary>
        /// Detector list loaded once per instance and used to turn SourceDescriptor into a display
        /// name in both output paths.
        /// </summary>
        protected IEnumerable<TsModule> _sourceDescriptorsDictionary;
        /// <summary>
        /// All lanes of all detectors; getLanesValues filters them per detector.
        /// </summary>
        protected IEnumerable<Source> _lanesDictionary; 

        internal TrafficStatsReportByGroup2()
        {
            _trafficDetectorDataSource = TrafficStorage.GetInstance();
            _sourceDescriptorsDictionary = _trafficDetectorDataSource.GetTrafficDetectors(); 
            _lanesDictionary = _trafficDetectorDataSource.GetLanes();

            // Default selection is the current day until the user picks another period.
            Period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.CurrentDay };
        }

        /// <summary>
        /// Reads back the same three member names that GetObjectData writes, so the key strings on
        /// both sides stay in step. The detector and lane lists are not serialized; they are
        /// reloaded from storage here.
        /// </summary>
        protected TrafficStatsReportByGroup2(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            List<object> list = (List<object>)context.Context;
            _trafficDetectorDataSource = TrafficStorage.GetInstance();

            Lanes = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Lanes), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), typeof(DateTimePeriod));
            SourceDescriptor = (string)info.GetValue(ReflectionUtility.GetMemberName<string>(() => SourceDescriptor), typeof(string));

            _sourceDescriptorsDictionary = _trafficDetectorDataSource.GetTrafficDetectors();
            _lanesDictionary = _trafficDetectorDataSource.GetLanes();

        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Base state is written first so the base class keeps its own keys alongside the three
            // added below.
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Lanes), Lanes);
            si.AddValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName<string>(() => SourceDescriptor), SourceDescriptor);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // Passed as a function of the detector id rather than a fixed list, so the lane tree
            // can be rebuilt for whichever detector SourceDescriptor names.
            data.Add(LINES_POSSIBLEVALUES_VIEWDATA_KEY, new Func<string, IEnumerable<SelectTreeItem2>>(getLanesValues));
            // The current SourceDescriptor is passed as the selected value so the drop-down shows
            // the saved choice.
            data.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, new SelectList(getSourceDescriptorValues(), "Id", "Name", SourceDescriptor));

            // Each XOR flips the Next10Days and Next30Days bits of the AllDays mask, so any of
            // those bits set in AllDays ends up cleared.
            data.Add(
                AVAILABLEPERIODTYPES_VIEWDATA_KEY,
                        DatePeriodType.AllDays
                        ^ DatePeriodType.Next10Days
                        ^ DatePeriodType.Next30Days
                );
        }

        /// <summary>
        /// Lane labels are numbered by position within the chosen detector, starting at 1, with the
        /// prefix joined directly, e.g. the third lane reads prefix plus "3". A node is
        /// pre-selected only when the saved SourceDescriptor equals this detector and its id is in
        /// Lanes.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getLanesValues(string detector)
        {
            return _lanesDictionary.Where(q => q.DetectorId == detector).Select((s, i) => new SelectTreeItem2
            {
                text = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "LanePrefix") + (i + 1).ToString(), id = s.Id, state = new Dictionary<string, bool> { { "selected", Lanes != null && SourceDescriptor == detector && Lanes.Any(x => x.ToString() == s.Id) } }
            }).ToList<SelectTreeItem2>();
        }

        /// <summary>
        /// Resolves the period bounds against generateDate, so a relative period such as the
        /// current day gives different bounds on different days.
        /// </summary>
        protected List<InternalStatistic> getReportData(DateTime generateDate)
        {
            // Every selected lane id must parse as an int, or int.Parse throws FormatException.
            // No lane chosen (null) is an empty selection, which gives no rows.
            var data = _trafficDetectorDataSource.GetDetectorStaticticDT(Period.GetFrom(generateDate), Period.GetTo(generateDate), SourceDescriptor, (Lanes ?? Enumerable.Empty<string>()).Select(s => int.Parse(s)).ToArray());

            foreach (var item in data)
            {
                // This label uses the stored LaneId after a space, unlike the positional numbering
                // in getLanesValues.
                item.LaneName = string.Format("{0} {1}", Resources.LanePrefix, item.LaneId);
                item.GroupName = VehicleGroupType.GetDisplayName(item.GroupType);
                item.ClassName = VehicleType.GetDisplayName(item.Class);
            }

            // Sorting by class name also fixes the order in which generateXLS meets each lane,
            // since GroupBy keeps keys in order of first appearance.
            return data.OrderBy(o => o.ClassName).ToList();
        }

        public virtual IReportSource GetReportSource(DateTime generateDate)
        {
            // The descriptor's DisplayName supplies the report title in the template data.
            var reportDescriptor = new ReportDescriptor(GetType());

            var data = getReportData(generateDate);

            // The template reads these three keys, MainData, VersionData and Parameters. Data
            // inside MainData comes from a second getReportData call, while IsEmpty uses the first
            // call's result.
            IDictionary<string, object> templateData = new Dictionary<string, object>
                                                           {
                                                               {   "MainData", new 
                                                                   {
                                                                                DisplayName = reportDescriptor.DisplayName,
                                                                                ContainsDtCaptures = SourceDescriptor.Contains("DTS"),
                                                                                AreFloors = false,
                                                                                Data = getReportData(generateDate),
                                                                                DetectorName = _sourceDescriptorsDictionary.Where(s=>s.Id == SourceDescriptor).Select(s => s.Name).SingleOrDefault(),
                                                                                Images = new List<System.Web.UI.WebControls.Image>(),
                                                                                IsEmpty = data.Count == 0
                                                                   } },
                                                               {   "VersionData", new { Version = GetProductVersion() } },
                                                               {
                                                                   "Parameters", new TemplateParameters
                                                                                     {
                                                                                         StartDate = Period.GetFrom(generateDate),
                                                                                         EndDate = Period.GetTo(generateDate)
                                                                                     }
                                                               }
                                                           };

            // The renderer is disposed when the block exits, after the result has been produced
            // and returned.
            using (var documentRenderer = new ReportDocumentRenderer())
            {
                var templateContent = getTemplateContent(TEMPLATE_FILE_PATH);

                var result = documentRenderer.RenderDocument(templateContent, templateData);

                // Slashes become dashes in the document name, so a name like "A/B" becomes "A-B".
                result.Document.Name = DisplayName.Replace('/', '-');

                return result;
            }
        }

        /// <summary>
        /// Returns the whole template text as a string.
        /// </summary>
        public static string getTemplateContent(string templateKey)
        {
            //As template is an embedded resource
            var resourceName = "DRAREREX.Reporting.AutoPlugin." + templateKey;
            // For TEMPLATE_FILE_PATH this looks up
            // "DRAREREX.Reporting.AutoPlugin.Templates.TrafficStatsReport2.rst" among the manifest
            // resources of the assembly holding this class.
            Assembly assembly = Assembly.GetExecutingAssembly();
            var templateStream = assembly.GetManifestResourceStream(resourceName);
            var templateReader = new StreamReader(templateStream).ReadToEnd();

            return templateReader;
        }

        /// <summary>
        /// The same three formats are checked in Generate: PDF and CSV by extension, and anything
        /// else falls through to the spreadsheet writer.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[]
                       {
                           ReportFormat.Xlsx,
                           ReportFormat.Pdf,
                           ReportFormat.Csv
                       };
        }

        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Only the extensions "pdf" and "csv" take the rendered-template path; every other
            // format, XLSX included, goes to generateXLS.
            if (reportFormat.Extension == "pdf" || reportFormat.Extension == "csv")
            {
                var reportExporter = new ReportExporter();
                reportExporter.Export(GetReportSource(generateDate).Document,
                                      stream,
                                      reportFormat.Name);
                return;
            }

            generateXLS(stream, generateDate);
        }

        /// <summary>
        /// Nine widths, one for each of the nine header cells written in generateXLS.
        /// </summary>
        protected List<int> getColumnWidth()
        {
            return new List<int> { 30, 40, 30/*sampled speed*/, 30/*violations*/, 30/*overspeed violations*/, 30/*wrong way detection */, 30/*stopped count*/, 30/*occupancy */, 30/*traffic jam*/ };
        }

        /// <summary>
        /// Writes a title block, a column header row, then for each lane a summary row followed by
        /// one row per vehicle group type on that lane.
        /// </summary>
        protected void generateXLS(System.IO.Stream stream, DateTime generateDate)
        {
            var dateFrom = Period.GetFrom(generateDate);
            var dateTo = Period.GetTo(generateDate);

            var reportDescriptor = new ReportDescriptor(GetType());

            var data = getReportData(generateDate);

            using (var openXmlCreator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {
                openXmlCreator.OpenRow();
                openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 9, 12);
                openXmlCreator.CloseRow();
                openXmlCreator.OpenRow();
                openXmlCreator.AddCell(string.Format(Resources.DateIntervalFromTo, dateFrom.ToString(DateTimeFormat.DateAndTime), dateTo.ToString(DateTimeFormat.DateAndTime)), 9, 13);
                openXmlCreator.CloseRow();
                openXmlCreator.OpenRow();
                openXmlCreator.AddCell(string.Format("{0}: {1}", Resources.Source, _sourceDescriptorsDictionary.Where(s => s.Id == SourceDescriptor).Select(s => s.Name).SingleOrDefault()), 9, 13);
                openXmlCreator.CloseRow();
                // An empty row separates the title block from the table header.
                openXmlCreator.OpenRow();
                openXmlCreator.CloseRow();

                openXmlCreator.OpenRow();
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_Name, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_Count, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_AverageSpeed, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_ViolationCount, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_OverspeedViolationCount, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_WrongSideViolationCount, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_StoppedCount, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_AverageOccupancy, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.TrafficStatsVisibleData_TrafficJam, 1, 1);
                openXmlCreator.CloseRow();

                // Each group holds every statistics row of one lane across all vehicle classes and
                // group types.
                var grouped = data.GroupBy(g => g.LaneId).ToList();

                foreach (var item in grouped)
                {
                    openXmlCreator.OpenRow();
                    // All rows in the group share a LaneId and so the same LaneName; the first one
                    // supplies it.
                    openXmlCreator.AddCell(item.First().LaneName, 10, 1);
                    openXmlCreator.AddCell(item.Sum(c => c.Count), 10, 1);
                    // Zero speeds are left out of the mean, and zero is written when no speed is
                    // positive. Example: speeds 0, 40 and 60 give (40 + 60) / 2 = 50, not 33.3.
                    openXmlCreator.AddCell(item.Any(v => v.AverageSpeed > 0) ? item.Where(c => c.AverageSpeed != 0).Average(s => s.AverageSpeed) : 0, 10, 1);
                    // The violations column is the sum of the two kinds that follow it: e.g. 3
                    // overspeed plus 2 opposite-direction gives 5.
                    openXmlCreator.AddCell(item.Sum(c => c.OverspeedCount) + item.Sum(c => c.OppositeTrafficCount), 10, 1);
                    openXmlCreator.AddCell(item.Sum(c => c.OverspeedCount), 10, 1);
                    openXmlCreator.AddCell(item.Sum(c => c.OppositeTrafficCount), 10, 1);
                    openXmlCreator.AddCell(item.Sum(c => c.StopsCount), 10, 1);
                    // Occupancy is averaged the same way as speed, skipping zero entries.
                    openXmlCreator.AddCell(item.Any(v => v.AverageOccupancy > 0) ? item.Where(c => c.AverageOccupancy != 0).Average(s => s.AverageOccupancy) : 0, 10, 1);
                    openXmlCreator.AddCell(item.Sum(c => c.JamCount), 10, 1);
                    openXmlCreator.CloseRow();

                    // Splits the lane's rows by group type for the indented detail rows below the
                    // lane summary.
                    var byGroupType = item.GroupBy(g => g.GroupType).ToList();

                    foreach (var groupEntries in byGroupType)
                    {
                        openXmlCreator.OpenRow();
                        // GroupName was filled in getReportData from GroupType, so every row of
                        // this group carries the same name.
                        openXmlCreator.AddCell(groupEntries.First().GroupName, 11, 1);
                        openXmlCreator.AddCell(groupEntries.Sum(s => s.Count), 11, 1);
                        // Same zero-skipping mean as the lane row, applied to just this group
                        // type.
                        openXmlCreator.AddCell(groupEntries.Any(v => v.AverageSpeed > 0) ? groupEntries.Where(c => c.AverageSpeed != 0).Average(s => s.AverageSpeed) : 0, 11, 1);
                        openXmlCreator.AddCell(groupEntries.Sum(c => c.OverspeedCount) + groupEntries.Sum(c => c.OppositeTrafficCount), 11, 1);
                        openXmlCreator.AddCell(groupEntries.Sum(s => s.OverspeedCount), 11, 1);
                        openXmlCreator.AddCell(groupEntries.Sum(s => s.OppositeTrafficCount), 11, 1);
                        openXmlCreator.AddCell(groupEntries.Sum(s => s.StopsCount), 11, 1);
                        openXmlCreator.AddCell(groupEntries.Any(v => v.AverageOccupancy > 0) ? groupEntries.Where(c => c.AverageOccupancy != 0).Average(s => s.AverageOccupancy) : 0, 11, 1);
                        openXmlCreator.AddCell(groupEntries.Sum(s => s.JamCount), 11, 1);
                        openXmlCreator.CloseRow();
                    }
                }
            }
        }

        /// <summary>
        /// Feeds the detector drop-down; queries storage again instead of reusing
        /// _sourceDescriptorsDictionary.
        /// </summary>
        System.Collections.IEnumerable getSourceDescriptorValues()
        {
            List<TsModule> source = this._trafficDetectorDataSource.GetTrafficDetectors();
            // Detectors with an empty or blank name are dropped and the rest are sorted by name;
            // the Id and Name members match the field names given to the SelectList.
            var result = from d in source.OrderBy(d => d.Name) where !string.IsNullOrWhiteSpace(d.Name) select new { Id = d.Id, Name = d.Name };
            return result.ToList();
        }
    }
}
