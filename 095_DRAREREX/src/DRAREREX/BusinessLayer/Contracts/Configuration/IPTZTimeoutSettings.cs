/*
 * Serializable PTZ settings: idle time limit in seconds, whether controlling user info is shown,
 * and joystick sensitivity.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IPTZTimeoutSettings : ISerializable
    {
        int PTZMaxIdleTimeInSeconds { get; set; }

        bool IsShowControllingUserInfo { get; set; }

        int JoystickDeviceSensitivity { get; set; }
    }
}
