/*
 * Builds a report from the storage's no-come query for the selected persons, a day count and a
 * start date, and renders it either through a report template or as an Xlsx sheet. The two
 * settings survive binary serialization through the protected constructor and GetObjectData. They
 * also round-trip, with the period and selection, through the string-keyed Values of a
 * BaseReportViewModel. Both output paths call _getReportData, which enriches each row with person
 * details and a point name and can then drop locked users. Generate picks the path by format.
 */
using DRAREREX.Reporting.AccessManager;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.AccessManager.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Reporting.AccessManager.Code;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    /// <summary>
    /// REPORT_NAME is reused as the view-model name and as the localization key for the menu title,
    /// so changing it affects all three.
    /// </summary>
    [ReportMetadata(Name = REPORT_NAME, Guid = "53FFF69E-03CF-45EE-864E-CDFB727668DC")]
    [Serializable]
    class NoCommeEmployeesReport : BaseURVReport
    {
        public const string REPORT_NAME = "AccessManager/NoCommeEmployeesReport";

        /// <summary>
        /// Resource name read by LocalizationHelper.GetTemplateContent; only the non-Xlsx path uses
        /// this template.
        /// </summary>
        private const string TEMPLATE = "Templates.no_comme_employees.rst";

        /// <summary>
        /// Day count passed to the storage query as countDays. The key "LongAgo" must match the key
        /// added in InitializeAdditionalViewData and in the model's Values.
        /// </summary>
        [PropertyEditor(ViewDataKey = "LongAgo", TemplateName = "Int32Parameter")]
        [LocalizedDisplayName("GridColumn", "HowLongAgo")]
        public int HowLongAgo { get; set; }

        [LocalizedDisplayName("IgnoreLocked_users")]
        [CheckListBox(REPORT_NAME, "ErrorIfNotSelectedStatus", ViewDataKey = "LockedUser", GroupName = "Statuses")]
        public bool IgnoreLockedUsers { get; set; }

        public NoCommeEmployeesReport(string browser = "IE")
            : base(PluginType.AccessManager, "IE")
        {
            // Default window of 15 days until the user or a deserialized state overrides it.
            HowLongAgo = 15;
            isOnlyDepartmentsTree = true;
        }

        protected NoCommeEmployeesReport(System.Runtime.Serialization.SerializationInfo info,
               System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Entries are read under names from GetMemberName, so they must match the names
            // written in GetObjectData. A missing entry makes GetValue throw.
            HowLongAgo = (int)info.GetValue(ReflectionUtility.GetMemberName(() => HowLongAgo), typeof(int));
            IgnoreLockedUsers = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => IgnoreLockedUsers), typeof(bool));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si,
                System.Runtime.Serialization.StreamingContext context)
        {
            // Base state is written first, then the two report-specific values under the same
            // member names the deserializing constructor reads.
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => HowLongAgo), HowLongAgo);
            si.AddValue(ReflectionUtility.GetMemberName(() => IgnoreLockedUsers), IgnoreLockedUsers);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add("LongAgo", HowLongAgo);
            data.Add("LockedUser", IgnoreLockedUsers);
        }

        /// <summary>
        /// Values is filled before Json is produced, so Json carries ReportName and Values; Report
        /// is assigned only after serialization, so Json does not contain the rendered report.
        /// </summary>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var result = new BaseReportViewModel();
            result.ReportName = REPORT_NAME;
            result.Values = new Dictionary<string, object>();
            // The "s" sortable format (yyyy-MM-ddTHH:mm:ss) is what DateTime.Parse in
            // SetReportViewModel reads back.
            result.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            result.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            result.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            result.Values.Add("LongAgo", HowLongAgo);
            result.Values.Add("LockedUser", IgnoreLockedUsers);
            // Ids are comma-joined and later split on commas, so an id containing a comma would
            // come back as two. An empty selection becomes "" and splits back into one empty
            // string.
            result.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));

            result.Json = JsonConvert.SerializeObject(result);
            result.Report = GetReportSource(generateDate);
            return result;
        }

        /// <summary>
        /// Reverses GetReportModel. Each of the six keys must be present, or the dictionary indexer
        /// throws.
        /// </summary>
        public override void SetReportViewModel(BaseReportViewModel model)
        {
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            // Case-insensitive parse of the name written by ToString in GetReportModel.
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            HowLongAgo = int.Parse(model.Values["LongAgo"].ToString());
            // A direct cast, not a parse as for LongAgo, so the stored value must already be a
            // boxed bool.
            IgnoreLockedUsers = (bool)model.Values["LockedUser"];
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
        }

        /// <summary>
        /// Получает данные о сотрудниках, которые отсутствовали в течении N дней, начиная с указанной даты
        /// </summary>
        /// <param name="countDays">Количество кол-во дней</param>
        /// <param name="date">Начальная дата - момент времени, откуда отчитываемся в течении countDays дней назад</param>
        private List<NoCommeEmployees> _getReportData(int countDays, string[] departmentsIds, DateTime date)
        {
            // Rows are fetched for the selected persons with the day count and the anchor date.
            var data = AccessManagerStorage.GetInstance().GetNoCommeEmployeesData(GetListSelectedPersons().ToArray(), countDays, date);
            // Point list whose entries hold a PointsArray plus reader fields; both are searched
            // below.
            var points = PersonsAndDepartments.GetInstance().AllPointPassWithLevelAccess;

            foreach (var item in data)
            {
                // Finds the person for this row by id; GetPersons is called again on every
                // iteration.
                var person = ReportBase.PD.GetPersons(PluginType.AccessManager).FirstOrDefault(s => s.Id == item.PersonId);
                // LastPointPass must look like "type:id", e.g. "A:7" gives objtype "A" and objid
                // "7". A value without a colon makes arr[1] throw.
                string[] arr = item.LastPointPass.Split(':');

                item.objtype = arr[0];
                item.objid = arr[1];

                // Rows with no matching person keep their raw "type:id" text and get no copied
                // person fields.
                if (person != null)
                {
                    person.CopyAll(item);

                    // First looks for any point in any PointsArray with the same type and id.
                    // Failing that, it looks for an entry whose reader matches and wraps it as a
                    // PointPass.
                    var point = points.SelectMany(s => s.PointsArray).FirstOrDefault(q => q.Type == item.objtype && q.Id == item.objid);
                    if (point == null)
                        point = points.Where(q => q.ReaderType == item.objtype && q.ReaderId == item.objid).Select(s => new PointPass() { Id = s.ReaderId, Name = s.ReaderName, Type = s.ReaderType }).FirstOrDefault();

                    // When neither search matches, LastPointPass keeps the raw "type:id" text.
                    if (point != null)
                    {
                        item.LastPointPass = point.Name;
                    }

                }
            }
            // The locked filter runs after enrichment and keeps only rows with is_locked equal to
            // 0.
            if (IgnoreLockedUsers)
                return data.Where(q => q.is_locked == 0).ToList();
            return data;
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var startDate = Period.GetFrom(generateDate);
            var endDate   = Period.GetTo(generateDate);
            return _getReportSource(GetListSelectedPersons(), startDate, endDate);
        }

        private IReportSource _getReportSource(List<string> ids, DateTime from, DateTime to)
        {
            // The window is anchored at the period start (from); the period end appears only in
            // the template parameters.
            var data = _getReportData(HowLongAgo, GetListSelectedDepartment().ToArray(), from);

            // The rows are paired with the day count in a tuple so the template gets both under
            // "PersonData".
            var repModel = new Dictionary<string, object>
            {
                {"PersonData", Tuple.Create(data, HowLongAgo)},
                {"VersionData", new XmlData<string>(GetProductVersion())},
                {"Parameters", new TemplateParameters       {CurrentDate = DateTime.Now,
                                                            StartDate = from,
                                                            EndDate = to,
                                                            NoData = data.Count == 0}}
            };

            var content = LocalizationHelper.GetTemplateContent(TEMPLATE);

            using (ReportDocumentRenderer render = new ReportDocumentRenderer())
            {
                IReportSource reportSource = render.RenderDocument(content, repModel);
                // Names the document with the localized menu title followed by the current time.
                reportSource.Document.Name = _getDocumentTitle();
                return reportSource;
            }
        }

        /// <summary>
        /// Xlsx bypasses the template and writes cells directly. Other formats render the template
        /// and export it under reportFormat.Name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var startDate = Period.GetFrom(generateDate);
            var endDate = Period.GetTo(generateDate);
            if (reportFormat != ReportFormat.Xlsx)
            {
                IReportSource reportSource = GetReportSource(generateDate);

                ReportExporter exporter = new ReportExporter();
                exporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                // Uses the same period-start anchor and day count as the template path, so both
                // formats cover the same rows.
                generateReportXlsxTable(stream, GetListSelectedDepartment().ToArray(), HowLongAgo, startDate);
            }
        }

        private string _getDocumentTitle()
        {
            return string.Format("{0} {1}", Localization.SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME),
                                                                                    DateTime.Now.ToString(DateTimeFormat.DateTimeInFileName));
        }

        /// <summary>
        /// Six widths, one for each column written in generateReportXlsxTable.
        /// </summary>
        public List<int> getColumnWidth()
        {
            return new List<int> { 25, 25, 25, 25, 25, 25 };
        }

        /// <summary>
        /// Writes a title row, a row with the day count, a header row of six captions, then one row
        /// per record.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, string[] departmentsIds, int countDays, DateTime date)
        {
            var data = _getReportData(countDays, departmentsIds, date);

            using (OpenXmlCreator printer = new OpenXmlCreator(stream, T("GridColumn", "Data"), getColumnWidth()))
            {
                printer.OpenRow();
                    printer.addMergeCellElement(1, 0, 5);
                    printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                printer.CloseRow();

                printer.OpenRow();
                    // The localized "HowLongAgo" text is a format string whose {0} receives
                    // countDays.
                    printer.AddCell(string.Format(T("AccessManager", "HowLongAgo"), countDays), 13, 5);
                printer.CloseRow();

                printer.OpenRow();
                    printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "EmployeeNumber"), 9, 1);
                    printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "Department"), 9, 1);
                    printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "FullName"), 9, 1);
                    printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "Card"), 9, 1);
                    printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.Worktime", "LastCome"), 9, 1);
                    printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "LastPointPass"), 9, 1);
                printer.CloseRow();

                // Data rows alternate style indices 11 and 10, starting with 11, to stripe the
                // table.
                var colorIndex = 11;
                foreach (var obj in data)
                {
                    printer.OpenRow();
                        printer.AddCell(obj.TabNum, colorIndex, 1);
                        printer.AddCell(obj.DepartmentName, colorIndex, 1);
                        printer.AddCell(obj.FullName, colorIndex, 1);
                        printer.AddCell(obj.Card, colorIndex, 1);
                        printer.AddCell(obj.LastDate.ToString(DateTimeFormat.DateAndTime), colorIndex, 1);
                        printer.AddCell(obj.LastPointPass, colorIndex, 1);
                    printer.CloseRow();

                    colorIndex = (colorIndex == 11) ? 10 : 11;
                }
            }
        }

        /// <summary>
        /// This report accepts any period type.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Any;
        }
    }
}
