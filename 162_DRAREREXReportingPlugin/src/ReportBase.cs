/*
 * Forms the common base of reports. It reads the report's metadata attribute, holds the chosen
 * output format and the names of public properties marked with Filtering, and round-trips both
 * through ISerializable. Two view-data sets for the parameters editor are built lazily when
 * AdditionalViewData is read, with each filter value placed by whether it is still null.
 * Subclasses override Generate, GetReportModel and the format list. GenerateMultipleFiles wraps
 * Generate for a single file, and the period helpers pick chart intervals, axis formats and
 * captions from a DatePeriodType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using System.Collections;
using System.IO;
using System.Text;
using System.Web.UI.DataVisualization.Charting;
using DRAREREX.Intellect.DataTypes;
using System.Globalization;
using System.Data;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using ReflectionUtility = DRAREREX.Reporting.Utility.ReflectionUtility;
namespace DRAREREX.Reporting.Plugin
{

    [Serializable()]
    public abstract class ReportBase : IReport, ISerializable
    {
        protected const string FORMAT_VIEWDATA_KEY = "Formats";
        
        private readonly ReportMetadataAttribute _reportMetadata; 
        private AdditionalViewData _additionalViewData;
        /// <summary>
        /// Names of public properties that carry a Filtering attribute, collected by SetFilters.
        /// Filters refers to this same list until deserialization replaces it.
        /// </summary>
        private List<string> _filters;
        /// <summary>
        /// Shared by every report instance, and set once when the type is first initialized.
        /// </summary>
        public static Func T = SharpShooterMultiLanguage.GetInstance().GetString;
        public static PersonsAndDepartments PD =  PersonsAndDepartments.GetInstance();
        protected SharedFunctions _functionality;

        
        #region constructors
        
        protected ReportBase(IReportFormat format)
        {
            // Metadata is read for the concrete type, so Name and DisplayName come from the
            // subclass's own attribute.
            _reportMetadata = ReportDescriptor.GetReportMetadataAttribute(GetType());

            Format = format;
            IsPersistent = false;
            IsMultiFilesReport = false;
            _functionality = new SharedFunctions();
            SetFilters();
        }

        protected ReportBase() : this(ReportFormat.Pdf) 
        {
            SetFilters();
        }

        /// <summary>
        /// Reflects over the public instance properties of the concrete type and records each one
        /// carrying a Filtering attribute. A property with several such attributes is added once
        /// per attribute.
        /// </summary>
        protected void SetFilters()
        {
            _filters = new List<string>();

            PropertyInfo[] prop = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo p in prop)
            {
                var atrr = p.GetCustomAttributes(true);
                foreach(var a in atrr)
                {
                    var f = a as Filtering;
                    if (f != null)
                    {
                        _filters.Add(p.Name);
                    }
                }
            }

            Filters = _filters;
        }


        /// <summary>
        /// The parameterless constructor runs first, so the Pdf format and the attribute-derived
        /// filters act as defaults that the stored values then override.
        /// </summary>
        protected ReportBase(SerializationInfo info, StreamingContext context) : this()
        {
            IsPersistent = true;

            // Filters are stored as one comma-joined string, e.g. "Persons,Departments", and split
            // back into names here; a null string keeps the defaults.
            string tmpFilters = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Filters), typeof(string));
            Filters = tmpFilters != null ? tmpFilters.Split(',') : Filters;

            // Only the Format entry is used. A value that is not a string leaves the default Pdf
            // format, and the loop stops at the first Format entry either way.
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == ReflectionUtility.GetMemberName(() => Format))
                {
                    var val = entry.Value as string;

                    if (val == null)
                    {
                        break;
                    }
                    
                    Format = ReportFormat.GetFormat(val);
                    break;
                }

            }

        }

        #endregion constructors

        // -----------------------------------------------------------------------------------------------
        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Format is saved by its name, which the deserializing constructor resolves back
            // through ReportFormat.GetFormat.
            si.AddValue(ReflectionUtility.GetMemberName(() => Format), Format.Name);
            si.AddValue(ReflectionUtility.GetMemberName(() => Filters), String.Join(",", Filters));
        }

        #endregion ISerializable Members
        #region IReport Members

        [ScaffoldColumn(false)]
        public string Name
        {
            get { return _reportMetadata.Name; }
        }

        [ScaffoldColumn(false)]
        public string DisplayName
        {
            get 
            {
                // Looks up the localized menu caption, using the metadata name as the key.
                return SharpShooterMultiLanguage.GetInstance().GetString("Menu", _reportMetadata.Name);
            }
        }
        
        [ScaffoldColumn(false)]
        public string ParametersEditorTemplateName { get; protected set; }
        protected IEnumerable<string> Filters { get; set; }

        [ScaffoldColumn(false)]
        public object AdditionalViewData
        {
            get
            {
                // The field is assigned before InitializeAdditionalViewData runs because that
                // method adds to _additionalViewData directly; assigning it afterwards would leave
                // it null while it is being filled.
                if (_additionalViewData == null)
                {
                    var data = new AdditionalViewData();
                    
                    _additionalViewData = data;                   

                    InitializeAdditionalViewData(data);
                }

                return _additionalViewData;
            }
        }

        [ScaffoldColumn(false)]
        public object AdditionalViewData2
        {
            get 
            {
                if (_additionalViewData2 == null)
                {
                    var data = new AdditionalViewData();
                    InitializeAdditionalViewData2(data);
                    _additionalViewData2 = data;
                }

                return _additionalViewData2;
            }
        }

        /// <summary>
        /// Adds the format drop-down list first. Each Filtering property's value then goes under
        /// its attribute's ViewDataKey, replaced by the result of the public parameterless method
        /// named in MethodGetValue when that result is non-null. A property listed in Filters whose
        /// current value is null goes to the second set, and any other goes to the first; an unset
        /// filter property therefore lands in AdditionalViewData2.
        /// </summary>
        protected virtual void InitializeAdditionalViewData(AdditionalViewData data)
        {                    
            data.Add(FORMAT_VIEWDATA_KEY, new ReportFormatSelectList(GetAvailableFormats(), Format).ToArray());

            PropertyInfo[] prop = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (PropertyInfo p in prop)
            {
                var atrr = p.GetCustomAttributes(true);
                foreach(var a in atrr)
                {
                    var f = a as Filtering;
                    if (f == null) 
                        continue;

                    object value = p.GetValue(this, null);
                    object methodValue = null;

                    if (!string.IsNullOrEmpty(f.MethodGetValue))
                    {                        
                        methodValue = GetType().GetMethod(f.MethodGetValue).Invoke(this, null);
                    }
                    if (Filters.Contains(p.Name) && value == null)
                    {
                        _additionalViewData2.Add(f.ViewDataKey, methodValue ?? value);
                    }
                    else
                    {
                        _additionalViewData.Add(f.ViewDataKey, methodValue ?? value);
                    }
                }
                
            }
            // Lets subclasses add to the second set after the filter values have been placed.
            InitializeAdditionalViewData2(_additionalViewData2);
        }

        protected virtual void InitializeAdditionalViewData2(AdditionalViewData data)
        {
        }

        /// <summary>
        /// The first set is cleared and the second is replaced with an empty set, so both are
        /// filled again on the next read of the first set.
        /// </summary>
        protected void InvalidateAdditionalViewData()
        {
            _additionalViewData = null;
            _additionalViewData2 = new AdditionalViewData();
        }

        /// <summary>
        /// Removes the key from both sets. AdditionalViewData must have been read since the last
        /// invalidation, or the first set is still null.
        /// </summary>
        protected void DeleteFilter(string viewDataKey)
        {
            _additionalViewData.Delete(viewDataKey);
            _additionalViewData2.Delete(viewDataKey);
        }
        /// <summary>
        /// Starts as an empty set, so filter values can be added to it before AdditionalViewData2
        /// is ever read.
        /// </summary>
        private AdditionalViewData _additionalViewData2 = new AdditionalViewData();

        /// <summary>
        /// Returns an empty model by default; reports override this to supply their data for the
        /// given generation time.
        /// </summary>
        public virtual BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            return new BaseReportViewModel();
        }

        public virtual void SetReportViewModel(BaseReportViewModel model)
        {
        }

        protected virtual IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[]
                       {
                           ReportFormat.Pdf,
                           ReportFormat.Csv,
                           ReportFormat.Excel97
                       };
        }

        /// <summary>
        /// The large Order value places Format after parameters that have smaller Order values.
        /// </summary>
        [DropDownListView(ViewDataKey = FORMAT_VIEWDATA_KEY, IsRequired = true, IsEditable = false, VisibleInAutoReportsOnly = true)]
        [Display(Name = "Format",
            ResourceType = typeof(PluginResources),
            Order = 10000)]
        public virtual IReportFormat Format { get; set; }

        public bool IsMultiFilesReport { get; protected set; }

        public virtual void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
        }

        public virtual IEnumerable<string> GenerateMultipleFiles(IReportFormat reportFormat, DateTime generateDate, string filePathPrefix)
        {
            // If the prefix is "report" and the extension "pdf", the path is "report.pdf". The
            // file is created or overwritten and written by Generate, and it is closed before the
            // one-element list is returned.
            string filePath = filePathPrefix + "." + reportFormat.Extension;

            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
            {
                Generate(stream, reportFormat, generateDate);
            }

            return new List<string> { filePath };
        }

        #region IsPersistent
        [ScaffoldColumn(false)]
        public bool IsPersistent { get; private set; }
        #endregion                

        public virtual string getDocumentTitle()
        {
            // Appends the current local time to the display name and turns spaces, slashes and
            // colons into underscores, so a time part "14:05:00" becomes "14_05_00". An empty or
            // whitespace name is returned unchanged.
            string title = DisplayName;
            if (!string.IsNullOrWhiteSpace(title))
            {
                title = string.Format("{0}_{1}", title, DateTime.Now).Replace(" ", "_").Replace("/", "_").Replace(":", "_");
            }
            return title;
        }

        public virtual string GetProductVersion()
        {
            // Reads the version of the assembly that defines the concrete report type.
            return "ReportSystem v" + this.GetType().Assembly.GetName().Version.ToString();
        }

        
        protected class ChashDataModel
        {
            public string Item1 { get; set; }
            public string Item2 { get; set; }
            public string Item3 { get; set; }
            public DateTime from { get; set; }
            public DateTime to { get; set; }
            public JqGridFilter filters { get; set; }
        }


        /// <summary>
        /// Each mask test is true when every flag in period lies within that mask, so a single
        /// member picks its group: Hour gives Hours, Month gives Months and Shift gives Days. A
        /// period outside all three masks, such as Hour combined with Day, gives Weeks.
        /// </summary>
        public System.Web.UI.DataVisualization.Charting.DateTimeIntervalType GetTypeInterval(DatePeriodType period)
        {
            if ((DatePeriodType.Fifteeen | DatePeriodType.Halfhour | DatePeriodType.Hour | DatePeriodType.Four | DatePeriodType.Eight).HasFlag(period))
                return System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Hours;
            if ((DatePeriodType.Week | DatePeriodType.Month | DatePeriodType.Quarter | DatePeriodType.Year).HasFlag(period))
                return System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Months;
            if ((DatePeriodType.Day | DatePeriodType.Shift).HasFlag(period))
                return System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Days;
            return System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Weeks;
        }

        /// <summary>
        /// Maps an interval to an axis label format. Months uses "MMMM", the full month name, and
        /// Weeks or any other interval falls back to DateShortAndTime.
        /// </summary>
        public string GetFormatAsix(System.Web.UI.DataVisualization.Charting.DateTimeIntervalType interval)
        {
            switch (interval)
            {
                case System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Hours:
                    return DateTimeFormat.Timepicker;
                case System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Days:
                    return DateTimeFormat.DayAndMonth;
                case System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Months:
                    return "MMMM";
                default:
                    return DateTimeFormat.DateShortAndTime;
            }
        }

        public string GetFormatPeriod(DatePeriodType period, DateTime dateFrom, DateTime dateTo)
        {
            System.Web.UI.DataVisualization.Charting.DateTimeIntervalType interval = GetTypeInterval(period);
            // Day and Shift are tested before the switch because their Days interval has no case
            // there. They get a from-to caption with times, while Months shows only the year and
            // Hours the weekday and date.
            if ((DatePeriodType.Day | DatePeriodType.Shift).HasFlag(period))
                return string.Format("{0} - {1}", dateFrom.ToString("d MMMM yyyy HH:mm"), dateTo.ToString("d MMMM yyyy HH:mm", CultureInfo.InvariantCulture));
            switch (interval)
            {
                case System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Months:
                    return dateFrom.ToString("yyyy");
                case System.Web.UI.DataVisualization.Charting.DateTimeIntervalType.Hours:
                    return dateFrom.ToString("dddd dd MMMM yyyy");
            }
            return dateFrom.ToString(DateTimeFormat.DateShortAndTime);
        }
        #endregion IReport Members
        /// <summary>
        /// Any value that is not a boxed DateTime, null and DBNull.Value included, gives an empty
        /// string.
        /// </summary>
        protected string ToDateTimeString(object objDate)
        {
            if (objDate == DBNull.Value || !(objDate is DateTime))
                return string.Empty;
            return ((DateTime)objDate).ToString(DateTimeFormat.DateShortAndTimeShort);
            
        }
    }
}
