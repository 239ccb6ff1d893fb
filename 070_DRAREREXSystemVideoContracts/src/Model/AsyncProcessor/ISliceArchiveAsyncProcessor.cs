/*
 * Declares an async processor for a limited archive slice, which reports parts as an
 * IQueryArchiveRequest with a list of time ranges.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface ISliceArchiveAsyncProcessor : IAsyncProcessor
    {   
        /// <summary>
        /// Guid is written as global::System.Guid because no using imports System, and inside
        /// DRAREREX.System the name System resolves to that namespace.
        /// </summary>
        void QuerySliceAsync(
            global::System.Guid trackId,
            ICameraAdapter camera,
            IEnumerable<IArchiveDataSource> archive,
            TimeRange range,
            int limit,
            bool force = false);

        event KeyValueDataEventHandler<IQueryArchiveRequest, IList<TimeRange>> RequestPartiallyCompleted;
    }
}
