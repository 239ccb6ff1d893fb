/*
 * Commands test a joystick state for a match and read parameters from it.
 */
namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IJoysticCommand
    {
        bool Match(JoystickState state);
        void SetParameters(JoystickState state);
    }
}
