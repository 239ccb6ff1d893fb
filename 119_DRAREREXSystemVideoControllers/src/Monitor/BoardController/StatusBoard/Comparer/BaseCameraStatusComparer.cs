/*
 * Supplies the tie-breaker shared by the camera status comparers: two rows are ordered by their
 * StatusInfo.Camera through one CameraAdapterComparer created per comparer.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    /// <summary>
    /// Add compare by camera;
    /// </summary>
    internal abstract class BaseCameraStatusComparer : BaseComparer<ICameraStatusInfoObject>
    {
        private readonly CameraAdapterComparer _cameraNameComparer;

        protected BaseCameraStatusComparer(bool isAscendingOrder) : base(isAscendingOrder)
        {
            _cameraNameComparer = new CameraAdapterComparer();
        }
        
        /// <summary>
        /// The result is not multiplied by IsAscendingOrder here; each caller decides whether the
        /// direction applies.
        /// </summary>
        protected override int DefaultCompare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
        {
            return _cameraNameComparer.Compare(first.StatusInfo.Camera, second.StatusInfo.Camera);
        }
    }
}
