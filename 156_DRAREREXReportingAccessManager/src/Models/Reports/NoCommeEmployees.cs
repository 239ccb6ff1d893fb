/*
 * Defines a report listing the employees that the storage selects by a HowLongAgo threshold, which
 * defaults to 15. The report allows only a single-day period, and its template parameters use that
 * day as both current and start date. Its rows come from GetNoCommeEmployeesReportData. The
 * threshold survives serialization through GetObjectData and the protected constructor, and
 * generateReportXlsxTable writes the returned "data" table as a five-column sheet.
 */
namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Xml.Serialization;
    using DRAREREX.Intellect.WorkTimeManagement.Contracts;
    using DRAREREX.Reporting.AccessManager.Code;
    using DRAREREX.Reporting.Plugin;
    using DRAREREX.Reporting.Plugin.Attributes;
    using DRAREREX.Reporting.Plugin.Helpers;
    using DRAREREX.Reporting.Plugin.Templating;
    using DRAREREX.Utility;
    using System.Runtime.Serialization;
    /// <summary>
    /// Представляет информацию о сотрудниках, которые давно не приходили
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "53FFF69E-03CF-45EE-864E-CDFB727668DC", DisplayName = DISPLAY_NAME_KEY, ResourceType = typeof(Resources))]
    internal class NoCommeEmployees : AccessManagerReport
    {
        /// <summary>
        /// Name and display key are used by the ReportMetadata attribute on the class; the display
        /// key is resolved through Resources.
        /// </summary>
        public const string REPORT_NAME = "Worktime/NoCommeEmployeesReport";
        public const string DISPLAY_NAME_KEY = "no_comme_employees";
        /// <summary>
        /// Имя файла с шаблоном
        /// </summary>
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "no_comme_employees_report_file_path";

       

        //== Methods ==

        public NoCommeEmployees(IWorkTimeStorage storage)
            : base(storage)
        {
            // Default for a newly created report; the serialization constructor replaces it with
            // the stored value.
            HowLongAgo = 15;
            
        }
        protected NoCommeEmployees(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the entry that GetObjectData writes; both sides derive the key from the same
            // HowLongAgo expression, so they refer to the same entry.
            HowLongAgo = (int)info.GetValue<int>(() => HowLongAgo);      
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // Base state is written first, then the threshold, mirroring the deserializing
            // constructor.
            si.AddValue<int>(() => HowLongAgo, HowLongAgo);
        }


        [PropertyEditor(TemplateName = "Int32Parameter")]
        [LocalizedDisplayName("HowLongAgo", ResourceType = typeof(Resources))]
        public int HowLongAgo { get; set; }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            // Инициализируем данные для представления
            base.InitializeAdditionalViewData(data);
            // Offers only SpecificDay to the view, so the period selects one date.
            data.Add("AvailablePeriodTypes", (DatePeriodType?)DatePeriodType.SpecificDay);
        }

        internal override DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName)
        {
            // Period.GetFrom gives the report day, used as both CurrentDate and StartDate since
            // the report covers a single day.
            var currentDate = Period.GetFrom(generateDate);
            parameters = new TemplateParameters 
            {
                CurrentDate = currentDate,
                StartDate = currentDate
            };
            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;
            // Only forwards HowLongAgo; the storage applies the threshold.
            return _storage.GetNoCommeEmployeesReportData(HowLongAgo);

        }
        internal override void generateReportXlsxTable(OpenXmlCreator writer, DataSet data, DateTime generateDate)
        {
            writer.OpenRow();

            // Five header cells, in the same order as the values written for each data row below.
            writer.AddHeaderCell(Resources.UserId, 1, 1);
            writer.AddHeaderCell(Resources.FullName, 1, 1);
            writer.AddHeaderCell(Resources.Card, 1, 1);
            writer.AddHeaderCell(Resources.LastCome, 1, 1);
            writer.AddHeaderCell(Resources.LastDevice, 1, 1);
            


            writer.CloseRow();


            // Needs a table named "data"; the first five values of each row are written as text in
            // order, so the query must return at least five columns in the header's order.
            foreach (DataRow row in data.Tables["data"].Rows)
            {
                writer.OpenRow();
                writer.AddCell(row.ItemArray[0].ToString(), 2, 1);
                writer.AddCell(row.ItemArray[1].ToString(), 2, 1);
                writer.AddCell(row.ItemArray[2].ToString(), 2, 1);
                writer.AddCell(row.ItemArray[3].ToString(), 2, 1);
                writer.AddCell(row.ItemArray[4].ToString(), 2, 1);
           
                writer.CloseRow();
            }
        }
    }
}
