/*
 * Builds a report of passages through chosen readers within a period, attaches a camera frame to
 * each passage whose reader is linked to a camera, and renders it from an embedded template or
 * writes it as an XLSX sheet. Both constructors compute the reader list for the current operator
 * into _readers, and InitializeAdditionalViewData turns it into the choices shown in the parameter
 * editor. Generate sends XLSX to generateReportXlsxTable and every other format to
 * GetReportSource, and both call getReportData. The chosen Readers, Columns, Orientations and
 * Period are saved by GetObjectData and read back by the serialization constructor under the same
 * four keys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Configuration;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Localization;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DRAREREX.Reporting.Plugin.Templating;
using System.Text;
using DRAREREX.Intellect.PeopleCounter.Models;
using DRAREREX.Intellect.PeopleCounter;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Intellect.AccessManager.Models;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Logging;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    /// <summary>
    /// REPORT_NAME is also the key used with the 'Menu' resource group for the localized caption in
    /// both output paths.
    /// </summary>
    [ReportMetadataAttribute(Name = REPORT_NAME, Guid = "5466CC8B-C929-4A39-88BA-284FCECFBA96"), Serializable()]
    public class PassReportWithPhoto : ReportBaseWithTree
    {
        #region Constants

        public const string REPORT_NAME = "PeopleCounter/PassReportWithPhoto";
        /// <summary>
        /// Each view data key connects a property's editor attribute with the entry that
        /// InitializeAdditionalViewData adds under that key, so a key renamed on one side only
        /// leaves that editor with no data.
        /// </summary>
        protected const string READERS_VIEWDATA_KEY = "ReadersList";
        protected const string COLUMNS_VIEWDATA_KEY = "ColumnsList";
        protected const string ORIENTATION_VIEWDATA_KEY = "Orientation";
        /// <summary>
        /// These are embedded resource names. getTemplateContent puts the plugin namespace in front
        /// of them, and Portrait selects TEMPLATE while every other orientation selects TEMPLATE2.
        /// </summary>
        private const string TEMPLATE = "Templates.multiReportWithPhoto.rst";
        private const string TEMPLATE2 = "Templates.multiReport_landscape_withPhoto.rst";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        #endregion

        /// <summary>
        /// Reader points that the current operator may see. GetFillParameters fills this in both
        /// constructors, and the tree builders and getReportData read it.
        /// </summary>
        protected IEnumerable<PointPassAndAccessLevels> _readers;
        /// <summary>
        /// Camera host passed to IntellectCamera. The default constructor reads it from app
        /// settings, and the serialization constructor sets it to an empty string.
        /// </summary>
        private string _host = "";

        #region Constructors

        /// <summary>
        /// The reader list is computed before any parameter is set, and the period starts as the
        /// current day.
        /// </summary>
        public PassReportWithPhoto()
            : base(PluginType.PeopleCounter, "IE")
        {
            // AppSettings gives null here when the ReportSystemHost key is absent.
            _host = ConfigurationManager.AppSettings["ReportSystemHost"];
            GetFillParameters();
            Period = new DateTimePeriod();
            Period.CurrentPeriodType = DatePeriodType.CurrentDay;
        }

        

        /// <summary>
        /// The reader list is not deserialized. It is computed again for the operator who is
        /// current at that moment, and then the four saved parameters are read.
        /// </summary>
        public PassReportWithPhoto(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            _host = "";
            GetFillParameters();
            // Keys come from ReflectionUtility.GetMemberName over the same property expressions
            // that GetObjectData uses, so both sides have to stay in step.
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            Readers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Readers), typeof(IEnumerable<string>));
            Columns = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Columns), typeof(IEnumerable<string>));
            Orientations = (Orientation)info.GetValue(ReflectionUtility.GetMemberName(() => Orientations), typeof(Orientation));
        }

        #endregion

        #region Override base methods

        /// <summary>
        /// Every parameter that must persist needs a matching AddValue here and a matching GetValue
        /// in the serialization constructor.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => Readers), Readers);
            si.AddValue(ReflectionUtility.GetMemberName(() => Columns), Columns);
            si.AddValue(ReflectionUtility.GetMemberName(() => Orientations), Orientations);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Selected ids take the form 'ReaderType:ReaderId', which is the same string the tree
        /// builders create and getReportData compares. The scheduler method is named here as a
        /// string, so renaming getAvailableReaders also requires changing this attribute.
        /// </summary>
        [TreeView(READERS_VIEWDATA_KEY, IsRequired = true, HowReturnData = HowReturnDataEnum.OnlyChildren, StaticSearch = true, MethodGetDataForSheduler = "getAvailableReaders")]
        [LocalizedDisplayName("Readers_String", ResourceType = typeof(Resources))]
        public IEnumerable<string> Readers { get; set; }

        /// <summary>
        /// The saved order of Columns is the column order in the XLSX output. The limit of seven
        /// equals the number of widths that _getColumnWidth returns.
        /// </summary>
        [LocalizedDisplayName("SelectColumns")]
        [TreeView(COLUMNS_VIEWDATA_KEY, IsRequired = true, MaxCountSelectItem = 7, ErrorLimitMaxSelected = "Messages,MaxCountSelectColumn", EnableDragAndDrop = true)]
        public IEnumerable<string> Columns { get; set; }

        [LocalizedDisplayName("Orientation")]
        [DropDownListView(ViewDataKey = ORIENTATION_VIEWDATA_KEY)]
        public Orientation Orientations { get; set; }

        [LocalizedDisplayName("Period"), PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public virtual DateTimePeriod Period { get; set; }

        #endregion

        #region GetFillParameters

        /// <summary>
        /// Only points whose PersonIdArray contains the operator's person id are offered. All
        /// points are offered instead when there is no current operator, the login is 'rs' or
        /// 'anonymous', or level_id contains '*'. Both branches pass through fillAvailableReaders.
        /// </summary>
        private void GetFillParameters()
        {
            if (PersonsAndDepartments.GetInstance().CurrentOperator != null &&
                PersonsAndDepartments.GetInstance().CurrentOperator.Login != "rs" &&
                PersonsAndDepartments.GetInstance().CurrentOperator.Login != "anonymous" &&
                !PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.level_id.Contains("*"))
            {
                // In this branch a point whose PersonIdArray is null is excluded.
                _readers = fillAvailableReaders(PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess.Where(q =>
                q.PersonIdArray != null && q.PersonIdArray.Contains(PersonsAndDepartments.GetInstance().CurrentOperator.PersonalInfo.Id)));
                return;
            }
            _readers = fillAvailableReaders(PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess);
        }

        /// <summary>
        /// Filtering of doors without a level of access, including referred to them converters
        /// or only converters
        /// </summary>
        /// <param name="tree">Tree of doors and converters</param>
        /// <returns></returns>
        private IEnumerable<PointPassAndAccessLevels> fillAvailableReaders(IEnumerable<PointPassAndAccessLevels> tree)
        {
            try
            {
                // This keeps points with an empty PointsArray and HasAccessEvent set. The Where is
                // lazy, so the filter runs each time the result is enumerated, for example in
                // getAvailableReaders, and not at this line.
                var readersWithoutLevelAccess =
                    tree.Where(i => !i.PointsArray.Any() && i.HasAccessEvent);

                // The setting is read again on every call.
                GeneralConfigurationManager managerConfig = new GeneralConfigurationManager();

                // If settings are task configuration report Readers without the assigned devices,
                // restore original filtering, including any converters
                if (managerConfig.ShowACRObjectsInAccessReports)
                {
                    return tree;
                }

                return readersWithoutLevelAccess;
            }
            catch (Exception ex)
            {
                // If this fails, the report offers no readers and construction still completes.
                Log.Error(ex, "PassReportWithPhoto fillAvailableReaders error!");
                return new List<PointPassAndAccessLevels>();
            }
        }

        /// <summary>
        /// Returns the given children, then every tree point that is the parent of one of them by
        /// ParentId and ParentType, then the parents of those, level by level. For example,
        /// children [C] where C's parent is B and B's parent is A give [C, B, A].
        /// </summary>
        private List<PointPassAndAccessLevels> getReadersTreeWithParent(IEnumerable<PointPassAndAccessLevels> tree, IEnumerable<PointPassAndAccessLevels> children)
        {
            var result = new List<PointPassAndAccessLevels>();
            result.AddRange(children);
            var childEnter = tree.Where(p => children.Any(ch => ch.ParentId == p.ReaderId && ch.ParentType == p.ReaderType)).ToList();
            if (childEnter.Any())
                result.AddRange(getReadersTreeWithParent(tree, childEnter).ToList());
            return result;
        }
        #endregion

        #region Initialize ViewData

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
            data.Add(READERS_VIEWDATA_KEY, getAvailableReaders());
            data.Add(COLUMNS_VIEWDATA_KEY, getColumns());
            // Each orientation item has the enum's integer as its Value and its localized 'Shared'
            // name as its Text, and the stored Orientations is marked selected.
            data.Add(ORIENTATION_VIEWDATA_KEY, Enum.GetValues(typeof(Orientation)).Cast<Orientation>().Select(v => new SelectListItem
            {
                Text = SharpShooterMultiLanguage.GetInstance().GetString("Shared", v.ToString()),
                Value = ((int)v).ToString(),
                Selected = Orientations == v
            }).ToList());
        }

        protected DatePeriodType? getAvailablePeriodTypes()
        {
            // The allowed period types are combined as flags into one value for the period editor. The older
            // contract's Today, Yesterday, ThisMonth, PreviousMonth and NumberOfDays_1 ... _30 are 148's CurrentDay,
            // LastDay, CurrentMonth, LastMonth and NDaysAgo (the period holds the count of days).
            return DatePeriodType.CurrentDay | DatePeriodType.LastDay | DatePeriodType.CurrentMonth | DatePeriodType.LastMonth
                | DatePeriodType.NDaysAgo;
        }

        /// <summary>
        /// Builds tree items for the _readers whose parent is p and recurses into each one. When p
        /// has no children it returns null, not an empty list.
        /// </summary>
        private IEnumerable<SelectTreeItem2> getChildReaders(PointPassAndAccessLevels p)
        {
            var result = new List<SelectTreeItem2>();
            var readerArray = _readers.Where(r => r.ParentId == p.ReaderId && r.ParentType == p.ReaderType);

            foreach (var reader in readerArray)
            {
                // The item id uses the same 'ReaderType:ReaderId' string that is stored in
                // Readers, which is how an item saved earlier shows up as selected.
                result.Add(new SelectTreeItem2
                {
                    id = reader.ReaderType + ":" + reader.ReaderId,
                    text = reader.ReaderName,
                    state = new Dictionary<string, bool> { { "selected", Readers == null ? false : Readers.Contains(reader.ReaderType + ":" + reader.ReaderId) } },
                    children = getChildReaders(reader)
                });
            }

            return result.Any() ? result : null;
        }

        public IEnumerable<SelectTreeItem2> getAvailableReaders()
        {
            List<SelectTreeItem2> result = new List<SelectTreeItem2>();
            // A root is a point with no Parent, or a point whose parent is not in _readers. For
            // example, if B's parent A was removed by fillAvailableReaders, B becomes a root and
            // does not disappear from the tree.
            List<PointPassAndAccessLevels> readerArray = _readers.Where(q => String.IsNullOrEmpty(q.Parent) || !_readers.Any(pr => pr.ReaderId == q.ParentId && pr.ReaderType == q.ParentType)).ToList();

            foreach (PointPassAndAccessLevels item in readerArray)
            {
                var treeItem = new SelectTreeItem2
                {
                    id = item.ReaderType + ":" + item.ReaderId,
                    text = item.ReaderName,
                    state = new Dictionary<string, bool> { { "selected", Readers != null && Readers.Contains(item.ReaderType + ":" + item.ReaderId) } },
                    children = getChildReaders(item)
                };

                result.Add(treeItem);
            }

            return result;
        }
        /// <summary>
        /// Builds the column picker from the user's saved Columns plus the fixed base list, and
        /// marks the saved ones as selected.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getColumns()
        {
            var baseColumns = new List<string>
            {
                "LineNumber",
                "FullName",
                "Name",
                "Surname",
                "Post",
                "ExternalId",
                "Patronymic",
                "AutoNumber",
                "Auto",
                "CardNumber",
                "CardCode",
                "CardCreatedDate",
                "PassagePoint",
                "Date",
                "DateAndTime",
                "Time",
                "LevelAccess",
                "Phone",
                "RootDepartmentName",
                "DepartmentName",
                "CommentOfCard",
                "CardBeginDate",
                "CardExpiryDate",
                "PinCode"
            };

            // Union keeps the first occurrence of each value, so the saved columns stay first and
            // in their dragged order. For example, Columns [Time, FullName] gives Time, FullName,
            // LineNumber, Name, Surname and the rest of the base list.
            var columns = (Columns != null) ? Columns.Union(baseColumns).ToList() : baseColumns;

            // Text comes from the 'GridColumn' resource group, the same group used for the XLSX
            // header row.
            return columns.Select(d => new SelectTreeItem2
            {
                id = d,
                text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", d),
                children = null,
                state = new Dictionary<string, bool> { { "selected", Columns == null ? false : Columns.Contains(d) } }
            });
        }


        #endregion

        #region Report generation result

        /// <summary>
        /// Loads the passages for the selected readers and persons within the period, adds camera
        /// frames, copies person fields onto each row, numbers the rows and sorts them by FullName.
        /// Readers must be set before this runs.
        /// </summary>
        protected List<WhereAreWalkingPersonReportData> getReportData(DateTime generateDate)
        {
            var listSelectedPersons = GetListSelectedPersons();
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            // First the selected ids are matched against the devices nested in each point's
            // PointsArray. The matches supply the display names used for PassagePoint below.
            var readers = _readers.SelectMany(s=>s.PointsArray).Where(q => Readers.Contains(q.Type + ":" + q.Id)).ToList();

            if (readers.Count == 0)
            {
                // If no nested device matches, the selected points themselves become PointPass
                // entries in the same Type:Id form.
                readers = _readers.Where(q => Readers.Contains(q.ReaderType + ":" + q.ReaderId))
                                    .Select(s => new PointPass { Id = s.ReaderId, Name = s.ReaderName, Type = s.ReaderType }).ToList();
            }

            // This compares counts, not contents. When as many readers are selected as _readers
            // holds (12 of 12), null is passed; 11 of 12 passes those 11 ids.
            List<WhereAreWalkingPersonReportData> data = PeopleCounterStorage.GetInstance().GetWhereAreWalkingPersonReportData(from, to,
                                    _readers.Count() == Readers.Count() ? null : Readers.ToArray(), listSelectedPersons.ToArray());

            // Both link lists are fetched once before the loop and matched in memory for each row.
            var shortObjectLink = PeopleCounterStorage.GetInstance().GetShortObjectLink(Readers.ToArray());            
            var cameraObjectLink = PeopleCounterStorage.GetInstance().GetObjectLink(new[] { "CAM" });            

            foreach (WhereAreWalkingPersonReportData item in data)
            {
                {
                    // The reader link is the one whose objectType equals the row's Reader string,
                    // and the camera is the link with the same LinkId. If either is missing,
                    // PhotoPass stays unset.
                    DRAREREX.Intellect.DataTypes.TableModels.ShortObjectLink readerLink = shortObjectLink.FirstOrDefault(q => q.objectType == item.Reader);
                    DRAREREX.Intellect.DataTypes.TableModels.ObjectLink cameraLink = null;

                    if (readerLink != null)
                    {
                        cameraLink = cameraObjectLink.FirstOrDefault(q => q.LinkId == readerLink.LinkId);

                    }

                    if (cameraLink != null)
                    {
                        IntellectCamera Camera = new IntellectCamera(cameraLink?.ObjId, _host);

                        Log.Info($"Trying to get photo for camera {Camera.CameraID} and following dates: {item.DateAndTime.ToString("s")}");
                        // The frame is requested at the passage's own time in sortable 's' form,
                        // for that camera, under VideoPlayerSettings.Url.
                        string url = "{0}/action.do?version=4.10.0.0&video_in=CAM:{1}&command=arc.frame&time={2}&range=0.1";
                        url = string.Format(url, VideoPlayerSettings.Url, Camera.CameraID, item.DateAndTime.ToString("s"));
                        Log.Info("Pass report with photos url get photo: {0}", url);
                        // If the download returns null, the row stays in the report without a
                        // photo.
                        var responce = _functionality.DownloadImage(url);

                        if (responce != null)
                        {
                            item.PhotoPass = responce;
                        }
                    }
                    else
                    {
                        Log.Info("Pass report with photos camera {0} not found", item.Reader);
                    }
                }
            }

            // Numbers are given in storage order and the rows are then sorted by FullName, so
            // LineNumber in the output follows the earlier order.
            var lineNumber = 1;

            foreach (WhereAreWalkingPersonReportData item in data)
            {
                var person = PersonsAndDepartments.GetInstance().AllPersons.FirstOrDefault(s => s.Id == item.Id);

                if (person != null)
                {
                    // Rows whose Id matches a known person get that person's fields through
                    // CopyAll, and other rows keep the values from storage.
                    person.CopyAll<PersonData>(item);
                }

                item.LineNumber = lineNumber;
                // A reader that is not present in readers is shown by its own identifier.
                item.PassagePoint = readers.FirstOrDefault(s => s.Type + ":" + s.Id == item.Reader)?.Name ?? item.Reader;
                lineNumber++;
            }


            return data.OrderBy(o => o.FullName).ToList();
        }
        /// <summary>
        /// Receive the final instance of the report
        /// </summary>
        /// <param name="generateDate">Indication of the date of report</param>
        /// <returns>The final instance of the report</returns>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var columns = new List<Column>();
            // If LineNumber is chosen it always comes first, and the other columns keep the user's
            // order with duplicates removed.
            var distincColumns = Columns.Where(q => q != "LineNumber").Distinct();

            if (Columns.Contains("LineNumber"))
            {
                columns.Add(_getColumn("LineNumber"));
            }

            foreach (var column in distincColumns)
            {
                columns.Add(_getColumn(column));
            }

            List<WhereAreWalkingPersonReportData> dataArray = null;
            var overflowException = false;

            // Any error while loading data is logged, and the report is still rendered, with no
            // rows and the ErrorStackOverflow message in Parameters.
            try
            {
                dataArray = getReportData(generateDate);
            }
            catch(Exception ex)
            {
                Log.Error(ex, "getReportData method");
                overflowException = true;
            }

            // The top-level keys and the members of Parameters are the names the embedded template
            // receives.
            Dictionary<string, object> templateData = new Dictionary<string, object>
            {
                { "MainData", overflowException ? new List<WhereAreWalkingPersonReportData>() : dataArray },
                { "Columns", columns },
                {"VersionData",new { VersionCaption = GetProductVersion() }},
                {"Parameters", new { From = String.Format(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period2"),
                                        from.ToString(DateTimeFormat.DateShortAndTime),
                                        to.ToString(DateTimeFormat.DateShortAndTime)),
                                    ReportCaption = SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME),
                                    GenerateDate=generateDate,
                                    StartDate=from,
                                    EndDate=to,
                                    PersonSortColumn="FullName",
                                    DateSortColumn="DateAndTime",
                                    StackOverflowError = overflowException ? T("Messages", "ErrorStackOverflow") : "" }}
            };
            string template = getTemplateContent(Orientations == Orientation.Portrait ? TEMPLATE : TEMPLATE2);
            // The renderer is disposed on return, and the document it produced is handed back to
            // the caller.
            using (ReportDocumentRenderer reportRenderer = new ReportDocumentRenderer())
            {
                IReportSource result = reportRenderer.RenderDocument(template, templateData);
                result.Document.Name = getDocumentTitle();
                return result;
            }
        }

        /// <summary>
        /// Reads an embedded resource named by the plugin namespace plus the key, for example
        /// 'DRAREREX.Reporting.PeopleCounterPlugin.Templates.multiReportWithPhoto.rst'. If no
        /// resource has that name, the stream is null and the StreamReader constructor throws.
        /// </summary>
        private string getTemplateContent(string templateKey)
        {
            string scheme = "DRAREREX.Reporting.PeopleCounterPlugin." + templateKey;
            Assembly assembly = Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream(scheme);
            string content = new StreamReader(stream).ReadToEnd();
            return content;
        }
        /// <summary>
        /// Receiving output parameters of the column in the final report
        /// </summary>
        /// <param name="name">The name of the column</param>
        /// <returns>Output parameters</returns>
        private Column _getColumn(string name)
        {

            // Names not listed here get width 100 and no format. A Format that is set is used as a
            // .NET format string in the XLSX output. CardBeginDate binds to the 'Begin' field and
            // keeps its own name for display.
            switch (name)
            {
                case "FullName":
                    return new Column { Name = name, Width = 120, Format = null };
                case "Name":
                    return new Column { Name = name, Width = 100, Format = null };
                case "Suname":
                    return new Column { Name = name, Width = 100, Format = null };
                case "Patronymic":
                    return new Column { Name = name, Width = 100, Format = null };
                case "CardCreatedDate":
                    return new Column { Name = name, Width = 110, Format = null };
                case "CardExpiryDate":
                    return new Column { Name = name, Width = 110, Format = null };
                case "PassagePoint":
                    return new Column { Name = name, Width = 140, Format = null };
                case "Date":
                    return new Column { Name = name, Width = 100, Format = DateTimeFormat.Date };
                case "DateTime":
                    return new Column { Name = name, Width = 100, Format = DateTimeFormat.DateShortAndTime };
                case "Time":
                    return new Column { Name = name, Width = 100, Format = "HH:mm:ss" };
                case "LevelAccess":
                    return new Column { Name = name, Width = 120, Format = null };
                case "DepartmentName":
                    return new Column { Name = name, Width = 120, Format = null };
                case "CardBeginDate":
                    return new Column { Name = "Begin", DisplayName = name, Width = 100, Format = DateTimeFormat.Date };
                default:
                    return new Column { Name = name, Width = 100, Format = null };

            }
        }
        /// <summary>
        /// Method to export a report to various formats
        /// </summary>
        /// <param name="stream">The stream into which to export the report</param>
        /// <param name="reportFormat">The format in which to export the report</param>
        /// <param name="generateDate">The date on which the report is generated</param>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx)  // export report to any of the formats, except XLSX
            {
                IReportSource document = GetReportSource(generateDate);
                ReportExporter exporter = new ReportExporter();
                exporter.Export(document.Document, stream, reportFormat.Name);
            }
            else    // export to XLSX
            {
                // XLSX output is written directly without the template, so its columns follow
                // Columns as saved and LineNumber is not moved to the front.
                generateReportXlsxTable(stream, generateDate);
            }
        }
        /// <summary>
        /// Seven widths, one for each spreadsheet column of the sheet.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int>
            {
                 20,
                 25,
                 15,
                 15,
                 15,
                 15,
                 18
            };
        }
        /// <summary>
        /// Writes a title row, a date-range row, a header row of localized column names and then
        /// one row per data item. Unlike GetReportSource, errors from getReportData reach the
        /// caller here.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var dataArray = getReportData(generateDate);
            using (OpenXmlCreator _xlsx = new OpenXmlCreator(stream, T("GridColumn", "Data"), _getColumnWidth()))
            {
                _xlsx.OpenRow();
                _xlsx.addMergeCellElement(1, 0, 7);
                _xlsx.AddHeaderCell(T("Menu", REPORT_NAME), 6, 1);
                _xlsx.CloseRow();
                _xlsx.OpenRow();
                // This row shows dates only, while the template path shows date and time.
                _xlsx.AddCell(String.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 7, 7);
                _xlsx.CloseRow();
                _xlsx.OpenRow();
                foreach (String column in Columns)
                {
                    _xlsx.AddHeaderCell(T("GridColumn", column), 1, 1);
                }
                _xlsx.CloseRow();
                foreach (WhereAreWalkingPersonReportData data in dataArray)
                {
                    _xlsx.OpenRow();
                    foreach (String column in Columns)
                    {
                        var format = _getColumn(column).Format;

                        DateTime date;
                        // A value whose string form parses as a date has the column's format
                        // applied to the parsed DateTime, and any other value has the format
                        // applied to itself. For example, a Time value printed as a full date-time
                        // is written as 'HH:mm:ss'. A column with no format uses ToString in both
                        // branches.
                        if (DateTime.TryParse(data[column].ToString(), out date))
                        {
                            _xlsx.AddCell(format != null ? String.Format("{0:" + format + "}", date) : data[column].ToString(), 2, 1);
                        }
                        else
                        {
                            _xlsx.AddCell(format != null ? String.Format("{0:" + format + "}", data[column]) : data[column].ToString(), 2, 1);
                        }
                    }
                    _xlsx.CloseRow();
                }
            }
        }
        #endregion
    }
}
