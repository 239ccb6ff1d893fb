/*
 * Asks the desktop executor to increase the calendar time value when the button at index 28 is
 * pressed. Releasing it is ignored.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class IncreaseCalendarTimeValueCommand : BaseButtonCommand
    {
        public IncreaseCalendarTimeValueCommand()
        {
            ButtonIndex = 28;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.IncreaseCalendarTimeValue();
            }
        }
    }
}
