/*
 * Steps the calendar one month per reported change on axis 3, forward for a positive position and
 * back for a negative one. Axis 3 is also used by MoveToNextFragmentCommand.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class ChangeCalendarMonthCommand : BaseAxesCommand
    {
        public ChangeCalendarMonthCommand()
        {
            AxesIndex = 3;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (Direction.Equals(0))
            {
                return;
            }

            // Only the sign matters: 0.7 and 0.2 both give +1, and -0.4 gives -1.
            int number = Direction > 0 ? 1 : -1;
            desktopUsbService.ChangeCalendarMonth(number);
        }
    }
}
