/*
 * Two serializable work-time reports. One counts, per department, the employees and those at work
 * for one region on one date. The other lists persons' passages through chosen readers over a
 * period. Each reads its data from the IWorkTimeStorage passed to the constructor, or, after
 * deserialization, from StreamingContext.Context, so that context must carry the storage. Generate
 * sends Xlsx to a direct OpenXmlCreator table writer and every other format through template
 * rendering and ReportExporter. User options are saved in GetObjectData, restored in the
 * serialization constructor and offered to the view through InitializeAdditionalViewData.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.RailWay.Code;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

#endregion

namespace DRAREREX.Reporting.Railway.Models.Reports
{
    /// <summary>
    /// Summary of department headcount versus employees at work for the selected region, rendered
    /// for the start date of the chosen period.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-11FF-4945-8859-075EA5BE0864")]
    class GeneralReport : BaseURVReport
    {
        /// <summary>
        /// Used as the metadata name, as the localization key for the menu title and file name,
        /// and, with '/' turned into '-', as the Xlsx sheet name.
        /// </summary>
        public const string REPORT_NAME = "Railway/GeneralReport";

        /// <summary>
        /// Must match the DropDownListView ViewDataKey on Region and the key added in
        /// InitializeAdditionalViewData, or the dropdown gets no items.
        /// </summary>
        private const string REGION_VIEWDATA_KEY = "Regions";
        /// <summary>
        /// Resource name resolved through LocalizationHelper.GetTemplateContent when rendering
        /// non-Xlsx formats.
        /// </summary>
        private const string TEMPLATE = @"Templates.general_report.rst";
        protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";

        /// <summary>
        /// Regions are loaded once per instance and reused for the dropdown and for resolving the
        /// region name in the template parameters.
        /// </summary>
        private IEnumerable<IRegion> _regions;

        private IWorkTimeStorage _storage;

        /// <summary>
        /// A new report defaults Region to the first region's Id, or null when storage returns no
        /// regions.
        /// </summary>
        public GeneralReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            sectionReport = PluginType.WorkTime;
            _regions = _storage.GetRegions();
            Region = _regions.Any() ? _regions.First().Id : null;
        }

        /// <summary>
        /// The cast requires the serializer's StreamingContext to carry an IWorkTimeStorage; any
        /// other object throws InvalidCastException, and null fails on the GetRegions call.
        /// </summary>
        protected GeneralReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
            _regions = _storage.GetRegions();
            // Keys come from ReflectionUtility.GetMemberName on both sides, so they stay in step
            // with GetObjectData as long as both use the same member expressions.
            Region = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Region), typeof(string));
            // A saved region missing from the database is kept as is and only logged, so later
            // data requests still use the stale Id.
            if (!_regions.Any(d => d.Id == Region))
                Log.Warn("The GeneralReport.Region={0} not found in DB.", Region);

            Compressed = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => Compressed), typeof(bool));
        }

        /// <summary>
        /// Base data is written first, then this report's own options under the same keys the
        /// serialization constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Region), Region);
            si.AddValue(ReflectionUtility.GetMemberName(() => Compressed), Compressed);
        }

        [DropDownListView(ViewDataKey = REGION_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("region_id", ResourceType = typeof(Resources))]
        public string Region { get; set; }

        [LocalizedDisplayName("compressed_report", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = "Compress", TemplateName = "Boolean")]
        public bool Compressed { get; set; }

        /// <summary>
        /// The SelectList uses Id as value and Name as text, with the current Region preselected.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(REGION_VIEWDATA_KEY, new SelectList(_regions, "Id", "Name", Region));
            data.Add("Compress", Compressed);
        }

        /// <summary>
        /// Only the period start is used: it becomes the single date for data, CurrentDate,
        /// StartDate and EndDate. Selected departments, an empty string and Compressed go to
        /// storage unchanged.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            var current = Period.GetFrom(generateDate);
            var data = _storage.GetGeneralReportData(Region, current, GetListSelectedDepartment(), @"", Compressed);

            var param = new Dictionary<string, object>()
                                 {
                                     { "MainData", data },
                                     { "VersionData", new { ProductVersion = GetProductVersion() } },
                                     {
                                         "Parameters", new TemplateParameters()
                                                           {
                                                               RegionName =
                                                                   _regions.Where(r => r.Id == Region).Select(
                                                                       r => r.Name).SingleOrDefault(),
                                                               CurrentDate = current,
                                                               StartDate = current,
                                                               EndDate = current,
                                                               MessageIfEmpty =
                                                               data.Tables[0].Rows.Count == 0
                                                                   ? SharpShooterMultiLanguage.
                                                                         GetInstance().GetString(
                                                                             "Shared", "NoData")
                                                                   : string.Empty,
                                                           }
                                         }
                                 };
            // The rendered result is returned from inside the using block, so the renderer is
            // disposed after the result is built.
            using (var renderer = new ReportDocumentRenderer())
            {
                var res = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), param);

                // The file name is set only when a localized menu title exists. For example
                // "General Report" is URL-encoded to "General+Report", then '+' becomes "%20",
                // giving "General%20Report"; the date is appended after '_', and spaces, '/' and
                // ':' in the combined text become '_'.
                string name = SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME);
                if (!string.IsNullOrWhiteSpace(name))
                {
                    name = HttpUtility.UrlEncode(name);
                    name = name.Replace("+", "%20");
                    res.Document.Name = String.Format("{0}_{1}", name, current).Replace(" ", "_").Replace("/", "_").Replace(":", "_");
                }
                return res;
            }
        }

        /// <summary>
        /// Flag set of the period choices this report allows; all of them resolve to a start date,
        /// which is all this report uses.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Day |
            DatePeriodType.SpecificDay |
            DatePeriodType.CurrentWeek|
            DatePeriodType.CurrentMonth |
            DatePeriodType.CurrentYear|
            DatePeriodType.LastDay;
        }

        /// <summary>
        /// Four widths, one per column written by generateReportXlsxTable.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int>() { 25, 15, 20, 20 };
        }

        /// <summary>
        /// Xlsx skips the template and writes a plain table; other formats are rendered and then
        /// exported by format name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var current = Period.GetFrom(generateDate);
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportSource = GetReportSource(generateDate);
                var reportExporter = new ReportExporter();
                reportExporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedDepartment(), Region, Compressed, current);
            }
        }

        /// <summary>
        /// Writes one header row, then one row per row of the "data" table: department text, total
        /// count, count at work and their ratio. The counts are unboxed with (int), so storage must
        /// return them as Int32 or an InvalidCastException is thrown.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, List<string> departmentsIds, string region, bool commpress, DateTime from)
        {
            var data = _storage.GetGeneralReportData(Region, from, departmentsIds, @"", commpress);

            using (var doc = new OpenXmlCreator(stream, REPORT_NAME.Replace('/', '-'), _getColumnWidth()))
            {
                doc.OpenRow();
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.departments_persons_id, 1, 1);
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.EmployeeCountInDepartment, 1, 1);
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.EmployeeCountAtWork, 1, 1);
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.EmployeeCountAtWorkPercent, 1, 1);
                doc.CloseRow();
                foreach (DataRow dataRow in data.Tables["data"].Rows)
                {
                    doc.OpenRow();
                    doc.AddCell(dataRow.ItemArray[0].ToString(), 2, 1);
                    doc.AddCell((int)dataRow.ItemArray[1], 2, 1);
                    doc.AddCell((int)dataRow.ItemArray[2], 2, 1);
                    // The ratio is formatted with "p": 15 at work of 20 gives 0.75, shown as a
                    // culture-formatted 75 percent. A zero total writes "-" instead of dividing.
                    doc.AddCell((int)dataRow.ItemArray[1] > 0 ? (((double)(int)dataRow.ItemArray[2]) / ((double)(int)dataRow.ItemArray[1])).ToString("p") : "-", 2, 1);
                    doc.CloseRow();
                }
            }
        }
    }

    /// <summary>
    /// Lists where the selected persons passed through the selected readers between the period
    /// bounds, with an optional enlarged layout.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "14BD2EA3-11FF-4376-B1B6-30F3C251C416")]
    class DirectionReport : BaseURVReport
    {
        public const string REPORT_NAME = "Railway/Directions";
        private const string READERS_VIEWDATA_KEY = "ReadersList";
        private const string TEMPLATE1 = "directions.rst";
        /// <summary>
        /// TEMPLATE2 is used when Enlarged is set, TEMPLATE1 otherwise.
        /// </summary>
        private const string TEMPLATE2 = "directions_enlarged.rst";
        private IWorkTimeStorage _storage;
        /// <summary>
        /// Reader nodes visible to the current operator, built by GetFillParameters in both
        /// constructors and used to build the selection tree.
        /// </summary>
        private IEnumerable<PointPassAndAccessLevels> _readers;

        public DirectionReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            GetFillParameters();
        }

        /// <summary>
        /// The reader tree is rebuilt for the current operator before the saved selection is
        /// restored, so saved ids are matched against the fresh tree.
        /// </summary>
        private DirectionReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
            GetFillParameters();
            Readers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Readers), typeof(IEnumerable<string>));
            Enlarged = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => Enlarged), typeof(bool));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Readers), Readers);
            si.AddValue(ReflectionUtility.GetMemberName(() => Enlarged), Enlarged);
        }

        [LocalizedDisplayName("enlarged_report", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = "EnlargedKey", TemplateName = "Boolean")]
        public bool Enlarged { get; set; }

        /// <summary>
        /// Selected ids have the form "ReaderType:ReaderId", as built in getAvailableReaders and
        /// getChildReaders.
        /// </summary>
        [LocalizedDisplayName("Readers_String", ResourceType = typeof(Resources))]
        [TreeView(READERS_VIEWDATA_KEY, IsRequired = true, HowReturnData = HowReturnDataEnum.OnlyId)]
        public IEnumerable<string> Readers { get; set; }

        /// <summary>
        /// A restricted operator sees only points whose PersonIdArray contains that operator's
        /// person Id. An operator who is null, logs in as "rs" or "anonymous", or has "*" in
        /// level_id sees every point.
        /// </summary>
        private void GetFillParameters()
        {
            if (PersonsAndDepartments.GetInstance().CurrentOperator != null && PersonsAndDepartments.GetInstance().CurrentOperator.Login != "rs" &&
                PersonsAndDepartments.GetInstance().CurrentOperator.Login != "anonymous" && !PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.level_id.Contains("*"))
                _readers = fillAvailableReaders(PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess.Where(q => q.PersonIdArray != null && q.PersonIdArray.Contains(PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.Id)));
            else
                _readers = fillAvailableReaders(PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess);
        }

        /// <summary>
        /// When ShowACRObjectsInAccessReports is off, keeps only nodes with an empty PointsArray
        /// and HasAccessEvent set; when it is on, the whole input is returned. An exception thrown
        /// inside the try is logged and an empty list returned.
        /// </summary>
        private IEnumerable<PointPassAndAccessLevels> fillAvailableReaders(IEnumerable<PointPassAndAccessLevels> tree)
        {
            try
            {
                var filteredObjects = tree.Where(i => !i.PointsArray.Any() && i.HasAccessEvent);
                var gcm = new GeneralConfigurationManager();

                if (gcm.ShowACRObjectsInAccessReports)
                    return tree;

                return filteredObjects;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DirectionReport fillAvailableReaders error!");
                return new List<PointPassAndAccessLevels>();
            }
        }

        /// <summary>
        /// Returns the given children, then their parents in the tree, then the grandparents, and
        /// so on, recursing until a level has no parents. Parent links must not form a cycle,
        /// because recursion stops only on an empty level.
        /// </summary>
        private List<PointPassAndAccessLevels> getReadersTreeWithParent(IEnumerable<PointPassAndAccessLevels> tree, IEnumerable<PointPassAndAccessLevels> children)
        {
            var toReturn = new List<PointPassAndAccessLevels>();
            toReturn.AddRange(children);
            var ss = tree.Where(p => children.Any(ch => ch.ParentId == p.ReaderId && ch.ParentType == p.ReaderType)).ToList();
            if (ss.Any())
            {
                toReturn.AddRange(getReadersTreeWithParent(tree, ss).ToList());
            }
            return (toReturn);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // The tree is built from _readers with the current Readers selection marked, so the
            // view shows saved choices.
            data.Add(READERS_VIEWDATA_KEY, getAvailableReaders());
            data.Add("EnlargedKey", Enlarged);
        }

        /// <summary>
        /// For every period type except UserDefinedPeriodWithTime both bounds are cut to midnight;
        /// the user-defined type keeps its times.
        /// </summary>
        private void setReportTemplateParameters(DateTime generateDate, out TemplateParameters parameters)
        {
            var current = Period.CurrentPeriodType != DatePeriodType.UserDefinedPeriodWithTime ? Period.GetFrom(generateDate).Date : Period.GetFrom(generateDate);
            var newTo = Period.CurrentPeriodType != DatePeriodType.UserDefinedPeriodWithTime ? Period.GetTo(generateDate).Date : Period.GetTo(generateDate);

            parameters = new TemplateParameters()
            {
                CurrentDate = current,
                StartDate = current,
                EndDate = newTo
            };
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Day |
                    DatePeriodType.CurrentWeek |
                    DatePeriodType.StartOfTwoWeeks |
                    DatePeriodType.CurrentMonth |
                    DatePeriodType.CurrentYear|
                    DatePeriodType.LastDay|
                    DatePeriodType.LastMonth|
                    DatePeriodType.LastWeek|
                    DatePeriodType.UserDefinedPeriodWithTime;
        }

        /// <summary>
        /// Builds the subtree under p from _readers by matching ParentId and ParentType. A leaf
        /// gets null rather than an empty list as its children.
        /// </summary>
        private IEnumerable<SelectTreeItem2> getChildReaders(PointPassAndAccessLevels p)
        {
            var toReturn = new List<SelectTreeItem2>();
            foreach (var a in _readers.Where(r => r.ParentId == p.ReaderId && r.ParentType == p.ReaderType))
            {
                toReturn.Add(new SelectTreeItem2()
                {
                    id = a.ReaderType + ":" + a.ReaderId,
                    text = a.ReaderName,
                    state = new Dictionary<string, bool>() { { "selected", Readers != null && Readers.Contains(a.ReaderType + ":" + a.ReaderId) } },
                    children = getChildReaders(a)
                });
            }
            if (toReturn.Any())
                return toReturn;
            return null;
        }

        /// <summary>
        /// Roots are nodes with no Parent text or whose parent is not in _readers. A node whose
        /// parent was filtered out for this operator is therefore shown as a root instead of being
        /// lost.
        /// </summary>
        public IEnumerable<SelectTreeItem2> getAvailableReaders()
        {
            var toReturn = new List<SelectTreeItem2>();
            var parentElements = _readers.Where(q => string.IsNullOrEmpty(q.Parent) || !_readers.Any(pr => pr.ReaderId == q.ParentId && pr.ReaderType == q.ParentType)).ToList();
            foreach (var p in parentElements)
            {
                var t = new SelectTreeItem2()
                {
                    id = p.ReaderType + ":" + p.ReaderId,
                    text = p.ReaderName,
                    state = new Dictionary<string, bool>() { { "selected", Readers != null && Readers.Contains(p.ReaderType + ":" + p.ReaderId) } },
                    children = getChildReaders(p)
                };
                toReturn.Add(t);
            }
            return toReturn;
        }

        /// <summary>
        /// Data covers the whole period from GetFrom to GetTo, while the template date parameters
        /// are all set to the start.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            var current = Period.GetFrom(generateDate);
            var newTo = Period.GetTo(generateDate);
            var data = _storage.GetWhereAreWalkingPersonReportData(GetListSelectedPersons(), Readers, current, newTo);
            var param = new Dictionary<string, object>()
                                 {
                                     { "MainData", data },
                                     { "VersionData", new { ProductVersion = GetProductVersion() } },
                                     {
                                         "Parameters", new TemplateParameters()
                                                           {
                                                               CurrentDate = current,
                                                               StartDate = current,
                                                               EndDate = current,
                                                               MessageIfEmpty =
                                                               data.Tables[0].Rows.Count == 0
                                                                   ? SharpShooterMultiLanguage.
                                                                         GetInstance().GetString(
                                                                             "Shared", "NoData")
                                                                   : string.Empty,
                                                           }
                                         }
                                 };
            string content = Enlarged
                                 ? LocalizationHelper.GetTemplateContent(TEMPLATE2)
                                 : LocalizationHelper.GetTemplateContent(TEMPLATE1);
            using (var renderer = new ReportDocumentRenderer())
            {
                var res = renderer.RenderDocument(content, param);

                string name = SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME);
                if (!string.IsNullOrWhiteSpace(name))
                {
                    name = HttpUtility.UrlEncode(name);
                    name = name.Replace("+", "%20");
                    res.Document.Name = String.Format("{0}_{1}", name, current).Replace(" ", "_").Replace("/", "_").Replace(":", "_");
                }
                return res;
            }
        }

        /// <summary>
        /// Seven widths fit the enlarged layout; the normal layout writes only four data columns.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int>() { 20, 25, 15, 15, 15, 15, 18 };
        }

        /// <summary>
        /// Xlsx calls Readers.ToList(), so Readers must be set before Generate; the view marks it
        /// required.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var current = Period.GetFrom(generateDate);
            var newTo = Period.GetTo(generateDate);
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportSource = GetReportSource(generateDate);
                var reportExporter = new ReportExporter();
                reportExporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedPersons(), Readers.ToList(), current, newTo);
            }
        }

        /// <summary>
        /// Writes a title row, a row with the date range, a header row and then one row per row of
        /// the "data" table. Header and data cells must use the same Enlarged check so the columns
        /// line up.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, List<string> personsIds, List<string> readers, DateTime from, DateTime to)
        {
            var data = _storage.GetWhereAreWalkingPersonReportData(personsIds, readers, from, to);

            using (var doc = new OpenXmlCreator(stream, REPORT_NAME.Replace('/', '-'), _getColumnWidth()))
            {
                doc.OpenRow();
                // The merge is registered before the title cell is added to the first row.
                doc.addMergeCellElement(1, 0, 6);
                doc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 1, 1);
                doc.CloseRow();
                doc.OpenRow();

                doc.AddHeaderCell("", 1, 1);
                // Both bounds are formatted with DateTimeFormat.Date, so any time of day in a
                // user-defined period is not shown here.
                doc.AddCell(String.Format(DRAREREX.Reporting.Railway.Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 0, 5);
                doc.CloseRow();

                doc.OpenRow();
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.department_id, 1, 1);
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.FullName, 1, 1);
                if (Enlarged)
                {
                    doc.AddHeaderCell("", 1, 1);
                    doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.Access_String, 1, 1);
                    doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.CardDate, 1, 1);
                }
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.PointOfPassage, 1, 1);
                doc.AddHeaderCell(DRAREREX.Reporting.Railway.Resources.Date, 1, 1);
                doc.CloseRow();
                foreach (DataRow dataRow in data.Tables["data"].Rows)
                {
                    doc.OpenRow();
                    // Column positions come from the storage result: 9 is the department and 1 the
                    // full name; in enlarged mode a blank cell, 5 and 4 fill the access and card
                    // date columns, then 6 and 7 give the point of passage and the date.
                    doc.AddCell(dataRow.ItemArray[9].ToString(), 2, 1);
                    doc.AddCell(dataRow.ItemArray[1].ToString(), 2, 1);
                    if (Enlarged)
                    {
                        doc.AddCell("", 2, 1);
                        doc.AddCell(dataRow.ItemArray[5].ToString(), 2, 1);
                        doc.AddCell(dataRow.ItemArray[4].ToString(), 2, 1);
                    }

                    doc.AddCell(dataRow.ItemArray[6].ToString(), 2, 1);
                    doc.AddCell(dataRow.ItemArray[7].ToString(), 2, 1);
                    doc.CloseRow();
                }
            }
        }
    }
}
