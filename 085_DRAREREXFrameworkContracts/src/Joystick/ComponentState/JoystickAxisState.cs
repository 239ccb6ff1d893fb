/*
 * Describes one axis by number, float position and change flag, re-exposing the base Value as
 * float.
 */
namespace DRAREREX.Framework.Contracts.Joystick.ComponentState
{
    public class JoystickAxisState : BaseJoystickComponentState
    {
        public JoystickAxisState(int axisNumber, float position, bool isChanged)
            : base(axisNumber, position, isChanged)
        {}

        public new float Value => (float)base.Value;
    }
}
