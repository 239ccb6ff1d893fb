/*
 * Shared base for status-board comparers: it stores the sort direction as a sign and offers
 * default name orderings for camera and host entries.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard.Comparer
{
    internal class BaseComparer
    {
        protected readonly int IsAscendingOrder;
        protected CameraAdapterComparer CameraNameComparer;
// ReSharper restore InconsistentNaming

        public BaseComparer(bool isAscendingOrder)
        {
            // The direction is kept as a multiplier: ascending gives 1 and descending gives -1, so
            // a derived comparer can flip a result by multiplying.
            IsAscendingOrder = isAscendingOrder ? 1 : (-1);
            CameraNameComparer = new CameraAdapterComparer();
        }

// ReSharper disable InconsistentNaming
        protected int DefaultCompare(ICameraStatusInfoObject first, ICameraStatusInfoObject second)
// ReSharper restore InconsistentNaming
        {
            // Neither DefaultCompare applies IsAscendingOrder, so a derived comparer must apply
            // the sign itself.
            return CameraNameComparer.Compare(first.StatusInfo.CameraAdapter, second.StatusInfo.CameraAdapter);
        }

// ReSharper disable InconsistentNaming
        protected int DefaultCompare(IHostStatusInfoObject first, IHostStatusInfoObject second)
// ReSharper restore InconsistentNaming
        {
            // Case-insensitive comparison in the invariant culture, so "Host" and "host" compare
            // as 0.
            return string.Compare(first.Name, second.Name, global::System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
