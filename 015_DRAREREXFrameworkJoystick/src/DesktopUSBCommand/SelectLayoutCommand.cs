/*
 * Selects the layout whose number is typed between two presses of button 11, then clears the
 * sequence so a new number can be entered.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SelectLayoutCommand : BaseSequenceCommand
    {
        public SelectLayoutCommand()
        {
            StartSequenceButtonIndex = 11;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            base.Execute(desktopUsbService);

            // -1 means no number has been completed yet.
            if (Number > -1)
            {
                desktopUsbService.SelectLayout(Number);
                ResetParameters();
            }
        }
    }
}
