/*
 * Calls SelectPreviuosTimePicker on the desktop executor for button 25, but only when Execute runs
 * while IsPressed is true; a released button sends no call at all.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    internal class SelectPreviuosTimePickerCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public SelectPreviuosTimePickerCommand()
        {
            // This index selects which joystick button BaseButtonCommand reads for IsPressed.
            ButtonIndex = 25;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.SelectPreviuosTimePicker();
            }
        }
    }
}
