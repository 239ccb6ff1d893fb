/*
 * Sets the alert resolution to AlertSeverity.Medium when the button at index 12 is pressed.
 * Releasing it is ignored.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SetFalseAlertResolutionCommand : BaseButtonCommand
    {
        public SetFalseAlertResolutionCommand()
        {
            ButtonIndex = 12;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.SetAlertResolution(AlertSeverity.Medium);
            }
        }
    }
}
