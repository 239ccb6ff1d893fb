/*
 * Asks the desktop executor for the next layout when the button at index 19 is pressed. Releasing
 * it is ignored.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SelectNextLayoutCommand : BaseButtonCommand
    {
        public SelectNextLayoutCommand()
        {
            ButtonIndex = 19;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.SelectNextLayout();
            }
        }
    }
}
