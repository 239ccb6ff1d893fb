using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    /// <summary>
    /// The older camera table's members (ICameraAdapter.Older.cs): address, vendor and model are the camera's device
    /// identity's; the camera model here tells no stream's quality or resolution, so Streams is null.
    /// </summary>
    public abstract partial class BaseCameraAdapter
    {
        public virtual string Ip => Identity.As<IDeviceIdentity>()?.IpAddress;

        public virtual string Vendor => Identity.As<IDeviceIdentity>()?.Vendor;

        public virtual string Model => Identity.As<IDeviceIdentity>()?.Model;

        public virtual CameraStreamCollection Streams => null;
    }
}
