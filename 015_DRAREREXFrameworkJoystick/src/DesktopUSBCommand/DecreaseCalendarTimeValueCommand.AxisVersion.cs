/*
 * Lowers the selected time picker value whenever axis 3... axis 0 is reported changed. Direction
 * is never checked, so a change in either direction lowers the value.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class DecreaseCalendarTimeValueCommand : BaseAxesCommand
    {
        public DecreaseCalendarTimeValueCommand()
        {
            AxesIndex = 0;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            desktopUsbService.DecreaseTimePickerValue();
        }
    }
}
