/*
 * Builds a report of per-department visitor counts for each day of a period of at most seven days,
 * filtered by region, by a time-of-day window and optionally broken down by a chosen person field.
 * Parameters reach the report from the web form, from binary serialization (GetObjectData and the
 * protected constructor) or from the scheduler model (GetReportModel and SetReportViewModel).
 * _getReportData turns the storage rows into CountPersonsPS objects with up to seven day slots.
 * _getReportSource renders those rows through a template for most formats, and
 * generateReportXlsxTable writes them straight into a spreadsheet for Xlsx.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Logging;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WebUI.ReportViewerResources;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.WorkTime.Models.ForReports;
using DRAREREX.Utility;
using MoreLinq;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Export.Xls;
using Resources = DRAREREX.Reporting.WorkTime.Resources;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	/// <summary>
	///     Класс представляет отчёт "Посетители"
	/// </summary>
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, Guid = "D32BDE77-7913-4E42-8048-330BFB57F67E")]
	internal class CountPersonReport : BaseURVReport
	{
		#region Поля и константы

		/// <summary>
		///     Название отчёта
		/// </summary>
		public const string REPORT_NAME = "Worktime/CountPerson";

		public const string DISPLAY_NAME_KEY = "countPerson_report";

		/// <summary>
		///     Название файла с шаблоном отчёта
		/// </summary>
		private const string TEMPLATE = "Templates.countPerson2.rst";

		/// <summary>
		///     Ключ списка департаментов в ViewData.
		/// </summary>
		protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";

		/// <summary>
		///     Ключ списка регионов в ViewData.
		/// </summary>
		protected const string REGIONS_VIEWDATA_KEY = "Regions";
        /// <summary>
        /// Значение по умолчанию для подсчета количества посетителй/ сотрудников
        /// </summary>
		private const string DEFAULT_COUNT_BY_FIELD = "parent_id";

        /// <summary>
        /// Список регионов
        /// </summary>
        private IEnumerable<IRegion> _regions;

        /// <summary>
        /// Хранилище основных данных для учета рабочего времени
        /// </summary>
        private IWorkTimeStorage _storage;
		#endregion

		#region Свойства
        /// <summary>
        /// Наименование региона
        /// </summary>
		[Display(Name = "region_id", ResourceType = typeof(Resources))]
		[DropDownListView(ViewDataKey = REGIONS_VIEWDATA_KEY, IsRequired = true)]
		public string Region { get; set; }
        /// <summary>
        /// Выпадающий список для выбора единицы подсчета при формировании отчета "Посетители" 
        /// </summary>
		[Filtering(ViewDataKey = "CountBy_Field", MethodGetValue = "GetFields")]
		[LocalizedDisplayName(REPORT_NAME, "CalculateCountByField")]
		[DropDownListView(ViewDataKey = "CountBy_Field", IsRequired = false, MethodGetDataForSheduler = "GetFields")]
		public string CountByField { get; set; }

		/// <summary>
		/// Time-of-day window applied within every day of the period; its TimeBegin and TimeEnd are
		/// passed to the storage query, and its string form is printed in the template header.
		/// </summary>
		[LocalizedDisplayName("Time", ResourceType = typeof (Resources))]
		[TimeRangeEditor(ViewDataKey = "TimesInPeriod")]
		public DRAREREX.Intellect.DataTypes.TimeRange TimeInPeriod { get; set; }
		#endregion
		#region Конструкторы

		/// <summary>
		///     Конструктор
		/// </summary>
		/// <param name="storage">Хранилище данных учета рабочего времени.</param>
		public CountPersonReport(IWorkTimeStorage storage) 
            : base(PluginType.WorkTime, "IE")
		{
			sectionReport = PluginType.WorkTime;
			_storage = storage;
            _regions = _storage.GetRegions();

            // Defaults to the first region from storage, or null when storage has none.
            Region = _regions.Any() ? _regions.First().Id : null;
			// Seven days matches the seven day slots (Day1..Day7, CountPersons1..7) that the Xlsx
			// output reads.
			Period.MaxCountDays = 7;
			isOnlyDepartmentsTree = true;
			TimeInPeriod = new DRAREREX.Intellect.DataTypes.TimeRange();
			CountByField = null;
		}

		/// <summary>
		///     Конструктор десериализации.
		/// </summary>
		/// <param name="info">Данные для десериализации.</param>
		/// <param name="context">Контекст для сериализации.</param>
		protected CountPersonReport(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			sectionReport = PluginType.WorkTime;
            // The caller must supply the IWorkTimeStorage as the StreamingContext.Context, because
            // the region list is loaded from it right away.
            _storage = (IWorkTimeStorage)context.Context;
		    _regions = _storage.GetRegions();
			// These keys are the member names that GetObjectData writes, so the two methods must
			// stay in step.
			Region = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Region), typeof (string));
			CountByField = (string)info.GetValue(ReflectionUtility.GetMemberName(() => CountByField), typeof(string));
            // An unknown region is only logged here; _getReportSource later requires exactly one
            // region with this id.
            if(!_regions.Any(d => d.Id == Region))
                Log.Warn("The GeneralDetailedReport.Region={0} not found in DB.", Region);
			TimeInPeriod = (DRAREREX.Intellect.DataTypes.TimeRange)info.GetValue(ReflectionUtility.GetMemberName(() => TimeInPeriod), typeof(DRAREREX.Intellect.DataTypes.TimeRange));
			Period.MaxCountDays = 7;
			isOnlyDepartmentsTree = true;
		}

		#endregion

        /// <summary>
        /// Список полей в отчете
        /// </summary>
		public IEnumerable<SelectListItem> GetFields()
		{
			// Offers only the external_id option; leaving the value null makes queries count by
			// the default parent_id.
			return new List<SelectListItem>()
			   {
				   new SelectListItem { Text = SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "ExternalIdColumn"), Value = "external_id", Selected = CountByField == "external_id" }
			   };
		}

		#region Методы

		/// <summary>
		///     Сериализация экземпляра класса.
		/// </summary>
		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName(() => Region), Region);
			si.AddValue(ReflectionUtility.GetMemberName(() => TimeInPeriod), TimeInPeriod);
			si.AddValue(ReflectionUtility.GetMemberName(() => CountByField), CountByField);
		}

		/// <summary>
		///     Инициализация дополнительных данных для представления (помещается в ViewData).
		/// </summary>
		/// <param name="data">Объект с данными.</param>
		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			// The region list is offered with the current Region preselected.
			data.Add(REGIONS_VIEWDATA_KEY, new SelectList(_regions, "Id", "Name", Region));
			// The key matches the ViewDataKey of the TimeRangeEditor on TimeInPeriod.
			data.Add("TimesInPeriod", TimeInPeriod);
		}

		/// <summary>
		///     Предоставляет данные модели отчёта "Посетители".
		/// </summary>
		/// <param name="generateDate">Дата и время создания отчёта.</param>
		/// <returns>Cтруктура, содержащая данные, необходимые для постройки отчёта.</returns>
		public override BaseReportViewModel GetReportModel(DateTime generateDate)
		{
            var reportForPlanner = new BaseReportViewModel
            {
                ReportName = REPORT_NAME, Values = new Dictionary<string, object>()
            };
			// A null field is stored as parent_id, so after a scheduler round trip CountByField is
			// parent_id rather than null; _getReportData treats both alike.
			reportForPlanner.Values.Add("CountByField", CountByField ?? DEFAULT_COUNT_BY_FIELD);
			reportForPlanner.Values.Add("TimeInPeriod", TimeInPeriod);
			reportForPlanner.Values.Add("Region", Region);
			// Joined with commas to match the Split(',') in SetReportViewModel.
			reportForPlanner.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
			// The "s" sortable format keeps the date parseable by DateTime.Parse when the model is
			// read back.
			reportForPlanner.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
			reportForPlanner.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
			reportForPlanner.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
			// Json is captured before Report is assigned, so the snapshot holds the parameter
			// values and not the rendered report.
			reportForPlanner.Json = JsonConvert.SerializeObject(reportForPlanner);
			reportForPlanner.Report = GetReportSource(generateDate);
			return reportForPlanner;
		}

		/// <summary>
		///     Получает параметры из модели, сохранённой в планировщике, и записывает их в свойства отчёта.
		/// </summary>
		/// <param name="model">Модель отчёта, сохранённая в планировщике.</param>
		public override void SetReportViewModel(BaseReportViewModel model)
		{
			// The stored value's string form must be the JSON of a TimeRange for this to
			// deserialize.
			TimeInPeriod = JsonConvert.DeserializeObject<DRAREREX.Intellect.DataTypes.TimeRange>(model.Values["TimeInPeriod"].ToString());
			PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
			Region = model.Values["Region"].ToString();
			CountByField = model.Values["CountByField"].ToString();
			Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
			Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
			// Parsed ignoring case, from the enum name written by GetReportModel.
			Period.CurrentPeriodType = (DatePeriodType) Enum.Parse(typeof (DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
		}

        /// <summary>
        /// Получает данные для отчета
        /// </summary>
		private List<CountPersonsPS> _getReportData(DateTime startDate, DateTime endDate, string region, string[] departmentsIds)
		{
			// The query uses the Region property and GetListSelectedDepartment() rather than the
			// region and departmentsIds arguments; departmentsIds only chooses which departments
			// are grouped below.
			var reportData = WorkTimeStorageNew.GetInstance().GetCountPersonsCome(startDate, endDate, TimeInPeriod.TimeBegin, TimeInPeriod.TimeEnd, Region, GetListSelectedDepartment().ToArray(), CountByField == null ? DEFAULT_COUNT_BY_FIELD : CountByField);
			var PS = new List<CountPersonsPS>();
			var currentDate = startDate;
			int iCountDay = 1;
			foreach(var id in departmentsIds)
			{
				var allDatesByFIeld_1 = reportData.Where(x => x.DepartmentId == id).ToList();
				// Departments with no rows produce no output row at all.
				if (allDatesByFIeld_1.Count() != 0)
				{
					// Distinct values of the breakdown field within this department; each one gets
					// its own row when a non-default field is chosen.
					var getFieldList = allDatesByFIeld_1.DistinctBy(d => d.CountByField).Select(s => s.CountByField).ToList();
                    var visitorsTotal = new CountPersonsPS { DepartmentId = id, DepartmentName = allDatesByFIeld_1.First().DepartmentName }; 
					// Per-field rows are numbered from 2 so the total row, whose Order is left
					// unset, can be told apart by Order < 2 in the Xlsx total.
					int visitorsTotalIndex = 2;
					// With a non-default field the per-field loop runs and fills both the field
					// rows and the total; otherwise the else branch (the while loop below) fills
					// only the total.
					if(CountByField != DEFAULT_COUNT_BY_FIELD && CountByField != null)
					foreach (var field in getFieldList)
					{
                        // For example, with fields A and B, rows get Order 2 and 3 and are added
                        // before the department's total row.
                        var visitors = new CountPersonsPS { DepartmentId = id, Field = field, Order = visitorsTotalIndex++ };
					    while (currentDate <= endDate)
					    {
					        // SingleOrDefault requires at most one storage row per date and field;
					        // a missing day is written as 0.
					        var dateByField = allDatesByFIeld_1.Count() == 0 ? null : allDatesByFIeld_1.SingleOrDefault(x => x.Date.Date == currentDate.Date && x.CountByField == field);
					        // The total for a day sums the counts of all fields on that date.
					        var totalByDate = allDatesByFIeld_1.Where(x => x.Date.Date == currentDate.Date).Sum(c => c.Count);


					        visitors.SetDay(iCountDay, currentDate, dateByField == null ? 0 : dateByField.Count);
					        visitorsTotal.SetDay(iCountDay, currentDate, totalByDate);

					        currentDate = currentDate.AddDays(1);
					        iCountDay += 1;
					    }
					    // The day index and date are reset so that the next field walks the period
					    // again from slot 1.
					    PS.Add(visitors);
						iCountDay = 1;
						currentDate = startDate;
					}
					else
					while (currentDate <= endDate)
					{
						// Without a breakdown each date is expected to have at most one row for
						// the department, and a day with no row counts as 0.
						var allDatesByDate = allDatesByFIeld_1.Count() == 0 ? null : allDatesByFIeld_1.SingleOrDefault(x => x.Date.Date == currentDate.Date);
						var totalByDate = allDatesByDate == null ? 0 : allDatesByDate.Count;
						visitorsTotal.SetDay(iCountDay, currentDate, totalByDate);
						currentDate = currentDate.AddDays(1);
						iCountDay += 1;
					}
					// The total row is added after its per-field rows, so each department's
					// breakdown is followed by its total.
					PS.Add(visitorsTotal);
					iCountDay = 1;
					currentDate = startDate;
					visitorsTotalIndex = 2;
				}
			}
			return PS;
		}

		public IReportSource GetReportSource(DateTime generateDate)
		{
			DateTime from = Period.GetFrom(generateDate);
			DateTime to = Period.GetTo(generateDate);
			// The date bounds are resolved against generateDate, so relative periods such as
			// LastDay depend on when the report runs.
			return _getReportSource(GetListSelectedDepartment().ToArray(), Region, from, to);
		}

        /// <summary>
        /// Получает данные и создает отчет
        /// </summary>
        private IReportSource _getReportSource(string[] ids, string region, DateTime from, DateTime to)
		{
			// The template reads the keys CountPersonsData, VersionData and Parameters below;
			// MessageIfEmpty is set only when no department produced a row.
			var countPersonsPs = _getReportData(from, to, region, ids);
			IDictionary<string, object> data = new Dictionary<string, object>
			{
				{"CountPersonsData", countPersonsPs},
				{"VersionData", new { version = GetProductVersion() }},
				{"Parameters", new TemplateParameters
								   {
									   CurrentDate = DateTime.Now, 
									   StartDate = from, 
									   EndDate = to, 
									   TimeString = TimeInPeriod.ToString(), 
									   RegionName = _regions.Single(x => x.Id == Region).Name, 
									   MessageIfEmpty = countPersonsPs.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
								   }
				}
			};
			string template = LocalizationHelper.GetTemplateContent(TEMPLATE);

			// The renderer is disposed once the document is built; the returned IReportSource
			// carries the document out of the using block.
			using (var renderer = new ReportDocumentRenderer())
			{
				IReportSource reportSource = renderer.RenderDocument(template, data);
				reportSource.Document.Name = getDocumentTitle();
				return reportSource;
			}
		}
		/// <summary>
		///     Переопределение метода для добавления даты периода, из разрешенных типов.
		/// </summary>
		protected override DatePeriodType? getAvailablePeriodTypes()
		{
			// Only day and week period types are allowed, in line with the seven-day maximum.
			return DatePeriodType.CurrentDay | DatePeriodType.LastDay | DatePeriodType.CurrentWeek | DatePeriodType.LastWeek;
		}

        /// <summary>
        /// Генерация отчета
        /// </summary>
		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			DateTime from = Period.GetFrom(generateDate);
			DateTime to = Period.GetTo(generateDate);
			// Xlsx skips the template and builds the sheet cell by cell; every other format is
			// rendered and then exported by the format's name.
			if (reportFormat == ReportFormat.Xlsx)
			{
				generateReportXlsxTable(stream, GetListSelectedDepartment(), Region, from, to);
				return;
			}
			var reportSource = GetReportSource(generateDate);
			var exporter = new ReportExporter();
			exporter.Export(reportSource.Document, stream, reportFormat.Name);
		}

		private List<int> _getColumnWidth()
		{
		    // Nine widths: the row number, the name column and seven day columns.
		    return new List<int>{10, 25, 15, 15, 15, 15, 15, 15, 15};
		}
        /// <summary>
        /// Сoздание отчета "Посетители" в формате Excel 
        /// </summary>
		public void generateReportXlsxTable(Stream stream, List<string> departmentIds, string region ,DateTime from, DateTime to)
		{
			using (var doc = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
			{
				//Интервал отображения данных 
				int countRow = ((to - from).Days);       

				// Title row merged across countRow + 3 cells, e.g. from Monday 00:00 to Sunday
				// 23:59 gives 6 whole days, so 9 cells, the same as the nine column widths.
				doc.OpenRow();
				doc.addMergeCellElement(1, 0, countRow + 3);
				doc.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), (uint) 12, (uint) 1);
				doc.CloseRow();

				doc.OpenRow();
				doc.AddCell(string.Format(DRAREREX.Reporting.WorkTime.Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), (uint) 13, (uint) countRow + 3);
				doc.CloseRow();

                // название региона
                doc.OpenRow();
				doc.AddCell(LocalizationHelper1.GetLocalizedName("GridColumn", "Region") + ": ", (uint)13, (uint)1);
				doc.AddCell(_regions.Where(r=>r.Id == Region).Select(r=>r.Name).SingleOrDefault(), (uint)13, (uint)1);
				doc.CloseRow();

				//Шапка 
				doc.OpenRow();
				// One header column per calendar date from from to to, after the number and name
				// columns.
				doc.AddHeaderCell("№", 1, 1);
				doc.AddHeaderCell(LocalizationHelper1.GetLocalizedName("GridColumn", "List"), 1, 1);
				for (var i = from; i <= to; i = i.AddDays(1))
				{
					doc.AddHeaderCell(i.ToString(DateTimeFormat.DayAndMonth), (uint) 1, (uint) 1);
				}
				doc.CloseRow();

				//Получаем данные 
				uint styleValueIndex = 11;
				int indexRow = 1;
				// With no rows a single "no data" row is written and the method returns; the using
				// block still disposes the document.
				var reportData = _getReportData(from, to, region, departmentIds.ToArray());
				if (reportData.Count == 0)
				{
					doc.OpenRow();
					doc.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData"), (uint) 13, (uint) countRow + 3);
					doc.CloseRow();
					return;
				}
				foreach (var item in reportData)
				{
					doc.OpenRow();
					doc.AddCell(indexRow, styleValueIndex, (uint)1);
					doc.AddCell(item.DepartmentName, styleValueIndex, (uint) 1);
					doc.AddCell(item.CountPersons1.ToString(), styleValueIndex, (uint)1);
					// Day2..Day7 are written only while they fall within to, so a shorter period
					// gives fewer columns; Day1 is always written.
					if (item.Day2 <= to)
						doc.AddCell(item.CountPersons2.ToString(), styleValueIndex, (uint)1);
					if (item.Day3 <= to)
						doc.AddCell(item.CountPersons3.ToString(), styleValueIndex, (uint)1);
					if (item.Day4 <= to)
						doc.AddCell(item.CountPersons4.ToString(), styleValueIndex, (uint)1);
					if (item.Day5 <= to)
						doc.AddCell(item.CountPersons5.ToString(), styleValueIndex, (uint)1);
					if (item.Day6 <= to)
						doc.AddCell(item.CountPersons6.ToString(), styleValueIndex, (uint)1);
					if (item.Day7 <= to)
						doc.AddCell(item.CountPersons7.ToString(), styleValueIndex, (uint)1);

					doc.CloseRow();
					// Row styles alternate between 11 and 10 for striping.
					styleValueIndex = styleValueIndex == 11 ? (uint)10 : (uint)11;
					indexRow++;
				}
				doc.OpenRow();
				doc.AddCell(LocalizationHelper1.GetLocalizedName("GridColumn", "Total"), 14, (uint)1);
				doc.AddCell("", 14, (uint)1);
				var firstItem = reportData.First();
				// Only rows with Order below 2, the department totals, are summed, so per-field
				// rows are not counted twice; the first row's dates decide which day columns the
				// total row has.
				var totalRows = reportData.Where(s => s.Order < 2).ToList();
				doc.AddCell(totalRows.Sum(s => s.CountPersons1), 14, (uint)1);
				if (firstItem.Day2 <= to)
					doc.AddCell(totalRows.Sum(s => s.CountPersons2), 14, (uint)1);
				if (firstItem.Day3 <= to)
					doc.AddCell(totalRows.Sum(s => s.CountPersons3), 14, (uint)1);
				if (firstItem.Day4 <= to)
					doc.AddCell(totalRows.Sum(s => s.CountPersons4), 14, (uint)1);
				if (firstItem.Day5 <= to)
					doc.AddCell(totalRows.Sum(s => s.CountPersons5), 14, (uint)1);
				if (firstItem.Day6 <= to)
					doc.AddCell(totalRows.Sum(s => s.CountPersons6), 14, (uint)1);
				if (firstItem.Day7 <= to)
					doc.AddCell(totalRows.Sum(s => s.CountPersons7), 14, (uint)1);

				doc.CloseRow();
			}
		}
		#endregion
	}
}
