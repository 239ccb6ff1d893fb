/*
 * Moves to the next fragment when axis 3 reports a change to a positive position. A negative
 * position does nothing here, and zero does nothing either.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class MoveToNextFragmentCommand : BaseAxesCommand
    {
        public MoveToNextFragmentCommand()
        {
            AxesIndex = 3;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (Direction > 0)
            {
                desktopUsbService.MoveToNextFragment();
            }
        }
    }
}
