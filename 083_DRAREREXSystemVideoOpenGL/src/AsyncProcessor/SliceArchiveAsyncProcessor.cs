namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.NblServices.Archive;
    using DRAREREX.Framework.Utility;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

    /// <summary>
    /// Loads the recorded ranges of an archive slice search (the slice part picks its time points in them); the
    /// results come in portions, as the archive query's do.
    /// </summary>
    public class SliceArchiveAsyncProcessor : AbstractAsyncProcessor<QueryArchiveRequest>, ISliceArchiveAsyncProcessor
    {
        public event KeyValueDataEventHandler<IQueryArchiveRequest, IList<TimeRange>> RequestPartiallyCompleted;

        public void QuerySliceAsync(Guid trackId, ICameraAdapter camera, IEnumerable<IArchiveDataSource> archive, TimeRange range, int limit,
            bool force = false)
        {
            AddRequest(new QueryArchiveRequest(trackId, camera, archive, range, limit, TimeSpan.Zero) { Force = force });
        }

        protected override async Task SendRequestAsync(QueryArchiveRequest request)
        {
            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            LogDebug(request.TraceId, $"QuerySliceAsync request camera:{request.Camera.Name}, range:{request.Range.ToShortString()}");
            try
            {
                var iterator = new QueryArchive2Iterator(request.Camera, request.TraceId, request.Archives,
                    Norvivio.Bl.Archive.GetHistory2Request.Types.EScanMode.Unspecified, request.Range, request.Limit, request.MinimalGap,
                    request.Cancellation.Token);
                await using var _ = iterator;
                await iterator.ForEachAsync(current =>
                {
                    if (current.Any())
                    {
                        CallHelper.Call(RequestPartiallyCompleted, this, request, current.ToList());
                    }
                }, request.Cancellation.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                LogError(request.TraceId, e, "QuerySliceAsync failed");
            }
        }
    }
}
