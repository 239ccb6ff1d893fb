/*
 * Asks the desktop executor to raise an alert when the button at index 15 is pressed. Releasing it
 * is ignored.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class RiseAlertCommand : BaseButtonCommand
    {
        public RiseAlertCommand()
        {
            ButtonIndex = 15;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.RiseAlert();
            }
        }
    }
}
