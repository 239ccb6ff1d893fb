using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	/// <summary>
	/// Report of entries into and exits from one zone over a period through the chosen access points
	/// (readers); GeneralOperativeByPersonReport's report and columns, the readers as in WhereAreWalkingPerson.
	/// </summary>
	[Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "422E4822-C618-4FD6-A8BE-90B2721658BD", AccessKey = "EnableZoneReports")]
	internal class GeneralOperativeByAccessPointReport : ZoneTableReport<GeneralZonePassData>
	{
		public const string REPORT_NAME = "Worktime/GeneralOperativeByAccessPointReport";

		private const string READERS_VIEWDATA_KEY = "Readers";

		// Declared again (attributes inherited) so that the form lists them before Readers, as the form of the
		// zone reports lists its own properties in their order.
		public override DateTimePeriod Period { get; set; }
		public override string Zone { get; set; }

		[DropDownListView(ViewDataKey = READERS_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true)]
		[Display(Name = "Readers_String", ResourceType = typeof (Resources))]
		public IEnumerable<string> Readers { get; set; }

		private IEnumerable<IReadersOfAccess> _readers;

		public GeneralOperativeByAccessPointReport(IWorkTimeStorage storage)
			: base(storage)
		{
			_readers = _storage.GetReaders();
		}

		protected GeneralOperativeByAccessPointReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_readers = _storage.GetReaders();
			Readers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Readers), typeof(IEnumerable<string>));
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Readers), Readers);
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);
			data.Add(READERS_VIEWDATA_KEY, new MultiSelectList(_readers, "Id", "Name", Readers));
		}

		protected override void WriteValues(Dictionary<string, object> values)
		{
			values.Add("Readers", string.Join(",", Readers));
		}

		protected override void ReadValues(Dictionary<string, object> values)
		{
			Readers = values["Readers"].ToString().Split(',');
		}

		protected override string Template { get { return "Templates.ZoneReportTemplates.general_operative_by_access_point_report.rst"; } }
		protected override string[] Headers { get { return TableReport.PassHeaders(); } }
		protected override string[] RowCells(GeneralZonePassData item) { return TableReport.PassCells(item); }

		protected override List<GeneralZonePassData> GetRows(DateTime from, DateTime to)
		{
			return WorkTimeStorageNew.GetInstance().GetGeneralOperativeByAccessPointReport(from, to, Zone, string.Join(",", Readers));
		}
	}
}
