/*
 * Wraps domain Camera and CommonDevice objects in implementations bound to a root container, so
 * callers get the ICamera and ICommonDevice contracts rather than the concrete wrapper types.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices
{
    using Contracts;

    public static class LegacyComponentsFactory
    {
        public static ICamera CreateCamera(Camera camera, IRootContainer root)
        {
            return new CameraImpl(camera, root);
        }

        public static ICommonDevice CreateCommonDevice(CommonDevice device, IRootContainer root)
        {
            return new CommonDeviceImpl(device, root);
        }
    }
}
