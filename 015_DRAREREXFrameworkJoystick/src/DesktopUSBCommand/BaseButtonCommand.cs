/*
 * Base for desktop commands tied to one fixed button. Match accepts any change of that button, and
 * SetParameters records whether it is now pressed.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public abstract class BaseButtonCommand : IDesktopUSBCommand
    {
        /// <summary>
        /// Set directly by each subclass as an index into the state's button array, with no 1-based
        /// conversion as in the configured telemetry commands.
        /// </summary>
        protected int ButtonIndex { get; set; }
        protected bool IsPressed { get; private set; }

        public abstract void Execute(IDesktopUSBCommandExecutor desktopUsbService);

        public bool Match(JoystickState state)
            => (ButtonIndex >= 0 && ButtonIndex < state.Buttons.Length) && state.Buttons[ButtonIndex].IsChanged;

        public void SetParameters(JoystickState state)
        {
            Guard.ArgumentInRangeInclusive(ButtonIndex, nameof(ButtonIndex), 0, state.Buttons.Length - 1);

            IsPressed = state.Buttons[ButtonIndex].Value;
        }
    }
}
