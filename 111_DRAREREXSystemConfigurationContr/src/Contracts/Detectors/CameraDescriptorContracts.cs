using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.System.Configuration.Contracts.Detectors
{
    /// <summary>
    /// The detectors tab's camera: an IP device and its video channel shown as one node
    /// (Detectors/Descriptors/CameraTypeDescriptor), under which the channel's detectors are built.
    /// </summary>
    public interface ICameraTypeDescriptor : IUnitTypeDescriptor
    {
        IIpDeviceUnitTypeDescriptor IpDeviceUnit { get; }

        IVideoSourceUnitTypeDescriptor VideoSourceUnit { get; }
    }
}
