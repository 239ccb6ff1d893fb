using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Configuration.Contracts.Devices
{
    /// <summary>
    /// The devices tab's camera: an IP device and its video channel shown as one group member
    /// (Devices/Descriptors/CameraTypeDescriptor), with the descriptor of its video streams.
    /// </summary>
    public interface ICameraTypeDescriptor : IGroupMemberUnitTypeDescriptor
    {
        IIpDeviceUnitTypeDescriptor IpDeviceUnit { get; }

        IVideoSourceUnitTypeDescriptor VideoSourceUnit { get; }

        ICameraStreamTypeDescriptor StreamDescriptor { get; }
    }

    /// <summary>
    /// The video streams of a camera's video channel, one row a stream (CameraStreamTypeDescriptor).
    /// </summary>
    public interface ICameraStreamTypeDescriptor : IUnitTypeDescriptor
    {
        IVideoSourceUnitTypeDescriptor VideoSource { get; }
    }
}
