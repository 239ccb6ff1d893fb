/*
 * Builds a paged report of pass events at selected readers for selected persons over a period, for
 * an interactive grid and for exported files. Construction or deserialization works out which
 * readers the current operator may see into _readers, and the reader tree, column picker and
 * reader filter are all derived from that set together with the saved Readers and Columns.
 * getReportData fetches rows from AccessManagerStorage, optionally narrows them to first or last
 * passes per person-day, applies person details and names the passage point. GetCasheData serves
 * the grid from MemoryCache in chunks of CHUNK_SIZE pages and prefetches a neighbouring chunk in
 * the background. Exports go through a rendered template, a CSV writer or an OpenXML writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.AccessManager.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using System.Diagnostics;
using DRAREREX.Utility;
using DRAREREX.Reporting.SharedFunctionality;
using MoreLinq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.Plugin.Helpers;
using System.Web.Mvc;
using DRAREREX.Localization;
using DRAREREX.Reporting.AccessManager.ViewModels;
using DRAREREX.Logging;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    /// <summary>
    /// Serializable report whose settings travel through the custom constructor and the
    /// GetObjectData pair below; the two must list the same members under the same names.
    /// </summary>
    [ReportMetadata(Name = "AccessManager/WhereAreWalkingPerson", Guid = "14BD2EA3-3B49-4376-B1B6-30F3C251C416")]
    [Serializable]
    internal class WhereAreWalkingPerson : BaseURVReport
    {
        /// <summary>
        /// The numeric values are sent to storage as the sort argument and used as drop-down item
        /// values, so renumbering changes what stored and submitted values mean.
        /// </summary>
        public enum SortsE
        {
            Alphabetically = 1,
            ByDepartment = 2
        }

        /// <summary>
        /// Used as the report's localization key and as the prefix of every cache key, which
        /// ClearCahse relies on to find this report's entries.
        /// </summary>
        public const string REPORT_NAME = "AccessManager/WhereAreWalkingPerson";
        /// <summary>
        /// These keys link the view attributes on the properties to the entries added in
        /// InitializeAdditionalViewData; each pair must use the same string.
        /// </summary>
        protected const string READERS_VIEWDATA_KEY = "ReadersList";
        protected const string COLUMNS_VIEWDATA_KEY = "ColumnsList";
        protected const string ORIENTATION_VIEWDATA_KEY = "Orientation";
        protected const string SORT_KEY = "Sort";

        /// <summary>
        /// GetReportSource selects TEMPLATE for Portrait orientation and TEMPLATE_LANDSCAPE for any
        /// other value.
        /// </summary>
        private const string TEMPLATE = "Templates.multiReport.rst";
        private const string TEMPLATE_LANDSCAPE = "Templates.multiReport_landscape.rst";
        private const string TEMPLATE_ONLY_TABLE = "Templates.multiReport_only_table.rst";
        private const string TEMPLATE_LANDSCAPE_ONLY_TABLE = "Templates.multiReport_landscape_only_table.rst";


        /// <summary>
        /// Number of grid pages fetched and cached together as one chunk; for example page index 45
        /// falls in chunk 2, which covers page indexes 40 to 59.
        /// </summary>
        private const int CHUNK_SIZE = 20;

        /// <summary>
        /// Read from application settings by the public constructor and reset to empty by the
        /// deserialization constructor.
        /// </summary>
        private string _host = "";
        private IWorkTimeStorage _storage;

        /// <summary>
        /// Readers the current operator may see, set by GetFillParameters; it feeds the selection
        /// tree, getReadersFilter and the reader-name lookup in getReportData.
        /// </summary>
        protected IEnumerable<PointPassAndAccessLevels> _readers;
        /// <summary>
        /// True when GetFillParameters took the unrestricted branch; getReadersFilter uses it to
        /// decide whether an empty or full selection can be sent as null.
        /// </summary>
        private bool _operatorHasAccessToAllReaders;
        /// <summary>
        /// Set by GetCasheData before loadCasheData runs, and read by loadCasheData to build its
        /// keys, including from the background prefetch task, so it is state shared across threads.
        /// </summary>
        private string _casheKey;

        /// <summary>
        /// GetFillParameters runs before Readers is defaulted, and reader access is resolved for
        /// whichever operator is current when the object is built.
        /// </summary>
        public WhereAreWalkingPerson(IWorkTimeStorage storage, string browser = "IE")
            : base(PluginType.AccessManager, browser)
        {
            IsMultiFilesReport = true;
            _storage = storage;
            GetFillParameters();
            Columns = new List<string>();
            _host = System.Configuration.ConfigurationManager.AppSettings["ReportSystemHost"];
            Sorts = SortsE.Alphabetically;
            // On a new object the auto-property is still null here, so this yields an empty list;
            // getReadersFilter and getReportData call Count and build a HashSet from Readers and
            // need it non-null.
            Readers = Readers == null ? new List<string>() : Readers;
        }


        /// <summary>
        /// The storage comes from StreamingContext.Context, so the serializer must be given a
        /// context holding an IWorkTimeStorage; reader access is recomputed for the operator
        /// current at deserialization rather than restored.
        /// </summary>
        protected WhereAreWalkingPerson(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _host = "";
            IsMultiFilesReport = true;
            _storage = (IWorkTimeStorage)context.Context;
            GetFillParameters();
            // Keys are produced by ReflectionUtility.GetMemberName, matching the names written in
            // GetObjectData.
            Readers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Readers), typeof(IEnumerable<string>));
            Columns = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Columns), typeof(IEnumerable<string>));
            ShowLastPass = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ShowLastPass), typeof(bool));
            ShowFirstPass = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ShowFirstPass), typeof(bool));
            Orientations = (Orientation)info.GetValue(ReflectionUtility.GetMemberName(() => Orientations), typeof(Orientation));
            Sorts = (SortsE)info.GetValue(ReflectionUtility.GetMemberName(() => Sorts), typeof(SortsE));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Readers), Readers);
            si.AddValue(ReflectionUtility.GetMemberName(() => Columns), Columns);
            si.AddValue(ReflectionUtility.GetMemberName(() => ShowLastPass), ShowLastPass);
            si.AddValue(ReflectionUtility.GetMemberName(() => ShowFirstPass), ShowFirstPass);
            si.AddValue(ReflectionUtility.GetMemberName(() => Orientations), Orientations);
            si.AddValue(ReflectionUtility.GetMemberName(() => Sorts), Sorts);
        }

        /// <summary>
        /// Holds selected ids in "ReaderType:ReaderId" form, the same form used for tree item ids
        /// and in getReadersFilter.
        /// </summary>
        [LocalizedDisplayName("Readers_String", ResourceType = typeof(Resources))]
        [TreeView(READERS_VIEWDATA_KEY, IsRequired = true, HowReturnData = HowReturnDataEnum.OnlyId, StaticSearch = true, MethodGetDataForSheduler = "getAvailableReaders")]
        public IEnumerable<string> Readers
        {
            get;
            set;
        }

        /// <summary>
        /// Up to seven columns may be chosen and reordered, but output order comes from
        /// getColumnsWithOrder, with LineNumber placed first when selected.
        /// </summary>
        [TreeView(COLUMNS_VIEWDATA_KEY, IsRequired = true, MethodGetDataForSheduler = "getColumns", MaxCountSelectItem = 7, EnableDragAndDrop = true)]
        [LocalizedDisplayName("SelectColumns")]
        public IEnumerable<string> Columns
        {
            get;
            set;
        }

        [LocalizedDisplayName("Orientation")]
        [DropDownListView(ViewDataKey = ORIENTATION_VIEWDATA_KEY, MethodGetDataForSheduler = "GetOrientationValue")]
        public Orientation Orientations
        {
            get;
            set;
        }

        [DropDownListView(ViewDataKey = SORT_KEY, MethodGetDataForSheduler = "GetSortsValue")]
        [LocalizedDisplayName(REPORT_NAME, "Sorts")]
        public SortsE Sorts
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to storage and used in getReportData to keep only the latest pass per person and
        /// day.
        /// </summary>
        [LocalizedDisplayName(REPORT_NAME, "ShowLastPass")]
        [PropertyEditor(ViewDataKey = "ShowLast", TemplateName = "Boolean")]
        public bool ShowLastPass
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to storage and used in getReportData to keep only the earliest pass per person
        /// and day.
        /// </summary>
        [PropertyEditor(ViewDataKey = "ShowFirst", TemplateName = "Boolean")]
        [LocalizedDisplayName(REPORT_NAME, "ShowFirstPass")]
        public bool ShowFirstPass
        {
            get;
            set;
        }

        /// <summary>
        /// Adds the data each editor needs under the keys named in the property attributes; the
        /// orientation list built inline matches GetOrientationValue.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(READERS_VIEWDATA_KEY, getAvailableReaders());
            data.Add(COLUMNS_VIEWDATA_KEY, getColumns());
            data.Add(ORIENTATION_VIEWDATA_KEY, ((Orientation[])Enum.GetValues(typeof(Orientation))).Cast<Orientation>().Select
                (v => new SelectListItem { Text = SharpShooterMultiLanguage.GetInstance().GetString("Shared", v.ToString()), Value = ((int)v).ToString(), Selected = Orientations == v }).ToList());
            data.Add("ShowLast", ShowLastPass);
            data.Add("ShowFirst", ShowFirstPass);
            data.Add(SORT_KEY, GetSortsValue());
        }

        /// <summary>
        /// One item per SortsE member, with text localized under REPORT_NAME, value as the enum's
        /// integer, and the current Sorts marked selected.
        /// </summary>
        public List<SelectListItem> GetSortsValue()
        {
            return ((SortsE[])Enum.GetValues(typeof(SortsE))).Cast<SortsE>().Select
                (v => new SelectListItem { Text = SharpShooterMultiLanguage.GetInstance().GetString(REPORT_NAME, v.ToString()), Value = ((int)v).ToString(), Selected = Sorts == v }).ToList();
        }

        /// <summary>
        /// Same pattern as GetSortsValue but localized under "Shared"; named in the Orientations
        /// attribute for scheduler use.
        /// </summary>
        public List<SelectListItem> GetOrientationValue()
        {
            return
            ((Orientation[])Enum.GetValues(typeof(Orientation))).Cast<Orientation>().Select
                (v => new SelectListItem { Text = SharpShooterMultiLanguage.GetInstance().GetString("Shared", v.ToString()), Value = ((int)v).ToString(), Selected = Orientations == v }).ToList();

        }

        /// <summary>
        /// Flag combination of the period types the report accepts.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Day | DatePeriodType.SpecificWeek | DatePeriodType.Month | DatePeriodType.SpecificYear | DatePeriodType.UserDefinedPeriod;
        }

        /// <summary>
        /// The restricted branch needs a current operator whose login is neither of the two listed
        /// and whose level_id has no "*"; it keeps only points whose PersonIdArray holds the
        /// operator's person id. With no current operator the unrestricted branch runs.
        /// </summary>
        private void GetFillParameters()
        {
            if (PersonsAndDepartments.GetInstance().CurrentOperator != null &&
                PersonsAndDepartments.GetInstance().CurrentOperator.Login != "rs" &&
                PersonsAndDepartments.GetInstance().CurrentOperator.Login != "anonymous" &&
                !PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.level_id.Contains("*"))
            {
                _operatorHasAccessToAllReaders = false;
                _readers = fillAvailableReaders(PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess.Where
                    (q => q.PersonIdArray != null && q.PersonIdArray.Contains(PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.Id)));
            }
            else
            {
                _operatorHasAccessToAllReaders = true;
                _readers = fillAvailableReaders(PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess);
            }
        }

        /// <summary>
        /// Returns the whole tree when ShowACRObjectsInAccessReports is set, otherwise only entries
        /// with an empty PointsArray and HasAccessEvent; an exception inside the try yields an
        /// empty list, leaving no readers to choose.
        /// </summary>
        private IEnumerable<PointPassAndAccessLevels> fillAvailableReaders(IEnumerable<PointPassAndAccessLevels> tree)
        {
            try
            {
               
                // Where is deferred, so this filter is applied each time the returned sequence is
                // enumerated.
                var treeWithoutEvents = tree.Where(i => !i.PointsArray.Any() && i.HasAccessEvent);
                
                GeneralConfigurationManager cm = new GeneralConfigurationManager();
                if (cm.ShowACRObjectsInAccessReports)
                {
                    return tree;
                }

                return treeWithoutEvents;
            }
            catch (System.Exception)
            {
                return new List<PointPassAndAccessLevels>();
            }
        }

        /// <summary>
        /// Walks upward from the given children: it finds tree entries whose ReaderId and
        /// ReaderType match a child's ParentId and ParentType, appends them, and recurses on them.
        /// Example: C with parent B and B with parent A gives [C, B, A]. Parent links must not form
        /// a cycle or the recursion does not end.
        /// </summary>
        private List<PointPassAndAccessLevels> getReadersTreeWithParent(IEnumerable<PointPassAndAccessLevels> tree, IEnumerable<PointPassAndAccessLevels> children)
        {
            List<PointPassAndAccessLevels> result = new List<PointPassAndAccessLevels>();
            result.AddRange(children);
            List<PointPassAndAccessLevels> parentChildren = tree.Where(p => children.Any(ch => ch.ParentId == p.ReaderId && ch.ParentType == p.ReaderType)).ToList();

            if (parentChildren.Any())
            {
                result.AddRange(getReadersTreeWithParent(tree, parentChildren).ToList());
            }

            return result;
        }

        /// <summary>
        /// Builds the subtree under p from _readers by matching ParentId and ParentType, recursing
        /// for each child; it returns null rather than an empty list when p has no children, so
        /// leaf items carry null children.
        /// </summary>
        private IEnumerable<SelectTreeItem2> getChildReaders(PointPassAndAccessLevels p)
        {
            var items = new List<SelectTreeItem2>();

            foreach (var c in _readers.Where(r => r.ParentId == p.ReaderId && r.ParentType == p.ReaderType))
            {
                items.Add(new SelectTreeItem2
                {
                    id = c.ReaderType + ":" + c.ReaderId,
                    text = c.ReaderName,
                    state = new Dictionary<string, bool> { { "selected", Readers != null && Readers.Contains(c.ReaderType + ":" + c.ReaderId) } },
                    children = getChildReaders(c)
                });
            }

            if (items.Any())
            {
                return items;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Roots are readers with an empty Parent, or whose parent is not in _readers; for a
        /// restricted operator a reader whose parent is hidden therefore becomes a root instead of
        /// disappearing.
        /// </summary>
        public IEnumerable<SelectTreeItem2> getAvailableReaders()
        {
            var items = new List<SelectTreeItem2>();

            var parents = _readers.Where(q => string.IsNullOrEmpty(q.Parent) || !_readers.Any(pr => pr.ReaderId == q.ParentId && pr.ReaderType == q.ParentType)).ToList();
            foreach (var p in parents)
            {
                var item = new SelectTreeItem2
                {
                    id = p.ReaderType + ":" + p.ReaderId,
                    text = p.ReaderName,
                    state = new Dictionary<string, bool> { { "selected", Readers != null && Readers.Contains(p.ReaderType + ":" + p.ReaderId) } },
                    children = getChildReaders(p)
                };
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Canonical column order: it frames the column picker and fixes the order of output
        /// columns in the rendered, CSV and XLSX outputs.
        /// </summary>
        private List<string> getColumnsWithOrder()
        {
            return new List<string>() { "LineNumber", "FullName", "Name", "Surname", "Patronymic", "Post", "RootDepartmentNameAndDepartment", "DepartmentName", "EvasionDisplayName",
                "Temperature", "LevelAccess", "AutoNumber", "Auto", "CardNumber", "CardCode", "CardCreatedDate", "PassagePoint", "Date", "DateAndTime", "Time", "Phone",
                "CommentOfCard", "CardBeginDate", "CardExpiryDate", "PinCode", "ExternalId", "TabNum", "EnterExit" };
        }

        /// <summary>
        /// Union keeps the saved Columns first in their saved order, then appends frame columns not
        /// yet present, without duplicates. Example: Columns ["Time", "FullName"] gives Time,
        /// FullName, LineNumber, Name and so on; only the saved ones are marked selected.
        /// </summary>
        public List<SelectTreeItem2> getColumns()
        {
            List<string> frame = getColumnsWithOrder();
            List<string> resultColumn = Columns != null ? Columns.Union(frame).ToList() : frame;

            return resultColumn.Select(d =>
                new SelectTreeItem2
                {
                    id = d,
                    text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", d),
                    children = null,
                    state = new Dictionary<string, bool> { { "selected", Columns != null && Columns.Contains(d) } }
                }).ToList();
        }


        /// <summary>
        /// Counts rows with the same period, reader filter, persons and pass flags as
        /// getReportData, but without paging or sort.
        /// </summary>
        public int GetTotalRowsCount(DateTime generateDate)
        {
            var persons = GetListSelectedPersons();
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            int count = AccessManagerStorage.GetInstance().GetWhereAreWalkingPersonReportDataCount(start, end, getReadersFilter(),
                persons.ToArray(), ShowLastPass, ShowFirstPass);

            return count;
        }

        /// <summary>
        /// For an unrestricted operator it returns null instead of a list when nothing or every
        /// visible reader is selected, else the selection. For a restricted operator it intersects
        /// the selection with the allowed ids and falls back to all allowed ids when the
        /// intersection is empty. Example: allowed {A, B}, selected {B, X} gives [B]; selected {X}
        /// gives [A, B].
        /// </summary>
        private string[] getReadersFilter()
        {
            if (_operatorHasAccessToAllReaders)
            {
                return _readers.Count() == Readers.Count() || Readers.Count() == 0 ? null : Readers.ToArray();
            }

            var allowed = new HashSet<string>(_readers.Select(q => q.ReaderType + ":" + q.ReaderId));
            var selected = Readers.Where(r => allowed.Contains(r)).ToArray();
            return selected.Length > 0 ? selected : allowed.ToArray();
        }

        /// <summary>
        /// The key covers everything that changes the rows: operator login, period bounds in ticks,
        /// reader filter ("*" for null), persons, pass flags and sort. Columns and orientation are
        /// left out since they do not change the data; callers append the page and size.
        /// </summary>
        private string getCasheKey(DateTime generateDate)
        {
            var op = PersonsAndDepartments.GetInstance().CurrentOperator;
            var filter = getReadersFilter();
            return REPORT_NAME + "." + (op != null ? op.Login : string.Empty) + "." + Period.GetFrom(generateDate).Ticks + "." + Period.GetTo(generateDate).Ticks + "." +
                (filter == null ? "*" : string.Join(",", filter)) + "." + string.Join(",", GetListSelectedPersons()) + "." + ShowLastPass + "." + ShowFirstPass + "." + (int)Sorts;
        }

        /// <summary>
        /// page arrives 1-based and is turned 0-based. A cached total of 0 counts as missing,
        /// because getCashe returns 0 for an absent key, so an empty result is recounted on each
        /// call. The requested page is read from cache or loaded with its whole chunk.
        /// </summary>
        public List<WhereAreWalkingPersonReportData> GetCasheData(DateTime generateDate, int page, int rows, out int total)
        {
            page--;
            _casheKey = getCasheKey(generateDate);
            total = this.getCashe<int>(_casheKey + ".TotalRows");

            if (total == 0)
            {
                var cnt = GetTotalRowsCount(generateDate);

                addCashe(_casheKey + ".TotalRows", cnt);
                total = cnt;
            }

            var items = this.getCashe<List<WhereAreWalkingPersonReportData>>(_casheKey + "." + page + "_" + rows);
            if (items == null)
            {
                items = loadCasheData(generateDate, page, rows);
            }

            // True when moving 10 pages forward or back crosses a chunk boundary; C# integer
            // division truncates toward zero. Example: page 15 gives 25/20 = 1 > 0, so page 25
            // (chunk 1) is prefetched; page 25 gives 15/20 = 0 < 1, so page 15 is prefetched.
            bool needLoad = ((((page + 10) / CHUNK_SIZE > (page / CHUNK_SIZE)) || (((page - 10) / CHUNK_SIZE) < (page / CHUNK_SIZE))));
            // Prefetch runs only when page is above 10 and below total minus 10, where total is
            // the row count from above.
            if (needLoad && page > 10 && page < total - 10)
            {
                int nextPage = (page + 10) / CHUNK_SIZE > (page / CHUNK_SIZE) ? page + 10 : page - 10;
                // The background task reads _casheKey and the report settings from this instance,
                // and failures are logged instead of thrown.
                System.Threading.Tasks.Task.Factory.StartNew(() => 
                {
                    try
                    {
                        loadCasheData(generateDate, nextPage, rows);
                    }
                    catch(Exception ex)
                    {
                        Log.Error(ex, "Error while loading where are walking cache!");
                    }
                });
            }

            return items;
        }

        /// <summary>
        /// Fetches the whole chunk in one storage call, using the chunk index as the page and
        /// pageSize times CHUNK_SIZE as the size, then caches it as per-page slices. Example: page
        /// 45, pageSize 50 asks for chunk 2 with 1000 rows and caches pages 40 to 59. It returns
        /// the requested slice from cache, or null if that slice held no rows.
        /// </summary>
        private List<WhereAreWalkingPersonReportData> loadCasheData(DateTime generateDate, int page, int pageSize)
        {
            var items = getReportData(generateDate, page / CHUNK_SIZE, pageSize * CHUNK_SIZE);

            // The loop stops at the first empty slice, so pages past the end of the data are not
            // cached.
            for (int i = (page / CHUNK_SIZE) * CHUNK_SIZE; i < (page / CHUNK_SIZE) * CHUNK_SIZE + CHUNK_SIZE; i++)
            {
                // i % CHUNK_SIZE is the page's offset inside the chunk; for i = 43 and pageSize 50
                // it skips 3 × 50 = 150 rows.
                var data = items.Skip((i % CHUNK_SIZE) * pageSize).Take(pageSize).ToList();
                if (data.Count == 0)
                    break;
                addCashe(_casheKey + "." + i + "_" + pageSize, data);

            }
            return this.getCashe<List<WhereAreWalkingPersonReportData>>(_casheKey + "." + page + "_" + pageSize);
        }

        /// <summary>
        /// Loads one page of rows from storage, optionally narrows them to first or last passes,
        /// then applies person details and reader names. Postprocessing time is logged.
        /// </summary>
        protected List<WhereAreWalkingPersonReportData> getReportData(DateTime generateDate, int page = 0, int pageSize = 1000)
        {
            var persons = GetListSelectedPersons();
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            var data = AccessManagerStorage.GetInstance().GetWhereAreWalkingPersonReportData(start, end, getReadersFilter(),
                persons.ToArray(), ShowLastPass, ShowFirstPass, page, pageSize, (int)Sorts).ToList();

            Stopwatch timer = Stopwatch.StartNew();

          

            List<WhereAreWalkingPersonReportData> filterData = new List<WhereAreWalkingPersonReportData>();
            if (ShowFirstPass)
            {
                // Groups by person id and calendar day and keeps the earliest timestamp of each
                // group as an (Id, DateAndTime) pair; grouping sees only the rows of this fetched
                // page.
                filterData = data.GroupBy(n => new { n.Id, Date = n.DateAndTime.Date }).Select(g => new WhereAreWalkingPersonReportData { Id = g.Key.Id, DateAndTime = g.Min(t => t.DateAndTime) }).ToList();
            }

            if (ShowLastPass)
            {
                // Adds the latest timestamp per person-day; with both flags set, both ends are
                // kept, and a single pass that day yields the same pair twice but its row is kept
                // once.
                filterData.AddRange(data.GroupBy(n => new { n.Id, Date = n.DateAndTime.Date }).Select(g => new WhereAreWalkingPersonReportData { Id = g.Key.Id, DateAndTime = g.Max(t => t.DateAndTime) }).ToList());
            }

            // With neither flag set filterData stays empty, so rows keep storage order; otherwise
            // the matching rows are reordered by DateAndTime.
            if (filterData.Count > 0)
            {
                data = data.Where(q => filterData.Any(f => f.Id == q.Id && f.DateAndTime == q.DateAndTime)).OrderBy(o => o.DateAndTime).ToList();
            }

            // ToDictionary throws if two persons share an Id. For rows whose Id matches a person,
            // that person's CopyAll is called with the row; other rows are left as storage
            // returned them.
            var persDict = ReportBase.PD.GetPersons(PluginType.AccessManager).ToDictionary(s => s.Id, s => s);
            var readersSet = new HashSet<string>(Readers);
            // Only selected readers visible to the operator are named here; with an empty Readers
            // selection the dictionary is empty and every row's PassagePoint becomes "-".
            // ToDictionary throws on a duplicate "Type:Id".
            var readersDict = _readers.Where(q => readersSet.Contains(q.ReaderType + ":" + q.ReaderId)).ToDictionary(s => s.ReaderType + ':' + s.ReaderId, s => s.ReaderName);
            foreach (var e in data)
            {
                PersonData clonedEvent;
                if (persDict.TryGetValue(e.Id, out clonedEvent))
                {
                    clonedEvent.CopyAll<PersonData>(e);
                }

                string readerName;
                if (readersDict.TryGetValue(e.Reader, out readerName))
                {
                    e.PassagePoint = readerName;
                    continue;
                }

                e.PassagePoint = "-";
            }

            timer.Stop();
            Log.Info("WhereAreWalkingPerson getReportData() postprocessing elapsed: " + timer.ElapsedMilliseconds);

            return data;
        }

        /// <summary>
        /// Fills a view model from the current settings and period. The GetCasheData call loads
        /// page 1 with CHUNK_SIZE rows per page, filling the cache and row total for this key
        /// before the model is returned.
        /// </summary>
        public WhereAreWalkingViewModel GetReport(DateTime generateDate, int page = 0)
        {
            AccessManagerConfigurationManager cm = new AccessManagerConfigurationManager();
            int pageSize = cm.WhereAreWalkingReportPageCount;

            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            var m = new WhereAreWalkingViewModel();
            m.StartDate = start;
            m.EndDate = end;
            m.PersonIds = GetListSelectedPersons();
            m.Readers = Readers.ToList();
            m.Columns = Columns.ToList();
            m.Orientations = (int)Orientations;
            m.ShowFirstPass = ShowFirstPass;
            m.ShowLastPass = ShowLastPass;
            m.Sorts = (int)Sorts;

            int total = 0;
            var items = GetCasheData(generateDate, 1, CHUNK_SIZE, out total);

            return m;
        }

        /// <summary>
        /// Copies a submitted view model back onto the report, the reverse of GetReport; the period
        /// type is set last, after the explicit start and end.
        /// </summary>
        public void SetReportViewModel(WhereAreWalkingViewModel model)
        {
            PersonsOrDepartments = model.PersonIds;
            Readers = model.Readers;
            Columns = model.Columns;
            Period.SetFrom(model.StartDate);
            Period.SetTo(model.EndDate);
            Orientations = (Orientation)model.Orientations;
            ShowFirstPass = model.ShowFirstPass;
            ShowLastPass = model.ShowLastPass;
            Sorts = (SortsE)model.Sorts;

            Period.CurrentPeriodType = DatePeriodType.Day;
        }

        /// <summary>
        /// Builds the column list (LineNumber first if chosen, then the other chosen columns in
        /// canonical order, dropping names not in that order), loads one page, and renders the
        /// orientation's template with the data, a total and the header parameters. The total
        /// counts distinct person ids within this page only.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate, int page, int pageSize)
        {
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            List<Column> column = new List<Column>();
            var columns = Columns.Where(q => q != "LineNumber").Distinct();
            if (Columns.Contains("LineNumber"))
            {
                column.Add(_getColumn("LineNumber"));
            }
            foreach (var name in getColumnsWithOrder())
            {
                if (columns.Any(c => c == name))
                {
                    var col = _getColumn(name);
                    column.Add(col);
                }
            }

            var data = getReportData(generateDate, page, pageSize);

            var pageArgument = new Dictionary<string, object>
	        {
                { "MainData", data },
                { "Total", new { Total = true, DisplayName = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "TotalPersons"), Name = data.DistinctBy(d => d.Id).Count() } },
		        { "Columns", new { Columns = column, Count = column.Count, Width = column.Sum(s => s.Width) } },
		        { "VersionData", new { Version = GetProductVersion() } },
		        { "Parameters",
                    new
                    {
                        Period = string.Format(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period2"), start.ToString(DateTimeFormat.DateShortAndTime), end.ToString(DateTimeFormat.DateShortAndTime)),
                        ReportName = SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME),
                        GeneratedDate = generateDate,
                        StartPeriod = start,
                        EndPeriod = end,
                        GroupedField = "FullName",
                        SortField = "DateAndTime",
                        NoMatchingRecords = data.Count() == 0,
                        Page = page,
                        PageSize = pageSize
                    }
                }
	        };

            string templateContent = LocalizationHelper.GetTemplateContent(Orientations == Orientation.Portrait ? TEMPLATE : TEMPLATE_LANDSCAPE);

            using (var renderer = new ReportDocumentRenderer())
            {
                // The document's name is set from getDocumentTitle before the source is returned.
                IReportSource reportSource = renderer.RenderDocument(templateContent, pageArgument);
                reportSource.Document.Name = getDocumentTitle();
                return reportSource;
            }
        }

        /// <summary>
        /// Column widths and formats for template rendering: LineNumber gets 200 and the rest 400.
        /// CardBeginDate reads the data field "Begin" and keeps its own name as display name; date
        /// and time columns carry a parse format for their text values.
        /// </summary>
        private Column _getColumn(string name)
        {
            switch (name)
            {
                case "FullName":
                    return new Column { Name = name, Width = 400, Format = null };
                case "Name":
                    return new Column { Name = name, Width = 400, Format = null };
                case "Suname":
                    return new Column { Name = name, Width = 400, Format = null };
                case "Patronymic":
                    return new Column { Name = name, Width = 400, Format = null };
                case "CardCreatedDate":
                    return new Column { Name = name, Width = 400, Format = DateTimeFormat.Date };
                case "CardExpiryDate":
                    return new Column { Name = name, Width = 400, Format = DateTimeFormat.Date };
                case "PassagePoint":
                    return new Column { Name = name, Width = 400, Format = null };
                case "Date":
                    return new Column { Name = name, Width = 400, Format = DateTimeFormat.Date, ParseFormat = "yyyy-MM-dd HH:mm:ss" };
                case "DateAndTime":
                    return new Column { Name = name, Width = 400, Format = DateTimeFormat.DateShortAndTime, ParseFormat = "yyyy-MM-dd HH:mm:ss" };
                case "Time":
                    return new Column { Name = name, Width = 400, Format = "HH:mm:ss", ParseFormat = "yyyy-MM-dd HH:mm:ss" };
                case "LevelAccess":
                    return new Column { Name = name, Width = 400, Format = null };
                case "CardBeginDate":
                    return new Column { Name = "Begin", DisplayName = name, Width = 400, Format = DateTimeFormat.Date };
                case "LineNumber":
                    return new Column { Name = name, Width = 200, Format = null };
                default:
                    return new Column { Name = name, Width = 400, Format = null };
            }
        }

        /// <summary>
        /// Narrower widths for the XLSX writer, whose column widths come from these values cast to
        /// int; date, time and default columns get 20, LineNumber 10.
        /// </summary>
        private Column _getColumnXML(string name)
        {
            switch (name)
            {
                case "FullName":
                    return new Column { Name = name, Width = 40, Format = null };
                case "CardCreatedDate":
                    return new Column { Name = name, Width = 40, Format = DateTimeFormat.Date };
                case "CardExpiryDate":
                    return new Column { Name = name, Width = 40, Format = DateTimeFormat.Date };
                case "Date":
                    return new Column { Name = name, Width = 20, Format = DateTimeFormat.Date, ParseFormat = "yyyy-MM-dd HH:mm:ss" };
                case "DateAndTime":
                    return new Column { Name = name, Width = 20, Format = DateTimeFormat.DateShortAndTime, ParseFormat = "yyyy-MM-dd HH:mm:ss" };
                case "Time":
                    return new Column { Name = name, Width = 20, Format = "HH:mm:ss", ParseFormat = "yyyy-MM-dd HH:mm:ss" };
                case "CardBeginDate":
                    return new Column { Name = "Begin", DisplayName = name, Width = 40, Format = DateTimeFormat.Date };
                case "LineNumber":
                    return new Column { Name = name, Width = 10, Format = null };
                default:
                    return new Column { Name = name, Width = 20, Format = null };
            }
        }

        /// <summary>
        /// CSV and XLSX are written directly from data; other formats are rendered from the
        /// template and exported by ReportExporter using the format's Name. page is a 0-based page
        /// index of pageSize rows.
        /// </summary>
        public void Export(Stream stream, IReportFormat reportFormat, DateTime generateDate, int page = 0, int pageSize = 1000)
        {
            if (reportFormat == ReportFormat.Csv)
            {
                generateReportCsvTable(stream, generateDate, page, pageSize);
                return;
            }

            if (reportFormat == ReportFormat.Xlsx)
            {
                generateReportXlsxTable(stream, generateDate, page, pageSize);
                return;
            }

            IReportSource reportSource = GetReportSource(generateDate, page, pageSize);
            var exporter = new ReportExporter();
            exporter.Export(reportSource.Document, stream, reportFormat.Name);
        }

        /// <summary>
        /// Same dispatch as Export, but only for page 0 with the configured page size, so a single
        /// generated file holds the first page of rows.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            int page = 0;
            AccessManagerConfigurationManager cm = new AccessManagerConfigurationManager();
            int pageSize = cm.WhereAreWalkingReportPageCount;

            if (reportFormat == ReportFormat.Csv)
            {
                generateReportCsvTable(stream, generateDate, page, pageSize);
                return;
            }

            if (reportFormat == ReportFormat.Xlsx)
            {
                generateReportXlsxTable(stream, generateDate, page, pageSize);
                return;
            }

            IReportSource reportSource = GetReportSource(generateDate, page, pageSize);
            var exporter = new ReportExporter();
            exporter.Export(reportSource.Document, stream, reportFormat.Name);
        }

        /// <summary>
        /// Writes one file per page of the configured size, named by nominal row range. pages is
        /// the integer quotient and the loop is inclusive, so 2500 rows with size 1000 give pages =
        /// 2 and three files: 1-1000, 1001-2000 and 2001-3000.
        /// </summary>
        public override IEnumerable<string> GenerateMultipleFiles(IReportFormat reportFormat, DateTime generateDate, string filePathPrefix)
        {
            AccessManagerConfigurationManager cm = new AccessManagerConfigurationManager();
            int pageSize = cm.WhereAreWalkingReportPageCount;

            var result = new List<string>();


            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            int totalRows = GetTotalRowsCount(DateTime.Now);

            int pages = totalRows / pageSize;

            for (int i = 0; i <= pages; i++)
            {
                string file = filePathPrefix + "_" + (i * pageSize + 1) + "-" + ((i + 1) * pageSize) + "." + reportFormat.Extension;

                using (var fs = new FileStream(file, FileMode.Create, FileAccess.ReadWrite))
                using (var ms = new MemoryStream())
                {
                    // Export leaves the MemoryStream positioned at its end, so the position is
                    // reset to 0 before copying into the file.
                    Export(ms, reportFormat, generateDate, i, pageSize);
                    ms.Position = 0;
                    ms.CopyTo(fs);
                }

                result.Add(file);
            }

            return result;
        }

        /// <summary>
        /// Writes a UTF-8 text table: a title line, a date-interval line, a heading line where each
        /// name is followed by ";", then one line per row with ";" between values and none after
        /// the last.
        /// </summary>
        protected void generateReportCsvTable(Stream stream, DateTime generateDate, int page, int pageSize)
        {
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            var data = getReportData(generateDate, page, pageSize);

            List<Column> column = new List<Column>();
            var columns = Columns.Where(q => q != "LineNumber").Distinct();
            if (Columns.Contains("LineNumber"))
            {
                column.Add(_getColumn("LineNumber"));
            }
            foreach (var name in getColumnsWithOrder())
            {
                if (columns.Any(c => c == name))
                {
                    var col = _getColumn(name);
                    column.Add(col);
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(T("Menu", REPORT_NAME));
            sb.Append(Environment.NewLine);
            sb.Append(string.Format(Resources.DateIntervalFromTo, start.ToString(DateTimeFormat.Date), end.ToString(DateTimeFormat.Date)));
            sb.Append(Environment.NewLine);

            foreach (var c in column)
            {
                sb.Append(T("GridColumn", c.Name) + ";");
            }
            sb.Append(Environment.NewLine);

            // Row numbers continue across pages: page 2 with 1000 rows per page starts at 2001.
            int rowNumber = (page * pageSize) + 1;
            foreach (var d in data)
            {
                for (int i = 0; i < column.Count; i++)
                {
                    if (column[i].Name == "LineNumber")
                    {
                        sb.Append(rowNumber);
                    }
                    else
                    {
                        var format = column[i].Format;
                        DateTime dt;
                        // Values whose text parses as a DateTime are formatted as dates with the
                        // column format; others get the format applied to the raw value, or are
                        // written as plain text when there is no format. Convert.ToString turns
                        // null into an empty string, which fails the parse.
                        if (DateTime.TryParse(Convert.ToString(d[column[i].Name]), out dt))
                        {
                            sb.Append((format != null ? string.Format("{0:" + format + "}", dt) : Convert.ToString(d[column[i].Name])));
                        }
                        else
                        {
                            sb.Append((format != null ? string.Format("{0:" + format + "}", d[column[i].Name]) : Convert.ToString(d[column[i].Name])));
                        }
                    }

                    if (i < column.Count - 1)
                    {
                        sb.Append(";");
                    }
                }
                rowNumber++;
                sb.Append(Environment.NewLine);
            }

            var bytes = Encoding.UTF8.GetBytes(sb.ToString());

            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes an OpenXML sheet named from the "Data" caption with widths from _getColumnXML: a
        /// merged title row, a date-interval row, a heading row, then one row per record numbered
        /// as in the CSV.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, DateTime generateDate, int page, int pageSize)
        {
            DateTime start = Period.GetFrom(generateDate);
            DateTime end = Period.GetTo(generateDate);

            var data = getReportData(generateDate, page, pageSize);

            List<Column> column = new List<Column>();
            var columns = Columns.Where(q => q != "LineNumber").Distinct();
            if (Columns.Contains("LineNumber"))
            {
                column.Add(_getColumnXML("LineNumber"));
            }
            foreach (var name in getColumnsWithOrder())
            {
                if (columns.Any(c => c == name))
                {
                    var col = _getColumnXML(name);
                    column.Add(col);
                }
            }

            using (var creator = new OpenXmlCreator(stream, T("GridColumn", "Data"), column.Select(c => (int)c.Width).ToList()))
            {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, 7);
                creator.AddHeaderCell(T("Menu", REPORT_NAME), 6, 1);
                creator.CloseRow();

                creator.OpenRow();
                creator.AddCell(string.Format(Resources.DateIntervalFromTo, start.ToString(DateTimeFormat.Date), end.ToString(DateTimeFormat.Date)), 11, 7);
                creator.CloseRow();

                creator.OpenRow();
                foreach (var c in column)
                {
                    creator.AddHeaderCell(T("GridColumn", c.Name), 1, 1);
                }
                creator.CloseRow();

                int rowNumber = (page * pageSize) + 1;
                foreach (var d in data)
                {
                    creator.OpenRow();
                    foreach (var c in column)
                    {
                        if (c.Name == "LineNumber")
                        {
                            creator.AddCell(rowNumber, 11, 1);
                            continue;
                        }

                        // CardNumber may hold several space-separated numbers; if one equals
                        // GetPassCardOrNumber the cell gets style value 10 instead of 11.
                        if (c.Name == "CardNumber" && d.CardNumber != null)
                        {
                            var format = c.Format;
                            var cardnumber = d.GetPassCardOrNumber;
                            int passstyle = 11;
                            var cardnumbers = d.CardNumber.Split(' ');
                            foreach (var cn in cardnumbers)
                            {
                                if (cardnumber == cn)
                                {
                                    passstyle = 10;
                                    break;
                                }
                            }
                            creator.AddCell((format != null ? string.Format("{0:" + format + "}", d[c.Name]) : d[c.Name].ToString()), passstyle, 1);
                            continue;

                        }

                        // Same check as for CardNumber, applied to the space-separated values in
                        // AutoNumber.
                        if (c.Name == "AutoNumber" && d.AutoNumber != null)
                        {
                            var format = c.Format;
                            var cardnumber = d.GetPassCardOrNumber;
                            int passstyle = 11;
                            var cardnumbers = d.AutoNumber.Split(' ');
                            foreach (var cn in cardnumbers)
                            {
                                if (cardnumber == cn)
                                {
                                    passstyle = 10;
                                    break;
                                }
                            }
                            creator.AddCell((format != null ? string.Format("{0:" + format + "}", d[c.Name]) : d[c.Name].ToString()), passstyle, 1);
                            continue;

                        }

                        var enterexitformat = c.Format;
                        DateTime dt;
                        // The null check comes first because ToString is called on the value; null
                        // values fall through to the else branch.
                        if (d[c.Name] != null && DateTime.TryParse(d[c.Name].ToString(), out dt))
                        {
                            creator.AddCell((enterexitformat != null ? string.Format("{0:" + enterexitformat + "}", dt) : d[c.Name].ToString()), 11, 1);
                        }
                        else
                        {
                            // Without a format the raw value object is passed to AddCell rather
                            // than its text.
                            creator.AddCell((enterexitformat != null ? string.Format("{0:" + enterexitformat + "}", d[c.Name]) : d[c.Name]), 11, 1);
                        }
                    }
                    rowNumber++;
                    creator.CloseRow();
                }
            }
        }

        /// <summary>
        /// PDF output goes through GetReportSource and the template; CSV and XLSX use the dedicated
        /// writers.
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


        /// <summary>
        /// MemoryCache.Default is process-wide and shared by every instance and operator, so the
        /// key alone separates their data. Entries expire 60 minutes after being added.
        /// MemoryCache.Add does not replace an existing key, which is why an entry with a different
        /// reference is removed first; when the same reference is already stored, the entry and its
        /// expiry stay unchanged.
        /// </summary>
        protected void addCashe(string key, object data)
        {
            // Create the ObjectCache.
            MemoryCache cache = MemoryCache.Default;

            //проверяем, а не было ли уже такого значения из другого потока
            var cacheData = cache.Get(key);
            if (cacheData != data)
            {
                deleteCashe(key);
            }

            cache.Add(key, data, DateTimeOffset.Now.AddMinutes(60));

        }

        /// <summary>
        /// An absent key yields default(T), 0 for the row total and null for a page list, which
        /// GetCasheData treats as not cached. The cast throws if the stored value is of another
        /// type.
        /// </summary>
        protected T getCashe<T>(string key)
        {
            MemoryCache cache = MemoryCache.Default;
            var data = cache.Get(key);
            if (data == null)
            {
                return default(T);
            }

            return (T)data;
        }


        protected void deleteCashe(string id)
        {
            MemoryCache cache = MemoryCache.Default;
            if (cache.Contains(id))
            {
                cache.Remove(id);
            }
        }

        /// <summary>
        /// Removes this report's entries for all operators, periods and filters; the keys are
        /// copied to a list first so the cache is not changed while it is being enumerated.
        /// </summary>
        public void ClearCahse()
        {
            var keysToDelete = MemoryCache.Default.Where(kvp => kvp.Key.StartsWith(REPORT_NAME)).Select(kvp => kvp.Key).ToList();
            foreach (var key in keysToDelete)
            {
                MemoryCache.Default.Remove(key);
            }
        }
    }
}
