/*
 * Asynchronous processor contract for system journal queries per viewport and camera over a time
 * range; partial results arrive through RequestPartiallyCompleted.
 */
using System;
using BusinessLayerContract = DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface ISystemJournalAsyncProcessor : IAsyncProcessor
    {
        event EventHandler<SystemJournalRequestCompletedEventArgs> RequestPartiallyCompleted;

        void QuerySystemJournalEvents(short viewportId, BusinessLayerContract.LogicalObjects.ICameraAdapter cameraAdapter, TimeRange range, bool isFirstRequest);
    }
}
