/*
 * One numbered joystick input with an untyped value and a changed flag.
 */
namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IJoystickComponentState
    {
        int Number { get; }
        object Value { get; }
        bool IsChanged { get; }
    }
}
