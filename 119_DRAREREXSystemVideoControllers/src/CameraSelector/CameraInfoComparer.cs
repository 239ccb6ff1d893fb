/*
 * Orders camera-info items by passing their Camera values to one shared CameraAdapterComparer, so
 * the ordering is exactly that comparer's ordering of the adapters.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;

namespace DRAREREX.System.Video.Controllers.CameraSelector
{
    public class CameraInfoComparer : IComparer<ICameraInfo>
    {
        private readonly CameraAdapterComparer _comparer = new CameraAdapterComparer();

        public int Compare(ICameraInfo x, ICameraInfo y)
        {
            return _comparer.Compare(x.Camera, y.Camera);
        }
    }
}
