/*
 * Asks the desktop executor to decrease the calendar time value when the button at index 27 is
 * pressed. Releasing it is ignored.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    internal class DecreaseCalendarTimeValueCommand : BaseButtonCommand
    {
        public DecreaseCalendarTimeValueCommand()
        {
            ButtonIndex = 27;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.DecreaseCalendarTimeValue();
            }
        }
    }
}
