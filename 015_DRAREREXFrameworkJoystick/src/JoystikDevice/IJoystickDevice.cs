using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick.JoystikDevice
{
    /// <summary>
    /// One joystick found by the discovery service; raises its state once per update in which an
    /// axis moved further than AxisDeviationDelta or a button changed.
    /// </summary>
    public interface IJoystickDevice
    {
        event DataEventHandler<JoystickState> StateChanged;

        string DisplayName { get; }

        /// <summary>
        /// Smallest move of an axis that counts as a change.
        /// </summary>
        float AxisDeviationDelta { get; set; }

        /// <summary>
        /// Axis positions nearer to the centre than this read as 0.
        /// </summary>
        float ZeroDeviationDelta { get; set; }
    }
}
