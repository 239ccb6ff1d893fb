/*
 * Represents one joystick with an id, a description and current axis and button readings, raising
 * StateChanged with JoystickState data.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IJoystickDevice
    {
        event DataEventHandler<JoystickState> StateChanged;

        //joystick id
        int Id { get; }
        string Description { get; }
        float[] Axes { get; }
        bool[] Button { get; }
    }
}
