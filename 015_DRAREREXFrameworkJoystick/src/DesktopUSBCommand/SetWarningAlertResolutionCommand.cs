/*
 * Resolves the current alert with AlertSeverity.Warning while button 13 reads as pressed. Button
 * 14 resolves it as an alarm, through SetAlarmAlertResolutionCommand.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public class SetWarningAlertResolutionCommand : BaseButtonCommand, IDesktopUSBCommand, IJoysticCommand
    {
        public SetWarningAlertResolutionCommand()
        {
            ButtonIndex = 13;
        }

        public override void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (IsPressed)
            {
                desktopUsbService.SetAlertResolution(AlertSeverity.Warning);
            }
        }
    }
}
