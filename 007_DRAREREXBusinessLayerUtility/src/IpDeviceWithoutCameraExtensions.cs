using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Whether an IP device has no camera of its own (the older detectors tab shows such devices, with their sensors,
    /// beside the cameras).
    /// </summary>
    public static class IpDeviceWithoutCameraExtensions
    {
        public static bool IsIpDeviceWithoutCamera(this IIpDevice ipDevice)
        {
            return !ipDevice.GetCameras().Any();
        }
    }
}
