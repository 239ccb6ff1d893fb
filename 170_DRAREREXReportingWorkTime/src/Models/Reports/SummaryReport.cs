/*
 * Builds a work-time summary report for one department and an optional set of people over a chosen
 * period, and keeps its settings across serialization and a view-model round trip. The
 * constructors load the department and person lists; the properties hold the user's choices, and
 * InitializeAdditionalViewData feeds the lists to the editors. GetReportSource asks the storage
 * for the data, picks a short or full template and renders it. Generate uses that rendered
 * document for PDF and CSV, but builds XLSX itself row by row from the same storage call. A person
 * list that is null or contains "-1" means every person in the department.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Utility;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export.Pdf;


namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [Serializable]    
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0869")]
    public class SummaryReport : ReportBase
    {
        #region Const

        public const string REPORT_NAME = "Worktime/SummaryReport";
        private const string  DEPARTMENTS_VIEWDATA_KEY= "Departments";
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        private const string PERSONS_VIEWDATA_KEY = "Persons";

        private const string TEMPLATE1 = "Templates.summary.rst";
        private const string TEMPLATE2 = "Templates.summary_short.rst";

        #endregion

        #region Fields

        private readonly IWorkTimeStorage _storage;

        #endregion
        /// <summary>
        /// Builds a report with default settings: the first available department (or an empty id
        /// when none exist), no people chosen, compressed layout and subtotals on, and a fresh
        /// period.
        /// </summary>
        internal SummaryReport(IWorkTimeStorage storage)            
        {
            _storage = storage;
            departments = PD.GetDepartments(PluginType.WorkTime);
            persons = PD.GetPersons(PluginType.WorkTime);
            if (departments.Any())            
                Department = departments.First().Id;            
            else
                Department = "";
            Person = null;
            Compressed = true;
            SubtotalVisible = true;
            Period = new DateTimePeriod();
        }
        /// <summary>
        /// Restores a report written by GetObjectData. The storage comes from the streaming
        /// context, so the caller must pass an IWorkTimeStorage there. The department list is
        /// reloaded from WorkTimeStorageNew, not from PD as in the other constructor.
        /// </summary>
        protected SummaryReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
            departments = WorkTimeStorageNew.GetInstance().GetAvailableWTDepartments().ToList();
            persons = PD.GetPersons(PluginType.WorkTime);


            // A stored department that no longer exists is only logged; the value is kept as it
            // is.
            Department = (String)info.GetValue(ReflectionUtility.GetMemberName(() => Department), typeof(string));
            if (!departments.Any(d => d.Id == Department))
                Log.Warn("The SummaryReport.Department={0} not found in DB.", Department);
            Person = (IEnumerable<String>)info.GetValue(ReflectionUtility.GetMemberName(() => Person), typeof(IEnumerable<String>));
            Compressed = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => Compressed), typeof(bool));
            SubtotalVisible = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => SubtotalVisible), typeof(bool));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        /// <summary>
        /// Writes the five settings under keys taken from the property names, the same keys the
        /// deserialization constructor reads. Renaming one of these properties changes its key, so
        /// data stored under the old name will no longer be found.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            
            si.AddValue(ReflectionUtility.GetMemberName(() => Department), Department);
            si.AddValue(ReflectionUtility.GetMemberName(() => Person), Person);
            si.AddValue(ReflectionUtility.GetMemberName(() => Compressed), Compressed);
            si.AddValue(ReflectionUtility.GetMemberName(() => SubtotalVisible), SubtotalVisible);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        #region Properties

        /// <summary>
        /// Loaded in each constructor and used for the drop-down lists and for turning "all people"
        /// into real ids.
        /// </summary>
        protected List<Department> departments { get; set; }
        protected List<PersonData> persons { get; set; }

        [DropDownListView(ViewDataKey = DEPARTMENTS_VIEWDATA_KEY, IsRequired = true, IsSearchable = true)]
        [LocalizedDisplayName("department_id", ResourceType = typeof(global::DRAREREX.Reporting.WorkTime.Resources))]
        public string Department { get; set; }

        /// <summary>
        /// The person choices depend on Department; the list for it comes from selectPerson, passed
        /// in through the view data.
        /// </summary>
        [DropDownListView(ViewDataKey = PERSONS_VIEWDATA_KEY, DependOn = "Department", IsMultiSelect = true, IsVisibleSelectAll = false)]
        [LocalizedDisplayName("person_id", ResourceType = typeof(global::DRAREREX.Reporting.WorkTime.Resources))]
        public IEnumerable<string> Person { get; set; }

        [LocalizedDisplayName("compressed_report", ResourceType = typeof(global::DRAREREX.Reporting.WorkTime.Resources))]
        [PropertyEditor(ViewDataKey = "Compress", TemplateName = "Boolean")]
        public bool Compressed { get; set; }

        [LocalizedDisplayName("subtotal_visible", ResourceType = typeof(global::DRAREREX.Reporting.WorkTime.Resources))]
        [PropertyEditor(ViewDataKey = "SubVisible", TemplateName = "Boolean")]
        public bool SubtotalVisible { get; set; }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        #endregion

        #region ReportBase members
        /// <summary>
        /// Each key added here must match a ViewDataKey named in the property attributes. People
        /// are given as a function of the department id rather than a fixed list, so the editor can
        /// rebuild them when the department changes.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(DEPARTMENTS_VIEWDATA_KEY, new SelectList(departments, "Id", "Name", Department));
            data.Add(PERSONS_VIEWDATA_KEY, new Func<string, IEnumerable<SelectListItem>>(selectPerson));
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
            data.Add("Compress", Compressed);
            data.Add("SubVisible", SubtotalVisible);
        }

        /// <summary>
        /// Packs the settings into a flat dictionary that SetReportViewModel reads back. The dates
        /// are resolved against generateDate and written in the sortable "s" format. Json is
        /// serialized before Report is set, so the rendered report is not part of the JSON.
        /// </summary>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var viewModel = new BaseReportViewModel();

            viewModel.ReportName = REPORT_NAME;
            viewModel.Values = new Dictionary<string, object>();
            viewModel.Values.Add("Compressed", Compressed);
            viewModel.Values.Add("SubtotalVisible", SubtotalVisible);
            viewModel.Values.Add("Department", Department);
            // A null person selection is stored as "-1", the same marker selectPerson uses for
            // "all".
            viewModel.Values.Add("Person", string.Join(",", Person ?? new[] { "-1" }));
            viewModel.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            viewModel.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            viewModel.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            viewModel.Json = JsonConvert.SerializeObject(viewModel);
            viewModel.Report = GetReportSource(generateDate);
            return viewModel;
        }

        /// <summary>
        /// Reverses GetReportModel. The values must have the same keys and types: the two flags
        /// must be boxed bools, the dates must parse, and the period type is parsed ignoring case.
        /// </summary>
        public override void SetReportViewModel(BaseReportViewModel model)
        {
            Compressed = (bool)model.Values["Compressed"];
            SubtotalVisible = (bool)model.Values["SubtotalVisible"];
            Department = model.Values["Department"].ToString();
            // A comma-joined string such as "12,15" becomes ["12","15"], and "-1" stays as the
            // "all" marker.
            Person = model.Values["Person"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }

        /// <summary>
        /// Lists the people of one department as "Surname Name Patronymic", marking those already
        /// selected. It then adds a final "all" entry with value "-1", which is selected when
        /// nothing was chosen or "-1" was chosen.
        /// </summary>
        private IEnumerable<SelectListItem> selectPerson(string department)
        {
            var list = persons.Where(q => q.DepartmentId == department).Select(
                (person)
                 =>
                new SelectListItem()
                {
                    Value = person.Id.ToString(),
                    Text = string.Format("{0} {1} {2}", person.Surname, person.Name, person.Patronymic),
                    Selected = Person != null && Person.Contains(person.Id)
                }
                ).ToList();
            list.Add(new SelectListItem { Value = "-1", Text = Resources.AllListItems, Selected = Person == null || (Person != null && Person.Contains("-1")) });
            
            return list;
        }

        /// <summary>
        /// Resolves the period against generateDate, fetches the summary data and renders the
        /// template into a document named by getDocumentTitle. The renderer is disposed when the
        /// method returns, and the rendered source is returned.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            // The "all" choice is replaced in the Person property itself with the ids of the
            // department's people, so later reads see the explicit list instead of "-1".
            if (Person == null || Person.Contains("-1"))//all
            {
                Person = persons.Where(q=>q.DepartmentId == Department).Select(s=>s.Id);
            }
            var dataSet = _storage.GetSummaryReportData(Department, string.Join(",", Person), from, to, Compressed);
            IDictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"MainData", dataSet},
                {"VersionData", new {Version = GetProductVersion()} },
                {"Parameters", new TemplateParameters {
                    CurrentDate = DateTime.Now,
                    StartDate = from,
                    EndDate = to,
                    SubtotalVisible = this.SubtotalVisible,
                    MessageIfEmpty = dataSet.Tables[0].Rows.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
                }}
            };
            // The compressed setting picks the short template.
            var documentContent = LocalizationHelper.GetTemplateContent(Compressed ? TEMPLATE2 : TEMPLATE1);

            using (var renderer = new ReportDocumentRenderer())
            {
                var source = renderer.RenderDocument(documentContent, parameters);
                source.Document.Name = getDocumentTitle();
                return source;
            }            
        }

            
        #endregion

        /// <summary>
        /// Returns a flag combination listing the period types the editor offers: a user-defined
        /// period plus the fixed lengths from day to year.
        /// </summary>
        protected DatePeriodType getAvailablePeriodTypes()
        {
            return DatePeriodType.UserDefinedPeriod | DatePeriodType.Day | DatePeriodType.Pentad | DatePeriodType.Decade | DatePeriodType.Week | DatePeriodType.HalfMonth | DatePeriodType.Month | DatePeriodType.AdjacentMonths | DatePeriodType.Year | DatePeriodType.Quarter;
        }

        /// <summary>
        /// Ten widths, one for each column of the full XLSX layout; the first, wider one holds the
        /// full name.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int> { 25, 15, 15, 15, 15, 15, 15, 15, 15, 15 };
        }

        /// <summary>
        /// XLSX is written directly as a table, while PDF and CSV export the rendered document
        /// under the format's name. Both paths turn "all" into explicit person ids, and this is
        /// also saved back into Person.
        /// </summary>
        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {

           var from = Period.GetFrom(generateDate);
           var to = Period.GetTo(generateDate);
            if(reportFormat == ReportFormat.Xlsx)
            {
                if (Person == null || Person.Contains("-1"))//all
                {
                    Person = persons.Where(q => q.DepartmentId == Department).Select(s => s.Id);
                }
                this.generateReportXlsxTable(stream, String.Join(",", Person), Department, Compressed, from, to);
            }
            else
            {
                var reportSource = GetReportSource(generateDate);
                var exporter = new ReportExporter();
                exporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
        }

        /// <summary>
        /// Writes the summary as a spreadsheet. The first row shows the department header and the
        /// value in column 5 of the first data row. The second row holds the column headers: five
        /// in compressed mode, ten otherwise. One row follows for each data record. When the data
        /// table is empty, nothing is written to the stream.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, String personId, String departmentId, bool compressed, DateTime from, DateTime to)
        {
            var dataSet = _storage.GetSummaryReportData(departmentId, personId, from, to, compressed);
            if (dataSet.Tables["Data"].Rows.Count > 0)
            {
                using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
                {
                    creator.OpenRow();
                    creator.AddHeaderCell(Resources.department_id);
                    creator.AddCell(dataSet.Tables["data"].Rows[0].ItemArray[5].ToString(), OpenXmlCreator.DefaultCellStyleIndex);
                    creator.CloseRow();
                    creator.OpenRow();

                    if (compressed)
                    {
                        creator.AddHeaderCell(Resources.FullName);
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "DateAndDayOfWeek"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "WorkedHours"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "BreachOfTimeLimitBalance"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "RegulationHours"));
                    }
                    else
                    {
                        creator.AddHeaderCell(Resources.FullName);
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "DateAndDayOfWeek"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "Arrival"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "Leaving"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "WorkedHours"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "AmountOfLeaving"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "DurationOfLeaving"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "VoucherCopy"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "BreachOfTimeLimitBalance"));
                        creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "RegulationHours"));                        
                    }
                    creator.CloseRow();

                    foreach (DataRow row in dataSet.Tables["data"].Rows)
                    {
                        creator.OpenRow();
                        if (compressed)
                        {
                            // Columns 1 to 3 are joined with spaces to fill the full-name cell.
                            creator.AddCell(row.ItemArray[1] + " " + row.ItemArray[2] + " " + row.ItemArray[3], OpenXmlCreator.DefaultCellStyleIndex);
                            creator.AddCell(OperationsDateTime.ToDateString(row.ItemArray[6]), OpenXmlCreator.DefaultCellStyleIndex);
                            int? nTimeWorked = row.ItemArray[9] as int?;
                            creator.AddCell(OperationsDateTime.ToTimeString(nTimeWorked), getStyleForWorkedHours(row.ItemArray[9], row.ItemArray[13]));
                            // Shows surplus and shortfall together, for example worked 500 against
                            // 480 scheduled gives "+" for 20 and "-" for 0.
                            creator.AddCell(string.Format("+{0}/-{1}", OperationsDateTime.ToTimeString(Overtime(row.ItemArray[9], row.ItemArray[13])),
                               OperationsDateTime.ToTimeString(TimeDeficit(row.ItemArray[9], row.ItemArray[13]))), OpenXmlCreator.DefaultCellStyleIndex);
                            int? nTimeBalance = row.ItemArray[13] as int?;
                            creator.AddCell(OperationsDateTime.ToTimeString(nTimeBalance), OpenXmlCreator.DefaultCellStyleIndex);
                        }
                        else
                        {
                            creator.AddCell(row.ItemArray[1] + " " + row.ItemArray[2] + " " + row.ItemArray[3], OpenXmlCreator.DefaultCellStyleIndex);
                            creator.AddCell(OperationsDateTime.ToDateString(row.ItemArray[6]), OpenXmlCreator.DefaultCellStyleIndex);
                            creator.AddCell(OperationsDateTime.ToTimeString(row.ItemArray[7], false), OpenXmlCreator.DefaultCellStyleIndex);
                            creator.AddCell(OperationsDateTime.ToTimeString(row.ItemArray[8], false), OpenXmlCreator.DefaultCellStyleIndex);
                            int? nTimeWorked = row.ItemArray[9] as int?;
                            creator.AddCell(OperationsDateTime.ToTimeString(nTimeWorked), getStyleForWorkedHours(row.ItemArray[9], row.ItemArray[13]));
                            // This cell is highlighted only when column 8 has a value and column
                            // 15 is above zero.
                            creator.AddCell(row.ItemArray[14].ToString(), row.ItemArray[8] != DBNull.Value && Convert.ToInt32(row.ItemArray[15]) > 0 ? OpenXmlCreator.HightlightedCellStyleIndex : OpenXmlCreator.DefaultCellStyleIndex);
                            int? nLong = row.ItemArray[10] as int?;
                            int? nDuration = row.ItemArray[16] as int?;
                            // Columns 10 and 16 are shown together in one cell, separated by " /
                            // ".
                            creator.AddCell(OperationsDateTime.ToTimeString(nLong) + " / " + OperationsDateTime.ToTimeString(nDuration), OpenXmlCreator.DefaultCellStyleIndex);
                            creator.AddCell(row.ItemArray[11].ToString(), OpenXmlCreator.DefaultCellStyleIndex);
                            creator.AddCell(string.Format("+{0}/-{1}", OperationsDateTime.ToTimeString(Overtime(row.ItemArray[9], row.ItemArray[13])),
                                OperationsDateTime.ToTimeString(TimeDeficit(row.ItemArray[9], row.ItemArray[13]))), OpenXmlCreator.DefaultCellStyleIndex);
                            int? nTimeBalance = row.ItemArray[13] as int?;
                            creator.AddCell(OperationsDateTime.ToTimeString(nTimeBalance), OpenXmlCreator.DefaultCellStyleIndex);
                        }
                        creator.CloseRow();
                    }
                }
            }
        }

        /// <summary>
        /// Returns how far worked time exceeds scheduled time, never below zero. If either value is
        /// missing it returns 0. Example: 500 and 480 give 20, while 450 and 480 give 0.
        /// </summary>
        private int Overtime(object timeWorked, object timeScheduled)
        {
            if (timeWorked == DBNull.Value || timeScheduled == DBNull.Value)
                return 0;

            int diff = (int)timeWorked - (int)timeScheduled;
            if (diff >= 0)
                return diff;
            return 0;
        }

        /// <summary>
        /// Returns how far worked time falls short of scheduled time, never below zero. Missing
        /// worked time counts as zero, so 480 scheduled with nothing worked gives 480. With no
        /// schedule it returns 0.
        /// </summary>
        private int TimeDeficit(object timeWorked, object timeScheduled)
        {
            if (timeScheduled == DBNull.Value)
                return 0;

            int diff = (int)timeScheduled - (timeWorked == DBNull.Value ? 0 : (int)timeWorked);
            if (diff >= 0)
                return diff;
            return 0;
        }

        /// <summary>
        /// Highlights the worked-hours cell when worked time is below schedule (450 against 480),
        /// or when worked time is missing and a schedule above zero exists. Any other case uses the
        /// default style.
        /// </summary>
        private uint getStyleForWorkedHours(object timeWorked, object timeScheduled)
        {
            return timeWorked != DBNull.Value && timeScheduled != DBNull.Value && Convert.ToInt32(timeWorked) < Convert.ToInt32(timeScheduled) ||
                timeWorked == DBNull.Value && timeScheduled != DBNull.Value && Convert.ToInt32(timeScheduled) > 0 ?
                OpenXmlCreator.HightlightedCellStyleIndex : OpenXmlCreator.DefaultCellStyleIndex;
        }


        /// <summary>
        /// Offers exactly these three formats; Generate writes XLSX itself and passes the other two
        /// to the exporter.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new IReportFormat[] { ReportFormat.Xlsx, ReportFormat.Pdf, ReportFormat.Csv };
        }
    }
}
