using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Mvc;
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
using DRAREREX.Reporting.SharedFunctionality;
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
	/// Report of the card passes of the selected staff into and out of one zone over a period (the single-zone
	/// report of GeneralOperativeByHMReport). Period,
	/// PersonsOrDepartments and GetListSelectedPersons are inherited from BaseURVReport.
	/// </summary>
	[Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "6C5AFA00-68FD-494B-A479-8001E80BCBDA", AccessKey = "EnableZoneReports")]
	internal class CardByPersonAndPeriodReport : BaseURVReport
	{
		public const string REPORT_NAME = "Worktime/CardByPersonAndPeriodReport";
		private const string TEMPLATE = "Templates.ZoneReportTemplates.card_by_person_and_period_report.rst";
		private const string ZONES_VIEWDATA_KEY = "Zones";
		protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        [LocalizedDisplayName("zone_id", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = CardByPersonAndPeriodReport.ZONES_VIEWDATA_KEY, IsRequired = true)]
        public string Zone { get; set; }

	    private IWorkTimeStorage _storage;
		private IEnumerable<AreaZone> _zones;

		public CardByPersonAndPeriodReport(IWorkTimeStorage storage)
			: base(PluginType.WorkTime, "IE")
		{
			_storage = storage;
			_zones = WorkTimeStorageNew.GetInstance().GetZones();
		}

		/// <summary>
		/// Only Zone is read here; everything else is left to the base constructor. The storage
		/// must be passed in context.Context, and zones are reloaded rather than deserialized.
		/// </summary>
		protected CardByPersonAndPeriodReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_storage = (IWorkTimeStorage)context.Context;
			_zones = WorkTimeStorageNew.GetInstance().GetZones();
			Zone = (string)info.GetValue(ReflectionUtility.GetMemberName<string>(() => Zone), typeof(string));
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName<string>(() => Zone), Zone);
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			data.Add(ZONES_VIEWDATA_KEY, new SelectList(_zones, "Id", "Name", Zone));
		}

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var result = new BaseReportViewModel
            {
                ReportName = REPORT_NAME,
                Values = new Dictionary<string, object>()
            };

            // Lists are stored comma-joined and split on commas in SetReportViewModel. For
            // example, zones {"3","7"} become "3,7" and then ["3","7"]. An id containing a comma
            // would come back as two ids, and an empty list comes back as a single empty string.
            // string.Join throws if the sequence is null.
            result.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
            result.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            result.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            result.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            result.Values.Add("Zone", Zone);

            result.Json = JsonConvert.SerializeObject(result);
            result.Report = GetReportSource(generateDate);
            return result;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // Keys must match those written by GetReportModel. The period type is parsed ignoring
            // case.
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            Zone = model.Values["Zone"].ToString();

        }

		public IReportSource GetReportSource(DateTime generateDate
			)
		{

			var from = Period.GetFrom(generateDate);
			var to = Period.GetTo(generateDate);

		    // Persons and zones are passed to storage as comma-joined id strings.
		    var data = WorkTimeStorageNew.GetInstance().GetCardByPersonAndPeriodReport(
		        string.Join(",",GetListSelectedPersons()),
                @from,
                to,
                Zone
                );

			IDictionary<string, object> parameters = new Dictionary<string, object>
				{
					{
						"MainData",
						data
					},
					{
						"VersionData",
						new XmlData<string>(GetProductVersion())
					},
                    {
                        "Parameters",
                        new TemplateParameters
                        {
                            CurrentDate = @from,
                            StartDate = @from,
                            EndDate = to,
                            NoData = data.Count == 0,
                            MessageIfEmpty =
                                data.Count == 0
                                    ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData")
                                    : ""
                        }
                    }
				};
			string docText = LocalizationHelper.GetTemplateContent(TEMPLATE);
			using (var builder = new ReportDocumentRenderer())
			{
				var reportSource = builder.RenderDocument(docText, parameters);
				reportSource.Document.Name = _getDocumentTitle();
				return reportSource;
			}


		}

        private List<int> _getColumnWidth()
        {
            return new List<int>() { 30, 30, 30, 30, 30, 30};
        }

	    /// <summary>
	    /// The title uses the current clock time rather than generateDate, so two exports of the
	    /// same report get different names.
	    /// </summary>
	    private string _getDocumentTitle()
	    {
	        return string.Concat(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME),
	            " ", DateTime.Now.ToString(DateTimeFormat.DateTimeInFileName));
	    }


	    #region Overrides of ReportBase

	    /// <summary>
	    /// XLSX returns early. Every other format goes through the template renderer and
	    /// ReportExporter.
	    /// </summary>
	    public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            if (reportFormat == ReportFormat.Xlsx)
            {
                generateReportXlsxTable(stream, generateDate);
                return;
            }
            var reportSource = GetReportSource(generateDate);
            var reportExporter = new ReportExporter();
            reportExporter.Export(reportSource.Document, stream, reportFormat.Name);

        }

	    public void generateReportXlsxTable(Stream stream, DateTime generateDate)
	    {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);

		    var data = WorkTimeStorageNew.GetInstance().GetCardByPersonAndPeriodReport(
		        string.Join(",", GetListSelectedPersons()),
		        from,
		        to,
		        Zone
		        );

            using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"),_getColumnWidth()))
            {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, 6);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                creator.CloseRow();
                creator.OpenRow();
                creator.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 6);
                creator.CloseRow();

                creator.OpenRow();
                creator.AddHeaderCell(
                    T("GridColumn", "SelectedHyperMarkets") + ": " +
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
                    // Cell order must match the header order: date, person, entry point,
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
