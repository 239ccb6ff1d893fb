/*
 * Builds a one-day detailed attendance report for the chosen regions, departments and work
 * schedule, in either of two templates or as a plain Xlsx table. The settings picked on the form
 * travel through several paths: ISerializable (the deserializing constructor and GetObjectData), a
 * string-keyed view model (GetReportModel and SetReportViewModel), and the view data that fills
 * the editors. Each path must stay in step on names and types. GetReportSource queries
 * WorkTimeStorageNew for the start date of the period and hands the rows to the template renderer.
 * Generate uses that rendered document for every format except Xlsx, which gets its own table
 * built row by row from the same query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.WebUI.ReportViewerResources;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	/// <summary>
	/// REPORT_NAME is also written into the view model and serves as the menu resource key for the
	/// Xlsx title.
	/// </summary>
	[Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0863")]
	internal class GeneralDetailedReport : BaseURVReport
	{
		#region Constants
		public const string REPORT_NAME = "Worktime/GeneralDetailedReport";
		/// <summary>
		/// Used both as the Display resource name of WorkSchedule and as the view-data key of its
		/// drop-down list.
		/// </summary>
		private const string SCHEDULE_VIEWDATA_KEY = "Schedule";
		/// <summary>
		/// TEMPLATE is rendered when View is Standart, and TEMPLATE2 for any other value.
		/// </summary>
		private const string TEMPLATE = @"Templates.general_report_detailed.rst";
	    private const string TEMPLATE2 = @"Templates.general_report_detailed_view2.rst";
		private const string REGIONS_VIEWDATA_KEY = "Regions";
        private const string REPORT_VIEW_VIEWDATA_KEY = "ReportView";
		#endregion Constants

		#region Properties

        /// <summary>
        /// The region and schedule lists are read from storage once per instance and are not
        /// refreshed afterwards.
        /// </summary>
        private IWorkTimeStorage _storage;
		private IEnumerable<IRegion> _regions;
		private IEnumerable<ISchedule> _schedules;

		/// <summary>
		/// Holds the selected region ids, which round-trip as a comma-joined string, so an id is
		/// expected to contain no comma.
		/// </summary>
		[Display(Name = "region_id", ResourceType = typeof(Resources))]
		[DropDownListView(ViewDataKey = REGIONS_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true)]
		public IEnumerable<string> Region { get; set; }

		/// <summary>
		/// Passed to the storage query in both output paths.
		/// </summary>
		[Display(Name = "compressed_report", ResourceType = typeof(Resources))]
		[PropertyEditor(ViewDataKey = "Compress", TemplateName = "Boolean")]
		public bool Compressed { get; set; }

		[Display(Name = SCHEDULE_VIEWDATA_KEY, ResourceType = typeof(Resources))]
		[DropDownListView(ViewDataKey = SCHEDULE_VIEWDATA_KEY, IsRequired = true)]
		public string WorkSchedule { get; set; }

		/// <summary>
		/// Only affects the template parameters and has no effect on the Xlsx table.
		/// </summary>
		[Display(Name = "CommentUse", ResourceType = typeof(Resources))]
		[PropertyEditor(ViewDataKey = "CommentUseKey", TemplateName = "Boolean")]
		public bool CommentUse { get; set; }

        [LocalizedDisplayName("Worktime", REPORT_VIEW_VIEWDATA_KEY)]
        [DropDownListView(ViewDataKey = REPORT_VIEW_VIEWDATA_KEY)]
        public ReportPerpetuumTemplate View { get; set; }

        /// <summary>
        /// Only affects the template parameters and has no effect on the Xlsx table.
        /// </summary>
        [Display(Name = "PrintDepartmentsOnSeparateSheets", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = "PrintOnSeparateSheets", TemplateName = "Boolean")]
        public bool PrintDepartmentsOnSeparateSheets { get; set; }

        #endregion Properties

		#region Business Logic

		/// <summary>
		/// Compressed starts as true, and regions and schedules are loaded at once so the form
		/// lists can be built.
		/// </summary>
		public GeneralDetailedReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
		{
            _storage = storage;
			_regions = _storage.GetRegions();
			Compressed = true;
			_schedules = _storage.GetSchedules();
            isOnlyDepartmentsTree = true;
		}

		/// <summary>
		/// Expects the IWorkTimeStorage in context.Context. Every name comes from GetMemberName, so
		/// it matches GetObjectData, and a missing entry makes SerializationInfo.GetValue throw.
		/// </summary>
		protected GeneralDetailedReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			sectionReport = PluginType.WorkTime;
            _storage = (IWorkTimeStorage)context.Context;
			Compressed = (bool)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Compressed), typeof(bool));
			_regions = _storage.GetRegions();
			Region = (IEnumerable<string>)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Region), typeof(IEnumerable<string>));
			WorkSchedule = (string)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => WorkSchedule), typeof(string));
			_schedules = _storage.GetSchedules();
			CommentUse = (bool)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => CommentUse), typeof(bool));
		    PrintDepartmentsOnSeparateSheets =
		        (bool)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => PrintDepartmentsOnSeparateSheets), typeof(bool));
		    isOnlyDepartmentsTree = true;
		    View = (ReportPerpetuumTemplate)info.GetValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => View), typeof(ReportPerpetuumTemplate));
		}

		/// <summary>
		/// Only the user's choices are stored, because regions and schedules are reloaded from
		/// storage on deserialization.
		/// </summary>
		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Region), Region);
			si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => Compressed), Compressed);
			si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => CommentUse), CommentUse);
		    si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => PrintDepartmentsOnSeparateSheets), PrintDepartmentsOnSeparateSheets);
			si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => WorkSchedule), WorkSchedule);
		    si.AddValue(DRAREREX.Reporting.Utility.ReflectionUtility.GetMemberName(() => View), View);
		}

        /// <summary>
        /// Each key added here must equal a ViewDataKey in the property attributes, or that editor
        /// gets no data.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			data.Add("Compress", Compressed);
			data.Add("CommentUseKey", CommentUse);
		    data.Add("PrintOnSeparateSheets", PrintDepartmentsOnSeparateSheets);
            data.Add(REGIONS_VIEWDATA_KEY, new MultiSelectList(_regions, "Id", "Name", Region));
			// The empty-valued "all" item comes first and is selected when WorkSchedule is null or
			// empty. Union keeps every schedule item because each is a new object.
			data.Add(SCHEDULE_VIEWDATA_KEY, new[] { new SelectListItem { Value = string.Empty, Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(WorkSchedule) } }.Union(
				_schedules.Select(sch => new SelectListItem { Text = sch.Name, Value = sch.Id, Selected = sch.Id == WorkSchedule })).ToArray());

            // The two option values are enum names, so a posted value maps back to
            // ReportPerpetuumTemplate.
            var reportView = new List<SelectListItem>
		    {
		        new SelectListItem
		        {
                    Text = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "ReportView1"), 
                    Value = ReportPerpetuumTemplate.Standart.ToString(),
                    Selected =  View == ReportPerpetuumTemplate.Standart
		        },
                new SelectListItem
                {
                    Text = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "ReportView2"),
		            Value = ReportPerpetuumTemplate.WithHeader.ToString(),
                    Selected =  View == ReportPerpetuumTemplate.WithHeader
                },
		    };
		    data.Add(REPORT_VIEW_VIEWDATA_KEY, reportView);
		}

		/// <summary>
		/// Dates use the "s" sortable format so that DateTime.Parse in SetReportViewModel reads
		/// them back. string.Join throws if Region or PersonsOrDepartments is null.
		/// </summary>
		public override BaseReportViewModel GetReportModel(DateTime generateDate)
		{
			var model = new BaseReportViewModel();
			model.ReportName = REPORT_NAME;
			model.Values = new Dictionary<string, object>();
			model.Values.Add("Region", string.Join(",", Region));
			model.Values.Add("Compressed", Compressed);
			model.Values.Add("CommentUse", CommentUse);
            model.Values.Add("PrintDepartmentsOnSeparateSheets", PrintDepartmentsOnSeparateSheets);
		    model.Values.Add("View", View.ToString());
			model.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
			model.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            model.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
			model.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
			// Json is serialized before Report is assigned, so the JSON never contains the
			// rendered document.
			model.Json = JsonConvert.SerializeObject((BaseReportViewModel)model);
			model.Report = GetReportSource(generateDate);
			return model;
		}

		/// <summary>
		/// The casts need the dictionary to hold real bool values. A Region of "1,2" becomes
		/// ["1","2"], while an empty string becomes one empty id.
		/// </summary>
		public override void SetReportViewModel(BaseReportViewModel model)
		{
			Region = model.Values["Region"].ToString().Split(',');
			Compressed = (bool)model.Values["Compressed"];
			CommentUse = (bool)model.Values["CommentUse"];
		    PrintDepartmentsOnSeparateSheets = (bool)model.Values["PrintDepartmentsOnSeparateSheets"];
		    // Parsing ignores case, so "standart" is also accepted.
		    View = (ReportPerpetuumTemplate)Enum.Parse(typeof(ReportPerpetuumTemplate), model.Values["View"].ToString(), true);
			PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
			Period.SetFrom((DateTime.Parse(model.Values["From"].ToString())));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
			Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), (string)model.Values["CurrentPeriodType"].ToString(), true);
		}
        /// <summary>
        /// Only the period's start date is used: CurrentDate, StartDate and EndDate all receive
        /// fromDate.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            var fromDate = Period.GetFrom(generateDate);
            var storage = WorkTimeStorageNew.GetInstance();
            // Queries WorkTimeStorageNew rather than _storage, which only supplies the region and
            // schedule lists.
            var data = storage.GetGeneralDetailedReportData(string.Join(",", Region), fromDate, GetListSelectedDepartment(), Compressed, WorkSchedule);

            // Number of employees in the departments that returned data
            var employeesCount = PersonsAndDepartments.GetInstance().AllPersons.Count(q => data.Any(w => w.department_id == q.DepartmentId));

            IDictionary<string, object> viewData = new Dictionary<string, object>
            {
                { "MainData", new
                    {
                        allData = data,
                        allEmployeesCount = employeesCount
                    }
                },
                {"VersionData", new {version = GetProductVersion()}},
                {
                 "Parameters",
                 new TemplateParameters
                     {
                         RegionName = string.Join(", ", _regions.Where(d => Region.Contains(d.Id)).Select(d => d.Name)), 
                         CurrentDate = fromDate, 
                         StartDate = fromDate, 
                         EndDate = fromDate,
                         DisplayColumnCommentInGeneralReport = CommentUse,
                         PrintDepartmentsOnSeparateSheets = PrintDepartmentsOnSeparateSheets, 
                         ReportT = string.IsNullOrEmpty(WorkSchedule)?Resources.AllListItems:!_schedules.Any(sch => sch.Id == WorkSchedule)?"?":_schedules.FirstOrDefault(sch => sch.Id == WorkSchedule).Name,
                         MessageIfEmpty = data.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
                     }
                }
            };

            // The renderer is disposed once rendering is done, and the returned report is used
            // after that.
            using (var renderer = new ReportDocumentRenderer())
            {
                var report = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(View == ReportPerpetuumTemplate.Standart ? TEMPLATE : TEMPLATE2), viewData);
                report.Document.Name = getDocumentTitle();
                return report;
            }
        }

        /// <summary>
        /// The two flags are OR-ed, so only single-day period kinds are offered.
        /// </summary>
        protected override DatePeriodType? getAvailablePeriodTypes()
		{
			return DatePeriodType.Day | DatePeriodType.NDaysAgo;
		}

		/// <summary>
		/// Six widths, one for each column of the Xlsx table, matching the six header cells.
		/// </summary>
		private List<int> _getColumnWidth()
		{
			return new List<int> {
					25,
					30,
					25,
					40,
					55,
					55
			};
		}

		public override void Generate(Stream stream, DRAREREX.Reporting.Plugin.IReportFormat reportFormat, DateTime generateDate)
		{
			var fromDate = Period.GetFrom(generateDate);
			// Any format other than Xlsx is exported from the rendered template document.
			if (reportFormat != ReportFormat.Xlsx)
			{				
				var rs = GetReportSource(generateDate);
				var exp = new ReportExporter();
				exp.Export(rs.Document, stream, reportFormat.Name);
			}
			else
			{
				generateReportXlsxTable(
					stream,
					GetListSelectedDepartment(),
					Region.ToList(), 
					Compressed,
					WorkSchedule,
                    fromDate);
			}
		}

		 /// <summary>
		 /// Writes a title row, a date row and six column headers. Then, for each department, it
		 /// writes a summary row followed by one row per employee.
		 /// </summary>
		 public void generateReportXlsxTable(Stream stream, List<string>  departmentsIds, List<string> region, bool commpress, string workSchedule,  DateTime from)
		{
			var storage = WorkTimeStorageNew.GetInstance();
            var data = storage.GetGeneralDetailedReportData(string.Join(",", Region), from, departmentsIds, commpress, workSchedule);

			using (var document = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
			{
				// Subheader
				document.OpenRow();
				document.addMergeCellElement(1, 0, 6);
				document.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
				document.CloseRow();

				document.OpenRow();
				document.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "DateTime") + ":" + from.ToString(DateTimeFormat.Date), 13, 6);
				document.CloseRow();

				document.OpenRow();
                document.AddHeaderCell(Resources.departments_persons_id, 9, 1);
                document.AddHeaderCell(Resources.EmployeeCountInDepartment, 9, 1);
                document.AddHeaderCell(Resources.ArrivalTime, 9, 1);
                document.AddHeaderCell(Resources.Auto, 9, 1);
                document.AddHeaderCell(Resources.EmployeeCountAtWork, 9, 1);
                document.AddHeaderCell(Resources.EmployeeCountAtWorkPercent, 9, 1);
				document.CloseRow();

				// Groups by department name, so rows from different departments that share a name
				// are merged into one block.
				var departments = data.GroupBy(g => g.department_name);

				foreach (var department in departments)
				{
					document.OpenRow();
					document.AddCell(department.Key, 10, 1);
                    // The headcount is taken from the group's first row and is assumed to be the
                    // same on every row of that department.
                    document.AddCell(department.FirstOrDefault().total_count, 10, 1);
                    document.AddCell("", 10, 1);
                    document.AddCell("", 10, 1);
                    document.AddCell(department.Sum(s => s.present), 10, 1);
                    // Present over headcount as a percentage: 3 present out of 12 gives 0.25,
                    // which formats as "25.00 %" in the current culture. A headcount of 0 gives
                    // Infinity or NaN instead of throwing.
                    document.AddCell(((double)department.Sum(s => s.present) / department.FirstOrDefault().total_count).ToString("p"), 10, 1);
					document.CloseRow();

					foreach (var reportItem in department)
					{
						document.OpenRow();
						document.AddCell(reportItem.name, 11, 1);
                        document.AddCell("", 11, 1);
						document.AddCell(reportItem.datetime_in, 11, 1);
						document.AddCell(reportItem.avto, 11, 1);
						// Employee rows show "+" when present is positive and "-" otherwise, while
						// the empty cells keep the six-column alignment.
						document.AddCell(reportItem.present > 0 ? "+" : "-", 11, 1);
                        document.AddCell("", 11, 1);
						document.CloseRow();
					}
				}
			}
		}
		#endregion Business Logic
	}
}
