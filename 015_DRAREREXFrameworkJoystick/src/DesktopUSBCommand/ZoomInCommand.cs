/*
 * Calls ZoomIn on the desktop executor when Execute runs while button 16 is pressed; when the
 * button is released, the executor is not called.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class ZoomInCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public ZoomInCommand()
        {
            // Button 16 is the index BaseButtonCommand uses to set IsPressed.
            ButtonIndex = 16;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.ZoomIn();
            }
        }
    }
}
