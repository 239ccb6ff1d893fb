using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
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
using Resources = DRAREREX.Reporting.WorkTime.Resources;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	/// <summary>
	/// Report of entries into and exits from one zone over a period through the chosen access points
	/// (readers); written on the pattern of GeneralOperativeByPersonReport, the readers as in WhereAreWalkingPerson.
	/// </summary>
	[Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "422E4822-C618-4FD6-A8BE-90B2721658BD", AccessKey = "EnableZoneReports")]
	internal class GeneralOperativeByAccessPointReport : ReportBase
	{
		public const string REPORT_NAME = "Worktime/GeneralOperativeByAccessPointReport";

		private const string TEMPLATE = "Templates.ZoneReportTemplates.general_operative_by_access_point_report.rst";

		private const string ZONES_VIEWDATA_KEY = "Zones";

		protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

		[PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
		[LocalizedDisplayName("Period")]
		public virtual DateTimePeriod Period { get; set; }

		[DropDownListView(ViewDataKey = GeneralOperativeByAccessPointReport.ZONES_VIEWDATA_KEY, IsRequired = true)]
		[Display(Name = "zone_id", ResourceType = typeof (Resources))]
		public string Zone { get; set; }

		[DropDownListView(ViewDataKey = READERS_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true)]
		[Display(Name = "Readers_String", ResourceType = typeof (Resources))]
		public IEnumerable<string> Readers { get; set; }

		private IWorkTimeStorage _storage;
		private IEnumerable<AreaZone> _zones;
		private IEnumerable<IReadersOfAccess> _readers;
		private const string READERS_VIEWDATA_KEY = "Readers";

		

		/// <summary>
		/// The zone list is loaded once here and reused for the dropdown and the XLSX zone label.
		/// </summary>
		public GeneralOperativeByAccessPointReport(IWorkTimeStorage storage)
		{
			_storage = storage;
			_zones = WorkTimeStorageNew.GetInstance().GetZones();
			_readers = _storage.GetReaders();
			Period = new DateTimePeriod();
		}

		/// <summary>
		/// The storage comes from context.Context, so whoever deserializes must pass an
		/// IWorkTimeStorage there. Zones are not serialized; they are reloaded.
		/// </summary>
		protected GeneralOperativeByAccessPointReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_storage = (IWorkTimeStorage)context.Context;
			_zones = WorkTimeStorageNew.GetInstance().GetZones();
			_readers = _storage.GetReaders();
			// The keys come from the same member expressions used in GetObjectData, which keeps
			// reader and writer paired.
			Zone = (string)info.GetValue(ReflectionUtility.GetMemberName<string>(() => Zone), typeof(string));
			Readers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Readers), typeof(IEnumerable<string>));
			Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), typeof(DateTimePeriod));
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
			si.AddValue(ReflectionUtility.GetMemberName<string>(() => Zone), Zone);
			si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Readers), Readers);
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
            // Marks the saved zone as selected so the form shows it again. If Zone is null, no
            // item is selected.
            data.Add(ZONES_VIEWDATA_KEY, _zones.Select(z => new SelectListItem
            {
                Text = z.Name,
                Value = z.Id,
                Selected = Zone == z.Id
            }));
			data.Add(READERS_VIEWDATA_KEY, new MultiSelectList(_readers, "Id", "Name", Readers));
			data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
		}

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var result = new BaseReportViewModel
            {
                ReportName = REPORT_NAME,
                Values = new Dictionary<string, object>()
            };


            // Stores the from/to resolved against generateDate in the culture-invariant "s"
            // pattern (yyyy-MM-ddTHH:mm:ss), so DateTime.Parse in SetReportViewModel reads it
            // back. The period type is kept separately.
            result.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            result.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            result.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            result.Values.Add("Zone", Zone);
            result.Values.Add("Readers", string.Join(",", Readers));

            // Serialized before Report is assigned, so the rendered report is not part of Json.
            result.Json = JsonConvert.SerializeObject(result);
            result.Report = GetReportSource(generateDate);
            return result;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            
            // Expects the From, To, CurrentPeriodType and Zone keys written by GetReportModel. A
            // missing key throws. The period type is parsed ignoring case.
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType),model.Values["CurrentPeriodType"].ToString(),true);
            Zone = model.Values["Zone"].ToString();
            Readers = model.Values["Readers"].ToString().Split(',');

        }

		/// <summary>
		/// The fixed value is handed to the period editor through view data.
		/// </summary>
		protected DatePeriodType? getAvailablePeriodTypes()
		{
			return (DatePeriodType)37249;
		}

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new ReportFormat[] { ReportFormat.Pdf, ReportFormat.Excel97 };
        }

		/// <summary>
		/// Data and template parameters use the same from/to. When no rows come back,
		/// MessageIfEmpty carries the localized "NoData" text; otherwise it is empty.
		/// </summary>
		public IReportSource GetReportSource(DateTime generateDate)
		{
			var from = Period.GetFrom(generateDate);
			var to = Period.GetTo(generateDate);

		    var data = WorkTimeStorageNew.GetInstance().GetGeneralOperativeByAccessPointReport(@from, @to,
		        Zone, string.Join(",", Readers));

			IDictionary<string, object> parameters = new Dictionary<string, object>
                {
                    { "MainData", data },
                    { "VersionData", new XmlData<string>(GetProductVersion()) },
                    { "Parameters", new TemplateParameters
						{
							CurrentDate = from, 
							StartDate = from, 
							EndDate = to, 
                            MessageIfEmpty = data.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
						} }
                };

			using (var builder = new ReportDocumentRenderer())
			{
				string docText = LocalizationHelper.GetTemplateContent(TEMPLATE);
				var reportSource = builder.RenderDocument(docText, parameters);
				reportSource.Document.Name = getDocumentTitle();
				return reportSource;
			}
		}

	    /// <summary>
	    /// One width per XLSX column. There are six, matching the six header cells and the six
	    /// cells per data row.
	    /// </summary>
	    private List<int> _getColumnWidth()
	    {
	        return new List<int>() { 30, 30, 30, 30, 30, 30};
	    }
        
        #region Overrides of ReportBase

	    /// <summary>
	    /// XLSX is built directly with OpenXmlCreator. Every other format renders the template and
	    /// is exported by format name.
	    /// </summary>
	    public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            if (reportFormat == ReportFormat.Xlsx)
            {
                generateReportXlsxTable(stream, generateDate);
                
            }
            else
            {
		var reportSource = GetReportSource(generateDate);
		var reportExporter = new ReportExporter();
		reportExporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            
        }

	    /// <summary>
	    /// Rows are the title, the date interval, the selected zone, the column headers, then one
	    /// row per pass record. With no data, only the four heading rows are written.
	    /// </summary>
	    public void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            
            List<GeneralZonePassData> data = WorkTimeStorageNew.GetInstance().GetGeneralOperativeByAccessPointReport(from, to,
                Zone, string.Join(",", Readers));
            using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), _getColumnWidth()))
            {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, 6);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                creator.CloseRow();
                creator.OpenRow();
                // DateIntervalFromTo receives the start date and the end date, in that order.
                creator.AddCell( string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)),13, 6);
                creator.CloseRow();

                creator.OpenRow();
                // Looks up the zone name by Id. An unknown Id leaves only the label and ": ".
                creator.AddHeaderCell(
             T("GridColumn", "SelectedHyperMarkets")  +": "+
                        string.Join(",", _zones.Where(z => Zone == z.Id).Select(z => z.Name)), 1, 6);
                creator.CloseRow();
                creator.OpenRow();
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Date"), 9, 1);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "IdJalnotec"), 9, 1);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "PassPointOnEnter"), 9, 1);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "TimeOnEnter"), 9, 1);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "PassPointOnExit"), 9, 1);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "TimeOnExit"), 9, 1);
                creator.CloseRow();
                foreach (var item in data)
                {
                    // Cell order must match the header order above: date, person, entry point,
                    // entry time, exit point, exit time.
                    creator.OpenRow();
                    creator.AddCell(item.Day.ToString(DateTimeFormat.Date), 2, 1);
                    creator.AddCell(item.Surname, 2, 1);
                    creator.AddCell(item.PassPointOnEnter, 2, 1);
                    creator.AddCell(item.TimeIn.ToString(DateTimeFormat.Timepicker), 2, 1);
                    creator.AddCell(item.PassPointOnExit, 2, 1);
                    creator.AddCell(item.TimeOut.ToString(DateTimeFormat.Timepicker), 2, 1);
                    creator.CloseRow();
                }
            }

            
        }
	    
	    #endregion
	}
}
