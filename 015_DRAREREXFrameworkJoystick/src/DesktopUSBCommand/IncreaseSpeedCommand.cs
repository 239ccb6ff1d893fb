/*
 * Asks the desktop executor to increase speed when the button at index 24 is pressed. Releasing it
 * is ignored.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class IncreaseSpeedCommand : BaseButtonCommand
    {
        public IncreaseSpeedCommand()
        {
            ButtonIndex = 24;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.IncreaseSpeed();
            }
        }
    }
}
