/*
 * Camera child-component descriptor that asks for camera properties only when a parent camera is
 * present. It builds its property descriptors after the base constructor has run.
 */
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;


namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public sealed class CameraPropertyNeededTypeDescriptor : ChildComponentOfCameraTypeDescriptor
    {
        public CameraPropertyNeededTypeDescriptor(ISettings settings, IDeviceComponent camera)
            : base(settings, camera)
        {
            InitializePropertyDescriptors();
        }

        protected override bool CameraPropertyNeeded()
        {
            return ParentCamera != null;
        }
    }
}
