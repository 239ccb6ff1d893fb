/*
 * Base for telemetry commands that fire once each time one configured button is pressed. Releases
 * and unchanged buttons are ignored.
 */
using System.Collections.Specialized;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick
{
    abstract class ButtonDiscreteTelemetryCommand : BaseTelemetryCommand
    {
        protected int ButtonIndex { get; private set; }

        protected ButtonDiscreteTelemetryCommand(NameValueCollection parameters)
        {
            int buttonIndex;
            if (int.TryParse(parameters.Get("Button"), out buttonIndex))
            {
                // Uses the same 1-based to 0-based conversion as the continuous variant: Button=1
                // selects index 0.
                ButtonIndex = buttonIndex - 1;
            }
        }

        public override bool Match(JoystickState state)
        {
            var commandMatched = (ButtonIndex >= 0 && ButtonIndex < state.Buttons.Length);

            // Needs both a change and a pressed value, so only the down transition matches. No
            // button state is captured for Execute.
            return commandMatched && (state.Buttons[ButtonIndex].IsChanged && state.Buttons[ButtonIndex].Value);
        }
    }
}
