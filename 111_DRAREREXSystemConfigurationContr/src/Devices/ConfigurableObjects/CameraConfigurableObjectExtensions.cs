using System;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// The camera a camera node shows now, as the older devices tab's controllers read it (the node's camera in the
    /// older model; 111 SameCameraController): the adapter its domain's collections hold for it at once, none while
    /// they hold none.
    /// </summary>
    public static class CameraConfigurableObjectExtensions
    {
        public static ICamera GetCurrentCamera(this ICameraConfigurableObject cameraConfigurableObject)
        {
            ICameraAdapter current = null;
            cameraConfigurableObject.Camera.Take(1).Subscribe(adapter => current = adapter).Dispose();
            return current?.Camera;
        }
    }
}
