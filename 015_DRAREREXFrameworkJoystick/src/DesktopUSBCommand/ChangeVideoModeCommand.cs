/*
 * Calls ChangeVideoMode on the executor while button 26 reads as pressed.
 * SelectNextTimePickerCommand uses the same button index.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class ChangeVideoModeCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public ChangeVideoModeCommand()
        {
            ButtonIndex = 26;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.ChangeVideoMode();
            } 
        }
    }
}
