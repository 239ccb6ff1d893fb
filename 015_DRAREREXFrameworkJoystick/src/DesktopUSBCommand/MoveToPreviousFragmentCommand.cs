/*
 * Maps axis 3 onto the desktop executor's MoveToPreviousFragment, firing only when that axis
 * reports a negative direction.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class MoveToPreviousFragmentCommand : BaseAxesCommand
    {
        public MoveToPreviousFragmentCommand()
        {
            AxesIndex = 3;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            // Zero and positive directions send nothing, so only one side of the axis is used
            // here.
            if (Direction < 0f)
            {
                desktopUsbService.MoveToPreviousFragment();
            }
        }
    }
}
