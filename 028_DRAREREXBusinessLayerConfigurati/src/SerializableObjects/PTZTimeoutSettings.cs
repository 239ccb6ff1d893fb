/*
 * Holds the PTZ idle timeout, whether controlling-user info is shown, and a joystick sensitivity
 * value, and moves them through .NET serialization. New instances start at 60 seconds, with the
 * info shown and a sensitivity of 50. GetObjectData writes the three values after the base
 * entries, and the protected constructor reads them back under the same keys.
 */
namespace DRAREREX.BusinessLayer.Configuration.SerializableObjects
{
    using System;
    using System.Runtime.Serialization;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Specifies a PTZ timeout settings. 
    /// </summary>
    [Serializable]
    public class PTZTimeoutSettings : SerializableObject, IPTZTimeoutSettings
    {
        /// <summary>
        /// Supplied to the base class by GetSerializationVersion; the deserializing constructor
        /// reads no field conditionally on it.
        /// </summary>
        public const int SERIALIZATION_VERSION = 1;
        public const int DEFAULT_PTZ_MAX_IDLE_TIME_IN_SECONDS = 60;

        /// <summary>
        /// These keys must match between GetObjectData and the protected constructor, and renaming
        /// one breaks reading data written with the old name.
        /// </summary>
        private const string ENTRY_PTZ_MAX_IDLE_TIME_IN_SECONDS = "PTZMaxIdleTimeInSeconds";
        private const string ENTRY_IS_SHOW_CONTROLLING_USER_INFO = "IsShowControllingUserInfo";
        private const string ENTRY_JOYSTICK_DEVICE_SENSITIVITY = "JoystickDeviceSensitivity";

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZTimeoutSettings"/> class.
        /// </summary>
        public PTZTimeoutSettings()
        {
            PTZMaxIdleTimeInSeconds = DEFAULT_PTZ_MAX_IDLE_TIME_IN_SECONDS;
            IsShowControllingUserInfo = true;
            // The sensitivity default is a bare literal rather than one of the constants above, so
            // it has to be changed here directly.
            JoystickDeviceSensitivity = 50;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZTimeoutSettings"/> class.
        /// </summary>
        /// <param name="info">A serialization info.</param>
        /// <param name="context">A streaming context.</param>
        protected PTZTimeoutSettings(SerializationInfo info, StreamingContext context)
            : base(info, context, VersionCheck.PermitAll)
        {
            // All three entries are read unconditionally, so data lacking any of them makes
            // GetInt32 or GetBoolean throw a SerializationException.
            PTZMaxIdleTimeInSeconds = info.GetInt32(ENTRY_PTZ_MAX_IDLE_TIME_IN_SECONDS);
            IsShowControllingUserInfo = info.GetBoolean(ENTRY_IS_SHOW_CONTROLLING_USER_INFO);
            JoystickDeviceSensitivity = info.GetInt32(ENTRY_JOYSTICK_DEVICE_SENSITIVITY);
        }

        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_PTZ_MAX_IDLE_TIME_IN_SECONDS, PTZMaxIdleTimeInSeconds);
            info.AddValue(ENTRY_IS_SHOW_CONTROLLING_USER_INFO, IsShowControllingUserInfo);
            info.AddValue(ENTRY_JOYSTICK_DEVICE_SENSITIVITY, JoystickDeviceSensitivity);
        }

        public int PTZMaxIdleTimeInSeconds
        {
            get;
            set;
        }
        public bool IsShowControllingUserInfo
        {
            get;
            set;
        }

        public int JoystickDeviceSensitivity
        {
            get;
            set;
        }
    }
}
