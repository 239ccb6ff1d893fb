/*
 * Calls SelectPreviousLayout on the executor while button 18 reads as pressed. No other desktop
 * command shown here uses index 18.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SelectPreviousLayoutCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public SelectPreviousLayoutCommand()
        {
            ButtonIndex = 18;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.SelectPreviousLayout();
            }           
        }
    }
}
