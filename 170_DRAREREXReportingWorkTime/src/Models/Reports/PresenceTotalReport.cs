/*
 * Builds a presence-at-workplace total report for the work-time section, filtered by person
 * details, post, course, category, specialty, time-in and time-out ranges and a presence-duration
 * condition. The filter values live in properties, are written by GetObjectData and read back by
 * the serialization constructor, and are offered to the editor through view data built from
 * personnel lists that each constructor loads from IWorkTimeStorage. Generate picks one of two
 * outputs. For Xlsx it writes a sheet row by row with OpenXmlCreator. For every other format it
 * renders a template through GetReportSource and exports the result. Both paths pass the same
 * filter arguments to GetPresenceTotalReportData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;

using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.URV;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Utility;
using System.Runtime.Serialization;
using System.Data;
using System.IO;
using DRAREREX.Logging;
using System.Linq.Expressions;
using DRAREREX.Localization;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// The Serializable attribute, the GetObjectData override and the protected (SerializationInfo,
    /// StreamingContext) constructor together make up the custom serialization pair, so every
    /// persisted property must appear in both members.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name=REPORT_NAME, Guid="E2882E4D-0FB1-4945-8859-075EA5BE0823", AccessKey="ExtendedPresenceReportInWorkplace")]
    internal class PresenceTotalReport : BaseURVReport
    {
        #region Constants

        /// <summary>
        /// Besides naming the report in its metadata, this value is the key that looks up the
        /// localized sheet title under "Menu" in the Xlsx output.
        /// </summary>
        public const string REPORT_NAME = "Worktime/PresenceTotalReport";

        /// <summary>
        /// Template resource used when IsGroupDepartment is true; TEMPLATE2 is used when it is
        /// false.
        /// </summary>
        private const string TEMPLATE1 = "Templates.presence-on-workplace-total.rst";
        private const string TEMPLATE2 = "Templates.presence-on-workplace-total-withoutGrouping.rst";

        #endregion

        #region Fields

        /// <summary>
        /// Reference lists used only to fill the editor drop-downs. They are not written by
        /// GetObjectData, so both constructors reload them from storage.
        /// </summary>
        private IEnumerable<PostPersonnel> _postions;
        private IEnumerable<CoursePersonnel> _courses;
        private IEnumerable<CategoryPersonnel> _categories;
        private IEnumerable<SpecialtyPersonnel> _specialties;
        /// <summary>
        /// Data source for the lookups and the report query. It is not serialized; after
        /// deserialization it comes from StreamingContext.Context.
        /// </summary>
        private IWorkTimeStorage _storage;

        #endregion

        #region Properties

        /// <summary>
        /// Free-text filter passed unchanged to the storage query. A new report leaves it null,
        /// because the first constructor never assigns it.
        /// </summary>
        [LocalizedDisplayName("Tabnum", ResourceType = typeof(Resources))]
        [PropertyEditor(TemplateName = "StringParameter")]
        public string Tabnum { get; set; }

        [PropertyEditor(TemplateName = "StringParameter")]
        [LocalizedDisplayName("ContractNumber", ResourceType = typeof(Resources))]
        public string ContractNumber { get; set; }

        [LocalizedDisplayName("Name", ResourceType = typeof(Resources))]
        [PropertyEditor(TemplateName = "StringParameter")]
        public string FirstName { get; set; }

        [LocalizedDisplayName("Surname", ResourceType = typeof(Resources))]
        [PropertyEditor(TemplateName = "StringParameter")]
        public string SurName { get; set; }

        [LocalizedDisplayName("Patronymic", ResourceType = typeof(Resources))]
        [PropertyEditor(TemplateName = "StringParameter")]
        public string Patronymic { get; set; }

        /// <summary>
        /// The ViewDataKey must match the "Posts" key added in InitializeAdditionalViewData. A null
        /// or empty value corresponds to the "all" list item.
        /// </summary>
        [DropDownListView(ViewDataKey = "Posts")]
        [LocalizedDisplayName("Position", ResourceType = typeof(Resources))]
        public string Post { get; set; }

        [DropDownListView(ViewDataKey = "Courses")]
        [LocalizedDisplayName("Course", ResourceType = typeof(Resources))]
        public string Course { get; set; }

        [DropDownListView(ViewDataKey = "Categories")]
        [LocalizedDisplayName("Category", ResourceType = typeof(Resources))]
        public string Category { get; set; }

        [DropDownListView(ViewDataKey = "Specialties")]
        [LocalizedDisplayName("Specialty", ResourceType = typeof(Resources))]
        public string Specialty { get; set; }

        /// <summary>
        /// TimeBegin and TimeEnd are passed to the storage query as the time-in bounds.
        /// TimeOutPeriod supplies the time-out bounds in the same way.
        /// </summary>
        [TimeRangeEditor(ViewDataKey = "TimesInPeriod")]
        [LocalizedDisplayName("TimeIn", ResourceType = typeof(Resources))]
        public TimeRange TimeInPeriod { get; set; }

        [LocalizedDisplayName("TimeOut", ResourceType = typeof(Resources))]
        [TimeRangeEditor(ViewDataKey = "TimesOutPeriod")]
        public TimeRange TimeOutPeriod { get; set; }

        /// <summary>
        /// The query receives the Condition as its enum name and the Time truncated to whole
        /// seconds, so 1 h 30 min becomes 5400.
        /// </summary>
        [LocalizedDisplayName("PeriodPresence", ResourceType = typeof(Resources))]
        [MoreOrLessTimeEditor(ViewDataKey = "PeriodPresenceRange")]
        public MoreOrLessTime PeriodPresence { get; set; }

        /// <summary>
        /// Selects between the two templates in GetReportSource. It has no effect on the Xlsx
        /// output, which always writes the same flat table.
        /// </summary>
        [LocalizedDisplayName("IsGroupDepartment", ResourceType = typeof(Resources))]
        public bool IsGroupDepartment { get; set; }
        #endregion

        /// <summary>
		/// Конструктор без контекста сериализации.
        /// Вызывается при создании нового объекта.
		/// </summary>
		public PresenceTotalReport(IWorkTimeStorage storage) : base(PluginType.WorkTime) 
		{
			// Storage.
			_storage = storage;

            // A null storage throws NullReferenceException here, so callers must always supply
            // one.
            _postions = _storage.GetPostPersonnel();

            _courses = _storage.GetCoursePersonnel();

            _categories = _storage.GetCategoryPersonnel();

            _specialties = _storage.GetSpecialtyPersonnel();

            // пользовательские параметры

            Post = null;
            Course = null;
            Category = null;
            Specialty = null;

            this.TimeInPeriod = new TimeRange();
            this.TimeOutPeriod = new TimeRange();
            // Defaults to a condition of at least zero seconds, paired with empty time ranges.
            this.PeriodPresence = new MoreOrLessTime(new TimeSpan(0, 0, 0)) { Condition = MoreLess.MoreOrEqually };
            // Grouping is on by default, so a new report renders with TEMPLATE1.
            this.IsGroupDepartment = true;
        }

        /// <summary>
        ///  Конструктор с контекстом сериализации.
        /// </summary>
        protected PresenceTotalReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // This path does not go through base(PluginType.WorkTime), so the section is set
            // here to match the other constructor.
            sectionReport = PluginType.WorkTime;

            // Whoever deserializes must put an IWorkTimeStorage into the StreamingContext. Another
            // object type fails this cast, and a null context value throws on the next call.
            _storage = (IWorkTimeStorage)context.Context;

            _postions = _storage.GetPostPersonnel();

            _courses = _storage.GetCoursePersonnel();

            _categories = _storage.GetCategoryPersonnel();

            _specialties = _storage.GetSpecialtyPersonnel();

            // пользовательские параметры

            Tabnum = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Tabnum), typeof(string));
            // Keys come from the property names through ReflectionUtility.GetMemberName and must
            // match those written in GetObjectData. SerializationInfo.GetValue throws when a key
            // is missing, so renaming a property breaks reading data stored under the old name.
            ContractNumber = (string)info.GetValue(ReflectionUtility.GetMemberName(() => ContractNumber), typeof(string));
            FirstName = (string)info.GetValue(ReflectionUtility.GetMemberName(() => FirstName), typeof(string));
            SurName = (string)info.GetValue(ReflectionUtility.GetMemberName(() => SurName), typeof(string));
            Patronymic = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Patronymic), typeof(string));
            Post = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Post), typeof(string));
            Course = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Course), typeof(string));
            Category = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Category), typeof(string));
            Specialty = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Specialty), typeof(string));
            // The value is unboxed to bool, so the stored entry must be a bool.
            IsGroupDepartment = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => IsGroupDepartment), typeof(bool));

            this.TimeInPeriod = (TimeRange)info.GetValue(ReflectionUtility.GetMemberName(() => TimeInPeriod), typeof(TimeRange));

            this.TimeOutPeriod = (TimeRange)info.GetValue(ReflectionUtility.GetMemberName(() => TimeOutPeriod), typeof(TimeRange));

            this.PeriodPresence = (MoreOrLessTime)info.GetValue(ReflectionUtility.GetMemberName(() => PeriodPresence), typeof(MoreOrLessTime));
        }

        /// <summary>
        /// Writes the same thirteen keys that the serialization constructor reads. A new persisted
        /// property has to be added to both members, or it will be lost or fail to load.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // The base state is stored first, so the base serialization constructor can restore it
            // before this class reads its own keys.
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Tabnum), this.Tabnum);
            si.AddValue(ReflectionUtility.GetMemberName(() => ContractNumber), this.ContractNumber);
            si.AddValue(ReflectionUtility.GetMemberName(() => FirstName), this.FirstName);
            si.AddValue(ReflectionUtility.GetMemberName(() => SurName), this.SurName);
            si.AddValue(ReflectionUtility.GetMemberName(() => Patronymic), this.Patronymic);
            si.AddValue(ReflectionUtility.GetMemberName(() => Post), Post);
            si.AddValue(ReflectionUtility.GetMemberName(() => Course), Course);
            si.AddValue(ReflectionUtility.GetMemberName(() => Category), Category);
            si.AddValue(ReflectionUtility.GetMemberName(() => Specialty), Specialty);

            si.AddValue(ReflectionUtility.GetMemberName(() => TimeInPeriod), TimeInPeriod);
            si.AddValue(ReflectionUtility.GetMemberName(() => TimeOutPeriod), TimeOutPeriod);
            si.AddValue(ReflectionUtility.GetMemberName(() => PeriodPresence), PeriodPresence);
            si.AddValue(ReflectionUtility.GetMemberName(() => IsGroupDepartment), IsGroupDepartment);
        }

        #region ISelectableDate Members
        /// <summary>
        /// Supplies the editor with the data named by the ViewDataKey attributes on the properties:
        /// four drop-down lists and the three time editors.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            #region Init of DropDownLists

            // Each list starts with an "all" item whose value is empty and which is selected while
            // the filter is null or empty. It is followed by one item per name from storage, with
            // the name used as both value and text, and that value is what the query later
            // receives.
            data.Add("Posts", 

                new[] 
                { 
                    new SelectListItem {Value = string.Empty, Text = Resources.AllListItems , Selected = string.IsNullOrEmpty(Post)}
                }
                .Union(_postions.Select(x =>
                    new SelectListItem { Value = x.Name, Text = x.Name }
                    ))
                    .ToArray());

            data.Add("Courses",

                new[]
                {
                    new SelectListItem {Value = string.Empty, Text = Resources.AllListItems, Selected=string.IsNullOrEmpty(Course)}
                }
                .Union(_courses.Select(x =>
                    new SelectListItem {Value = x.Name, Text = x.Name}
                )).ToArray());

            data.Add("Categories",

                new[]
                {
                    new SelectListItem {Value = string.Empty, Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(Category)}
                }
                .Union(_categories.Select(x =>
                    new SelectListItem {Value = x.Name, Text = x.Name}
                )).ToArray());

            data.Add("Specialties",

                new[]
                {
                    new SelectListItem {Value = string.Empty , Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(Specialty)}
                }
                .Union(_specialties.Select(x =>
                    new SelectListItem {Value = x.Name, Text = x.Name}
                )).ToArray());

            #endregion  

            // The current objects are handed over as they are, so the time editors show the values
            // already set on the report.
            data.Add("TimesInPeriod", TimeInPeriod);
            data.Add("TimesOutPeriod", TimeOutPeriod);
            data.Add("PeriodPresenceRange", PeriodPresence);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Метод получения представления отчета
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            // The date bounds come from the base Period relative to generateDate.
            // GetPresenceTotalReportData receives them after the time-of-day ranges.
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // The argument order here must match generateReportXlsxTable and the storage
            // signature, because several adjacent parameters share a type and a swap would not be
            // caught by the compiler.
            DataSet dslist = _storage.GetPresenceTotalReportData(
                GetListSelectedPersons(),
                TimeInPeriod.TimeBegin,
                TimeInPeriod.TimeEnd,
                TimeOutPeriod.TimeBegin,
                TimeOutPeriod.TimeEnd,
                from,
                to,
                PeriodPresence.Condition.ToString(),
                (int)PeriodPresence.Time.TotalSeconds,
                SurName,
                FirstName,
                Patronymic,
                Tabnum,
                ContractNumber,
                Post,
                Specialty,
                Category,
                Course);

            // The keys are the names the template binds to. MessageIfEmpty is the localized
            // "NoData" text when the second table has no rows and an empty string otherwise; the
            // second table is read by index, so the result set must contain at least two tables.
            var additional = new Dictionary<string, object>
                             {
                                 { 
                                     "MainData", dslist 
                                 },
                                 { 
                                     "VersionData", new { Version = GetProductVersion() }
                                 },
                                 {
                                     "Parameters", new TemplateParameters()
                                     {
                                        CurrentDate = DateTime.Now ,
                                        StartDate = from,
                                        EndDate = to,
                                        MessageIfEmpty = dslist.Tables[ 1 ].Rows.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
                                     }
                                 }
                             };

            // The template is loaded through LocalizationHelper by resource name and chosen by the
            // grouping flag.
            var serializedTemplate = LocalizationHelper.GetTemplateContent(IsGroupDepartment ? TEMPLATE1 : TEMPLATE2);
            // The renderer is disposed when this block exits, after the rendered source has been
            // named and returned.
            using (var renderer = new ReportDocumentRenderer())
            {
                var reportSource = renderer.RenderDocument(serializedTemplate, additional);
                // The document name comes from getDocumentTitle, so exported files carry the
                // report title.
                reportSource.Document.Name = getDocumentTitle();

                return reportSource;
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The combined flags limit the period choices to day, week, month and a user-defined
        /// range.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return (DatePeriodType.Day | DatePeriodType.Week | DatePeriodType.Month | DatePeriodType.UserDefinedPeriod);
        }

        /// <summary>
        /// There are ten widths, one for each column written by generateReportXlsxTable, in the
        /// same order as the header cells.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            List<int> result = new List<int>()
            {
                25,
                20,
                20,
                15,
                20,
                20,
                20,
                25,
                25,
                25
            };

            return result;

        }

        /// <summary>
        /// Создание отчёта
        /// </summary>
        /// <param name="stream">поток-приёмник</param>
        /// <param name="reportFormat">формат отчёта</param>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // These bounds are used only by the Xlsx branch; GetReportSource computes its own from
            // the same generateDate.
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Any format other than Xlsx goes through template rendering and ReportExporter, which
            // receives the format's Name.
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportSource = GetReportSource(generateDate);
                var reportExporter = new ReportExporter();
                reportExporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                // The Xlsx branch bypasses the templates and therefore ignores IsGroupDepartment.
                generateReportXlsxTable(stream, GetListSelectedPersons(), from, to);
            }
        }
        #endregion


        /// <summary>
        /// Runs the same query as GetReportSource with the caller's person list and dates. It then
        /// writes a title row, a date-range row, a header row and one row per record of the
        /// "Person" table.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, List<string> personsIds, DateTime from, DateTime to)

        {
            DataSet dslist = _storage.GetPresenceTotalReportData(
                personsIds,
                TimeInPeriod.TimeBegin,
                TimeInPeriod.TimeEnd,
                TimeOutPeriod.TimeBegin,
                TimeOutPeriod.TimeEnd,
                from,
                to,
                PeriodPresence.Condition.ToString(),
                (int)PeriodPresence.Time.TotalSeconds,
                SurName,
                FirstName,
                Patronymic,
                Tabnum,
                ContractNumber,
                Post,
                Specialty,
                Category,
                Course);

            // The sheet name is the localized "Data" string, and the ten widths are supplied at
            // creation.
            using (var sw = new OpenXmlCreator(
                stream,
                SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"),
                _getColumnWidth()))
            {
                sw.OpenRow();

                sw.addMergeCellElement(1, 0, 10);

                // The sheet title is looked up with REPORT_NAME as the key in the "Menu" section.
                sw.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);

                sw.CloseRow();
                
                sw.OpenRow();

                // Both bounds are formatted with DateTimeFormat.Date and placed into the localized
                // from–to pattern.
                sw.AddCell(string.Format(Resources.DateIntervalFromTo,
                    from.ToString(DateTimeFormat.Date),
                    to.ToString(DateTimeFormat.Date)), 13, 10);

                sw.CloseRow();

                #region Column Titles

                sw.OpenRow();

                // There are ten headers, and their order must match the ten cells written for each
                // data row and the ten entries in _getColumnWidth.
                sw.AddHeaderCell(Resources.Department, 9, 1);

                sw.AddHeaderCell(Resources.Tabnum, 9, 1);

                sw.AddHeaderCell(Resources.Surname, 9, 1);

                sw.AddHeaderCell(Resources.Name, 9, 1);

                sw.AddHeaderCell(Resources.Patronymic, 9, 1);

                sw.AddHeaderCell(Resources.Position, 9, 1);

                sw.AddHeaderCell(Resources.Category, 9, 1);

                sw.AddHeaderCell(Resources.Course, 9, 1);

                sw.AddHeaderCell(Resources.TimeArena, 9, 1);

                sw.AddHeaderCell(Resources.MiddleTimeArena, 9, 1);

                sw.CloseRow();


                #endregion

                int numberFont = 11;
                // numberFont starts at 11 and is passed to every cell of the current row.
                foreach (DataRow rw in dslist.Tables["Person"].Rows)
                {
                    sw.OpenRow();

                    // Columns are read by position, not by name: 13 department, 8 tab number, 1
                    // surname, 2 first name, 3 patronymic, 4 position, 7 category and 6 course.
                    // Changing the column order of the storage result shifts these cells.
                    sw.AddCell((rw.ItemArray[13].ToString()), numberFont, 1);

                    sw.AddCell((rw.ItemArray[8].ToString()), numberFont, 1);

                    sw.AddCell((rw.ItemArray[1].ToString()), numberFont, 1);

                    sw.AddCell((rw.ItemArray[2].ToString()), numberFont, 1);

                    sw.AddCell((rw.ItemArray[3].ToString()), numberFont, 1);

                    sw.AddCell((rw.ItemArray[4].ToString()), numberFont, 1);

                    sw.AddCell((rw.ItemArray[7].ToString()), numberFont, 1);

                    sw.AddCell((rw.ItemArray[6].ToString()), numberFont, 1);

                    // Item 11 is written as the total time through
                    // OperationsDateTime.ToTimeString.
                    sw.AddCell(OperationsDateTime.ToTimeString(rw.ItemArray[11], false), numberFont, 1);

                    // Integer division of item 11 by item 10 truncates, so 3700 / 3 gives 1233.
                    // Both items must be boxed int or the unboxing casts throw
                    // InvalidCastException, and a zero in item 10 throws DivideByZeroException.
                    int avrTmListArena = (int)rw.ItemArray[11] / (int)rw.ItemArray[10];

                    sw.AddCell(OperationsDateTime.ToTimeString(avrTmListArena, false), numberFont, 1);
                    sw.CloseRow();

                    // Alternates the value per row, giving 11, 10, 11 and so on, so neighbouring
                    // rows differ.
                    numberFont = (numberFont == 11 ? 10 : 11);
                }
            }
        }
    }
}
