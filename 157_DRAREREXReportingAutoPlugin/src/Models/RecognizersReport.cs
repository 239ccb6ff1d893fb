/*
 * Base class for reports over recognized traffic records: it holds the selected recognizers, a
 * number to search for and a period, and serializes these by member name. Editor view data comes
 * from the shared TrafficStorage instance: a recognizer tree, the search text and the allowed
 * period types. Grid queries read a list cached in the process-wide MemoryCache under
 * "AutoReport.Data", or run the subclass's database query when nothing is cached. The list then
 * goes through subclass filtering and a dynamic LINQ sort. Subclasses supply the database query,
 * the filtering and the export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Reflection;
using System.Runtime.Caching;
using System.Runtime.Serialization;
using DRAREREX.Intellect.Auto;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.AutoPlugin;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
    [Serializable]
    public abstract class RecognizersReport : ReportBase
    {
        #region Fields
        
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        protected const string RECOGNIZERS_VIEWDATA_KEY = "RecognizersKey";

        /// <summary>
        /// Both constructors set this from TrafficStorage.GetInstance(); it is not written by
        /// GetObjectData.
        /// </summary>
        protected TrafficStorage _storage;

        #endregion

        #region Constructor

        public RecognizersReport()
        {
            _storage = TrafficStorage.GetInstance();
            // A new report starts on a user-defined period limited to 31 days.
            Period = new DateTimePeriod()
            {
                CurrentPeriodType = DatePeriodType.UserDefinedPeriod
            };
            Period.MaxCountDays = 31;
            // By default every recognizer the storage knows is selected, stored by id.
            Recognizers = _storage.GetRecognizers().Select(r => r.Id).ToList();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds recognizer ids; the tree editor reads its items from view data under
        /// RECOGNIZERS_VIEWDATA_KEY.
        /// </summary>
        [LocalizedDisplayName("GridColumn", "Recognizers")]
        [TreeView(RECOGNIZERS_VIEWDATA_KEY)]
        public IEnumerable<string> Recognizers { get; set; }

        [LocalizedDisplayName("Auto", "FindNumber")]
        [PropertyEditor(ViewDataKey = "FindNum", TemplateName = "StringParameter")]
        public string FindNumber { get; set; }

        [PropertyEditor(ViewDataKey = "AvailablePeriodTypes")]
        [Display(Name = "Period", ResourceType = typeof(Resources), Order = 10000)]
        public DateTimePeriod Period { get; set; }

        #endregion

        private IEnumerable<SelectTreeItem2> getRecognizersValues()
        {
            // Each known recognizer becomes a tree item, marked selected when its id is in
            // Recognizers; a null Recognizers leaves every item unselected.
            return _storage.GetRecognizers().Select(i => new SelectTreeItem2
            {
                text = i.Name,
                id = i.Id,
                state = new Dictionary<string, bool>
                 {
                      { "selected", Recognizers!=null && Recognizers.Any(x => x == i.Id )}
                 }
            }).ToList();
        }

        protected RecognizersReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The storage is not part of the serialized data, so it is fetched again here.
            _storage = TrafficStorage.GetInstance();

            // Keys come from the same member-name helper GetObjectData uses, so both sides follow
            // a property rename together.
            Recognizers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Recognizers), typeof(IEnumerable<string>));
            FindNumber = (string)info.GetValue(ReflectionUtility.GetMemberName(() => FindNumber), typeof(string));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Recognizers), Recognizers);
            si.AddValue(ReflectionUtility.GetMemberName(() => FindNumber), FindNumber);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("FindNum", FindNumber);
            data.Add(RECOGNIZERS_VIEWDATA_KEY, getRecognizersValues());
            // The flags are OR-ed into one value listing the period types the editor offers.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.UserDefinedPeriod |DatePeriodType.Hour | DatePeriodType.Day | DatePeriodType.LastHour | DatePeriodType.NHoursAgo | DatePeriodType.Month );
        }

        public List<RecognizedGrid> GetCasheData(DateTime from, DateTime to, string findNumber, string[] recognizers, string sidx, string sord, int page, int rows, out int total, JqGridFilter filters = null)
        {
            // The cached list is used whatever dates, number or recognizers are passed; only when
            // the cache is empty does the subclass query run with them. That query's result is not
            // cached here.
            var data = getCashe<List<RecognizedGrid>>("AutoReport.Data");
            if (data == null)
            {
                data = GetDataFromDatabase(from, to, findNumber, recognizers);
            }

            if (filters != null)
            {
                // The ref parameter lets the subclass replace the list, not only narrow it.
                filtration(ref data, filters);
            }

            if (string.IsNullOrEmpty(sidx))
            {
                sidx = "Date";
            }

            // The total counts rows after filtering but before paging, so the grid can work out
            // how many pages exist.
            total = data.Count;
            // Example: page 3 with rows 20 skips 40 rows and takes up to 20.
            return data.AsQueryable()
                .OrderBy(getOrdering(sidx, sord))
                .Skip((page - 1) * rows)
                .Take(rows)
                .ToList();
        }

        public abstract List<RecognizedGrid> GetDataFromDatabase(DateTime from, DateTime to, string findNumber, string[] recognizers);

        protected abstract void filtration(ref List<RecognizedGrid> data, JqGridFilter filters);

        /// <summary>
        /// The same steps as the paged overload, returning every filtered row in sorted order.
        /// </summary>
        public List<RecognizedGrid> GetCasheData(DateTime from, DateTime to, string findNumber, string[] recognizers, string sidx, string sord, JqGridFilter filters = null)
        {
            var data = getCashe<List<RecognizedGrid>>("AutoReport.Data");

            if (data == null)
            {
                data = GetDataFromDatabase(from, to, findNumber, recognizers);
            }

            if (filters != null)
            {
                filtration(ref data, filters);
            }

            if (string.IsNullOrEmpty(sidx))
            {
                sidx = "Date";
            }
            return data.AsQueryable().OrderBy(getOrdering(sidx, sord)).ToList();
        }

        /// <summary>
        /// Builds a Dynamic LINQ ordering string. The column name is matched case-insensitively
        /// against public instance properties of RecognizedGrid, and the property's own name is
        /// used. An unknown name falls back to Date, which keeps client input out of the
        /// expression. For example, ("date", "DESC") gives "Date desc", and ("xyz", null) gives
        /// "Date asc".
        /// </summary>
        private static string getOrdering(string sidx, string sord)
        {
            var property = string.IsNullOrEmpty(sidx)
                ? null
                : typeof(RecognizedGrid).GetProperty(sidx, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            var column = property != null ? property.Name : "Date";
            var direction = string.Equals(sord, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
            return column + " " + direction;
        }

        /// <summary>
        /// Any stored value other than this exact reference causes "AutoReport.Data" and the key's
        /// own entry to be removed, whichever key is being added. MemoryCache.Add does not replace
        /// an existing key, so without that removal the new value could not be stored.
        /// Entries expire 60 minutes after being added.
        /// </summary>
        protected void addCashe(string key, object data)
        {
            var cash = MemoryCache.Default;
            var cacheItem = cash.Get(key);

            // This is a reference comparison, so a different list with equal contents still counts
            // as a change.
            if (cacheItem != data)
            {
                deleteCashe("AutoReport.Data");
                deleteCashe(key);
            }
            cash.Add(key, data, DateTime.Now.AddMinutes(60));
        }

        protected T getCashe<T>(string key)
        {
            var cash = MemoryCache.Default;
            var cacheItem = cash.Get(key);

            // For a missing key this returns default(T), which is null for the list type used
            // above. If a value of another type is stored under the key, the cast throws.
            if (cacheItem == null)
                return default(T);

            return (T)(cacheItem);
        }

        protected void deleteCashe(string id)
        {
            var cash = MemoryCache.Default;

            if (cash.Contains(id))
            {
                cash.Remove(id);
            }
        }

        public void ClearCahse()
        {
            // Removes all five "AutoReport." keys, so the next GetCasheData call runs the database
            // query.
            deleteCashe("AutoReport.FindNumber");
            deleteCashe("AutoReport.Recognizers");
            deleteCashe("AutoReport.PeriodFrom");
            deleteCashe("AutoReport.PeriodTo");
            deleteCashe("AutoReport.Data");
        }

        /// <summary>
        /// By default, page is 0 and pageSize is 1000.
        /// </summary>
        public abstract MemoryStream Export(string[] recognizers, string findNumber, DateTime from, DateTime to, string foramt, JqGridFilter filter, int page = 0, int pageSize = 1000);

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            // These three formats are the ones the report offers.
            return new ReportFormat[] { ReportFormat.Xlsx, ReportFormat.Pdf, ReportFormat.Csv };
        }

        /// <summary>
        /// Templates are embedded resources named "DRAREREX.Reporting.AutoPlugin." plus the key.
        /// GetManifestResourceStream returns null for an unknown name, and the StreamReader
        /// constructor then throws.
        /// </summary>
        protected string getTemplateContent(string templateKey)
        {
            string resourceName = "DRAREREX.Reporting.AutoPlugin." + templateKey;
            var assembly = Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
