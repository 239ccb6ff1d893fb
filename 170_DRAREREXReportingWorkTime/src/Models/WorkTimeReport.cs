/*
 * Serves as the abstract base for work-time reports that only the WorktimeOperator role may open.
 * It holds the storage and a DateTimePeriod, and serializes the period together with the base
 * state. In Generate, a subclass supplies a DataSet, the template parameters and a template
 * resource key. Pdf output, and the reports named Worktime/T13Report and Worktime/T12Report, go
 * through the template renderer; other formats are written as Xlsx by generateXLS, which writes
 * the header first and then calls the subclass's generateReportXlsxTable. The remaining helpers
 * turn database values and second counts into display strings.
 */
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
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
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Utility;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.WorkTime.Models
{
    [Serializable]
    [AllowRole(Name = "WorktimeOperator")]
    public abstract class WorkTimeReport : ReportBase
    {
        #region constants
		protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
		protected const string REGIONS_VIEWDATA_KEY = "Regions";
		#endregion

		#region fields
		protected IWorkTimeStorage _storage;
		#endregion

		#region .ctor
		/// <summary>
		/// Rejects a null storage through Guard and starts with a new, default DateTimePeriod.
		/// </summary>
		protected WorkTimeReport(IWorkTimeStorage storage)
		{
			_storage = Guard.ArgumentNotNull(storage, "storage");
			Period = new DateTimePeriod();
		}

		/// <summary>
		/// As with the other constructor, context.Context must hold an IWorkTimeStorage, and
		/// Guard.Verify stops deserialization if it does not. Period is read under the name
		/// GetObjectData writes.
		/// </summary>
		protected WorkTimeReport(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			Guard.ArgumentNotNull(info, "info");
			_storage = (IWorkTimeStorage)context.Context;
			Guard.Verify(_storage != null, "context.Context value should has reference to IWorkTimeStorage instance.");

			Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));

		}
		#endregion

		#region .Override method

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
		}

		#endregion
		protected override IEnumerable<IReportFormat> GetAvailableFormats()
		{
			return new List<IReportFormat> { ReportFormat.Xlsx, ReportFormat.Pdf };
		}

		#region Public Properties

		[PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
		[LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
		public DateTimePeriod Period { get; set; }
		#endregion

		#region Abstract internal method

		/// <summary>
		/// Subclasses return the data set and, through the out parameters, the template parameters
		/// and the resource key whose string is the template path.
		/// </summary>
		abstract internal DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName);
        abstract internal void generateReportXlsxTable(OpenXmlCreator writer, DataSet data, DateTime generateDate);

		#endregion

		#region Methods

		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
			TemplateParameters additionalParam;
			string filePathResourceName;
			DataSet data = GetReportData(generateDate, out additionalParam, out filePathResourceName);

			IDictionary<string, object> parameters = new Dictionary<string, object>
			{
				{"MainData", data},
				{"VersionData" , new { Version = this.GetProductVersion() }},
				{"Parameters", additionalParam}
			};

			// Two lookups: the resource key resolves to a path string, and LocalizationHelper then
			// loads the template content for that path.
			var fileTemplateContent = Resources.ResourceManager.GetString(filePathResourceName);
			var templateContent = LocalizationHelper.GetTemplateContent(fileTemplateContent);

            // The two named reports use the template even when Xlsx is requested; in that case the
            // exporter is given "Excel" instead of the format's Name.
            if ((reportFormat.Extension == "pdf") || (this.Name == "Worktime/T13Report") || (this.Name == "Worktime/T12Report"))
            {
                using (var renderer = new ReportDocumentRenderer())
                {
                    IReportSource source = renderer.RenderDocument(templateContent, parameters);
                    var exporter = new ReportExporter();
                    source.Document.Name = getDocumentTitle();
                    exporter.Export(source.Document, stream
                        , reportFormat.Extension == "pdf" ? reportFormat.Name : "Excel");
                }
            }
            else
            {
                // A slash in the display name becomes a dash, e.g. "A/B" becomes "A-B". The
                // resulting name is passed both to OpenXmlCreator and to the header row.
                string displayName = DisplayName;
                if (displayName.Contains("/")) 
                    displayName = DisplayName.Replace('/','-');

                generateXLS(stream, displayName, generateDate, (writer) => generateReportXlsxTable(writer, data, generateDate));
            }
		}

	    #endregion

		#region Helper methods

		/// <summary>
		/// True only when the period starts exactly on the first moment of a month, as given by
		/// GetStartOfMonth, and ends exactly at that same month's GetEndOfMonth value.
		/// </summary>
		protected bool IsMonthly(DateTime generateDate)
		{
			DateTime periodStart = Period.GetFrom(generateDate);
			DateTime periodEnd = Period.GetTo(generateDate);

			return (periodStart == periodStart.GetStartOfMonth())
				   && (periodStart.GetEndOfMonth() == periodEnd);
		}

		/// <summary>
		/// The header is always written before the subclass's rows, and both happen inside the
		/// using block, before the writer is disposed.
		/// </summary>
		protected void generateXLS(Stream stream, string reportName, DateTime generateDate, Action<OpenXmlCreator> generateData)
		{
			using (var writer = new OpenXmlCreator(stream, reportName, getColumnWidth()))
			{
				generateHeader(writer, reportName, generateDate);
				generateData(writer);
			}
		}

		/// <summary>
		/// By default no column widths are set; subclasses override this to match their own
		/// columns.
		/// </summary>
		internal virtual List<int> getColumnWidth()
		{
			return new List<int>();
		}

		/// <summary>
		/// The first row carries the report name, and the second row leaves column one blank before
		/// the formatted From–To interval.
		/// </summary>
		protected virtual void generateHeader(OpenXmlCreator creator, string reportName, DateTime generateDate)
		{
			creator.OpenRow();
			creator.addMergeCellElement(1, 0, 6);
			creator.AddHeaderCell(reportName, 6, 1);
			creator.CloseRow();

			creator.OpenRow();
			creator.AddHeaderCell("", 1, 1);
			creator.AddCell(string.Format(
				Resources.DateIntervalFromTo,
				this.Period.GetFrom(generateDate),
				this.Period.GetTo(generateDate)), 0, 5);
			creator.CloseRow();
		}

		/// <summary>
		/// Return string in hh:mm:ss format, hours are not wrapped into days.
		/// </summary>
		/// <param name="seconds"></param>
		/// <returns></returns>
		protected string ToTimeString(int seconds)
		{
			var time = new TimeSpan(0, 0, seconds);
			// For spans of a day or more, TimeSpan.ToString gives "d.hh:mm:ss". For example, 90000
			// s gives "1.01:00:00", which the code below rewrites as "25:00:00".
			string strResult = time.ToString();

			if (time.Days > 0)
			{
				string[] parts = strResult.Split(':');
				parts[0] = ((time.Days * 24) + time.Hours).ToString();
				strResult = String.Join(":", parts);
			}

			return strResult;
		}

		/// <summary>
		/// Return string in date format, if param is not a date - string empty
		/// </summary>
		/// <param name="objDate"></param>
		/// <returns></returns>
        protected string ToDateString(object objDate)
        {
            // A null argument is also not a DateTime, so it returns an empty string as well.
            if ((objDate == DBNull.Value) || !(objDate is DateTime))
            {
                return String.Empty;
            }

            return ((DateTime)objDate).ToString(DateTimeFormat.Date);
        }

		/// <summary>
		/// Return string in date and time format, if param is not a date - string empty
		/// </summary>
		/// <param name="objDate"></param>
		/// <returns></returns>
		protected string ToDateTimeString(object objDate)
		{
			if( (objDate == DBNull.Value) || !(objDate is DateTime))
			{
				return string.Empty;
			}

			return ((DateTime)objDate).ToString(DateTimeFormat.DateShortAndTimeShort);
		}

		/// <summary>
		/// Return string in HH:mm:ss format, if param is DBNull or zero - string empty
		/// </summary>
		/// <param name="objDate"></param>
		/// <returns></returns>
		protected string ToTimeString(object objDate)
		{
			// A value that is neither DBNull nor an int zero must be a boxed DateTime; otherwise
			// the cast below throws.
			if ((objDate == DBNull.Value) || (objDate.GetType() == typeof(int) && (int)objDate == 0) )
			{
				return string.Empty;
			}

			return ((DateTime)objDate).ToString("HH:mm:ss");
		}

		/// <summary>
		/// Converts total work time in seconds in the time in the format of the "hh:mm:ss".
		/// </summary>
		/// <param name="totalSecondsValue">total work time in seconds.</param>
		/// <param name="withSeconds">True - for hh:mm:ss format, false - for hh:mm format.</param>
		/// <returns></returns>
		protected string ConvertToTimeFormat(object totalSecondsValue, bool withSeconds)
		{
			// Если значения не определены.
			if (totalSecondsValue == DBNull.Value)
			{
				return String.Empty;
			}

			// Определяем значения часов, минут и секунд.
			int totalSeconds = Convert.ToInt32(totalSecondsValue);

			// Если отработанные часы не определены - возвращаем пустую строку.
			if (totalSeconds == 0)
			{
				return String.Empty;
			}

			// Hours are not wrapped into days. For example, 3725 s gives 1 h, 2 min and 5 s, so
			// "1:02:05", or "1:02" without seconds; 90000 s gives "25:00:00".
			int hours = (totalSeconds / 3600);
			int minutes = (totalSeconds % 3600) / 60;
			int seconds = totalSeconds % 60;

			// Возвращаем строковое представление часов и минут.
			return withSeconds ? String.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds) : String.Format("{0}:{1:00}", hours, minutes);
		}

		#endregion
    }
}
