/*
 * Request data for a system journal query: the camera adapter queried and whether this is the
 * first request.
 */
using BusinessLayerContract = DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface ISystemJournalRequest : IViewportIdRequest
    {
        BusinessLayerContract.LogicalObjects.ICameraAdapter CameraAdapter { get; }
        bool IsFirstRequest { get; }
    }
}
