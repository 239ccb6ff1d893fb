/*
 * Asks the desktop executor to decrease speed when the button at index 22 is pressed. Releasing it
 * is ignored.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class DecreaseSpeedCommand : BaseButtonCommand
    {
        public DecreaseSpeedCommand()
        {
            ButtonIndex = 22;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.DecreaseSpeed();
            }
        }
    }
}
