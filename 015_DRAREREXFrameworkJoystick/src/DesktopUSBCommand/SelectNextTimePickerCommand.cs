/*
 * Calls SelectNextTimePicker on the executor while button 26 reads as pressed.
 * ChangeVideoModeCommand uses the same button index 26.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SelectNextTimePickerCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public SelectNextTimePickerCommand()
        {
            ButtonIndex = 26;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.SelectNextTimePicker();
            }
        }
    }
}
