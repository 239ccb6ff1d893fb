/*
 * Serves analytics requests from the traffic database through Entity Framework, implementing
 * IAnalyticsStorage. Each query method opens its own TrafficContext from the stored entity
 * connection string and timeout, and disposes it before returning. Because of that, results are
 * fully materialized inside the using block. MakeRequests fetches samples once, shaped by the
 * first request's resampling and criteria. It then builds one Response per request by reading the
 * measure named in that request's first protocol action.
 */
namespace DRAREREX.Intellect.Analytics.Traffic
{
    using System;
    using System.Collections.Generic;
    using System.Data.EntityClient;
    using System.Linq;
    using DRAREREX.Intellect.Analytics.Contract;
    using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
    using DRAREREX.Intellect.Analytics.Contract.Utils;
    using DRAREREX.Intellect.DataTypes;
    using TimeRange = DRAREREX.Intellect.Analytics.Contract.RequestCriteria.TimeRange;
    using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
    using DRAREREX.Reporting.Utility;

    public partial class TrafficStorage : IAnalyticsStorage
    {
        /// <summary>
        /// Points EF at the conceptual, storage and mapping models embedded as resources; these are
        /// combined with the ADO.NET connection string.
        /// </summary>
        private const string METADATA = @"res://*/Traffic.csdl|res://*/Traffic.ssdl|res://*/Traffic.msl";

        private readonly string _connectionString;
        private readonly int _commandTimeout;

        public TrafficStorage(string adoConnectionString, int commandTimeout)
        {
            _commandTimeout = commandTimeout;
            _connectionString = ConnectionStringHelper.MakeEntityConnectionString(adoConnectionString, METADATA);
        }

        public IEnumerable<ISourceDescriptor> GetSourceDescriptors(string sourceType)
        {
            Guard.Verify(string.IsNullOrEmpty(sourceType), "sourceType should be null or string.Empty.");

            using (TrafficContext context = new TrafficContext(_connectionString) { CommandTimeout = _commandTimeout })
            {
                // The final ToList runs the ZoneLane query while the context is still open;
                // returning the deferred sequence would fail once the context is disposed.
                return context.RoadZone.ToList().Cast<ISourceDescriptor>().Union(context.ZoneLane).ToList();
            }
        }

        public List<Firserver> GetFiservers()
        {
            return new List<Firserver>();
        }

        public IEnumerable<ISimpleTimeZone> GetSimpleTimeZones()
        {
            return new ISimpleTimeZone[0];
        }

        public IEnumerable<Response> MakeRequests(IEnumerable<Request> requests)
        {
            validateRequests(requests);

            using (TrafficContext context = new TrafficContext(_connectionString) { CommandTimeout = _commandTimeout })
            {
                IEnumerable<TrafficSample> data;

                // The type match is exact: only AverageDownsampling itself takes the timeline
                // branch, and a subclass falls to the point-in-time branch.
                if (requests.First().Resampling.GetType() == typeof(AverageDownsampling))
                {
                    TimeRange timeRange = requests.First().GetCriterion<TimeRange>();
                    TimeSpan resamplingInterval = ((AverageDownsampling)requests.First().Resampling).Interval;
                    
                    data = prepareRequest(context, requests.First()).ToArray().SnapToTimeline(timeRange, resamplingInterval);
                }
                else
                {
                    PointOfTime point = requests.First().GetCriterion<PointOfTime>();
                    // Only protocols whose SourceType is "RoadZone" contribute ids, and each
                    // SourceId must parse as a Guid or new Guid throws.
                    IEnumerable<Guid> zonIds = requests.First().GetCriterion<ProtocolCriterion>().Protocols.Where(sp => sp.SourceType == "RoadZone").Select(sp => new Guid(sp.SourceId));
                    data = prepareRequest(context, requests.First()).ToArray().SnapToSourceIds(zonIds, point.Time);
                }

                // Every request reuses the same data; only the value read differs. Example: an
                // action of "Occupancy" gives samples of (DateTime, Occupancy). The ToArray calls
                // force all of this inside the using block.
                return requests.Select(request => new { request, action = request.GetCriterion<ProtocolCriterion>().Protocols.First().Action }).Select(
                    a => new Response
                             {
                                 Request = a.request,
                                 Data = (from el in data select new Sample { DateTime = el.DateTime, Value = el.GetValue(a.action) }).ToArray()
                             }).ToArray();
            }
        }

        public double GetMaxValue(IEnumerable<Request> requests)
        {
            throw new NotImplementedException();
        }

        private void validateRequests(IEnumerable<Request> requests)
        {
            // First throws on an empty sequence, and GetType throws when the first request has no
            // Resampling, so such input fails before any context is opened.
            var first = requests.First();
            first.Resampling.GetType();
        }

        public IEnumerable<Sample> GetQueueLengthLimitOverflowEvents(SourceProtocol source, DateTime from, DateTime to, int limitValue, int threshold, int maxResultCount)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IntellectCamera> GetLinkedCameras(string sourceId, string sourceType)
        {
            throw new NotImplementedException();
        }
    }
}
