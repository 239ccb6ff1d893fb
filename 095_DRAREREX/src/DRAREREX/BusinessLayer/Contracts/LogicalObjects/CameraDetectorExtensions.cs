using System.Linq;
using garvito.ngp.BusinessLayer;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public static class CameraDetectorExtensions
    {
        /// <summary>
        /// True when an activated detector of the camera belongs to the group (the status board's detector columns).
        /// </summary>
        public static bool IsDetectorActivated(this ICamera camera, EDetectorsGroup group)
        {
            return camera.Detectors.Any(detector => detector.IsActivated && detector.DetectorGroups.Contains(group));
        }
    }
}
