/*
 * Declares the storage contract the analytics code queries. It covers source and server lookups,
 * time zones, cameras linked to a source, and batch evaluation of Request objects into Response
 * objects. ISourceDescriptor and ISimpleTimeZone are read-only views handed back by the storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;

namespace DRAREREX.Intellect.Analytics.Contract
{
    public interface IAnalyticsStorage
    {
        IEnumerable<ISourceDescriptor> GetSourceDescriptors(string sourceType);
        List<Firserver> GetFiservers();
        IEnumerable<ISimpleTimeZone> GetSimpleTimeZones();
        IEnumerable<IntellectCamera> GetLinkedCameras(string sourceId, string sourceType);
        /// <summary>
        /// Each Response holds a Request property, so a result can be paired with the request that
        /// produced it.
        /// </summary>
        IEnumerable<Response> MakeRequests(IEnumerable<Request> requests);
        double GetMaxValue(IEnumerable<Request> requests);
        IEnumerable<Sample> GetQueueLengthLimitOverflowEvents(SourceProtocol source, DateTime from, DateTime to, int limitValue, int threshold, int maxResultCount);
    }

    public interface ISourceDescriptor
    {
        string Id { get; }
        string Name { get; }
        string Path { get; }
    }

    public interface ISimpleTimeZone
    {
        Guid Id { get; }
        String Name { get; }
        TimeSpan Time1 { get; }
        TimeSpan Time2 { get; }
    }
}
