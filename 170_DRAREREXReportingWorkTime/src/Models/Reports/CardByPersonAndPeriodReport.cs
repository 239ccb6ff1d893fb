using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	/// <summary>
	/// Report of the card passes of the selected staff into and out of one zone over a period (the single-zone
	/// report of GeneralOperativeByHMReport), in the columns of GeneralOperativeByPersonReport.
	/// </summary>
	[Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "6C5AFA00-68FD-494B-A479-8001E80BCBDA", AccessKey = "EnableZoneReports")]
	internal class CardByPersonAndPeriodReport : StaffTableReport<GeneralZonePassData>
	{
		public const string REPORT_NAME = "Worktime/CardByPersonAndPeriodReport";
		private const string ZONES_VIEWDATA_KEY = "Zones";

        [LocalizedDisplayName("zone_id", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = CardByPersonAndPeriodReport.ZONES_VIEWDATA_KEY, IsRequired = true)]
        public string Zone { get; set; }

		private IEnumerable<AreaZone> _zones;

		public CardByPersonAndPeriodReport(IWorkTimeStorage storage)
			: base(storage)
		{
			_zones = WorkTimeStorageNew.GetInstance().GetZones();
		}

		/// <summary>
		/// Only Zone is read here; everything else is left to the base constructor. Zones are reloaded rather than
		/// deserialized.
		/// </summary>
		protected CardByPersonAndPeriodReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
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

		protected override void WriteValues(Dictionary<string, object> values)
		{
			values.Add("Zone", Zone);
		}

		protected override void ReadValues(Dictionary<string, object> values)
		{
			Zone = values["Zone"].ToString();
		}

		protected override string Template { get { return "Templates.ZoneReportTemplates.card_by_person_and_period_report.rst"; } }
		protected override string[] Headers { get { return TableReport.PassHeaders(); } }
		protected override string[] RowCells(GeneralZonePassData item) { return TableReport.PassCells(item); }
		protected override string ZoneLine { get { return TableReport.ZoneLine(_zones, Zone); } }

		/// <summary>
		/// Persons are passed to storage as a comma-joined id string.
		/// </summary>
		protected override List<GeneralZonePassData> GetRows(DateTime from, DateTime to)
		{
			return WorkTimeStorageNew.GetInstance().GetCardByPersonAndPeriodReport(string.Join(",", GetListSelectedPersons()), from, to, Zone);
		}

	    /// <summary>
	    /// The title uses the current clock time rather than generateDate, so two exports of the
	    /// same report get different names.
	    /// </summary>
	    public override string getDocumentTitle()
	    {
	        return string.Concat(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME),
	            " ", DateTime.Now.ToString(DateTimeFormat.DateTimeInFileName));
	    }
	}
}
