/*
 * Declares a factory that creates an alert preview filler from a camera adapter.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IAlertPreviewFillerBuilder
    {
        IAlertPreviewFiller CreateAlertPreviewFiller(ICameraAdapter cameraAdapter);
    }
}
