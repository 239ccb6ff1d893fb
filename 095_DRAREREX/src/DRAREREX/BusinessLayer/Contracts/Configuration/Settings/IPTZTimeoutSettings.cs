namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents methods for saving and restore of PTZ timeout settings.
    /// </summary>
    public interface IPTZTimeoutSettings : ISerializable
    {
        /// <summary>
        /// Gets or sets maximum inactive user time for releasing to control PTZ devices.
        /// </summary>
        int PTZMaxIdleTimeInSeconds { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the info about PTZ controlling user to be shown.
        /// </summary>
        bool IsShowControllingUserInfo { get; set; }

        /// <summary>
        /// The sensitivity options for some joysticks based on DirectInput technology can be controlled on axes sensitivity levels.
        /// </summary>
        int JoystickDeviceSensitivity { get; set; }
    }
}
