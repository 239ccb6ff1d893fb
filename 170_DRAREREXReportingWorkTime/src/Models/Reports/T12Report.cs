/*
 * Builds a work-time report for one department over a month, quarter or year. Both constructors
 * load the department list and sort it by name, because GetObjectData writes only the selected
 * Department id. GetReportData asks the storage for a DataSet and localizes the worked-time codes
 * in its two half tables. It then returns that DataSet together with the template parameters and
 * the template resource name.
 */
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
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0870")]
    class T12Report : WorkTimeReport
    {
        public const string REPORT_NAME = "Worktime/T12Report";

        public const string DISPLAY_NAME_KEY = "t12_report";

        private const string DEPARTMENTS_VIEWDATA_KEY = "Departments";
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "t12_file_path";
        private const string WorkedTimeColumnName = "WorkedTimeCode";

        #region Constructors

        /// <summary>
        /// Defaults to the first department by name, or null when none exist; the drop-down marks
        /// Department as required.
        /// </summary>
        public T12Report(IWorkTimeStorage storage)
            : base(storage)
        {
            // Populate lists
            _departments = PersonsAndDepartments.GetInstance().GetDepartments(PluginType.WorkTime).OrderBy(o => o.Name).ToList();

            // Set initial property values
            Department = _departments.Any() ? _departments.First().Id : null;
        }

        /// <summary>
        /// Departments are reloaded here rather than deserialized; a stored Department that no
        /// longer exists is only logged and kept unchanged.
        /// </summary>
        protected T12Report(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Populate lists
            _departments = PersonsAndDepartments.GetInstance().GetDepartments(PluginType.WorkTime).OrderBy(o => o.Name).ToList();

            // Set property values from stream
            Department = (string)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Department), typeof(string));

            if (!_departments.Any(d => d.Id == Department))
                Log.Warn("The T12Report.Department={0} not found in DB.", Department);
        }

        #endregion

        /// <summary>
        /// Adds the Department id under its property name, the same key the deserialization
        /// constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Department), Department);
        }

        #region Department property

        private IEnumerable<Department> _departments;

        [DropDownListView(ViewDataKey = DEPARTMENTS_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("department_id", ResourceType = typeof(WorkTime.Resources))]
        public string Department { get; set; }

        #endregion

        #region Methods

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(DEPARTMENTS_VIEWDATA_KEY, new SelectList(_departments, "Id", "Name", Department));
            // Limits the period choices to month, quarter and year, and preselects the current
            // Department in the drop-down.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Month | DatePeriodType.Quarter | DatePeriodType.Year);
        }

        internal override DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName)
        {
            var from = Period.GetFrom(generateDate).Date;
            var to = Period.GetTo(generateDate).Date;

            // DepartmentName is null if Department matches no loaded department, and
            // SingleOrDefault throws if two share an id; CurrentDate is the period start, not the
            // time of generation.
            parameters = new TemplateParameters
            {
                DepartmentName = _departments.Where(d => d.Id == Department).Select(d => d.Name).SingleOrDefault(),
                CurrentDate = from,
                StartDate = from,
                EndDate = to
            };

            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;

            // The DataSet must contain tables named Half1Data and Half2Data, since a missing name
            // makes the table lookup return null and the loop throw.
            DataSet retval = _storage.WelvoNix12ReportData(Department, from, to);

            // Each row's WorkedTimeCode column is localized in place through the shared T13Report
            // helper, in both halves.
            foreach (DataRow row in retval.Tables["Half1Data"].Rows)
            {
                T13Report.LocalizeWorkTimeCode(row, WorkedTimeColumnName);
            }

            foreach (DataRow row in retval.Tables["Half2Data"].Rows)
            {
                T13Report.LocalizeWorkTimeCode(row, WorkedTimeColumnName);
            }

            return retval;
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            // Only Excel97 and Pdf are offered for this report.
            return new[] { ReportFormat.Excel97, ReportFormat.Pdf };
        }

        internal override void generateReportXlsxTable(OpenXmlCreator writer, DataSet data, DateTime generateDate)
        {
        }

        #endregion
    }
}
