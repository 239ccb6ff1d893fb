/*
 * Declares a generic async processor where Query starts work for a track over a range, and results
 * arrive in batches that pair the request with an array of data items.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// TQueryParam is contravariant and must implement IQueryParam of itself.
    /// </summary>
    public interface IPagingSupportAsyncProcessor<in TQueryParam, TRequest, TData> : IAsyncProcessor
        where TQueryParam : IQueryParam<TQueryParam> where TRequest : ITrackRequest
    {
        void Query(
            Guid trackId,
            TQueryParam param,
            ICameraAdapter camera, 
            TimeRange range);

        event DataEventHandler<(TRequest, TData[])> BatchCompleted;
    }
}
