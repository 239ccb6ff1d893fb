/*
 * Declares an async processor that queries archive records for a track and range, and separately
 * queries archive borders. Results come back through two events: one keyed by the request with a
 * list of time ranges, and one keyed by a Guid with one range.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface IQueryArchiveRequest : ITrackRequest
    {
        int Limit { get; }
        TimeSpan MinimalGap { get; }
        IEnumerable<IArchiveDataSource> Archives { get; }
    }
    
    public interface IQueryArchiveAsyncProcessor : IAsyncProcessor
    {
        /// <summary>
        /// The limit, minimalGap and archive arguments match the Limit, MinimalGap and Archives
        /// members of IQueryArchiveRequest, and force defaults to false.
        /// </summary>
        void QueryArchiveAsync(
            Guid trackId, 
            ICameraAdapter camera, 
            IEnumerable<IArchiveDataSource> archive, 
            TimeRange range, 
            int limit, 
            TimeSpan minimalGap, 
            bool force = false);

        void QueryArchiveBordersAsync(
            Guid trackId,
            ICameraAdapter camera,
            IEnumerable<IArchiveDataSource> archive);

        event KeyValueDataEventHandler<IQueryArchiveRequest, IList<TimeRange>> RequestPartiallyCompleted;
        event KeyValueDataEventHandler<Guid, TimeRange> RequestArchiveBordersCompleted;
    }
}
