using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Monthly timesheet in the T-13 form for one department, built from the template named by the "t13_file_path"
    /// resource; its work-time codes are shown localized, as T12Report's.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0871")]
    class T13Report : WorkTimeReport
    {
        public const string REPORT_NAME = "Worktime/T13Report";

        private const string DEPARTMENTS_VIEWDATA_KEY = "Departments";
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "t13_file_path";

        public T13Report(IWorkTimeStorage storage)
            : base(storage)
        {
            _departments = PersonsAndDepartments.GetInstance().GetDepartments(PluginType.WorkTime).OrderBy(o => o.Name).ToList();
            Department = _departments.Any() ? _departments.First().Id : null;
        }

        protected T13Report(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _departments = PersonsAndDepartments.GetInstance().GetDepartments(PluginType.WorkTime).OrderBy(o => o.Name).ToList();
            Department = (string)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Department), typeof(string));
            if (!_departments.Any(d => d.Id == Department))
                Log.Warn("The T13Report.Department={0} not found in DB.", Department);
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Department), Department);
        }

        private IEnumerable<Department> _departments;

        [DropDownListView(ViewDataKey = DEPARTMENTS_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("department_id", ResourceType = typeof(WorkTime.Resources))]
        public string Department { get; set; }

        /// <summary>
        /// Replaces a timesheet code of the form (Я presence, В day off, НН absence without a reason) in the row's
        /// column with its localized name; other codes and empty cells stay as they are.
        /// </summary>
        internal static void LocalizeWorkTimeCode(DataRow row, string columnName)
        {
            var code = row[columnName] as string;
            if (code == "Я")
                row[columnName] = WorkTime.Resources.WorkedTimeCodePresence;
            else if (code == "В")
                row[columnName] = WorkTime.Resources.WorkedTimeCodeDayOff;
            else if (code == "НН")
                row[columnName] = WorkTime.Resources.WorkedTimeCodeAbsence;
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(DEPARTMENTS_VIEWDATA_KEY, new SelectList(_departments, "Id", "Name", Department));
            // The form is a month's timesheet.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Month);
        }

        internal override DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName)
        {
            var from = Period.GetFrom(generateDate).Date;
            var to = Period.GetTo(generateDate).Date;

            parameters = new TemplateParameters
            {
                DepartmentName = _departments.Where(d => d.Id == Department).Select(d => d.Name).SingleOrDefault(),
                CurrentDate = from,
                StartDate = from,
                EndDate = to
            };
            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;

            DataSet retval = _storage.WelvoNix13ReportData(Department, from);
            // T13ReportTemplate puts the two halves of the month in the Up and Dn columns of "Data".
            foreach (DataRow row in retval.Tables["Data"].Rows)
            {
                LocalizeWorkTimeCode(row, "UpWorkedTimeCode");
                LocalizeWorkTimeCode(row, "DnWorkedTimeCode");
            }
            return retval;
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[] { ReportFormat.Excel97, ReportFormat.Pdf };
        }

        internal override void generateReportXlsxTable(OpenXmlCreator writer, DataSet data, DateTime generateDate)
        {
        }
    }
}
