/*
 * Declares an async processor that queries external events for a track, filtered by a title text
 * and a title search type, and reports results in parts through an event.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface IExternalEventsRequest : ITrackRequest
    {
        string TitleText { get; }
        TitleSearchType TitleSearchType { get; }
    }
    
    public interface IExternalEventsAsyncProcessor : IAsyncProcessor
    {
        event EventHandler<ExternalEventsRequestCompletedEventArgs> RequestPartiallyCompleted;


        /// <summary>
        /// The camera and time range bound the query, and force is optional with a default of
        /// false.
        /// </summary>
        void QueryEvents(
            Guid trackId, 
            string titleText,
            TitleSearchType titleSearchTyp,
            ICameraAdapter cameraAdapter, 
            TimeRange range, 
            bool force = false);

    }
}
