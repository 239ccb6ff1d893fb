/*
 * Asynchronous processor contract that takes LPR text queries for a viewport, over a camera and
 * time range, and can be disposed.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface ILPRAsyncProcessor : IAsyncProcessor, IDisposable
    {
        /// <summary>
        /// Its arguments carry the originating request and the detector events found for it.
        /// </summary>
        event EventHandler<LPRRequestCompletedEventArgs> RequestPartiallyCompleted;

        void QueryLPR(int viewportId, string lprText, ICameraAdapter cameraAdapter, TimeRange range, TimeSpan precision);
    }
}
