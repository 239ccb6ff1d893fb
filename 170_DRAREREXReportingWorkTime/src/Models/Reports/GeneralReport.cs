/*
 * Builds a one-day per-department work-time report, filtered by region, work schedule, selected
 * departments and an absence interval, and exports it as a rendered template or as a plain Xlsx
 * table. Settings live in properties that round-trip two ways: by binary serialization (the
 * protected constructor paired with GetObjectData) and by a string-keyed dictionary
 * (GetReportModel paired with SetReportViewModel). Both output paths fetch rows from
 * WorkTimeStorageNew.GetInstance().GetGeneralReportData using only the start date of the selected
 * period. Regions and schedules are read from the storage once, at construction, and then serve
 * both the dropdown lists and the translation of selected IDs into names.
 */
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Web.Mvc;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, Guid = "E2882E4D-0FB1-4945-8859-075EA5BE0864")]
	internal class GeneralReport : BaseURVReport
	{
		#region Fields

		/// <summary>
		/// Used as the metadata name, as the ReportName in the view model, and as the localization
		/// key for the Xlsx title row.
		/// </summary>
		public const string REPORT_NAME = "Worktime/GeneralReport";
		private const string TEMPLATE = "Templates.general_report.rst";
		private const string SCHEDULE_VIEWDATA_KEY = "Schedule";
		protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";
		private const string REGIONS_VIEWDATA_KEY = "Regions";
		/// <summary>
		/// These are snapshots taken at construction, so regions or schedules added to the storage
		/// later do not appear until a new instance is built.
		/// </summary>
		private IWorkTimeStorage _storage;
		private IEnumerable<IRegion> _regions;
		private IEnumerable<ISchedule> _schedules;

		#endregion

		public GeneralReport(IWorkTimeStorage storage) : base(PluginType.WorkTime, "IE")
		{
			_storage = storage;
			sectionReport = PluginType.WorkTime;
			_regions = _storage.GetRegions();
			_schedules = _storage.GetSchedules();
			isOnlyDepartmentsTree = true;
		}

		/// <summary>
		/// The storage is taken from context.Context, so whoever deserializes must put an
		/// IWorkTimeStorage there; otherwise GetRegions fails at once. Values are read by member
		/// name, so they must use the same names GetObjectData writes.
		/// </summary>
		protected GeneralReport(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			sectionReport = PluginType.WorkTime;
			_storage = (IWorkTimeStorage)context.Context;
			_regions = _storage.GetRegions();
			Region = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Region), typeof(IEnumerable<string>));
			WorkSchedule = (string)info.GetValue(ReflectionUtility.GetMemberName(() => WorkSchedule), typeof(string));
            _schedules = _storage.GetSchedules();
			CommentUse = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => CommentUse), typeof(bool));
			Count = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Count), typeof(int));
			CountByField = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => CountByField), typeof(bool));
            ShortView = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ShortView), typeof(bool));
			isOnlyDepartmentsTree = true;
		}

		/// <summary>
		/// Writes the six report settings under the same member-name keys the deserializing
		/// constructor reads; entries are matched by name, so the order does not matter.
		/// </summary>
		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName(() => Region), Region);
			si.AddValue(ReflectionUtility.GetMemberName(() => WorkSchedule), WorkSchedule);
			si.AddValue(ReflectionUtility.GetMemberName(() => CommentUse), CommentUse);
            si.AddValue(ReflectionUtility.GetMemberName(() => ShortView), ShortView);
			si.AddValue(ReflectionUtility.GetMemberName(() => Count), Count);
			si.AddValue(ReflectionUtility.GetMemberName(() => CountByField), CountByField);
		}

		[Display(Name = "region_id", ResourceType = typeof(Resources))]
		[DropDownListView(ViewDataKey = REGIONS_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true)]
		public IEnumerable<string> Region { get; set; }

		[DropDownListView(ViewDataKey = SCHEDULE_VIEWDATA_KEY, IsRequired = true)]
		[Display(Name = "Schedule", ResourceType = typeof(Resources))]
		public string WorkSchedule { get; set; }

		[Display(Name = "CommentUse", ResourceType = typeof(Resources))]
		[PropertyEditor(ViewDataKey = "Comment", TemplateName = "Boolean")]
		[Filtering(ViewDataKey = "CountBy_Field")]
		public bool CommentUse { get; set; }

        [LocalizedDisplayName("ShortView")]
        [PropertyEditor(ViewDataKey = "ShortViewKey", TemplateName = "Boolean")]
        public bool ShortView { get; set; }
         
		[LocalizedDisplayName("Worktime", "IntervalAbsence")]
		[PropertyEditor(ViewDataKey = "CountKey", TemplateName = "Int32Parameter", TextAfterInputFiled = "Minuts")]
		[Filtering(ViewDataKey = "CountKey")]
		public int Count { get; set; }

		[Filtering(ViewDataKey = "CountBy_Field")]
		[PropertyEditor(ViewDataKey = "CountBy_Field", TemplateName = "Boolean")]
		[LocalizedDisplayName("Worktime/CountPerson", "CalculateCountByField")]
		public bool CountByField { get; set; }

		#region BaseURVReport members

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
            data.Add("ShortViewKey", ShortView);
			// Region holds the selected region IDs, which are matched against each region's Id to
			// pre-select items.
			data.Add(REGIONS_VIEWDATA_KEY, new MultiSelectList(_regions, "Id", "Name", Region));
			// Prepends an item with an empty value meaning all schedules, selected when
			// WorkSchedule is null or empty; each real schedule is selected only when its Id
			// equals WorkSchedule.
			data.Add(SCHEDULE_VIEWDATA_KEY, 
                (new[]{new SelectListItem{Value = string.Empty, Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(WorkSchedule)}}).Union(_schedules.Select(
                    sch => new SelectListItem { Text = sch.Name, Value = sch.Id, Selected = sch.Id == WorkSchedule })).ToArray());
		}

		/// <summary>
		/// Flattens the settings into strings and primitives so the model can be serialized to
		/// JSON. Lists are joined with commas, so Region {"1","5"} becomes "1,5". Dates use the
		/// sortable "s" format. Region and PersonsOrDepartments must not be null here.
		/// </summary>
		public override BaseReportViewModel GetReportModel(DateTime generateDate)
		{
			var model = new BaseReportViewModel();
			model.ReportName = REPORT_NAME;
			model.Values = new Dictionary<string, object>();
			model.Values.Add("Region", string.Join(",", Region));
			model.Values.Add("WorkSchedule", WorkSchedule);
			model.Values.Add("CommentUse", CommentUse);
			model.Values.Add("Count", Count);
			model.Values.Add("ShortView", ShortView);
			model.Values.Add("CountByField", CountByField);
			model.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
			model.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
			model.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
			model.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
			// Json is produced before Report is assigned, so the rendered document is never part
			// of the JSON.
			model.Json = JsonConvert.SerializeObject(model);

			model.Report = GetReportSource(generateDate);
			return model;
		}

		/// <summary>
		/// Reverses GetReportModel: the comma lists are split again, and an empty string gives a
		/// one-element array holding "". CommentUse and ShortView must be stored as boxed bools.
		/// Count may be any value whose text parses as an int.
		/// </summary>
		public override void SetReportViewModel(BaseReportViewModel model)
		{
			Region = model.Values["Region"].ToString().Split(',');
			WorkSchedule = ((model.Values["WorkSchedule"]) != null) ? model.Values["WorkSchedule"].ToString() : null;
			CommentUse = (bool)model.Values["CommentUse"];
			Count = Int32.Parse(model.Values["Count"].ToString());
			ShortView = (bool)model.Values["ShortView"];
			object countByField;
			// CountByField is optional in the dictionary; a missing key gives false.
			CountByField = model.Values.TryGetValue("CountByField", out countByField) && (bool)countByField;
			PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
			Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
			Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
			// The period type is parsed case-insensitively from the enum name written by
			// GetReportModel.
			this.Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
		}

		/// <summary>
		/// Only Period.GetFrom is used, so the report covers one day even when a week or month is
		/// chosen; that day fills CurrentDate, StartDate and EndDate alike.
		/// </summary>
		public IReportSource GetReportSource(DateTime generateDate)
		{
			DateTime currentDate = Period.GetFrom(generateDate);
            var model = WorkTimeStorageNew.GetInstance().GetGeneralReportData(currentDate, Count, String.Join(",", this.Region), this.GetListSelectedDepartment().ToArray(), ShortView, this.WorkSchedule, CountByField);
			IDictionary<string, object> parameters = new Dictionary<string, object>
                {
                    {"MainData", model},
                    {"VersionData", new {Version = this.GetProductVersion() }},
                    {
                    "Parameters", new TemplateParameters
                        { 
                            RegionName = string.Join(", ",
                                        _regions.Where(d => Region.Contains(d.Id)).Select(d => d.Name)),
                            CurrentDate = currentDate,
                            StartDate = currentDate,
                            EndDate = currentDate,
                            DisplayColumnCommentInGeneralReport = CommentUse,
                            ReportT = string.IsNullOrEmpty(WorkSchedule) ? Resources.AllListItems : (_schedules.Any(sch => sch.Id == WorkSchedule) == false) ? "?" : _schedules.FirstOrDefault(sch => sch.Id == WorkSchedule).Name,
                            MessageIfEmpty = ((model.Count == 0) ? SharpShooterMultiLanguage.GetInstance().GetString("Shared","NoData") : "")
                        }
                    }
                };

			using (var renderer = new ReportDocumentRenderer())
			{
				var source = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), parameters);
				// Sets the document title, which the exporter then carries into the output file.
				source.Document.Name = getDocumentTitle();
				return source;
			}
		}

		protected override DatePeriodType? getAvailablePeriodTypes()
		{
			return DatePeriodType.CurrentDay | DatePeriodType.CurrentWeek | DatePeriodType.CurrentMonth;
		}

		private List<int> _getColumnWidth()
		{
            return new List<int> { 25, 30, 55, 55 };
		}

        /// <summary>
        /// Xlsx skips the template entirely and writes a table directly; every other format renders
        /// the template and exports it under the format's Name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			DateTime from = Period.GetFrom(generateDate);

            if (reportFormat != ReportFormat.Xlsx)
            {
			    var report = GetReportSource(generateDate);

			    var exporter = new ReportExporter();
                exporter.Export(report.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedDepartment(), Region.ToList(), WorkSchedule, from);
            }
		}

		/// <summary>
		/// Writes a title row, a date row, a four-column header row, and then one row per record
		/// with alternating styles. The query uses Region, WorkSchedule, Count, ShortView and
		/// CountByField from the instance's properties.
		/// </summary>
		public void generateReportXlsxTable(Stream stream, List<string> departmentsIds, List<string> region, string workSchedule, DateTime from)
		{
			IEnumerable<DRAREREX.Intellect.WorkTimeManagement.Models.GeneralReportData> data = WorkTimeStorageNew.GetInstance().GetGeneralReportData(from, Count, String.Join(",", this.Region), departmentsIds.ToArray(), ShortView, this.WorkSchedule, CountByField);
				
			// The writer is disposed at the end of the using block, after the last row has been
			// written.
			using (var writer = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
			{
				// header
			    writer.OpenRow();
			    writer.addMergeCellElement(1, 0, 4);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                writer.CloseRow();

                #region set date

				writer.OpenRow();
                // The date shown is the start of the period, the same day used for the query.
                writer.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "DateTime") + ":" + from.ToString(DateTimeFormat.Date), 13, 4);
				writer.CloseRow();
				#endregion

				// header table
				writer.OpenRow();
                writer.AddHeaderCell(Resources.departments_persons_id, 9, 1);
				writer.AddHeaderCell(Resources.EmployeeCountInDepartment, 9, 1);
				writer.AddHeaderCell(Resources.EmployeeCountAtWork, 9, 1);
				writer.AddHeaderCell(Resources.EmployeeCountAtWorkPercent, 9, 1);
				writer.CloseRow();

				// data
				int currentStyle = 11;
				foreach (var currentRecord in data)
				{
					writer.OpenRow();
					writer.AddCell(currentRecord.DepartmentName, currentStyle, 1);
					writer.AddCell(currentRecord.CountTotal, currentStyle, 1);
					writer.AddCell(currentRecord.CountPersonsOnDep, currentStyle, 1);
					// Gives CountPersonsOnDep as a share of CountTotal, e.g. 3 of 4 gives 0.75,
					// formatted with "p" as 75.00 % in the current culture. A zero total yields
					// "-" instead of a division.
					writer.AddCell((currentRecord.CountTotal > 0) ? ((double)currentRecord.CountPersonsOnDep / currentRecord.CountTotal).ToString("p") : "-", currentStyle, 1);
					writer.CloseRow();

					// Switches between styles 11 and 10 after each record, so the rows alternate.
					currentStyle = (currentStyle == 11) ? 10 : 11;
				}
			}
		}
		#endregion
	}
}
