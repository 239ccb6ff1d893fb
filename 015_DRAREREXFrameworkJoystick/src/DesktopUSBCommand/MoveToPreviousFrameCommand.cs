/*
 * Calls MoveToPreviousFrame on the executor while button 27 reads as pressed. Its counterpart,
 * MoveToNextFrameCommand, uses button 28.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class MoveToPreviousFrameCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public MoveToPreviousFrameCommand()
        {
            ButtonIndex = 27;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.MoveToPreviousFrame();
            }
        }
    }
}
