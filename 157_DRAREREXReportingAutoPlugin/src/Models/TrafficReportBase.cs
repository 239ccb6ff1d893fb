/*
 * Holds the shared settings and data fetching for traffic reports: a title, a results view style
 * and four switches choosing which metrics (speed, count, density, occupancy) are charted.
 * GetReportData calls the abstract newRequest once per enabled metric and sends the batch to the
 * analytics storage. The storage comes from the constructor, or from the streaming context on
 * deserialization, and is never written out. Only the title, view style and switches are
 * serialized, under keys derived from the property names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
    [Serializable]
    [AllowRole(Name = "AutoOperator")]
    public abstract class TrafficReportBase : ReportBase
    {
        /// <summary>
        /// Column names passed as the action argument of newRequest, one for each metric switch.
        /// </summary>
        protected const string COLUMN_SPEED = "Speed";
        protected const string COLUMN_COUNT = "Count";
        protected const string COLUMN_DENSITY = "Density";
        protected const string COLUMN_OCCUPANCY = "Occupancy";

        /// <summary>
        /// Serves both descriptor lookup and report queries; because it is not serialized, the
        /// deserialization constructor must find it in the streaming context.
        /// </summary>
        protected IAnalyticsStorage _storage;
        /// <summary>
        /// Result of GetSourceDescriptors(null), fetched again in each constructor rather than
        /// restored from serialized data.
        /// </summary>
        protected IEnumerable<ISourceDescriptor> _sourceDescriptorsDictionary;

        /// <summary>
        /// View-data key from which the ViewStyle drop-down reads its possible values.
        /// </summary>
        private const string VIEWSTYLE_VIEWDATA_KEY = "ViewStyleDropDownPossibleValues";

        [DropDownListView(ViewDataKey = VIEWSTYLE_VIEWDATA_KEY, IsRequired = true)]
        [LocalizedDisplayName("ViewStyleDropDown", ResourceType = typeof(Resources))]
        public Constants.ResultsViewStyle ViewStyle { get; set; }

        [LocalizedDisplayName("Title", ResourceType = typeof(Resources))]
        [PropertyEditor(TemplateName = "StringParameter")]
        public string Title { get; set; }

        [LocalizedDisplayName("ChartViewAverageSpeed", ResourceType = typeof(Resources))]
        public bool ChartViewAverageSpeed { get; set; }

        [LocalizedDisplayName("ChartViewCount", ResourceType = typeof(Resources))]
        public bool ChartViewCount { get; set; }

        [LocalizedDisplayName("ChartViewDensity", ResourceType = typeof(Resources))]
        public bool ChartViewDensity { get; set; }

        [LocalizedDisplayName("ChartViewOccupancy", ResourceType = typeof(Resources))]
        public bool ChartViewOccupancy { get; set; }

        public abstract IReportSource GetReportSource(DateTime now);

        /// <summary>
        /// New reports start as chart plus table with all four metrics switched on; the storage
        /// argument passes through Guard.ArgumentNotNull before it is kept.
        /// </summary>
        internal TrafficReportBase(IAnalyticsStorage storage)
        {
            _storage = Guard.ArgumentNotNull(storage, "storage");
            ViewStyle = Constants.ResultsViewStyle.ChartAndTable;
            ChartViewAverageSpeed = true;
            ChartViewCount = true;
            ChartViewDensity = true;
            ChartViewOccupancy = true;

            _sourceDescriptorsDictionary = _storage.GetSourceDescriptors(null);
        }

        /// <summary>
        /// context.Context must be a List&lt;object&gt; holding exactly one IAnalyticsStorage: any
        /// other context type fails the cast, and zero or several matches make Single throw
        /// InvalidOperationException.
        /// </summary>
        protected TrafficReportBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            var container = (List<object>)context.Context;
            _storage = (IAnalyticsStorage)container.Single(c => c is IAnalyticsStorage);
            _sourceDescriptorsDictionary = _storage.GetSourceDescriptors(null);

            // Keys match those written by GetObjectData; renaming a property changes its key, so
            // GetValue throws SerializationException on data written under the old name.
            Title = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Title), typeof(string));
            ViewStyle = (Constants.ResultsViewStyle)info.GetValue(ReflectionUtility.GetMemberName(() => ViewStyle),
                typeof(Constants.ResultsViewStyle));
            ChartViewAverageSpeed = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ChartViewAverageSpeed), typeof(bool));
            ChartViewCount = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ChartViewCount), typeof(bool));
            ChartViewDensity = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ChartViewDensity), typeof(bool));
            ChartViewOccupancy = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ChartViewOccupancy), typeof(bool));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Base data is written first; any value added here needs a matching read in the
            // deserialization constructor.
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Title), Title);
            si.AddValue(ReflectionUtility.GetMemberName(() => ViewStyle), ViewStyle);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartViewAverageSpeed), ChartViewAverageSpeed);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartViewCount), ChartViewCount);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartViewDensity), ChartViewDensity);
            si.AddValue(ReflectionUtility.GetMemberName(() => ChartViewOccupancy), ChartViewOccupancy);
        }

        protected virtual string GetDocumentTitle()
        {
            return DisplayName;
        }

        /// <summary>
        /// Requests follow a fixed order: speed, count, density, occupancy. With only Count and
        /// Occupancy on, two requests go out, Count then Occupancy; with every switch off, an empty
        /// list is sent.
        /// </summary>
        protected IEnumerable<Response> GetReportData(DateTime generateDate)
        {
            List<Request> requests = new List<Request>();

            if (ChartViewAverageSpeed) 
                requests.Add(newRequest(generateDate, COLUMN_SPEED));
            if (ChartViewCount) 
                requests.Add(newRequest(generateDate, COLUMN_COUNT));
            if (ChartViewDensity) 
                requests.Add(newRequest(generateDate, COLUMN_DENSITY));
            if (ChartViewOccupancy) 
                requests.Add(newRequest(generateDate, COLUMN_OCCUPANCY));

            // ToList enumerates the responses immediately, so iterating the result again does not
            // enumerate MakeRequests' sequence again.
            return _storage.MakeRequests(requests).ToList();
        }
        protected abstract Request newRequest(DateTime generateDate, string action);
    }
}
