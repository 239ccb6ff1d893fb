/*
 * Calls MoveToNextFrame on the executor while button 28 reads as pressed. Button 27 is used for
 * the previous frame.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class MoveToNextFrameCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public MoveToNextFrameCommand()
        {
            ButtonIndex = 28;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.MoveToNextFrame();
            }   
        }
    }
}
