/*
 * Builds analytics storage queries for a people counter report. Both the maximum-value lookup and
 * the report data path create one request per source. Each request is filtered to a time range and
 * to that source's "PEOPLE_COUNTER" protocol, and is resampled by daily in/out counting with
 * averaging. The resampling interval comes from the inherited Interval, taken as minutes, and the
 * daily zero point comes from application settings through ZeroPoint. Instances are created from a
 * storage object or restored through serialization.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Measurement;
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
    [Serializable]
    [ReportMetadata(
        Name = REPORT_NAME,
        DisplayName = "PeopleCounterReport",
        ResourceType = typeof(Resources)
        )]
    public class PeopleCounterReport : BaseCounterReport
    {
        public const string REPORT_NAME = @"CustomerBehavior/PeopleCounterReport";
        internal PeopleCounterReport(IAnalyticsStorage storage)
            : base(storage)
        {
        }

        /// <summary>
        /// This class adds no fields of its own, so all restoration is left to the base
        /// deserialization constructor.
        /// </summary>
        protected PeopleCounterReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gives the minute of the day where daily counting starts, and re-reads the setting on
        /// every access. Any request built from it gets the value as an int through TotalMinutes.
        /// </summary>
        static TimeSpan ZeroPoint
        {
            get
            {
                uint zero;
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings[@"PeopleCounterZeroPointMinute"])
                    && uint.TryParse(ConfigurationManager.AppSettings[@"PeopleCounterZeroPointMinute"], out zero))
                {
                    // Clamping keeps the start inside one day: a setting of 1500 becomes 1439, the
                    // last minute of the day.
                    return TimeSpan.FromMinutes(Math.Min(zero, 1439));
                }

                // A setting that is missing, empty, negative or not numeric falls back to 120
                // minutes.
                return TimeSpan.FromHours(2);            
            }
        }

        /// <summary>
        /// Builds one request per entry of _sourceDescriptorsDictionary, using each entry's Id over
        /// the given range, and returns the single maximum that the storage computes across all of
        /// them. With no entries, an empty array is sent.
        /// </summary>
        protected override double getMaxValue(DateTime from, DateTime to)
        {
            return _storage.GetMaxValue(
                (from sd in _sourceDescriptorsDictionary
                 select new Request
                 {
                     Criteria = new Criterion[]
                     {
                         new RequestCriteria.TimeRange
                         {
                             From = @from,
                             To = to
                         }, 
                         new RequestCriteria.ProtocolCriterion
                         {
                             Protocols = new []
                             {
                                 new RequestCriteria.SourceProtocol
                                 {
                                     Action = null,
                                     SourceId = sd.Id,
                                     SourceType = "PEOPLE_COUNTER"
                                 }
                             }
                         }
                     },
                     Resampling = new RequestResampling.DailyInOutCountingAndAverageDownsampling
                     {
                         Interval = TimeSpan.FromMinutes(Interval),
                         ZeroPointMinute = (int)ZeroPoint.TotalMinutes
                     }
                 }).ToArray()
                );
        }

        internal override IEnumerable<Response> GetReportData(DateTime generateDate)
        {
            // Builds the same request shape as getMaxValue, but over SourceDescriptors and the
            // report Period bounds for generateDate.
            var requests =
                from sd in SourceDescriptors
                select new Request
                {
                    Criteria = new Criterion[]
                       {
                           new RequestCriteria.TimeRange
                           {
                               From = Period.GetFrom(generateDate),
                               To = Period.GetTo(generateDate)
                           }, 
                           new RequestCriteria.ProtocolCriterion
                           {
                               Protocols = new []
                               {
                                   new RequestCriteria.SourceProtocol
                                   {
                                       Action = null,
                                       SourceId = sd,
                                       SourceType = "PEOPLE_COUNTER"
                                   }
                               }
                           }
                       },
                    Resampling = new RequestResampling.DailyInOutCountingAndAverageDownsampling
                    {
                        Interval = TimeSpan.FromMinutes(Interval),
                        ZeroPointMinute = (int)ZeroPoint.TotalMinutes
                    }
                };

            // ToArray runs the query, so ZeroPoint and the period bounds are evaluated once per
            // source before the storage call.
            var result = _storage.MakeRequests(requests.ToArray());

            return result;
        }

    }
}
