/*
 * Asks the desktop executor to change archive playback when the button at index 23 is pressed.
 * Releasing it does nothing.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class ChangePlaybackCommand : BaseButtonCommand
    {
        public ChangePlaybackCommand()
        {
            ButtonIndex = 23;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.ChangeArchivePlayback();
            }
        }
    }
}
