/*
 * Base for telemetry commands bound to one configured button that react to both press and release.
 * Execute can then act on IsPressed.
 */
using System.Collections.Specialized;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick
{
    abstract class ButtonContinuousTelemetryCommand : BaseTelemetryCommandWithSensitivity
    {
        protected int ButtonIndex { get; private set; }
        protected bool IsPressed { get; private set; }

        protected ButtonContinuousTelemetryCommand(NameValueCollection parameters) : base(parameters)
        {
            int buttonIndex;
            if (int.TryParse(parameters.Get("Button"), out buttonIndex))
            {
                // The configured Button is 1-based and the state array is 0-based. Button=3
                // selects index 2, and Button=0 gives -1, which never matches. A missing value
                // leaves the index at 0.
                ButtonIndex = buttonIndex - 1;
            }
        }

        public override bool Match(JoystickState state)
        {
            var commandMatched = (ButtonIndex >= 0 && ButtonIndex < state.Buttons.Length);

            // The bounds are checked first, so an index outside this joystick's buttons yields
            // false instead of throwing.
            return commandMatched && state.Buttons[ButtonIndex].IsChanged;
        }

        public override void SetParameters(JoystickState state)
        {
            Guard.ArgumentInRangeInclusive(ButtonIndex, "ButtonIndex", 0, state.Buttons.Length - 1);

            // Records the button's current value so Execute can tell a press from a release.
            IsPressed = state.Buttons[ButtonIndex].Value;
        }
    }
}
