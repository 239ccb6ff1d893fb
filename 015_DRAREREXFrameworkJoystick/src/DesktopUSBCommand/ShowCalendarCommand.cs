/*
 * Calls ShowCalendar on the executor while button 20 reads as pressed. No other desktop command
 * shown here uses index 20.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class ShowCalendarCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public ShowCalendarCommand()
        {
            ButtonIndex = 20;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.ShowCalendar();
            }
        }
    }
}
