/*
 * Base for consolidated POS reports that produce only Xlsx output. It saves the period and status
 * filter with the report, and fills the settings form's format and status filter lists. On
 * Generate it writes a header block: the report name, the resolved period, and extra filter rows
 * from the overridable getXLSHeaderFields. After the header it writes a pivot table built from the
 * DataSet that a subclass returns from GetReportData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using OpenXmlCreator = DRAREREX.Reporting.Pos.Code.OpenXmlCreator;
using Guard = DRAREREX.Utility.Guard;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Базовый класс отчетов Pos 
    /// </summary>
    [Serializable]
    [AllowRole(Name = "PosReviewer")]
    [AllowRole(Name = "PosOperator")]
    public abstract class PosConsolidatedReportBase : ReportBase
    {
        #region Constants

        /// <summary>
        /// Key from which the Period property editor reads its allowed period types; this class
        /// never fills it, and derived classes do.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";
        #endregion

        #region Инстанс класса

        /// <summary>
        /// Not written by GetObjectData, so both constructors fetch the storage instance
        /// themselves.
        /// </summary>
        protected PosStorage _storage;

        #endregion
        /// <summary>
        ///  Конструктор базового класса позовых отчетов
        /// </summary>
        protected PosConsolidatedReportBase()
            : base(ReportFormat.Xlsx)
        {
            _storage = PosStorage.GetInstance();
            // Default period with a 31-day limit; the deserializing path replaces it with the
            // saved one.
            Period = new DateTimePeriod() { MaxCountDays = 31 };
        }

        protected PosConsolidatedReportBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = PosStorage.GetInstance();
            // Format is set back to Xlsx, the only format Generate accepts.
            Format = ReportFormat.Xlsx;
            // Unlike the derived class's FunctionFilter, a missing Period or StatusFilter entry is
            // not caught, so GetValue's SerializationException stops deserialization.
            Period = (DateTimePeriod)info.GetValue(
                ReflectionUtility.GetMemberName(() => Period),
                typeof(DateTimePeriod));

            StatusFilter = (string)info.GetValue(
                ReflectionUtility.GetMemberName(() => StatusFilter),
                typeof(string));
        }

        /// <summary>
        /// Must write the same member names that the deserializing constructor reads, or saved
        /// reports fail to load.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => StatusFilter), StatusFilter);
        }


        /// <summary>
        ///  Получение данных отчета
        /// </summary>
        internal abstract DataSet GetReportData(DateTime generateDate);


        #region ReportBase overrides
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period", ResourceType = typeof(Plugin.Resources.PluginResources))]
        public virtual DateTimePeriod Period { get; set; }

        [DropDownListView(ViewDataKey = STATUSFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "StatusFilter")]
        public virtual string StatusFilter { get; set; }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            // Only Xlsx is offered in the format list, which matches the check in Generate.
            IEnumerable<IReportFormat> formats = new[] { ReportFormat.Xlsx };

            data.Add("Formats", new ReportFormatSelectList(formats, Format).ToArray());
            data.Add(STATUSFILTER_VIEWDATA_KEY, getStatusFilters());
        }

        /// <summary>
        /// Возвращает идентификатор выбранного фильтра событий
        /// </summary>
        public Guid? GetStatusFilterGuid()
        {
            // Same rule as for the function filter: empty or non-GUID text returns null rather
            // than throwing.
            if (string.IsNullOrEmpty(StatusFilter) || !StatusFilter.IsValidGuid())
            {
                return null;
            }
            return new Guid(StatusFilter);
        }

        /// <summary>
        /// Entries show localized filter names. The "-1" item means all statuses and is selected
        /// while StatusFilter is empty. A stored filter is selected only on an exact match with its
        /// lower-case Guid text.
        /// </summary>
        private IEnumerable<SelectListItem> getStatusFilters()
        {
            // Add no filters options
            var result = new SelectListItem[] { new SelectListItem { Value = "-1", Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(StatusFilter) } };

            // Get filters
            return result.Union(_storage.GetEventStatusFilterList().Select(f => new SelectListItem
            {
                Text = f.GetLocalizedName(),
                Value = f.StatusFilterID.ToString(),
                Selected = string.Equals(f.StatusFilterID.ToString(), StatusFilter)
            })).ToArray();
        }


        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Any format other than Xlsx is handed to Guard.ThrowValueNotSupported before the
            // stream is touched.
            if (reportFormat != ReportFormat.Xlsx)
            {
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");
            }

            // GetReportData runs inside the callback, so data is fetched only after the header
            // rows are written into the open creator.
            generate(
                stream,
                DisplayName,
                generateDate,
                writer => generateOpenXmlTable(writer, GetReportData(generateDate), DisplayName));
        }
        #endregion

        #region Utils

        /// <summary>
        /// The order is fixed: header rows, then the caller's data rows, then Save, all before the
        /// creator is disposed.
        /// </summary>
        protected void generate(
            Stream stream,
            string reportName,
            DateTime generateDate,
            Action<OpenXmlCreator> generateData)
        {
            using (OpenXmlCreator creator = new OpenXmlCreator(stream, reportName, null))
            {
                generateHeader(creator, reportName, generateDate);

                generateData(creator);

                creator.Save();
            }
        }

        protected virtual List<Tuple<string, string>> getXLSHeaderFields()
        {
            // Starts empty with room for four rows; overrides call this first and then append
            // their own label/value pairs.
            var result = new List<Tuple<string, string>>(4);
            Guid statusFilterGuid;

            // A filter row appears only when StatusFilter parses as a GUID that matches a stored
            // status filter; otherwise the list stays empty.
            if (!string.IsNullOrEmpty(StatusFilter) && Guid.TryParse(StatusFilter, out statusFilterGuid))
            {
                var filter = _storage.GetEventStatusFilterList().FirstOrDefault(f => f.StatusFilterID == statusFilterGuid);
                if (filter != null)
                {
                    result.Add(new Tuple<string, string>(Resources.StatusFilter, filter.GetLocalizedName()));
                }
            }

            return result;
        }

        /// <summary>
        /// Row one holds the report name. Row two holds the period label and the "from–to" text,
        /// with both ends resolved against generateDate. Then comes one label/value row per header
        /// field.
        /// </summary>
        private void generateHeader(OpenXmlCreator creator, string reportName, DateTime generateDate)
        {
            creator.AddNewRow();
            creator.AddHeaderCell(reportName, 2);
            creator.AddNewRow();
            creator.AddHeaderCell(Resources.current_date_periodType, 1);
            creator.AddCell(string.Format(Resources.DateIntervalFromTo, Period.GetFrom(generateDate), Period.GetTo(generateDate)), 1);

            var headerFields = getXLSHeaderFields();
            foreach (var field in headerFields)
            {
                creator.AddNewRow();
                creator.AddHeaderCell(field.Item1, 1);
                creator.AddCell(field.Item2, 1);
            }
        }

        static void generateOpenXmlTable(OpenXmlCreator creator, DataSet data, string reportName)
        {
            // The view model pivots the DataSet into column names and rows of counts; only its
            // Names and Rows are read here.
            ReportStatisticsDataViewModel svm = new ReportStatisticsDataViewModel(null)
            {
                Model = new PivotReportResultData()
                {
                    Data = data
                },
                ReportName = reportName
            };

            // Header row: code, title and total, then one column per pivot column name.
            creator.AddNewRow();
            creator.AddHeaderCell(Resources.Code, 1);
            creator.AddHeaderCell(Resources.Title, 1);
            creator.AddHeaderCell(Resources.Total, 1);

            foreach (ReportStatisticsDataViewModel.Column c in svm.Names)
            {
                creator.AddHeaderCell(c.Name, 1);
            }

            foreach (ReportStatisticsDataViewModel.Row row in svm.Rows)
            {
                // Each data row repeats that order: id, name, total, then one count per item.
                creator.AddNewRow();
                creator.AddCell(row.Id, 1);
                creator.AddCell(row.Name, 1);
                creator.AddCell(row.Total);

                foreach (ReportStatisticsDataViewModel.Item i in row.Items)
                {
                    creator.AddCell(i.Count);
                }
            }
        }

        #endregion


    }
}
