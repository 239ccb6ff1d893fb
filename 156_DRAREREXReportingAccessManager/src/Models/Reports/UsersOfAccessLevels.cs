/*
 * Builds a report of the persons who hold chosen access levels at chosen readers, grouped by
 * passage point, by access level or by department. The user's choices are kept in serializable
 * properties: readers, access levels, output columns, group field and whether expired levels are
 * hidden. InitializeAdditionalViewData turns those choices into the trees and the drop-down list
 * for the parameter form, using the operator-filtered _readers list that GetFillParameters
 * prepares. At generation time _getData builds the person groups. GetReportSource then feeds them
 * to a template for PDF and similar formats, while Xlsx and Excel97 output is written row by row
 * through generateReportXlsxTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using MoreLinq;
using PerpetuumSoft.Reporting.Components;

namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    /// <summary>
    /// Serialization is custom: GetObjectData writes five properties that the protected constructor
    /// reads back, and that constructor expects the StreamingContext's Context to be the
    /// IWorkTimeStorage.
    /// </summary>
    [Serializable]
    [ReportMetadataAttribute(Name = REPORT_NAME
    , Guid = "17632226-C727-4ADE-A532-31C43EB0F063")]
    internal class UsersOfAccessLevels : ReportBaseWithTree
    {
        /// <summary>
        /// Serves both as the metadata name and as the localization key under "Menu" for the report
        /// title in the template and in the Xlsx header.
        /// </summary>
        public const string REPORT_NAME = "AccessManager/UsersOfAccessLevels";
        private const string TEMPLATE2 = "Templates.users_of_access_and_readers2.rst";
        protected const string READERS_VIEWDATA_KEY = "ReadersList";
        /// <summary>
        /// Set by both constructors and used to reload the access levels each time an instance is
        /// created.
        /// </summary>
        private IWorkTimeStorage _storage;
        private const string REPORT_VIEW_VIEWDATA_KEY = "ReportView";
        protected const string COLUMNS_VIEWDATA_KEY = "ColumnsList";
        protected const string ACCESS_VIEWDATA_KEY = "AccessList";
        /// <summary>
        /// Holds either every point-pass entry or only those whose PersonIdArray holds the current
        /// operator's id, depending on GetFillParameters. It feeds the reader tree only; _getData
        /// reads AllPointPassWithLevelAccess directly.
        /// </summary>
        protected IEnumerable<PointPassAndAccessLevels> _readers;
        /// <summary>
        /// Access levels loaded from storage; they are the source of the Access tree and are used
        /// to drop stale ids after deserialization.
        /// </summary>
        protected IEnumerable<IAccessLevels> _access;

        /// <summary>
        /// Ids have the form "ReaderType:ReaderId", the same string built by getAvailableReaders
        /// and getChildReaders and matched in _getData.
        /// </summary>
        [TreeView("ReadersList", IsRequired = true, StaticSearch = true,
            HowReturnData = HowReturnDataEnum.OnlyId)]
        [LocalizedDisplayName("Readers_String")]
        public IEnumerable<string> ReadersTree { get; set; }

        /// <summary>
        /// Level ids; the values "*" and "-" get extra handling in every branch of _getData.
        /// </summary>
        [TreeView("AccessList", IsRequired = true)]
        [LocalizedDisplayName("Access_String")]
        public IEnumerable<string> Access { get; set; }

        /// <summary>
        /// When true, persons are matched against Levels.GetActive(DateTime.Now) instead of
        /// Levels.IsContains, so the current clock is used rather than the generateDate argument.
        /// </summary>
        [LocalizedDisplayName("AccessManager/UsersOfAccessLevels", "NotShowExpired")]
        [PropertyEditor(TemplateName = "Boolean", ViewDataKey = "NotShowExpiredLevel")]
        public bool NotShowExpired { get; set; }
        
        /// <summary>
        /// The selection order is kept and becomes the output column order in both the template and
        /// the Xlsx table.
        /// </summary>
        [TreeView("ColumnsList", IsRequired = true, MaxCountSelectItem = 5,
            EnableDragAndDrop = true)]
        [LocalizedDisplayName("SelectColumns")]
        public IEnumerable<string> Columns { get; set; }

        /// <summary>
        /// Chooses the branch in _getData. Any value other than "PassagePoint" or "LevelAccess"
        /// takes the department branch, but a group label is set there only for "DepartmentName"
        /// and "RootDepartmentNameAndDepartment".
        /// </summary>
        [LocalizedDisplayName("Shared", "SelectGroupField")]
        [DropDownListView(ViewDataKey = "SelectGroupField")]
        public string GroupField { get; set; }
        
        public UsersOfAccessLevels(IWorkTimeStorage storage) : base(PluginType.AccessManager, "IE")
        {
            _storage = storage;
            // Runs before the access levels are loaded; it depends only on the
            // PersonsAndDepartments singleton, not on storage.
            GetFillParameters();

            this.isOnlyDepartmentsTree = true;
            _access = storage.GetAccessLevels();
            // A new report starts with every known access level selected.
            Access = _access.Select(d => d.Id).ToArray();
        }

        /// <summary>
        /// Deserialization constructor; the storage must come from the streaming context before
        /// anything else, because the access levels are reloaded from it at the end.
        /// </summary>
        protected UsersOfAccessLevels(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
          _storage = (IWorkTimeStorage)context.Context;

          GetFillParameters();

          // Keys come from GetMemberName, so they stay equal to the property names written by
          // GetObjectData; renaming a property changes the key and breaks reading of previously
          // stored data.
          this.ReadersTree = (IEnumerable<string>)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => ReadersTree), typeof(IEnumerable<string>));
          this.Access = (IEnumerable<string>)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Access), typeof(IEnumerable<string>));
          this.Columns = (IEnumerable<string>)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Columns), typeof(IEnumerable<string>));

          this.GroupField = (string)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => GroupField), typeof(string));
          this.NotShowExpired = (bool)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => NotShowExpired), typeof(bool));
          GetFillParameters();

            this.isOnlyDepartmentsTree = true;
            _access = _storage.GetAccessLevels();
            // Keeps only saved ids that still exist in storage; for example, saved {"1","7"} with
            // storage now holding only "1" yields {"1"}. Access stays a deferred query over
            // _access.
            Access = this.Access.Where(a => this._access.Any(la => la.Id == a));
        }


        /// <summary>
        /// Writes the same five keys the protected constructor reads, after the base class data.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
        {
          base.GetObjectData(si, context);
            si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => ReadersTree), ReadersTree);
            si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Columns), Columns);
            si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Access), Access);
            si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => GroupField), GroupField);
            si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => NotShowExpired), NotShowExpired);
        }


        /// <summary>
        /// Selected columns come first in their chosen order, followed by the rest of the fixed
        /// list without duplicates, and each node is marked selected only if it is in Columns.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getColumns()
        {
            var list = new List<string>() {
                "LineNumber",
                "FullName",
                "Name",
                "Surname",
                "Patronymic",
                "Post",
                "ExternalId",
                "TabNum",
                "AutoNumber",
                "Auto",
                "CardNumber",
                "CardCode",
                "CardCreatedDate",
                "AllowedReaders",
                "LevelAccess",
                "RootDepartmentNameAndDepartment",
                "Phone",
                "RootDepartmentName",
                "DepartmentName",
                "CommentOfCard",
                "CardBeginDate",
                "CardExpiryDate",
                "PinCode"
            };

            // Union keeps the order of its first sequence: with Columns {"Phone","FullName"} the
            // result starts Phone, FullName, LineNumber, Name and goes on through the list without
            // repeating those two.
            var newCols = Columns != null ? Columns.Union(list).ToList() : list;

            return newCols.Select(d => new SelectTreeItem2
            {
                id = d,
                text =
                    SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", d),
                    children = null,
                    state = new Dictionary<string, bool> { { "selected",  Columns != null && Columns.Contains(d)} }
            });
        }
        /// <summary>
        /// Fills _readers from the singleton's point-pass list. The list is restricted when a
        /// current operator exists, their login is neither "rs" nor "anonymous", and their level_id
        /// does not contain "*". In every other case the whole list is kept.
        /// </summary>
        private void GetFillParameters()
        {
            if (PersonsAndDepartments.GetInstance().CurrentOperator != null
                && PersonsAndDepartments.GetInstance().CurrentOperator.Login != "rs"
                && PersonsAndDepartments.GetInstance().CurrentOperator.Login != "anonymous"
                && !PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.level_id.Contains("*"))
            {
                // Restricted case: only entries whose PersonIdArray contains the operator's own
                // person id.
                _readers = PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess.Where(
                    q => q.PersonIdArray != null && q.PersonIdArray.Contains(
                            PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.Id));
                return;
            }
            _readers = PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess;
        }

        /// <summary>
        /// Each key added here must equal the ViewDataKey or TreeView key named in the property
        /// attributes, or the form controls get no data.
        /// </summary>
        protected override void InitializeAdditionalViewData( DRAREREX.Reporting.Plugin.AdditionalViewData data )
        {
            base.InitializeAdditionalViewData(data);
            data.Add(READERS_VIEWDATA_KEY, this.getAvailableReaders());
            data.Add(COLUMNS_VIEWDATA_KEY, this.getColumns());
            data.Add(ACCESS_VIEWDATA_KEY, this.getAvailableAccess());
            data.Add("NotShowExpiredLevel", NotShowExpired);

            // Four grouping options. The department option uses the text key
            // "DepartmentNameColumn" but the value "DepartmentName", which is the value _getData
            // compares against.
            var grouplist = new List<SelectListItem>();

            grouplist.Add(new SelectListItem
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "LevelAccess"),
                Value = "LevelAccess",
                Selected = GroupField == "LevelAccess"
            });
            grouplist.Add(new SelectListItem
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "PassagePoint"),
                Value = "PassagePoint",
                Selected = GroupField == "PassagePoint"
            });

            grouplist.Add(new SelectListItem
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DepartmentNameColumn"),
                Value = "DepartmentName",
                Selected = GroupField == "DepartmentName"
            });

            grouplist.Add(new SelectListItem
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "RootDepartmentNameAndDepartmentColumn"),
                Value = "RootDepartmentNameAndDepartment",
                Selected = GroupField == "RootDepartmentNameAndDepartment"
            });

            data.Add("SelectGroupField", grouplist);
        }

        /// <summary>
        /// Recursively builds tree nodes for the entries whose ParentId and ParentType equal this
        /// entry's ReaderId and ReaderType. It returns null instead of an empty list, so leaf nodes
        /// carry children null.
        /// </summary>
        private IEnumerable<SelectTreeItem2> getChildReaders(
            PointPassAndAccessLevels p)
        {
            List<SelectTreeItem2> list = new List<SelectTreeItem2>();

            foreach (PointPassAndAccessLevels item in 
                _readers.Where(r => r.ParentId == p.ReaderId && r.ParentType == p.ReaderType))
            {
                list.Add(
                    new SelectTreeItem2()
                    {
                        id = item.ReaderType + ":" + item.ReaderId,
                        text = item.ReaderName,
                        state =
                          new Dictionary<string, bool>() {
                              { "selected", (this.ReadersTree != null && this.ReadersTree.Contains(
                                  item.ReaderType + ":" + item.ReaderId)) }
                          },
                        children = this.getChildReaders(item)
                    });
            }

            if (list.Any())
            {
                return list;
            }
            return null;
        }

        /// <summary>
        /// Root nodes are entries with an empty Parent or whose parent is not in _readers. For
        /// example, if the operator filter removed a parent, its children become roots instead of
        /// disappearing.
        /// </summary>
        public IEnumerable<SelectTreeItem2> getAvailableReaders()
        {
            var list = new List<SelectTreeItem2>();

            var parents = _readers
                .Where(q => string.IsNullOrEmpty(q.Parent) || !_readers.Any(
                    pr => pr.ReaderId == q.ParentId && pr.ReaderType == q.ParentType)).ToList();

            foreach (var item in parents)
            {
                SelectTreeItem2 readerItem = new SelectTreeItem2
                {
                    id = item.ReaderType + ":" + item.ReaderId,
                    text = item.ReaderName,
                    state =
                      new Dictionary<string, bool>() {
                          { "selected", (this.ReadersTree != null && this.ReadersTree.Contains(
                              item.ReaderType + ":" + item.ReaderId)) }
                      },
                    children = this.getChildReaders(item)
                };
                list.Add(readerItem);
            }
            return list;
        }

        /// <summary>
        /// Deferred: the selected state is computed from Access when the tree is enumerated. Names
        /// "*" and "-" are shown as the localized full-access and no-access texts.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getAvailableAccess()
        {
            return this._access.Select(d => new SelectTreeItem2
            {
                id = d.Id,
                text = d.Name == "*" ? Resources.FullAccess : d.Name == "-" ? Resources.NoAccess : d.Name,
                state =
                  new Dictionary<string, bool>() {
                      { "selected", this.Access.Contains(
                          d.Id) }
                  }
            });
        }

        /// <summary>
        /// ReadersTree and Columns are read with ToList, so both must be set; the form attributes
        /// mark them as required.
        /// </summary>
        public ViewModels.UsersOfAccessLevelsViewModel GetReport(DateTime generateDate)
        {
            return new ViewModels.UsersOfAccessLevelsViewModel()
            {
                Readers = this.ReadersTree.ToList(),
                PersonIds = GetListSelectedPersons(),
                Report = GetReportSource(generateDate),
                Columns = Columns.ToList(),
                GroupField = GroupField,
                Access = Access.ToList(),
                NotShowExpired = NotShowExpired
            };
        }

        /// <summary>
        /// Shared data source for the template output and the Xlsx output. It returns one group per
        /// passage point, level or department, and the final filter drops groups with no persons.
        /// </summary>
        private List<DataWithGroup> _getData(DateTime generateDate)
        {
            var dataToDto = new List<DataWithGroup>();
            // Every branch also requires each person to be among the persons selected through the
            // base class.
            var selectedPers = GetListSelectedPersons();
            // Points of the chosen readers that carry at least one chosen level. DistinctBy keeps
            // the first entry per ReaderName, so two readers with the same name count as one
            // point.
            List<PointPassAndAccessLevels> pointsByReaders = PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess
                .Where(q => q.LevelIds != null
                        && this.ReadersTree.Contains(q.ReaderType + ":" + q.ReaderId)
                        && Access.ContainsAny(q.LevelIds)).DistinctBy(d => d.ReaderName).ToList();
            // A person joins a point's group when one of their levels is both selected and among
            // the point's LevelIds; with NotShowExpired the level must also be active now.
            if (this.GroupField == "PassagePoint")
            {
                foreach (PointPassAndAccessLevels item in pointsByReaders)
                {
                    DataWithGroup dwg = new DataWithGroup
                    {
                        GroupField = item.ReaderName,
                        Persons = PersonsAndDepartments.GetInstance().AllPersons
                        .Where(q => q.Levels != null  
                            && selectedPers.Contains(q.Id)
                            && ((!NotShowExpired 
                                    && Access.Any(a => item.LevelIds.Any(il => il == a 
                                        && q.Levels.IsContains(il)))) 
                                    || (NotShowExpired
                                        && q.Levels.GetActive(DateTime.Now).Where(al => item.LevelIds.Any(il => il == al.Number)).Any(el =>
                                                    Access.Any(
                                                        level => el.Number == level)))))
                        .Select(p => new PersonDataWithReaders(p)).ToList()
                    };
                        // Persons whose comma-separated level_id contains "*" are appended to
                        // every point group when "*" is selected, whatever the point's own levels
                        // are.
                        dwg.Persons.AddRange(PersonsAndDepartments.GetInstance().AllPersons
                        .Where(q => selectedPers.Contains(q.Id) 
                                    && Access.Contains("*") 
                                    && q.level_id.Split(',').Contains("*"))
                        .Select(p => new PersonDataWithReaders(p)).ToList());
                    dataToDto.Add(dwg);
                }
            }
            else if (this.GroupField == "LevelAccess")
            {
                // Distinct levels of the chosen points that are selected, plus pseudo-levels for
                // "*" and "-" when those are selected. Persons are then matched by level id only,
                // not by point.
                var levels = pointsByReaders.SelectMany(s => s.Levels).Where(q => Access.Contains(q.id)).Distinct().ToList();

                if (Access.Contains("*"))
                {
                    levels.Add(new AccessLevels { name = Resources.FullAccess, id = "*" });
                }

                if (Access.Contains("-"))
                {
                    levels.Add(new AccessLevels { name = Resources.NoAccess, id = "-" });
                }

                foreach (var level in levels)
                {
                    DataWithGroup dwg = new DataWithGroup
                    {
                        GroupField = level.name,
                        Persons = PersonsAndDepartments.GetInstance().AllPersons
                        .Where(q => q.Levels != null && selectedPers.Contains(q.Id) && 
                                    ((!NotShowExpired && q.Levels.IsContains(level.id)) ||
                                    (NotShowExpired && 
                                        q.Levels.GetActive(DateTime.Now).Any(el => el.Number == level.id))))
                        .Select(p => new PersonDataWithReaders(p)).ToList()
                    };
                    dataToDto.Add(dwg);
                }
            }
            else
            {
                // Departments are collected from the chosen points' DepartmentIdArray. When "*" or
                // "-" is selected, the departments of selected persons holding those values are
                // added, and the merged list is deduplicated.
                var pointsForDepartaments = pointsByReaders.SelectMany(s => s.DepartmentIdArray).Distinct();
                List<string> departsFromPersons = new List<string>();
                List<string> departsForAllAndNone = new List<string>();
                if (Access.Contains("*"))
                {
                    departsFromPersons = PersonsAndDepartments.GetInstance().AllPersons.Where(
                        q => selectedPers.Contains(q.Id)
                             && q.level_id.Split(',').Contains("*")).Select(p => p.DepartmentId).Distinct().ToList();
                }
                if (Access.Contains("-"))
                {
                    departsForAllAndNone = PersonsAndDepartments.GetInstance().AllPersons.Where(
                        q => selectedPers.Contains(q.Id)
                             && q.level_id.Split(',').Contains("-"))
                                                                .Select(p => p.DepartmentId).Distinct().ToList();
                }


                var depIds1 = pointsForDepartaments.ToList();
                depIds1.AddRange(departsFromPersons);
                depIds1.AddRange(departsForAllAndNone);
                var depIds = depIds1.Distinct().ToList();

                foreach (var depId in depIds)
                {
                    var department =
                        PersonsAndDepartments.GetInstance().AllDepartments.FirstOrDefault(f => f.Id == depId);
                    // All level ids of the chosen points. They restrict the NotShowExpired test
                    // only; without that flag, any selected level the person holds is enough.
                    var pointsAccess = pointsByReaders.SelectMany(s => s.LevelIds);
                    DataWithGroup dwg = new DataWithGroup {
                        Persons = PersonsAndDepartments.GetInstance().AllPersons.Where(q => q.Levels != null 
                                                                                            && q.DepartmentId == department.Id  
                                                                                            && selectedPers.Contains(q.Id) 
                                                                                            && ((!NotShowExpired && Access.Any(a => q.Levels.IsContains(a))) || 
                                                                                            (NotShowExpired && q.Levels.GetActive(DateTime.Now).Where(al => pointsAccess.Any(pa => pa == al.Number)).Any(el => Access.Any(level => el.Number == level))))).Select(p => new PersonDataWithReaders(p)).ToList()
                    };

                    // A second pass appends persons holding "*" or "-" when that value is
                    // selected, so such persons can appear twice if the first pass also matched
                    // them.
                    dwg.Persons.AddRange(PersonsAndDepartments.GetInstance().AllPersons.Where(q => q.DepartmentId == department.Id && selectedPers.Contains(q.Id) 
                                                                        && ((q.Levels.IsContains("*") && Access.Contains("*")) || (q.Levels.IsContains("-") && Access.Contains("-")))).Select(p => new PersonDataWithReaders(p)).ToList());


                    // For any other GroupField value the group label stays unset.
                    if (this.GroupField == "DepartmentName")
                    {
                        dwg.GroupField = department.Name;
                    }
                    else if (this.GroupField == "RootDepartmentNameAndDepartment")
                    {
                        dwg.GroupField = !string.IsNullOrEmpty(department.ParentDepartmentName) ? department.ParentDepartmentName + "/ " + department.Name : department.Name;
                    }
                    dataToDto.Add(dwg);
                }
            }
            // Groups with no persons are dropped here, so every branch may add empty groups
            // freely; an empty result then reaches the template with NoData true and ItemsCount
            // 0.
            dataToDto = dataToDto.Where(q => q.Persons.Count() > 0).ToList();
            return dataToDto;
        }

        /// <summary>
        /// Builds the data sources that the template reads: VersionData, Parameters, MainData and,
        /// when Columns is set, Columns. It then renders the template and names the document with
        /// getDocumentTitle.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            List<DataWithGroup> dataToDto = _getData(generateDate);

            IDictionary<string, object> dataSources = new Dictionary<string, object>
            {
                {"VersionData", new { Version = this.GetProductVersion() }},
                {
                    "Parameters",
                    new Code.TemplateParameters
                    {
                        Period = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "CurrentMoment"),
                        ReportName = SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME),
                        NoData = dataToDto.Count == 0,
                        Groupfield_DisplayName = T("GridColumn", GroupField)
                    }
                }
            };
            // ItemsCount is the total number of persons over all groups; for example, groups of 3
            // and 2 persons give 5.
            dataSources.Add("MainData", new { Items = dataToDto, ItemsCount = dataToDto.Count > 0 ? dataToDto.Sum(s => s.Persons.Count): 0 });
           

            List<Column> columnsToDto = new List<Column>();
            if (Columns != null)
            {
                // Duplicates are removed and the result is written back to the property, so a
                // later call sees the deduplicated list.
                Columns = Columns.Distinct().ToList();
                foreach (var column in Columns)
                {
                    columnsToDto.Add(_getColumn(column));
                }


                dataSources.Add("Columns", new { Items = columnsToDto, ItemsCount = columnsToDto.Count(), TotalWidth = columnsToDto.Sum(s => s.Width)});
            }

                string templateResx = LocalizationHelper.GetTemplateContent(TEMPLATE2);
                using (ReportDocumentRenderer reportDocumentRenderer = new ReportDocumentRenderer())
                {
                    var reportDocumentSource = reportDocumentRenderer.RenderDocument(templateResx, dataSources);
                    reportDocumentSource.Document.Name = this.getDocumentTitle();
                    return reportDocumentSource;
                }
        }

        /// <summary>
        /// Maps a column name to its width and date format. CardBeginDate reads the person's
        /// "Begin" value while keeping "CardBeginDate" as the display name used for the header.
        /// </summary>
        private Column _getColumn(string name)
        {
            switch (name)
            {
                case "AllowedReaders":
                    return new Column { Name = name, Width = 500d, Format = null };
                case "Name":
                    return new Column { Name = name, Width = 300d, Format = null };
                case "Surname":
                    return new Column { Name = name, Width = 300d, Format = null };
                case "Patronymic":
                    return new Column { Name = name, Width = 300d, Format = null };
                case "CardCreatedDate":
                    return new Column { Name = name, Width = 300d, Format = DateTimeFormat.Date };
                case "CardExpiryDate":
                    return new Column { Name = name, Width = 300d, Format = DateTimeFormat.Date };
                case "LevelAccess":
                    return new Column { Name = name, Width = 450d, Format = null };
                case "CardBeginDate":
                    return new Column { Name = "Begin", DisplayName = name, Width = 300d, Format = DateTimeFormat.Date };
                default:
                    return new Column { Name = name, Width = 400d, Format = null };
            }
        }

        /// <summary>
        /// Xlsx and Excel97 bypass the template and write a table directly; every other format
        /// renders the template and exports it by format name.
        /// </summary>
        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx && reportFormat != ReportFormat.Excel97)
            {
                IReportSource reportSource = GetReportSource(generateDate);
                Utility.ReportExporter reportExporter = new ReportExporter();
                reportExporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, generateDate);
            }
        }

        /// <summary>
        /// Person row with an extra AllowedReaders value that the Xlsx writer and the template can
        /// read by name.
        /// </summary>
        private class PersonDataWithReaders : PersonData
        {
            public string AllowedReaders { get; set; }

            public PersonDataWithReaders(PersonData person)
                : base(person)
            {
                // Lists the distinct names of every point-pass entry that holds this person, not
                // only the chosen readers, joined with ", ", for example "Gate A, Gate B".
                this.AllowedReaders = string.Join(", ", PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess
                .Where(q => q.PersonIdArray != null && q.PersonIdArray.Contains(this.Id)).Select(s => s.ReaderName).Distinct());

            }

            /// <summary>
            /// The Xlsx writer reads cells through this indexer with column.Name; every name except
            /// AllowedReaders is passed to PersonData.
            /// </summary>
            public override string this[string property]
            {
                get
                {
                    switch (property)
                    {
                        case "AllowedReaders":
                            return this.AllowedReaders.ToString();
                        default:
                            return base[property];
                    }
                }
            }
        }

        /// <summary>
        /// One output group: its label and the persons listed under it.
        /// </summary>
        private class DataWithGroup
        {
            public string GroupField { get; set; }

            public List<PersonDataWithReaders> Persons { get; set; }
        }

        /// <summary>
        /// Returns one width of 45 for each entry in Columns, so it must be called after Columns
        /// has been deduplicated to match the header cells.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            List<int> widthColumns = new List<int>();
            foreach (var column in Columns)
            {
                widthColumns.Add(45);
            }

            return widthColumns;
        }

        /// <summary>
        /// Writes a title row, then for each group a label row, a header row, one row per person
        /// and an empty separator row.
        /// </summary>
        public void generateReportXlsxTable(System.IO.Stream stream, DateTime generateDate)
        {
            List<DataWithGroup> dataToDto = _getData(generateDate);
            List<Column> columnsToDto = new List<Column>();
            if (Columns != null)
            {
                // Deduplicating before _getColumnWidth runs keeps the number of widths equal to
                // columnsToDto.Count.
                Columns = Columns.Distinct().ToList();
                foreach (var column in Columns)
                {
                    columnsToDto.Add(_getColumn(column));
                }
            }

            using (var document = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString(
                            "GridColumn",
                            "Data"), _getColumnWidth()))
            {
                document.OpenRow();
                document.addMergeCellElement(1, 0, 3);
                document.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                document.CloseRow();
                foreach (var item in dataToDto)
                {
                    document.OpenRow();

                    // The label cell spans one column and the value spans Columns.Count() - 1, so
                    // together they cover every output column; with 4 columns that is 1 + 3.
                    document.AddCell(T("GridColumn", GroupField) + ":", 18, 1);
                    document.AddCell(item.GroupField, 18, Columns.Count() - 1);
                    document.CloseRow();
                    document.OpenRow();
                    foreach (var column in columnsToDto)
                    {
                        document.AddCell(T("GridColumn", column.DisplayName), 17, 1);
                    }
                    document.CloseRow();
                    foreach (var person in item.Persons)
                    {
                        document.OpenRow();
                        foreach (var column in columnsToDto)
                        {
                            // Cell text comes from the PersonDataWithReaders indexer, keyed by the
                            // column's Name, for example "Begin" for CardBeginDate.
                            document.AddCell(person[column.Name], 17, 1);
                        }
                        document.CloseRow();
                    }
                    document.OpenRow();
                    document.CloseRow();
                }
            }
        }
        
        /// <summary>
        /// The format list offered to users has Xlsx and Pdf; Generate still handles Excel97 and
        /// any other format it receives.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new ReportFormat[]
            {
                ReportFormat.Xlsx,
                ReportFormat.Pdf
            };
        }
    }
}
