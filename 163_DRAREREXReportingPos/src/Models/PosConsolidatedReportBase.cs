/*
 * Abstract base for consolidated POS reports that are produced only as xlsx. It keeps the storage
 * given at construction, a period limited to 31 days and an optional status filter, and
 * round-trips the period and filter through custom serialization. Generate opens an OpenXmlCreator
 * and writes the title, period and filter rows. It then asks the subclass's GetReportData for a
 * DataSet and lays it out as a table with code, title and total columns plus one column per name.
 * Subclasses supply GetReportData and GetTreeValues and may add header rows through
 * getXLSHeaderFields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXmlCreator = DRAREREX.Reporting.Pos.Code.OpenXmlCreator;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Models
{
	[Serializable]
	[AllowRole(Name = "PosOperator")]
	[AllowRole(Name = "PosReviewer")]
	public abstract class PosConsolidatedReportBase : ReportBase
	{
		private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
		protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
		private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";

		protected IPosStorage gi;

		[PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
		[LocalizedDisplayName("Period", ResourceType = typeof(PluginResources))]
		public virtual DateTimePeriod Period { get; set; }

		[DropDownListView(ViewDataKey = STATUSFILTER_VIEWDATA_KEY)]
		[LocalizedDisplayName("StatusFilter", ResourceType = typeof(Resources))]
		public virtual string StatusFilter { get; set; }

		internal abstract System.Data.DataSet GetReportData(DateTime generateDate);
		internal abstract IEnumerable<string> GetTreeValues();

		protected PosConsolidatedReportBase(IPosStorage storage) :
			base(ReportFormat.Xlsx)
		{
			gi = storage;
			this.Period = new DateTimePeriod { MaxCountDays = 31 };
		}

		protected PosConsolidatedReportBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
			base(info, context)
		{
			// The storage is not serialized, so the deserializing caller must put an IPosStorage
			// into StreamingContext.Context. A non-null object of another type makes the cast
			// throw, and null leaves the storage null. Format is reset to Xlsx instead of being
			// read back.
			gi = (IPosStorage)context.Context;
			Format = ReportFormat.Xlsx;
			Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => this.Period), typeof(DateTimePeriod));
			StatusFilter = (string)info.GetValue(ReflectionUtility.GetMemberName(() => this.StatusFilter), typeof(string));
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(si, context);
			// Keys come from member names and must match those read in the deserialization
			// constructor.
			si.AddValue(ReflectionUtility.GetMemberName(() => this.Period), this.Period);
			si.AddValue(ReflectionUtility.GetMemberName(() => this.StatusFilter), this.StatusFilter);
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			var availableFormats = new[]
			{
				ReportFormat.Xlsx,
			};

			data.Add("Formats", new ReportFormatSelectList(availableFormats, this.Format).ToArray());
			data.Add(STATUSFILTER_VIEWDATA_KEY, this.getStatusFilters());
		}

		public Guid? GetStatusFilterGuid()
		{
			// Returns null when StatusFilter is empty or IsValidGuid rejects it, so the empty
			// "all" item yields null.
			return string.IsNullOrEmpty(this.StatusFilter) || !this.StatusFilter.IsValidGuid() ? null : (Guid?)new Guid(this.StatusFilter);
		}

		private IEnumerable<SelectListItem> getStatusFilters()
		{
			// An "all" item with an empty value comes first and is selected when StatusFilter is
			// empty. Each storage filter follows it, selected when its id string equals
			// StatusFilter.
			return ( new[]
						{
							new SelectListItem { Value = string.Empty, Text = Resources.AllListItems,Selected = string.IsNullOrEmpty(this.StatusFilter)}
						} )
				.Union(gi.GetEventStatusFilterList().Select(f => new SelectListItem
				{
					Text = f.GetLocalizedName(),
					Value = f.StatusFilterID.ToString(),
					Selected = string.Equals(f.StatusFilterID.ToString(), this.StatusFilter)
				})).ToArray();

		}

		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			if (reportFormat != ReportFormat.Xlsx)
			{
				Guard.ThrowValueNotSupported(reportFormat, "reportFormat");
			}

			// The table callback runs inside generate after the header, so the data is fetched
			// only once the creator is open.
			generate(stream, DisplayName, generateDate, writer =>
				generateOpenXmlTable(writer, this.GetReportData(generateDate), this.DisplayName));
		}

		protected void generate(Stream stream, string reportName, DateTime generateDate, Action<OpenXmlCreator> generateData)
		{
			using (var builder = new OpenXmlCreator(stream, reportName))
			{
				this.generateHeader(builder, reportName, generateDate);
				generateData.Invoke(builder);
				// Save runs before the using block disposes the builder, and an exception in the
				// callback skips it.
				builder.Save();
			}
		}

		protected virtual List<Tuple<string, string>> getXLSHeaderFields()
		{
			var result = new List<Tuple<string, string>>(4);
			Guid filterGuid;
			// A filter row is added only when StatusFilter parses as a GUID and matches a filter
			// from the storage. Otherwise the list stays empty and no extra header rows are
			// written.
			if (!string.IsNullOrEmpty(this.StatusFilter) && Guid.TryParse(this.StatusFilter, out filterGuid))
			{
				var filter = this.gi.GetEventStatusFilterList().FirstOrDefault(f => f.StatusFilterID == filterGuid);
				if (filter != null)
					result.Add(new Tuple<string, string>(Resources.StatusFilter, filter.GetLocalizedName()));
			}
			return result;
		}

		private void generateHeader(OpenXmlCreator creator, string reportName, DateTime generateDate)
		{
			creator.AddNewRow();
			// Writes a title row, then a period row with both bounds resolved against
			// generateDate, then one label and value row per entry from getXLSHeaderFields.
			creator.AddHeaderCell(reportName, 2);
			creator.AddNewRow();
			creator.AddHeaderCell(Resources.current_date_periodType, 1);
			creator.AddCell(
				string.Format(Resources.DateIntervalFromTo, Period.GetFrom(generateDate),
							  Period.GetTo(generateDate)), 1);

			foreach (var field in getXLSHeaderFields())
			{
				creator.AddNewRow();
				creator.AddHeaderCell(field.Item1, 1);
				creator.AddCell(field.Item2, 1);
			}
		}

		/// <summary>
		/// Формирование отчета для таблицы состоящей из 4 или более столбцов.
		/// </summary>
		/// <param name="creator">Генератор OpenXml документа</param>
		/// <param name="data">Данные полученные из репортной</param>
		/// <param name="reportName">Название отчета</param>
		private static void generateOpenXmlTable(OpenXmlCreator creator, System.Data.DataSet data, string reportName)
		{
			// The DataSet is wrapped in the statistics view model. Its Names become header cells
			// after Code, Title and Total, and each of its Rows yields id, name, a numeric total
			// and one numeric cell per item.
			var viewModel = new ReportStatisticsDataViewModel(null) { Model = new PivotReportResultData { Data = data }, ReportName = reportName };

			creator.AddNewRow();
			creator.AddHeaderCell(Resources.Code, 1);
			creator.AddHeaderCell(Resources.Title, 1);
			creator.AddHeaderCell(Resources.Total, 1);
			foreach (var name in viewModel.Names)
			{
				creator.AddHeaderCell(name.Name, 1);
			}

			foreach (var row in viewModel.Rows)
			{
				creator.AddNewRow();

				creator.AddCell(row.Id, 1);
				creator.AddCell(row.Name, 1);
				creator.AddCell(row.Total, CellValues.Number);
				foreach (var item in row.Items)
				{
					creator.AddCell(item.Count, CellValues.Number);
				}
			}
		}
	}
}
